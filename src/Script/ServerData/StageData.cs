/*
 * Decodes an AES-encrypted JSON array of stage rows into StageDataInfo objects and exposes the row
 * for the current stage. SetStageDataText must run first to fill the table, then SetNowStage picks
 * the row. Each getter then indexes the table through the stored stage. The current stage itself
 * is kept XOR-encoded and decoded on every read.
 */
using UnityEngine;

// Json単体保持
using SimpleJSON;

public class StageData
{
	/// <summary>
	/// Number of rows parsed; this is also the highest valid stage number.
	/// </summary>
	private int count;
	private StageDataInfo[] stageData;
	/// <summary>
	/// The 0-based current row index, stored in encoded form.
	/// </summary>
	private string nowStage;

	public void SetStageDataText(string text){

		// The text is decrypted before parsing; each array element is one stage.
		JSONNode node = JSON.Parse(FenvotroEncrypt.AesDecrypt(text));
		this.count = node.Count;
		this.stageData = new StageDataInfo[this.count];
		string name;
		int bossChk;

		double clearGold;		// クリアごとのお金
		double clearCash;		// クリアするとアップグレードのお金
		double clearRebirth;	// クリアで転生ポイント

		double blockGold;	    // ブロックを出したお金

		double monsterGold;		// 敵を倒してお金

		double bossHp;			// ボスの体力
		double bossAtk;			// ボスの攻撃力

		double monsterHp;		// 通常の敵の体力
		double monsterAtk;		// 通常の敵の攻撃力

		int monsterCnt;			// 平均的な数

		// Scratch buffers reused for every row; each value is handed straight to SetMonsterInfo.
		int[] monsterTurn = new int[6];
		int[] monsterImgID = new int[6];

		for(int i=0;i<this.count;++i){
			// Row keys: A name, B block gold, C monster gold, D clear gold, E clear cash, F
			// rebirth, G boss flag, H count, K/L monster HP/attack, M/N boss HP/attack.
			name = node[i]["A"];

			blockGold = node[i]["B"].AsDouble;
			monsterGold = node[i]["C"].AsDouble;
			clearGold = node[i]["D"].AsDouble;
			clearCash = node[i]["E"].AsDouble;
			clearRebirth = node[i]["F"].AsDouble;

			bossChk = node[i]["G"].AsInt;
			monsterCnt = node[i]["H"].AsInt;

			bossHp = node[i]["M"].AsDouble;
			bossAtk = node[i]["N"].AsDouble;
			monsterHp = node[i]["K"].AsDouble;
			monsterAtk = node[i]["L"].AsDouble;

			// This local shadows the field of the same name; the field is reached through
			// this.stageData.
			StageDataInfo stageData = new StageDataInfo();
			this.stageData[i] = stageData;

			stageData.SetInfo(name, bossChk, clearGold, clearCash, clearRebirth, blockGold, monsterGold, bossHp, bossAtk, monsterHp, monsterAtk, monsterCnt);

			for(int j=0;j<6;++j){
				
				// Slot j reads keys J1–J6 for turns and I1–I6 for image IDs.
				monsterTurn[j] = node[i]["J"+(j+1)].AsInt;
				monsterImgID[j] = node[i]["I"+(j+1)].AsInt;

				stageData.SetMonsterInfo(j, monsterTurn[j], monsterImgID[j]);
			}
		}
	}

	private void SetNowStageEnc (int value) {
		this.nowStage = FenvotroEncrypt.XorEncrypt (value);
	}

	private int GetNowStage() {
		return FenvotroEncrypt.XorDecryptInt (this.nowStage);
	}

	public void SetNowStage(int stage){
		// Stage numbers are 1-based: stage 1 maps to row 0 and stage count maps to the last row.
		this.SetNowStageEnc (stage - 1);
	}

	public int GetMaxStage(){
		return this.count;
	}

	// クリアゴールド
	public double GetClearGold(){
		return this.stageData[this.GetNowStage()].GetClearGold();
	}

	// クリアキャッシュ
	public double GetClearCash(){
		return this.stageData[this.GetNowStage()].GetClearCash();
	}

	// クリア転生ポイント
	public double GetClearRebirth(){
		return this.stageData[this.GetNowStage()].GetClearRebirth();
	}

	// ブロックゴールド
	public double GetBlockGold(){
		return this.stageData[this.GetNowStage()].GetBlockGold();
	}

	public string GetName(){
		return this.stageData[this.GetNowStage()].GetName();
	}

	public double GetMobGold(){
		return this.stageData[this.GetNowStage()].GetMonsterGold();
	}

	public int GetBossChk(){
		return this.stageData[this.GetNowStage()].GetBossChk();
	}

	public double GetBossHp(){
		return this.stageData[this.GetNowStage()].GetBossHp();
	}

	public double GetBossAtk(){
		return this.stageData[this.GetNowStage()].GetBossAtk();
	}

	public double GetHp(){
		return this.stageData[this.GetNowStage()].GetMonsterHp();
	}

	public double GetAtk(){
		return this.stageData[this.GetNowStage()].GetMonsterAtk();
	}

	// 平均の数を取得
	public int GetMobCnt(){
		return this.stageData[this.GetNowStage()].GetMonsterCnt();
	}

	// 0オリジンで(2-0)
	public int GetTurn(int mobCnt = 1){
		// The 1-based slot 1–6 maps to index 0–5, so GetTurn(3) returns the row's J3 value.
		return this.stageData[this.GetNowStage()].GetMonsterTurn(mobCnt - 1);
	}

	// 0オリジンで(2-0)
	public int GetMobImgID(int mobCnt = 1){
		// Image IDs below 1 are raised to 1, so a 0 in I4 gives image 1 for slot 4.
		if(this.stageData[this.GetNowStage()].GetMonsterImgID(mobCnt - 1) < 1)
        {
			return 1;
        }
		return this.stageData[this.GetNowStage()].GetMonsterImgID(mobCnt - 1);
	}

}
