/*
 * Saves and restores game progress by turning DataMgr state, plus the two ids held by
 * FenvotroGameCenter, into FenvotroJson documents. Each document is stored under its own
 * SecurityPlayerPrefs key. Every section follows one pattern: a public Save method wraps a private
 * Set method between createBegan and createEnded and stores getCreateData, while a public Load
 * method reads the key, checks it with IsJsonData and lets a private Get method read the fields
 * back through FenvotroJson.Instance. Arrays are flattened to comma-joined strings and split again
 * on load, so each Set/Get pair must agree on field names, element order and element count.
 * SaveCloudData and LoadCloudData reuse the same Set and Get methods to pack every section into
 * one document, and to unpack it and re-save each section locally.
 */
using UnityEngine;

/// <summary>
/// 스테이지, 골드등을 저장하고 불러오는 클래스
/// </summary>
public class PrefsMgr : MonoBehaviour
{
	/// <summary>
	/// Holds the component whose Awake ran last; Instance returns null until then, so callers must
	/// not reach PrefsMgr before its Awake has run.
	/// </summary>
	private static PrefsMgr _instance = null;
	public static PrefsMgr Instance {
		get {
			return _instance;
		}
	}
	
	void Awake()
	{
		// There is no duplicate check, so if two PrefsMgr components exist, the one whose Awake
		// runs last becomes Instance.
		_instance = this;
	}
	
	//저장된 데이타 가져온다
	public void LoadData()
	{
		// Each section loads on its own from its own key, so a section whose stored text fails
		// IsJsonData is skipped and keeps DataMgr's current values, while the other sections still
		// load.
		LoadGameData();
		LoadPlayData() ;
		LoadPlayerData() ;
		LoadPlayerGameData() ;
		LoadTreasureData() ;
		LoadReviveTreasureData();
		LoadCouponData();
		LoadTimeBuffData();
		LoadAdsTimeData();
		LoadGameCenterId();
		LoadSkillSlot();
		LoadQuestData();
		LoadRaidQuestData();
		LoadPetData();
		LoadPet3StageData();
		LoadPack3Data();
		LoadPack4Data();
		LoadParticleData();
		LoadEvolStoneData();
		LoadSoulBoxData();
		LoadCostumeData();
	}

	//soulbbox
	public void SaveSoulBoxData()
	{
		// createBegan must come before the Set call, and createEnded must follow it before
		// getCreateData is read; every Save method below repeats these three steps.
		FenvotroJson.Instance.createBegan ();
		SetSoulBoxData ();
		FenvotroJson.Instance.createEnded ();
		// The finished text replaces whatever was stored under soulboxData; the other sections'
		// keys are not touched.
		SecurityPlayerPrefs.SetString ("soulboxData", FenvotroJson.Instance.getCreateData ());
	}
	
	public void LoadSoulBoxData()
	{
		string sz = SecurityPlayerPrefs.GetString ("soulboxData", string.Empty);
		// GetSoulBoxData takes no argument and reads through FenvotroJson.Instance rather than
		// from sz, so it relies on the state this IsJsonData check leaves behind; every Load
		// method works the same way.
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetSoulBoxData ();
		}
	}
	
	void SetSoulBoxData()
	{
		// freeSoulBox holds a single value but goes through the same append-comma-then-trim steps
		// as the lists, so it ends up stored as a bare number such as 120.
		string str = string.Empty;
		str += DataMgr.Instance.GetFreeSoulBoxTime () + ",";
		if (str.Length > 0) {
			// Dropping the last character removes the trailing comma, turning 120, into 120; the
			// length guard leaves an empty string as it is.
			str = str.Substring (0, str.Length - 1);	
		}
		FenvotroJson.Instance.createData ("freeSoulBox", str);
		str = string.Empty;
		// Each list is written in index order, so values 1, 0, 1 become 1,0,1, and GetSoulBoxData
		// relies on that order to put item k back at index k.
		for (int i=0; i<DataMgr.Instance.arrClearSoulBox.Length; i++)
			str += DataMgr.Instance.GetClearSoulBox (i) + ",";
		if (str.Length > 0) {
			str = str.Substring (0, str.Length - 1);	
		}
		FenvotroJson.Instance.createData ("clearSoulBox", str);

		str = string.Empty;
		for (int i=0; i<DataMgr.Instance.arrSoulBoxType.Length; i++)
			str += DataMgr.Instance.GetSoulType (i) + ",";
		if (str.Length > 0) {
			str = str.Substring (0, str.Length - 1);	
		}
		FenvotroJson.Instance.createData ("soulboxType", str);
		str = string.Empty;
		for (int i=0; i<DataMgr.Instance.arrSoulBoxTime.Length; i++)
			str += DataMgr.Instance.GetSoulTime (i) + ",";
		if (str.Length > 0) {
			str = str.Substring (0, str.Length - 1);	
		}
		FenvotroJson.Instance.createData ("soulboxTime", str);
		str = string.Empty;
		for (int i=0; i<DataMgr.Instance.arrSoulBoxReward.Length; i++)
			str += DataMgr.Instance.GetSoulReward (i) + ",";
		if (str.Length > 0) {
			str = str.Substring (0, str.Length - 1);	
		}
		FenvotroJson.Instance.createData ("soulboxReward", str);
	}
	
	void GetSoulBoxData()
	{
		// freeSoulBox is read with the list parser although it holds one value: if the text has a
		// comma only the leading number is kept, otherwise the whole text is converted.
		string str = FenvotroJson.Instance.getStr("freeSoulBox");
		if(str != null)
		{
			int idx = str.IndexOf(",");
			if(idx >= 0)
			{	
				int nValue = System.Convert.ToInt32(str.Substring(0, idx));
				str = str.Substring(idx+1);	
				DataMgr.Instance.SetFreeSoulBoxTime(nValue);
			}
			else
			{
				int nValue = System.Convert.ToInt32(str);
				DataMgr.Instance.SetFreeSoulBoxTime(nValue);
			}
		}

		// Items are peeled off the front: for 3,0,7 the first pass reads 3 and leaves 0,7, the
		// next reads 0 and leaves 7, and the last finds no comma, converts 7 and breaks. Fewer
		// items than the array leaves the remaining slots unchanged; extra items are ignored.
		str = FenvotroJson.Instance.getStr("clearSoulBox");
		if(str != null)
		{
			for(int i=0; i<DataMgr.Instance.arrClearSoulBox.Length; i++)
			{
				int idx = str.IndexOf(",");
				if(idx >= 0)
				{	
					int nValue = System.Convert.ToInt32(str.Substring(0, idx));
					str = str.Substring(idx+1);
					// The trailing false is passed on each restored value here, as in most Get
					// methods; GetPlayerData is where true is passed instead.
					DataMgr.Instance.SetClearSoulBox(i, nValue, false);
				}
				else
				{
					int nValue = System.Convert.ToInt32(str);
					DataMgr.Instance.SetClearSoulBox(i, nValue, false);
					break;
				}
			}
		}
		str = FenvotroJson.Instance.getStr("soulboxType");
		if(str != null)
		{
			for(int i=0; i<DataMgr.Instance.arrSoulBoxType.Length; i++)
			{
				int idx = str.IndexOf(",");
				if(idx >= 0)
				{	
					int nValue = System.Convert.ToInt32(str.Substring(0, idx));
					str = str.Substring(idx+1);
					// The stored integer becomes an E_SOULBOX by a plain cast, so the enum's
					// numeric values must stay the same between saving and loading.
					DataMgr.Instance.SetSoulBoxType(i, (E_SOULBOX)nValue, false);
				}
				else
				{
					int nValue = System.Convert.ToInt32(str);
					DataMgr.Instance.SetSoulBoxType(i, (E_SOULBOX)nValue, false);
					break;
				}
			}
		}
		
		// soulboxTime and soulboxReward are parsed separately, each bounded by its own array
		// length, so the arrays need not share a length.
		str = FenvotroJson.Instance.getStr("soulboxTime");
		if(str != null)
		{
			for(int i=0; i<DataMgr.Instance.arrSoulBoxTime.Length; i++)
			{
				int idx = str.IndexOf(",");
				if(idx >= 0)
				{	
					int nValue = System.Convert.ToInt32(str.Substring(0, idx));
					str = str.Substring(idx+1);
					DataMgr.Instance.SetSoulBoxTime(i, nValue, false);
				}
				else
				{
					int nValue = System.Convert.ToInt32(str);
					DataMgr.Instance.SetSoulBoxTime(i, nValue, false);
					break;
				}
			}
		}
		str = FenvotroJson.Instance.getStr("soulboxReward");
		if(str != null)
		{
			for(int i=0; i<DataMgr.Instance.arrSoulBoxReward.Length; i++)
			{
				int idx = str.IndexOf(",");
				if(idx >= 0)
				{	
					int nValue = System.Convert.ToInt32(str.Substring(0, idx));
					str = str.Substring(idx+1);
					DataMgr.Instance.SetSoulBoxReward(i, nValue, false);
				}
				else
				{
					int nValue = System.Convert.ToInt32(str);
					DataMgr.Instance.SetSoulBoxReward(i, nValue, false);
					break;
				}
			}
		}
	}	

	//코스튬
	public void SaveCostumeData()
	{
		FenvotroJson.Instance.createBegan ();
		SetCostumeData ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("costumeData", FenvotroJson.Instance.getCreateData ());
	}

	public void LoadCostumeData()
	{
		string sz = SecurityPlayerPrefs.GetString ("costumeData", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetCostumeData ();
		}
	}
	
	void SetCostumeData()
	{
		// The outer count of 4 is fixed while each inner list uses its own Count, giving fields
		// costume_C_0 to costume_C_3; both Set and Get index arrPlayerCostume 0 to 3, so it must
		// hold at least four lists.
		for(int idx=0; idx<4; idx++)
		{
			string str = string.Empty;
			for(int i=0; i<DataMgr.Instance.arrPlayerCostume[idx].Count; i++)
				str+= DataMgr.Instance.GetPlayerCostume(idx, i)+ ",";
			
			if(str.Length > 0) 
			{
				str = str.Substring(0, str.Length-1);	
			}
			FenvotroJson.Instance.createData("costume_C_"+idx, str);
		}
	}
	
	void GetCostumeData()
	{
		for(int i=0; i<4; i++)
		{
			// A row whose field is missing is skipped by the null check and keeps its current
			// costume values.
			string str = FenvotroJson.Instance.getStr("costume_C_"+i);
			if(str != null)
			{
				// Value k of field costume_C_i goes to slot (i, k); the loop is bounded by the
				// current list Count, so items added to a list since saving keep their current
				// values.
				for(int k=0; k<DataMgr.Instance.arrPlayerCostume[i].Count; k++)
				{
					int idx = str.IndexOf(",");
					if(idx >= 0)
					{	
						int nValue = System.Convert.ToInt32(str.Substring(0, idx));
						str = str.Substring(idx+1);
						DataMgr.Instance.SetPlayerCostume(i, k, nValue, false);
					}
					else
					{
						int nValue = System.Convert.ToInt32(str);
						DataMgr.Instance.SetPlayerCostume(i, k, nValue, false);
						break;	
					}
				}
			}
		}
	}

	//진화석
	public void SaveEvolStoneData()
	{
		FenvotroJson.Instance.createBegan ();
		SetEvolStoneData ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("evolStoneData", FenvotroJson.Instance.getCreateData ());
	}

	public void LoadEvolStoneData()
	{
		string sz = SecurityPlayerPrefs.GetString ("evolStoneData", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetEvolStoneData ();
		}
	}
	
	void SetEvolStoneData()
	{
		// Same layout as the costume section, but read from arrPlayerEvolStone and written under
		// fields evolStone_C_0 to evolStone_C_3.
		for(int idx=0; idx<4; idx++)
		{
			string str = string.Empty;
			for(int i=0; i<DataMgr.Instance.arrPlayerEvolStone[idx].Count; i++)
				str+= DataMgr.Instance.GetPlayerEvolStone(idx, i)+ ",";
			
			if(str.Length > 0) 
			{
				str = str.Substring(0, str.Length-1);	
			}
			FenvotroJson.Instance.createData("evolStone_C_"+idx, str);
		}
	}
	
	void GetEvolStoneData()
	{
		for(int i=0; i<4; i++)
		{
			string str = FenvotroJson.Instance.getStr("evolStone_C_"+i);
			if(str != null)
			{
				// Parsed exactly like GetCostumeData, with each value written back through
				// SetPlayerEvolStone(i, k, value, false).
				for(int k=0; k<DataMgr.Instance.arrPlayerEvolStone[i].Count; k++)
				{
					int idx = str.IndexOf(",");
					if(idx >= 0)
					{	
						int nValue = System.Convert.ToInt32(str.Substring(0, idx));
						str = str.Substring(idx+1);
						DataMgr.Instance.SetPlayerEvolStone(i, k, nValue, false);
					}
					else
					{
						int nValue = System.Convert.ToInt32(str);
						DataMgr.Instance.SetPlayerEvolStone(i, k, nValue, false);
						break;	
					}
				}
			}
		}
	}
	
	//팩3
	public void SavePack3Data()
	{
		FenvotroJson.Instance.createBegan ();
		SetPack3Data ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("pack3Data", FenvotroJson.Instance.getCreateData ());
	}

	public void LoadPack3Data()
	{
		string sz = SecurityPlayerPrefs.GetString ("pack3Data", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetPack3Data ();
		}
	}
	
	void SetPack3Data()
	{
		string str = string.Empty;
		// Reads the array elements directly rather than through a getter; for {2,0,5} the stored
		// text is 2,0,5.
		for(int i=0; i<DataMgr.Instance.arrPack3Data.Length; i++)
			str+= DataMgr.Instance.arrPack3Data[i]+ ",";
		
		if(str.Length > 0) 
		{
			str = str.Substring(0, str.Length-1);	
		}
		FenvotroJson.Instance.createData("pack3Data", str);
	}
	
	void GetPack3Data()
	{
		string str = FenvotroJson.Instance.getStr("pack3Data");
		if(str != null)
		{
			// Mirrors SetPack3Data: item i of the text is written back with SetPack3Data(i, value,
			// false) until the commas run out or the array ends.
			for(int i=0; i<DataMgr.Instance.arrPack3Data.Length; i++)
			{
				int idx = str.IndexOf(",");
				if(idx >= 0)
				{	
					int nValue = System.Convert.ToInt32(str.Substring(0, idx));
					str = str.Substring(idx+1);
					DataMgr.Instance.SetPack3Data(i, nValue, false);
				}
				else
				{
					int nValue = System.Convert.ToInt32(str);
					DataMgr.Instance.SetPack3Data(i, nValue, false);
					break;	
				}
			}
		}
	}

	//팩4
	public void SavePack4Data()
	{
		FenvotroJson.Instance.createBegan ();
		SetPack4Data ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("pack4Data", FenvotroJson.Instance.getCreateData ());
	}

	public void LoadPack4Data()
	{
		string sz = SecurityPlayerPrefs.GetString ("pack4Data", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetPack4Data ();
		}
	}
	
	void SetPack4Data()
	{
		string str = string.Empty;
		// Same scheme as pack3, stored in a field named pack4Data inside the pack4Data preference.
		for(int i=0; i<DataMgr.Instance.arrPack4Data.Length; i++)
			str+= DataMgr.Instance.arrPack4Data[i]+ ",";
		
		if(str.Length > 0) 
		{
			str = str.Substring(0, str.Length-1);	
		}
		FenvotroJson.Instance.createData("pack4Data", str);
	}
	
	void GetPack4Data()
	{
		string str = FenvotroJson.Instance.getStr("pack4Data");
		if(str != null)
		{
			for(int i=0; i<DataMgr.Instance.arrPack4Data.Length; i++)
			{
				int idx = str.IndexOf(",");
				if(idx >= 0)
				{	
					int nValue = System.Convert.ToInt32(str.Substring(0, idx));
					str = str.Substring(idx+1);
					DataMgr.Instance.SetPack4Data(i, nValue, false);
				}
				else
				{
					int nValue = System.Convert.ToInt32(str);
					DataMgr.Instance.SetPack4Data(i, nValue, false);
					break;	
				}
			}
		}
	}

	//펫3스테이지
	public void SavePet3StageData()
	{
		FenvotroJson.Instance.createBegan ();
		SetPet3StageData ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("pet3StageData", FenvotroJson.Instance.getCreateData ());
	}

	public void LoadPet3StageData()
	{
		string sz = SecurityPlayerPrefs.GetString ("pet3StageData", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetPet3StageData ();
		}
	}
	
	void SetPet3StageData()
	{
		string str = string.Empty;
		for(int i=0; i<DataMgr.Instance.arrPet3Stage.Length; i++)
			str+= DataMgr.Instance.arrPet3Stage[i]+ ",";
		
		if(str.Length > 0) 
		{
			str = str.Substring(0, str.Length-1);	
		}
		// The field name pet3StageClear differs from the pet3StageData preference key, and
		// GetPet3StageData must read this same field name.
		FenvotroJson.Instance.createData("pet3StageClear", str);
	}
	
	void GetPet3StageData()
	{
		string str = FenvotroJson.Instance.getStr("pet3StageClear");
		if(str != null)
		{
			for(int i=0; i<DataMgr.Instance.arrPet3Stage.Length; i++)
			{
				int idx = str.IndexOf(",");
				if(idx >= 0)
				{	
					int nValue = System.Convert.ToInt32(str.Substring(0, idx));
					str = str.Substring(idx+1);
					DataMgr.Instance.SetPet3_StageData(i, nValue, false);
				}
				else
				{
					int nValue = System.Convert.ToInt32(str);
					DataMgr.Instance.SetPet3_StageData(i, nValue, false);
					break;	
				}
			}
		}
	}
	
	// 펫
	public void SavePetData()
	{
		FenvotroJson.Instance.createBegan ();
		SetPetData ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("petData", FenvotroJson.Instance.getCreateData ());
	}

	public void LoadPetData()
	{
		string sz = SecurityPlayerPrefs.GetString ("petData", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetPetData ();
		}
	}
	
	void SetPetData()
	{
		string str = string.Empty;

		// Only each pet's level is saved, in list order; nothing records which pet a level belongs
		// to, so arrPet must be in the same order when saving and loading.
		for(int i=0; i<DataMgr.Instance.arrPet.Count; i++)
			str+= DataMgr.Instance.arrPet[i].getLevel() + ",";

		if(str.Length > 0) 
		{
			str = str.Substring(0, str.Length-1);	
		}

		FenvotroJson.Instance.createData("petLevel", str);
	}
	
	void GetPetData()
	{
		string str = FenvotroJson.Instance.getStr("petLevel");
		if(str != null)
		{
			for(int i=0; i<DataMgr.Instance.arrPet.Count; i++)
			{
				int idx = str.IndexOf(",");
				if(idx >= 0)
				{	
					int nValue = System.Convert.ToInt32(str.Substring(0, idx));
					str = str.Substring(idx+1);
					// Levels go straight onto the pet objects through setLevel, with no DataMgr
					// setter and no flag argument.
					DataMgr.Instance.arrPet[i].setLevel(nValue);
				}
				else
				{
					int nValue = System.Convert.ToInt32(str);
					DataMgr.Instance.arrPet[i].setLevel(nValue);
					break;	
				}
			}
		}
	}

	//레이드퀘스트
	public void SaveRaidQuestData()
	{
		FenvotroJson.Instance.createBegan ();
		SetRaidQuestData ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("raidQuestData", FenvotroJson.Instance.getCreateData ());
	}
	
	public void LoadRaidQuestData()
	{
		string sz = SecurityPlayerPrefs.GetString ("raidQuestData", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetRaidQuestData ();
		}
	}
	
	void SetRaidQuestData()
	{
		string str = string.Empty;
		string str2 = string.Empty;
		// Two parallel lists are built in one pass, values in str and levels in str2, with index i
		// cast to E_RAIDQUEST_TYPE, so the enum order must match the arrRaidQuest order.
		for(int i=0; i<DataMgr.Instance.arrRaidQuest.Length; i++)
		{
			str += DataMgr.Instance.GetRaidQuestValue((E_RAIDQUEST_TYPE)i)+ ",";
			str2 += DataMgr.Instance.GetRaidQuestLevel((E_RAIDQUEST_TYPE)i)+ ",";
		}
		if(str.Length > 0) 
		{
			str = str.Substring(0, str.Length-1);	
		}
		if(str2.Length > 0) 
		{
			str2 = str2.Substring(0, str2.Length-1);	
		}
		
		FenvotroJson.Instance.createData("raidQuestValue", str);
		FenvotroJson.Instance.createData("raidQuestLevel", str2);
	}
	
	void GetRaidQuestData()
	{
		string str = FenvotroJson.Instance.getStr("raidQuestValue");
		// The two fields are parsed separately, so a missing levels field does not stop the values
		// from loading, and the reverse holds too.
		string str2 = FenvotroJson.Instance.getStr("raidQuestLevel");
		if(str != null)
		{
			for(int i=0; i<DataMgr.Instance.arrRaidQuest.Length; i++)
			{
				int idx = str.IndexOf(",");
				if(idx >= 0)
				{	
					int nValue = System.Convert.ToInt32(str.Substring(0, idx));
					str = str.Substring(idx+1);
					DataMgr.Instance.SetRaidQuestValue((E_RAIDQUEST_TYPE)i, nValue, false);
				}
				else
				{
					int nValue = System.Convert.ToInt32(str);
					DataMgr.Instance.SetRaidQuestValue((E_RAIDQUEST_TYPE)i, nValue, false);
					break;	
				}
			}
		}
		
		if(str2 != null)
		{
			for(int i=0; i<DataMgr.Instance.arrRaidQuest.Length; i++)
			{
				int idx = str2.IndexOf(",");
				if(idx >= 0)
				{	
					int nValue = System.Convert.ToInt32(str2.Substring(0, idx));
					str2 = str2.Substring(idx+1);
					DataMgr.Instance.SetRaidQuestLevel((E_RAIDQUEST_TYPE)i, nValue, false);
				}
				else
				{
					int nValue = System.Convert.ToInt32(str2);
					DataMgr.Instance.SetRaidQuestLevel((E_RAIDQUEST_TYPE)i, nValue, false);
					break;	
				}
			}
		}
	}
	
	//퀘스트
	public void SaveQuestData()
	{
		FenvotroJson.Instance.createBegan ();
		SetQuestData ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("questData", FenvotroJson.Instance.getCreateData ());
	}
	
	public void LoadQuestData()
	{
		string sz = SecurityPlayerPrefs.GetString ("questData", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetQuestData ();
		}
	}
	
	void SetQuestData()
	{
		string str = string.Empty;
		string str2 = string.Empty;
		for(int i=0; i<DataMgr.Instance.arrQuest.Length; i++)
		{
			// Quest values are doubles and are formatted with InvariantCulture; under a culture
			// with a decimal comma, 1.5 would be written 1,5 and the list split would read it as
			// two items.
			str += DataMgr.Instance.GetQuestValue((E_QUEST_TYPE)i).ToString(System.Globalization.CultureInfo.InvariantCulture)+ ",";
			str2 += DataMgr.Instance.GetQuestLevel((E_QUEST_TYPE)i)+ ",";
		}
		if(str.Length > 0) 
		{
			str = str.Substring(0, str.Length-1);	
		}
		if(str2.Length > 0) 
		{
			str2 = str2.Substring(0, str2.Length-1);	
		}
		
		FenvotroJson.Instance.createData("questValue", str);
		FenvotroJson.Instance.createData("questLevel", str2);
	}
	
	void GetQuestData()
	{
		string str = FenvotroJson.Instance.getStr("questValue");
		string str2 = FenvotroJson.Instance.getStr("questLevel");
		if(str != null)
		{
			for(int i=0; i<DataMgr.Instance.arrQuest.Length; i++)
			{
				int idx = str.IndexOf(",");
				if(idx >= 0)
				{	
					// Parsing also uses InvariantCulture, so text written by SetQuestData reads
					// back the same on any device culture; for example, 2.5 stays 2.5.
					double nValue = System.Convert.ToDouble(str.Substring(0, idx), System.Globalization.CultureInfo.InvariantCulture);
					str = str.Substring(idx+1);
					DataMgr.Instance.SetInitQuestValue((E_QUEST_TYPE)i, nValue);
				}
				else
				{
					double nValue = System.Convert.ToDouble(str, System.Globalization.CultureInfo.InvariantCulture);
					DataMgr.Instance.SetInitQuestValue((E_QUEST_TYPE)i, nValue);
					break;	
				}
			}
		}
		
		if(str2 != null)
		{
			for(int i=0; i<DataMgr.Instance.arrQuest.Length; i++)
			{
				int idx = str2.IndexOf(",");
				if(idx >= 0)
				{	
					int nValue = System.Convert.ToInt32(str2.Substring(0, idx));
					str2 = str2.Substring(idx+1);
					// Levels below 1 are raised to 1 on load, so a stored 0 or -3 becomes 1 before
					// SetInitQuestLevel receives it.
					if(nValue < 1) nValue = 1;
					DataMgr.Instance.SetInitQuestLevel((E_QUEST_TYPE)i, nValue);
				}
				else
				{
					int nValue = System.Convert.ToInt32(str2);
					if(nValue < 1) nValue = 1;
					DataMgr.Instance.SetInitQuestLevel((E_QUEST_TYPE)i, nValue);
					break;	
				}
			}
		}
	}

	//전반적인 게임 데이타 로드및 저장
	public void SaveGameData()
	{
		FenvotroJson.Instance.createBegan ();
		SetGameData ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("gameData", FenvotroJson.Instance.getCreateData ());
	}
	
	public void LoadGameData()
	{
		string sz = SecurityPlayerPrefs.GetString ("gameData", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetGameData ();
		}
	}
	
	void SetGameData()
	{
		// Scalars are stored as separate fields and read back by GetGameData with typed getters:
		// gold, point and stone as double, jewel and raidPoint as long, and the four package
		// stages as int. The Get types must stay in step with what DataMgr returns here.
		FenvotroJson.Instance.createData("gold", DataMgr.Instance.GetGold());
		FenvotroJson.Instance.createData("jewel", DataMgr.Instance.GetJewel());
		FenvotroJson.Instance.createData("point", DataMgr.Instance.GetPoint());
		FenvotroJson.Instance.createData("raidPoint", DataMgr.Instance.GetRaidPoint());
		FenvotroJson.Instance.createData("stone", DataMgr.Instance.GetStatueStone());
		FenvotroJson.Instance.createData("package1", DataMgr.Instance.GetPackageStage());
		FenvotroJson.Instance.createData("package2", DataMgr.Instance.GetPackageStage2());
		FenvotroJson.Instance.createData("package3", DataMgr.Instance.GetPackageStage3());
		FenvotroJson.Instance.createData("package4", DataMgr.Instance.GetPackageStage4());
		
		string str = string.Empty;
		// limitJewel and raidpointshop use the comma list format; the lowercase field name
		// raidpointshop must match the one GetGameData reads.
		for(int i=0; i<DataMgr.Instance.arrLimitJewel.Length; i++)
			str+= DataMgr.Instance.GetLimitJewel(i)+ ",";
		
		if(str.Length > 0) 
		{
			str = str.Substring(0, str.Length-1);	
		}
		FenvotroJson.Instance.createData("limitJewel", str);

		str = string.Empty;
		for(int i=0; i<DataMgr.Instance.arrRaidPointShop.Length; i++)
			str+= DataMgr.Instance.GetRaidPointShop(i)+ ",";
		
		if(str.Length > 0) 
		{
			str = str.Substring(0, str.Length-1);	
		}

		FenvotroJson.Instance.createData("raidpointshop", str);
	}
	
	void GetGameData()
	{
		// The nine scalars are restored first, each through a DataMgr setter with false as the
		// last argument; the two lists are then split from their comma text.
		DataMgr.Instance.SetGold(FenvotroJson.Instance.getDouble("gold"), false);
		DataMgr.Instance.SetJewel(FenvotroJson.Instance.getLong("jewel"), false);
		DataMgr.Instance.SetPoint(FenvotroJson.Instance.getDouble("point"), false);
		DataMgr.Instance.SetRaidPoint(FenvotroJson.Instance.getLong("raidPoint"), false);
		DataMgr.Instance.SetStatueStone(FenvotroJson.Instance.getDouble("stone"), false);
		DataMgr.Instance.SetPackageStage(FenvotroJson.Instance.getInt("package1"), false);
		DataMgr.Instance.SetPackageStage2(FenvotroJson.Instance.getInt("package2"), false);
		DataMgr.Instance.SetPackageStage3(FenvotroJson.Instance.getInt("package3"), false);
		DataMgr.Instance.SetPackageStage4(FenvotroJson.Instance.getInt("package4"), false);

		string str = FenvotroJson.Instance.getStr("limitJewel");
		if(str != null)
		{
			for(int i=0; i<DataMgr.Instance.arrLimitJewel.Length; i++)
			{
				int idx = str.IndexOf(",");
				if(idx >= 0)
				{	
					int nValue = System.Convert.ToInt32(str.Substring(0, idx));
					str = str.Substring(idx+1);
					DataMgr.Instance.SetLimitJewel(i, nValue, false);
				}
				else
				{
					int nValue = System.Convert.ToInt32(str);
					DataMgr.Instance.SetLimitJewel(i, nValue, false);
					break;	
				}
			}
		}

		str = FenvotroJson.Instance.getStr("raidpointshop");
		if(str != null)
		{
			for(int i=0; i<DataMgr.Instance.arrRaidPointShop.Length; i++)
			{
				int idx = str.IndexOf(",");
				if(idx >= 0)
				{	
					int nValue = System.Convert.ToInt32(str.Substring(0, idx));
					str = str.Substring(idx+1);
					DataMgr.Instance.SetRaidPointShop(i, nValue, false);
				}
				else
				{
					int nValue = System.Convert.ToInt32(str);
					DataMgr.Instance.SetRaidPointShop(i, nValue, false);
					break;	
				}
			}
		}
	}
	
	
	
	//플레이 데이타 로드 및 저장
	public void SavePlayData()
	{
		FenvotroJson.Instance.createBegan ();
		SetPlayData ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("playData", FenvotroJson.Instance.getCreateData ());
	}
	
	public void LoadPlayData()
	{
		string sz = SecurityPlayerPrefs.GetString ("playData", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetPlayData ();
		}
	}
	
	void SetPlayData()
	{
		// All five play values are top-level fields, and GetPlayData reads each one back with
		// getInt, totaltime included.
		FenvotroJson.Instance.createData("highstage", DataMgr.Instance.GetHighStage());
		FenvotroJson.Instance.createData("stage", DataMgr.Instance.GetStage());
		FenvotroJson.Instance.createData("reviveCount", DataMgr.Instance.GetReviveCount());
		FenvotroJson.Instance.createData("totaltime", DataMgr.Instance.GetTotalPlayTime());
		FenvotroJson.Instance.createData("ReviewCheck", DataMgr.Instance.GetReviewCheck());
	}
	
	void GetPlayData()
	{
		DataMgr.Instance.SetHighStage(FenvotroJson.Instance.getInt("highstage"), false);
		DataMgr.Instance.SetStage(FenvotroJson.Instance.getInt("stage"), false);
		DataMgr.Instance.SetReviveCount(FenvotroJson.Instance.getInt("reviveCount"), false); 	
		DataMgr.Instance.SetTotalPlayTime(FenvotroJson.Instance.getInt("totaltime"), false); 
		DataMgr.Instance.SetReviewCheck(FenvotroJson.Instance.getInt("ReviewCheck"), false);
	}
	
	//플레이어 데이타
	public void SavePlayerData()
	{
		FenvotroJson.Instance.createBegan ();
		SetPlayerData ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("playerData", FenvotroJson.Instance.getCreateData ());
	}
	
	public void LoadPlayerData()
	{
		string sz = SecurityPlayerPrefs.GetString ("playerData", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetPlayerData ();
		}
	}
	
	void SetPlayerData()
	{
		// Player records are written as a list: createListBegan opens it, each pass adds one
		// record's fields, createListNext closes that record, and getCreateList then stores the
		// whole list as the single playerData field.
		FenvotroJson.Instance.createListBegan ();
		
		// Exactly four records are written, one for each index 0 to 3 of GetPlayerData.
		for(int i=0; i<4; i++)
		{
			FenvotroJson.Instance.createListData("level" , DataMgr.Instance.GetPlayerData(i).GetLevel());
			FenvotroJson.Instance.createListData("weapon" , DataMgr.Instance.GetPlayerData(i).GetWeaponIdx());
			FenvotroJson.Instance.createListData("defence" , DataMgr.Instance.GetPlayerData(i).GetDefenceIdx());
			FenvotroJson.Instance.createListData("accessory" , DataMgr.Instance.GetPlayerData(i).GetAccessoryIdx());

			FenvotroJson.Instance.createListData("particle1" , DataMgr.Instance.GetPlayerData(i).GetParticleIdx_1());
			FenvotroJson.Instance.createListData("particle2" , DataMgr.Instance.GetPlayerData(i).GetParticleIdx_2());
			FenvotroJson.Instance.createListData("particle3" , DataMgr.Instance.GetPlayerData(i).GetParticleIdx_3());

			FenvotroJson.Instance.createListData("skill1" , DataMgr.Instance.GetPlayerData(i).GetSkill1().getLevel());
			FenvotroJson.Instance.createListData("skill2" , DataMgr.Instance.GetPlayerData(i).GetSkill2().getLevel());
			FenvotroJson.Instance.createListData("skill3" , DataMgr.Instance.GetPlayerData(i).GetSkill3().getLevel());	  
			FenvotroJson.Instance.createListData("evol" , DataMgr.Instance.GetPlayerEvol(i));
			FenvotroJson.Instance.createListData("stoneLevel", DataMgr.Instance.GetPlayerStatue(i));
			FenvotroJson.Instance.createListData("soulCount", DataMgr.Instance.GetPlayerSoulCount(i));
			FenvotroJson.Instance.createListData("costumeNum", DataMgr.Instance.GetPlayerCostumeEquip(i));			
			
			FenvotroJson.Instance.createListNext ();
		}
		FenvotroJson.Instance.createData ("playerData", FenvotroJson.Instance.getCreateList ());
	}
	
	void GetPlayerData()
	{
		// The loop count comes from the stored list rather than a fixed 4, so a document with
		// fewer records leaves the later players unchanged.
		int nListCount = FenvotroJson.Instance.getListCount ("playerData");
		for (int i=0; i<nListCount; i++) 
		{	
			DataMgr.Instance.GetPlayerData(i).SetLevel (FenvotroJson.Instance.getListInt("level", i));
			DataMgr.Instance.GetPlayerData(i).SetWeaponIdx (FenvotroJson.Instance.getListInt("weapon", i));
			DataMgr.Instance.GetPlayerData(i).SetDefenceIdx (FenvotroJson.Instance.getListInt("defence", i));
			DataMgr.Instance.GetPlayerData(i).SetAccessoryIdx (FenvotroJson.Instance.getListInt("accessory", i));
			DataMgr.Instance.GetPlayerData(i).SetParticleIdx_1(FenvotroJson.Instance.getListInt("particle1", i));
			DataMgr.Instance.GetPlayerData(i).SetParticleIdx_2(FenvotroJson.Instance.getListInt("particle2", i));
			DataMgr.Instance.GetPlayerData(i).SetParticleIdx_3(FenvotroJson.Instance.getListInt("particle3", i));
			
			DataMgr.Instance.GetPlayerData(i).GetSkill1().setLevel (FenvotroJson.Instance.getListInt("skill1", i));
			DataMgr.Instance.GetPlayerData(i).GetSkill2().setLevel (FenvotroJson.Instance.getListInt("skill2", i));
			DataMgr.Instance.GetPlayerData(i).GetSkill3().setLevel (FenvotroJson.Instance.getListInt("skill3", i));
			// These four fields go through DataMgr setters with true as the final argument, unlike
			// the other restored values in this class, which pass false or no flag.
			DataMgr.Instance.SetPlayerEvol (i, FenvotroJson.Instance.getListInt("evol", i), true);
			DataMgr.Instance.SetPlayerStatue (i, FenvotroJson.Instance.getListInt("stoneLevel", i), true);
			DataMgr.Instance.SetPlayerSoulCount (i, FenvotroJson.Instance.getListInt("soulCount", i), true);
			DataMgr.Instance.SetPlayerCostumeEquip (i, FenvotroJson.Instance.getListInt("costumeNum", i), true);
			
		}
	}	
	
	
	//플레이어 게임데이타
	public void SavePlayerGameData()
	{
		FenvotroJson.Instance.createBegan ();
		SetPlayerGameData ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("playerGameData", FenvotroJson.Instance.getCreateData ());
	}
	
	public void LoadPlayerGameData()
	{
		string sz = SecurityPlayerPrefs.GetString ("playerGameData", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetPlayerGameData ();
		}
	}
	
	void SetPlayerGameData()
	{
		FenvotroJson.Instance.createListBegan ();
		
		for(int i=0; i<4; i++)
		{
			// Only current HP is saved for each player, as one list record for each index 0 to 3.
			FenvotroJson.Instance.createListData("hp" , DataMgr.Instance.GetPlayer(i).GetCurrentHp());
			FenvotroJson.Instance.createListNext ();
		}
		FenvotroJson.Instance.createData ("playerGameData", FenvotroJson.Instance.getCreateList ());
	}
	
	void GetPlayerGameData()
	{
		// Like GetPlayerData, the loop is driven by the stored record count; HP is read with
		// getListLong, so SetCurrentHp receives a long.
		int nListCount = FenvotroJson.Instance.getListCount ("playerGameData");
		for (int i=0; i<nListCount; i++) 
		{	
			DataMgr.Instance.GetPlayer(i).SetCurrentHp (FenvotroJson.Instance.getListLong("hp", i));
		}
	}

	//스킨 데이타
	public void SaveParticleData()
	{
		FenvotroJson.Instance.createBegan ();
		SetParticleData ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("particleData", FenvotroJson.Instance.getCreateData ());
	}

	public void LoadParticleData()
	{
		string sz = SecurityPlayerPrefs.GetString ("particleData", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetParticleData ();
		}
	}
	
	void SetParticleData()
	{
		// For each of four rows, the GetBuy value of every item in the three particle lists is
		// written under particle1_i, particle2_i and particle3_i; for example, particle2_0 holds
		// row 0 of arrParticle_2.
		for(int idx=0; idx<4; idx++)
		{
			string str = string.Empty;
			for(int i=0; i<DataMgr.Instance.arrParticle_1[idx].Count; i++)
				str+= DataMgr.Instance.arrParticle_1[idx][i].GetBuy()+ ",";
			
			if(str.Length > 0) 
			{
				str = str.Substring(0, str.Length-1);	
			}

			FenvotroJson.Instance.createData("particle1_"+idx, str);

			str = string.Empty;
			for(int i=0; i<DataMgr.Instance.arrParticle_2[idx].Count; i++)
				str+= DataMgr.Instance.arrParticle_2[idx][i].GetBuy()+ ",";
			
			if(str.Length > 0) 
			{
				str = str.Substring(0, str.Length-1);	
			}

			FenvotroJson.Instance.createData("particle2_"+idx, str);

			str = string.Empty;
			for(int i=0; i<DataMgr.Instance.arrParticle_3[idx].Count; i++)
				str+= DataMgr.Instance.arrParticle_3[idx][i].GetBuy()+ ",";
			
			if(str.Length > 0) 
			{
				str = str.Substring(0, str.Length-1);	
			}
			
			FenvotroJson.Instance.createData("particle3_"+idx, str);
		}
	}

	void GetParticleData()
	{
		for(int i=0; i<4; i++)
		{
			string str = FenvotroJson.Instance.getStr("particle1_"+i);
			if(str != null)
			{
				// Each particle field is parsed on its own; the loop variable is t because idx
				// already names the comma position.
				for(int t=0; t<DataMgr.Instance.arrParticle_1[i].Count; t++)
				{
					int idx = str.IndexOf(",");
					if(idx >= 0)
					{	
						int nValue = System.Convert.ToInt32(str.Substring(0, idx));
						str = str.Substring(idx+1);
						DataMgr.Instance.arrParticle_1[i][t].SetBuy(nValue);
					}
					else
					{
						int nValue = System.Convert.ToInt32(str);
						DataMgr.Instance.arrParticle_1[i][t].SetBuy(nValue);
						break;	
					}
				}
			}

			str = FenvotroJson.Instance.getStr("particle2_"+i);
			if(str != null)
			{
				for(int t=0; t<DataMgr.Instance.arrParticle_2[i].Count; t++)
				{
					int idx = str.IndexOf(",");
					if(idx >= 0)
					{	
						int nValue = System.Convert.ToInt32(str.Substring(0, idx));
						str = str.Substring(idx+1);
						DataMgr.Instance.arrParticle_2[i][t].SetBuy(nValue);
					}
					else
					{
						int nValue = System.Convert.ToInt32(str);
						DataMgr.Instance.arrParticle_2[i][t].SetBuy(nValue);
						break;	
					}
				}
			}

			str = FenvotroJson.Instance.getStr("particle3_"+i);
			if(str != null)
			{
				for(int t=0; t<DataMgr.Instance.arrParticle_3[i].Count; t++)
				{
					int idx = str.IndexOf(",");
					if(idx >= 0)
					{	
						int nValue = System.Convert.ToInt32(str.Substring(0, idx));
						str = str.Substring(idx+1);
						DataMgr.Instance.arrParticle_3[i][t].SetBuy(nValue);
					}
					else
					{
						int nValue = System.Convert.ToInt32(str);
						DataMgr.Instance.arrParticle_3[i][t].SetBuy(nValue);
						break;	
					}
				}
			}
		}
	}



	//보물 데이타
	public void SaveTreasureData()
	{
		FenvotroJson.Instance.createBegan ();
		SetTreasureData ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("treasureData", FenvotroJson.Instance.getCreateData ());
	}
	
	public void LoadTreasureData()
	{
		string sz = SecurityPlayerPrefs.GetString ("treasureData", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetTreasureData ();
		}
	}
	
	void SetTreasureData()
	{
		// Each of the five treasure groups produces three parallel lists under treasureList,
		// treasureOrder and treasurePrice with the group index appended, such as treasureOrder2;
		// item i of each list belongs to the same treasure.
		for(int index=0; index<5; index++)
		{
			string str = string.Empty;
			for(int i=0; i<DataMgr.Instance.arrTreasure[index].Count; i++)
				str+= DataMgr.Instance.arrTreasure[index][i].GetLevel()+ ",";
			
			if(str.Length > 0) 
			{
				str = str.Substring(0, str.Length-1);	
			}
			FenvotroJson.Instance.createData("treasureList"+index, str);
			
			str = string.Empty;
			for(int i=0; i<DataMgr.Instance.arrTreasure[index].Count; i++)
				str+= DataMgr.Instance.arrTreasure[index][i].GetBuyOrder()+ ",";
			
			if(str.Length > 0) 
			{
				str = str.Substring(0, str.Length-1);	
			}
			
			FenvotroJson.Instance.createData("treasureOrder"+index, str);
			
			str = string.Empty;
			for(int i=0; i<DataMgr.Instance.arrTreasure[index].Count; i++)
				str+= DataMgr.Instance.arrTreasure[index][i].GetBuyPoint()+ ",";
			
			if(str.Length > 0) 
			{
				str = str.Substring(0, str.Length-1);	
			}
			
			FenvotroJson.Instance.createData("treasurePrice"+index, str);
		}
	}
	
	void GetTreasureData()
	{
		for(int index=0; index<5; index++)
		{
			// The level, order and price fields are read independently, so a missing field leaves
			// only that property unchanged for the group.
			string str = FenvotroJson.Instance.getStr("treasureList"+index);
			if(str != null)
			{
				for(int i=0; i<DataMgr.Instance.arrTreasure[index].Count; i++)
				{
					int idx = str.IndexOf(",");
					if(idx >= 0)
					{	
						int nValue = System.Convert.ToInt32(str.Substring(0, idx));
						str = str.Substring(idx+1);
						DataMgr.Instance.arrTreasure[index][i].SetLevel(nValue);
					}
					else
					{
						int nValue = System.Convert.ToInt32(str);
						DataMgr.Instance.arrTreasure[index][i].SetLevel(nValue);
						break;	
					}
				}
			}
			
			str = FenvotroJson.Instance.getStr("treasureOrder"+index);
			if(str != null)
			{
				for(int i=0; i<DataMgr.Instance.arrTreasure[index].Count; i++)
				{
					int idx = str.IndexOf(",");
					if(idx >= 0)
					{	
						int nValue = System.Convert.ToInt32(str.Substring(0, idx));
						str = str.Substring(idx+1);
						DataMgr.Instance.arrTreasure[index][i].SetBuyOrder(nValue);
					}
					else
					{
						int nValue = System.Convert.ToInt32(str);
						DataMgr.Instance.arrTreasure[index][i].SetBuyOrder(nValue);
						break;	
					}
				}
			}
			
			str = FenvotroJson.Instance.getStr("treasurePrice"+index);
			if(str != null)
			{
				for(int i=0; i<DataMgr.Instance.arrTreasure[index].Count; i++)
				{
					int idx = str.IndexOf(",");
					if(idx >= 0)
					{	
						// Prices are parsed with ToInt64 while level and order use ToInt32, which
						// matches SetBuyPoint taking a long.
						long nValue = System.Convert.ToInt64(str.Substring(0, idx));
						str = str.Substring(idx+1);
						DataMgr.Instance.arrTreasure[index][i].SetBuyPoint(nValue);
					}
					else
					{
						long nValue = System.Convert.ToInt64(str);
						DataMgr.Instance.arrTreasure[index][i].SetBuyPoint(nValue);
						break;	
					}
				}
			}
		}
	}








	//부활 보물 데이타
	public void SaveReviveTreasureData()
	{
		FenvotroJson.Instance.createBegan ();
		SetReviveTreasureData ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("reviveTreasureData", FenvotroJson.Instance.getCreateData ());
	}
	
	public void LoadReviveTreasureData()
	{
		string sz = SecurityPlayerPrefs.GetString ("reviveTreasureData", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetReviveTreasureData ();
		}
	}
	
	void SetReviveTreasureData()
	{
		string str = string.Empty;
		for(int i=0; i<DataMgr.Instance.arrReviveTreasure.Count; i++)
			str+= DataMgr.Instance.arrReviveTreasure[i].GetLevel()+ ",";
		// Unlike the other Set methods, this trims without a length check, so arrReviveTreasure
		// must hold at least one treasure when saving.
		str = str.Substring (0, str.Length - 1);
		FenvotroJson.Instance.createData("reviveTreasure", str);
	}
	
	void GetReviveTreasureData()
	{
		string str = FenvotroJson.Instance.getStr("reviveTreasure");
		if(str != null)
		{
			for(int i=0; i<DataMgr.Instance.arrReviveTreasure.Count; i++)
			{
				int idx = str.IndexOf(",");
				if(idx >= 0)
				{	
					int nValue = System.Convert.ToInt32(str.Substring(0, idx));
					str = str.Substring(idx+1);
					DataMgr.Instance.arrReviveTreasure[i].SetLevel(nValue);
				}
				else
				{
					int nValue = System.Convert.ToInt32(str);
					DataMgr.Instance.arrReviveTreasure[i].SetLevel(nValue);
					break;	
				}
			}
		}
	}
	
	
	
	
	//스킬 슬롯
	public void SaveSkillSlot()
	{
		FenvotroJson.Instance.createBegan ();
		SetSkillSlot ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("skillslotData", FenvotroJson.Instance.getCreateData ());
	}
	
	public void LoadSkillSlot()
	{
		string sz = SecurityPlayerPrefs.GetString ("skillslotData", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetSkillSlot ();
		}
	}
	
	void SetSkillSlot()
	{
		string str = string.Empty;
		// Slots are numbered 1 to 6, not 0 to 5; each is written as 1 when IsSkillSlot is true and
		// 0 otherwise, so slots 1 and 3 alone give 1,0,1,0,0,0.
		for(int i=1; i<=6; i++)
		{
			if(DataMgr.Instance.IsSkillSlot(i))
				str+= "1,";
			else
				str+= "0,";
		}

		// The loop always appends six items, so there is always a trailing comma for this trim to
		// remove.
		str = str.Substring (0, str.Length - 1);
		FenvotroJson.Instance.createData("skillslot", str);
	}
	
	void GetSkillSlot()
	{
		string str = FenvotroJson.Instance.getStr("skillslot");
		if(str != null)
		{
			for(int i=1; i<=6; i++)
			{
				int idx = str.IndexOf(",");
				if(idx >= 0)
				{	
					int nValue = System.Convert.ToInt32(str.Substring(0, idx));
					str = str.Substring(idx+1);
					// Only an exact 1 restores a slot as true; any other number, such as 2,
					// restores it as false.
					if(nValue == 1)
						DataMgr.Instance.SetSkillSlot(i, true, false);
					else
						DataMgr.Instance.SetSkillSlot(i, false, false);
				}
				else
				{
					int nValue = System.Convert.ToInt32(str);
					if(nValue == 1)
						DataMgr.Instance.SetSkillSlot(i, true, false);
					else
						DataMgr.Instance.SetSkillSlot(i, false, false);
					break;	
				}
			}
		}
	}
	
	

	
	
	
	//버프 데이터
	public void SaveTimeBuffData()
	{
		FenvotroJson.Instance.createBegan ();
		SetTimeBuffData ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("timeBuffData", FenvotroJson.Instance.getCreateData ());
	}
	
	public void LoadTimeBuffData()
	{
		string sz = SecurityPlayerPrefs.GetString ("timeBuffData", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetTimeBuffData ();
		}
	}
	
	void SetTimeBuffData()
	{
		// The buffs are stored as buff1, buff2 and buff3 in gold, speed, attack order, and
		// GetTimeBuffData reads them back as ints in that same order.
		FenvotroJson.Instance.createData("buff1", DataMgr.Instance.GetTimeBuffGold());
		FenvotroJson.Instance.createData("buff2", DataMgr.Instance.GetTimeBuffSpeed());
		FenvotroJson.Instance.createData("buff3", DataMgr.Instance.GetTimeBuffAtk());
	}
	
	void GetTimeBuffData()
	{
		DataMgr.Instance.SetTimeBuffGold(FenvotroJson.Instance.getInt("buff1"), false);
		DataMgr.Instance.SetTimeBuffSpeed(FenvotroJson.Instance.getInt("buff2"), false);
		DataMgr.Instance.SetTimeBuffAtk(FenvotroJson.Instance.getInt("buff3"), false);
	}
	


	//ADS 지연 데이터
	public void SaveAdsTimeData()
	{
		FenvotroJson.Instance.createBegan ();
		SetAdsTimeData ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("adsTimeData", FenvotroJson.Instance.getCreateData ());
	}
	
	public void LoadAdsTimeData()
	{
		string sz = SecurityPlayerPrefs.GetString ("adsTimeData", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetAdsTimeData ();
		}
	}
	
	void SetAdsTimeData()
	{
		// The four delays are separate fields, each read back with getInt and passed to its
		// DataMgr setter with false.
		FenvotroJson.Instance.createData("adsGoldTime", DataMgr.Instance.GetAdsGoldDelay());
		FenvotroJson.Instance.createData("adsJewelTime", DataMgr.Instance.GetAdsJewelDelay());
		FenvotroJson.Instance.createData("adsReviveTime", DataMgr.Instance.GetAdsReviveDelay());
		FenvotroJson.Instance.createData("adsSpeedTime", DataMgr.Instance.GetAdsSpeedDelay());
	}
	
	void GetAdsTimeData()
	{
		DataMgr.Instance.SetAdsGoldDelay(FenvotroJson.Instance.getInt("adsGoldTime"), false);
		DataMgr.Instance.SetAdsJewelDelay(FenvotroJson.Instance.getInt("adsJewelTime"), false);
		DataMgr.Instance.SetAdsReviveDelay(FenvotroJson.Instance.getInt("adsReviveTime"), false);
		DataMgr.Instance.SetAdsSpeedDelay(FenvotroJson.Instance.getInt("adsSpeedTime"), false);
	}








	//쿠폰 데이터
	public void SaveCouponData()
	{
		FenvotroJson.Instance.createBegan ();
		SetCouponData ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("couponData", FenvotroJson.Instance.getCreateData ());
	}
	
	public void LoadCouponData()
	{
		string sz = SecurityPlayerPrefs.GetString ("couponData", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetCouponData ();
		}
	}
	
	void SetCouponData()
	{
		// Each coupon string becomes one list record with a single name field; duplicate strings
		// are written as they appear.
		FenvotroJson.Instance.createListBegan ();
		for (int i=0; i<DataMgr.Instance.arrCouponData.Count; i++) 
		{
			FenvotroJson.Instance.createListData("name" ,DataMgr.Instance.arrCouponData[i]);
			FenvotroJson.Instance.createListNext ();
		}
		FenvotroJson.Instance.createData ("couponData", FenvotroJson.Instance.getCreateList ());
	}
	
	void GetCouponData()
	{
		// The list is cleared before reading, so loading replaces the coupon list instead of
		// appending to it, and a stored list with no records leaves it empty.
		DataMgr.Instance.arrCouponData.Clear ();
		int nListCount = FenvotroJson.Instance.getListCount ("couponData");
		for (int i=0; i<nListCount; i++) 
		{
			string str = FenvotroJson.Instance.getListStr("name", i);
			DataMgr.Instance.arrCouponData.Add(str);
		}
	}





	//게임센터 아이디 저장
	public void SaveGameCenterId()
	{
		FenvotroJson.Instance.createBegan ();
		SetGameCenterData ();
		FenvotroJson.Instance.createEnded ();
		SecurityPlayerPrefs.SetString ("gameCenterData", FenvotroJson.Instance.getCreateData ());
	}

	public void LoadGameCenterId()
	{
		string sz = SecurityPlayerPrefs.GetString ("gameCenterData", string.Empty);
		if (FenvotroJson.Instance.IsJsonData (sz)) {
			GetGameCenterData ();
		}
	}
	
	void SetGameCenterData()
	{
		// Two ids are kept: gid from GetSaveGooglePlayId and iid from GetSaveGameCenterId.
		FenvotroJson.Instance.createData("gid", FenvotroGameCenter.Instance.GetSaveGooglePlayId());
		FenvotroJson.Instance.createData("iid", FenvotroGameCenter.Instance.GetSaveGameCenterId());
	}
	
	void GetGameCenterData()
	{
		// Both ids go to FenvotroGameCenter exactly as getStr returns them; no null check is made
		// here.
		FenvotroGameCenter.Instance.SetSaveGooglePlayId(FenvotroJson.Instance.getStr("gid"));
		FenvotroGameCenter.Instance.SetSaveGameCenterId(FenvotroJson.Instance.getStr("iid"));
	}
	//게임센터 아이디 끝
	
	
	
	
	//클라우드 데이터 저장 및 로드
	public string SaveCloudData()
	{
		// One createBegan/createEnded pair wraps every Set method, so all sections land in one
		// document; this relies on every section using distinct field names, and a new section
		// must not reuse an existing one.
		FenvotroJson.Instance.createBegan ();
		SetGameData();
		SetPlayData();
		SetPlayerData();
		SetPlayerGameData();
		SetTreasureData();
		SetReviveTreasureData();
		SetSkillSlot();
		SetCouponData();
		SetTimeBuffData();
		SetAdsTimeData();
		SetGameCenterData();
		SetQuestData();
		SetRaidQuestData();
		
		SetPetData();
		SetPet3StageData();

		SetPack3Data();
		SetPack4Data();
		SetParticleData();
		SetEvolStoneData();
		SetSoulBoxData();
		SetCostumeData();
		
		FenvotroJson.Instance.createEnded ();
		
		// Returns the text instead of storing it; nothing in this method writes
		// SecurityPlayerPrefs.
		return FenvotroJson.Instance.getCreateData();
	}
	
	public void LoadCloudData(string loadCloudData)
	{
		// Text that fails IsJsonData changes nothing: DataMgr and the stored sections keep their
		// current contents.
		if (FenvotroJson.Instance.IsJsonData (loadCloudData)) 
		{
			// InitData runs before any Get, so the cloud values are applied on top of DataMgr's
			// newly initialised state rather than the current session's values.
			DataMgr.Instance.InitData ();
			
			// The Get calls read fields from the cloud document through FenvotroJson.Instance, and
			// all of them run before any Save, because each Save starts a new build with
			// createBegan on that same instance.
			GetGameData ();
			GetPlayData ();
			GetPlayerData ();
			GetPlayerGameData ();
			GetTreasureData ();
			GetReviveTreasureData ();
			GetSkillSlot ();
			GetCouponData ();
			GetTimeBuffData ();
			GetAdsTimeData ();
			GetGameCenterData ();	
			GetQuestData ();
			GetRaidQuestData ();
			GetPetData ();
			GetPet3StageData ();
			GetPack3Data ();
			GetPack4Data ();
			GetParticleData ();
			GetEvolStoneData ();
			GetSoulBoxData ();
			GetCostumeData ();
			
			// Each section is then written back to its own local key, so the next LoadData reads
			// the cloud values.
			SaveGameData ();
			SavePlayData ();
			SavePlayerData ();
			SavePlayerGameData ();
			SaveTreasureData ();
			SaveReviveTreasureData ();
			SaveSkillSlot ();
			SaveCouponData ();
			SaveTimeBuffData ();
			SaveAdsTimeData ();
			SaveGameCenterId ();
			SaveQuestData ();
			SaveRaidQuestData ();
			SavePetData ();
			SavePet3StageData ();
			SavePack3Data ();
			SavePack4Data ();
			SaveParticleData ();
			SaveEvolStoneData ();
			SaveSoulBoxData ();
			SaveCostumeData ();
		}
	}
}
