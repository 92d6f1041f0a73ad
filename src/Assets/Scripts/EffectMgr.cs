/*
 * Pre-creates pools of hidden effect objects (hit sparks, gold, block, skill, pet, heal and raid
 * particles) and lends them out on request. Awake publishes the one instance through Instance.
 * Start builds the pools that don't depend on players. PlayerAddEff must then be called once
 * GameMgr.Instance.player holds four entries, because it fills arrays Start allocated and parents
 * effects to those players. Most request methods take the first inactive pool entry, place it and
 * activate it; when every entry is active the request is silently dropped, so pool sizes cap how
 * many copies can show at once.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;


public class EffectMgr : MonoBehaviour {

	#region Variables
	/// <summary>
	/// Set in Awake with no duplicate check, so if a second EffectMgr wakes, the later one wins.
	/// </summary>
	private static EffectMgr _instance = null;

	public static EffectMgr Instance
	{
		get { return _instance; }
	}
    public Speech speech;
	public GameObject effectParent;
	public GameObject skillEffectParent;		// 스킬 이팩트 부모 object

	public GameObject[] skillEffectPrefabs;		// 스킬 이팩트 모음 (프리팹 형식의)
	public GameObject[] skillEffectPrefabs2;		// 스킬 이팩트 모음 (프리팹 형식의)
	/// <summary>
	/// Sized in Start as [skillEffectPrefabs.Length, 10], one row per prefab and ten slots per row.
	/// </summary>
	public GameObject[,] skillEffect;			// 스킬 이팩트 배열
	public GameObject[] skillEffect2;			// 스킬 이팩트 배열
	public GameObject hitEffectObj;				// 타격이펙트 원본
	[HideInInspector] public GameObject[] hitEffects;					// 타격이펙트 배열
	public Transform mobCenterPos;				// 몬스터 센터 위치
	public Transform prCenterPos;				// 프리스트 센터위치
	public float effScale = 100f;				// 이펙트 스케일
	public GameObject skillSprite;				// 스킬 아이콘 이팩트
	[HideInInspector] public SkillSpriteEff[] SkillSpriteEff;		// 이팩트 배열
	public GameObject goldParentObj;			// 골드 부모 오브젝트
	public GameObject goldObj;					// 골드 원본
	[HideInInspector] public GameObject[] goldEff;						// 골드
	public GameObject blockEffParent;			// 블럭 이펙트 부모 오브젝트
	public GameObject blockEffObj;				// 블럭 이펙트
	[HideInInspector] public BlockEff[] blockEff;						// 블럭이펙트
	public GameObject blockCoinEffObj;			// 블럭 이펙트
	[HideInInspector] public BlockCoinEff[] blockCoinEff;				// 블럭이펙트
	public GameObject blockMatchEffObj;			// 블럭매치 이팩트 오브젝트
	[HideInInspector] public BlockMatchEff[] blockMatchEff;				// 블럭매치 이팩트
	public RuntimeAnimatorController[] blockMatchAnims;					// 블럭매치 이팩트 애니메이션
	public GameObject clearLbParent;			// 게임 클리어 플로팅 텍스트 부모 오브젝트
	public GameObject clearLbObj;				// 게임 클리어 플로팅 텍스트 오브젝트
	[HideInInspector] public ClearLabel[] clearLb;						// 게임 클리어 플로팅 텍스트
	public GameObject objPet1_Hit;				// 펫 1번 히트 이펙트
	public GameObject objPet1_FireBall;			// 펫 1번 파이어 볼 이펙트
	public GameObject objPet2_Buff;				// 펫 2번 버프 이펙트 원본
	public GameObject objPet2_Debuff;			// 펫 2번 디버프 이펙트
	public GameObject objPet2_Atk;				// 펫 2번 공격 이펙트
	public GameObject objPet4_Skill2;			// 펫 4번 스킬2 슬로우 이펙트
	public GameObject objPet4_Skill3;			// 펫 4번 스킬3 독 이펙트 
	/// <summary>
	/// These four pet pools are sized 8 here, and Start fills all of them in one loop over
	/// pet1_FireBall.Length, so they must stay the same length.
	/// </summary>
	[HideInInspector] public GameObject[] pet1_Hit = new GameObject[8];// 펫 1번 히트 이펙트
	[HideInInspector] public Pet1_FireBall[] pet1_FireBall = new Pet1_FireBall[8];	// 펫 1번 파이어 볼 이펙트
	[HideInInspector] public GameObject[] pet2_Buff = new GameObject[8];				// 펫 2번 버프 이펙트
	[HideInInspector] public GameObject[] pet2_Debuff = new GameObject[8];				// 펫 2번 디버프
	[HideInInspector] public GameObject pet2_Atk;						// 펫 2번 공격
	[HideInInspector] public GameObject[] pet4_Skill2;					// 펫 4번 스킬2
	[HideInInspector] public GameObject[] pet4_Skill3;					// 펫 4번 스킬3
	public GameObject bongSkill1Obj;			// 전사 스킬1 이팩트 오브젝트
	public GameObject bongSkill2Obj;			// 전사 스킬2 이팩트 오브젝트
	public GameObject bongSkill3Obj;			// 전사 스킬3 이팩트 오브젝트
	public GameObject bongBloodObj;				// 전사 피수치 이펙트
	public GameObject bongBloodHitObj;			// 전사 피흡수 이펙트
	public GameObject bongSkill3_EnergyObj;		// 전사 스킬3 에너지 폭발 이팩트 오브젝트
	[HideInInspector] public Animator[] bongSkill1;						// 전사 스킬1 이팩트
	[HideInInspector] public Animator[] bongSkill2;						// 전사 스킬2 이팩트
	[HideInInspector] public Animator[] bongSkill3;						// 전사 스킬3 이팩트
	[HideInInspector] public BloodEff[] bongBlood;						// 전사 피수치 이펙트
	[HideInInspector] public GameObject[] bongBloodHit;					// 전사 피흡수 이펙트
	[HideInInspector] public Animator bongSkill3_Energy;				// 전사 스킬3 에너지 폭발 이팩트
	public GameObject archerAtkEff;				// 궁수 기본 공격 이팩트
	public GameObject archerSkill1;				// 궁수 스킬1 이팩트
	public GameObject archerSkill2;				// 궁수 스킬2 이팩트
	public GameObject archerSkill3;				// 궁수 스킬3 이팩트
	public GameObject archerSkill3_EnergyObj;	// 궁수 스킬3 에너지 폭발 이팩트 오브젝트
	public GameObject archerSkill1Hit;			// 궁수 스킬1 이팩트 히트
	public GameObject archerSkill2Hit;			// 궁수 스킬2 이팩트 히트
	[HideInInspector] public Animator acSkill1Hit;						// 궁수 스킬1 이팩트 히트 
	[HideInInspector] public Animator acSkill2Hit;						// 궁수 스킬2 이팩트 히트
	[HideInInspector] public ArcherEff acAtkEff;						// 궁수 기본 공격 이팩트
	[HideInInspector] public ArcherEff acSkill1;						// 궁수 스킬1 이팩트
	[HideInInspector] public ArcherEff acSkill2;						// 궁수 스킬2 이팩트
	[HideInInspector] public Animator acSkill3;							// 궁수 스킬3 이팩트
	[HideInInspector] public Animator acSkill3_Energy;					// 궁수 스킬3 에너지 폭발 이팩트
	public GameObject magicianSkill1Obj;		// 마법사 스킬1 이팩트 오브젝트
	public GameObject magicianSkill2Obj;		// 마법사 스킬2 이팩트 오브젝트
	public GameObject magicianSkill3Obj;		// 마법사 스킬3 이팩트 오브젝트
	public GameObject magicianSkill1HitObj;		// 마법사 스킬1 이팩트 히트 오브젝트
	public GameObject magicianSkill2HitObj;		// 마법사 스킬2 이팩트 히트 오브젝트
	public GameObject magicianSkill3_EnergyObj;	// 마법사 스킬3 에너지 폭발 이팩트 오브젝트
	[HideInInspector] public MagicianEff[] magicianSkill1;				// 마법사 스킬1 이팩트
	[HideInInspector] public MagicianEff[] magicianSkill2;				// 마법사 스킬2 이팩트
	[HideInInspector] public Animator[] magicianSkill3;					// 마법사 스킬3 이팩트
	[HideInInspector] public Animator[] magicianSkill1Hit;				// 마법사 스킬1 이팩트 히트
	[HideInInspector] public Animator[] magicianSkill2Hit;				// 마법사 스킬2 이팩트 히트
	[HideInInspector] public Animator magicianSkill3_Energy;			// 마법사 스킬3 에너지 폭발 이팩트
	public GameObject priestHealObj;			// 힐량 이팩트 오브젝트
	public GameObject priestSkill1Obj;			// 프리스트 스킬1 이팩트 오브젝트
	public GameObject priestSkill2Obj;			// 프리스트 스킬2 이팩트 오브젝트
	public GameObject priestSkill3Obj;			// 프리스트 스킬3 이팩트 오브젝트
	public GameObject priestSkillHitObj;		// 프리스트 스킬 이팩트 타격 오브젝트
	public GameObject priestSkill3_HealObj;		// 프리스트 스킬3 이팩트 타격 오브젝트	
	public GameObject priestSkill3_EnergyObj;	// 프리스트 스킬3 에너지 폭발 이팩트 오브젝트
	[HideInInspector] public GameObject[] priestHeal;
	[HideInInspector] public Animator[] priestSkill1;					// 프리스트 스킬1 이팩트
	[HideInInspector] public Animator[] priestSkill2;					// 프리스트 스킬2 이팩트
	[HideInInspector] public Animator priestSkill3;						// 프리스트 스킬3 이팩트
	[HideInInspector] public Animator[] priestSkillHit;					// 프리스트 스킬 이팩트 타격
	[HideInInspector] public Animator priestSkill3_Heal;				// 프리스트 스킬3 이팩트 타격	
	[HideInInspector] public Animator priestSkill3_Energy;				// 프리스트 스킬3 에너지 폭발 이팩트
	public GameObject[] objRaidPar_1;
	public GameObject[] objRaidPar_2;
	public GameObject[] objRaidPar_3;
	/// <summary>
	/// Indexed [player 0..3, prefab index]; InitRaidParticle sizes them 4x4, 4x4 and 4x5 and
	/// PlayerAddEff fills them.
	/// </summary>
	public GameObject[,] raidParticle_1;
	public GameObject[,] raidParticle_2;
	public GameObject[,] raidParticle_3;
	#endregion



	#region Enum
	public enum SKillEffect
	{
		Sword = 0,
		Bow = 1,
		Magic = 2,
		Heal1 = 3,
		Heal2 = 4,
	};
	#endregion


	#region 초기 세팅
	/// <summary>
	/// Runs before any Start, so other objects can reach Instance from their own Start.
	/// </summary>
	private void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Builds every pool that needs no player object; arrays for player skills are only allocated
	/// here and filled later by PlayerAddEff.
	/// </summary>
	private void Start () 
	{
		// Pool sizes set the maximum number of copies visible at once, e.g. at most 100 gold
		// pieces or 50 block effects.
		goldEff = new GameObject[100];
		blockEff = new BlockEff[50];
		blockCoinEff = new BlockCoinEff[50];
		clearLb = new ClearLabel[10];
		SkillSpriteEff = new SkillSpriteEff[15];
		// The skillEffect arrays are only sized here from the prefab arrays; an empty prefab array
		// gives zero rows.
		skillEffect = new GameObject[skillEffectPrefabs.Length, 10];
		skillEffect2 = new GameObject[skillEffectPrefabs2.Length];
		hitEffects = new GameObject[10];
		
		bongSkill1 = new Animator[10];
		bongSkill2 = new Animator[10];
		bongSkill3 = new Animator[17];
		bongBlood = new BloodEff[20];
		bongBloodHit = new GameObject[20];

		magicianSkill1 = new MagicianEff[50];
		magicianSkill2 = new MagicianEff[50];
		magicianSkill3 = new Animator[2];
		magicianSkill1Hit = new Animator[50];
		magicianSkill2Hit = new Animator[50];

		priestHeal = new GameObject[5];
		priestSkill1 = new Animator[10];
		priestSkill2 = new Animator[5];
		priestSkillHit = new Animator[20];

		// Archer hit effects are single instances, so a new archer hit can only reuse one that is
		// already inactive.
		acSkill1Hit = NGUITools.AddChild(effectParent, archerSkill1Hit).GetComponent<Animator>();
		acSkill1Hit.transform.localScale = Vector2.one * effScale;
		acSkill1Hit.gameObject.SetActive(false);
		acSkill2Hit = NGUITools.AddChild(effectParent, archerSkill2Hit).GetComponent<Animator>();
		acSkill2Hit.transform.localScale = Vector2.one * effScale;
		acSkill2Hit.gameObject.SetActive(false);
		blockMatchEff = new BlockMatchEff[50];

		pet2_Atk = new GameObject();
		pet2_Atk = NGUITools.AddChild(skillEffectParent, objPet2_Atk);
		pet2_Atk.gameObject.SetActive(false);
		pet4_Skill2 = new GameObject[10];
		pet4_Skill3 = new GameObject[3];
		// Must run before PlayerAddEff, which reads the raid prefabs and arrays this call creates.
		InitRaidParticle();

		#region 스킬 이팩트 생성
		// One loop fills the fireball, hit, buff and debuff pools, so their lengths must match
		// pet1_FireBall.Length (8).
		for (int i = 0; i < pet1_FireBall.Length; i++)
		{
			pet1_FireBall[i] = NGUITools.AddChild(skillEffectParent, objPet1_FireBall).GetComponent<Pet1_FireBall>();
			pet1_FireBall[i].gameObject.SetActive(false);
			pet1_Hit[i] = NGUITools.AddChild(skillEffectParent, objPet1_Hit);
			pet1_Hit[i].SetActive(false);
			pet2_Buff[i] = NGUITools.AddChild(skillEffectParent, objPet2_Buff);
			pet2_Buff[i].SetActive(false);
			pet2_Debuff[i] = NGUITools.AddChild(skillEffectParent, objPet2_Debuff);
			pet2_Debuff[i].SetActive(false);
		}
		// pet4_Skill2 has 10 slots and pet4_Skill3 only 3, so the guard fills Skill3 on just the
		// first three passes.
		for (int i = 0; i < pet4_Skill2.Length; i++)
		{
			pet4_Skill2[i] = NGUITools.AddChild(skillEffectParent, objPet4_Skill2);
			pet4_Skill2[i].SetActive(false);
			// Without this guard, index 3 would run past the end of pet4_Skill3.
			if (i < pet4_Skill3.Length)
			{
				pet4_Skill3[i] = NGUITools.AddChild(skillEffectParent, objPet4_Skill3);
				pet4_Skill3[i].SetActive(false);
			}
		}
		#endregion

		#region 파티클 생성
		for (int i=0; i<SkillSpriteEff.Length; i++)
		{
			SkillSpriteEff[i] = NGUITools.AddChild(blockEffParent, skillSprite).GetComponent<SkillSpriteEff>();
			SkillSpriteEff[i].gameObject.SetActive(false);
		}
		// Block match effects get a fixed scale of 100 rather than effScale.
		for (int i = 0; i < blockMatchEff.Length; i++)
		{
			blockMatchEff[i] = NGUITools.AddChild(blockEffParent,blockMatchEffObj).GetComponent<BlockMatchEff>();
			blockMatchEff[i].transform.localScale = Vector2.one * 100f;
			blockMatchEff[i].gameObject.SetActive(false);
		}
		// Hit effects are parked off to the side; HitEffect moves each one onto its target before
		// activating it.
		for (int i = 0; i < hitEffects.Length; i++)
		{
			hitEffects[i] = NGUITools.AddChild(effectParent, hitEffectObj);
			hitEffects[i].transform.localScale = Vector2.one * 100f;
			hitEffects[i].transform.localPosition = Vector2.one * 300f;			// 이펙트는 타겟 위치로 옮길거라서  여기선 화면 밖으로 인식안되게
			hitEffects[i].SetActive(false);
		}
		// Gold pieces go under goldParentObj and rely on their Rigidbody2D, which SetGoldEff
		// pushes.
		for (int i = 0; i<goldEff.Length; i++)
		{
			goldEff[i] = NGUITools.AddChild(goldParentObj, goldObj);
			goldEff[i].transform.localScale = Vector2.one * 100;
			goldEff[i].SetActive(false);
		}
		// blockEff and blockCoinEff share this loop, so both pools must keep the same length (50).
		for (int i = 0; i < blockEff.Length; i++)
		{
			blockEff[i] = NGUITools.AddChild(blockEffParent, blockEffObj).GetComponent<BlockEff>();
			blockEff[i].gameObject.SetActive(false);

			blockCoinEff[i] = NGUITools.AddChild(blockEffParent, blockCoinEffObj).GetComponent<BlockCoinEff>();
			blockCoinEff[i].gameObject.SetActive(false);
		}
		for (int i = 0; i<clearLb.Length; i++)
		{
			clearLb[i] = NGUITools.AddChild(clearLbParent, clearLbObj).GetComponent<ClearLabel>();
			clearLb[i].gameObject.SetActive(false);
		}
		#endregion
	}
		

	/// <summary>
	/// Must be called after Start, because it writes into arrays Start allocates. It also needs
	/// GameMgr.Instance.player[0..3] to exist with their effParent, playerObj, effSpwanPoint and
	/// effParticleParent set. Calling it twice adds a second set of children and overwrites the
	/// references to the first set.
	/// </summary>
	public void PlayerAddEff() // 각 플레이어 이팩트 세팅
	{
		// The loop runs 20 times (bongBlood.Length); the inner guards limit skill 1 and 2 to their
		// 10 slots and skill 3 to its 17.
		for (int i = 0; i < bongBlood.Length; i++)
		{
			if (i < 10)
			{
				bongSkill1[i] = NGUITools.AddChild(skillEffectParent, bongSkill1Obj).GetComponent<Animator>();
				bongSkill1[i].transform.localScale = Vector2.one * effScale;
				bongSkill1[i].gameObject.SetActive(false);
				bongSkill2[i] = NGUITools.AddChild(skillEffectParent, bongSkill2Obj).GetComponent<Animator>();
				bongSkill2[i].transform.localScale = Vector2.one * effScale;
				bongSkill2[i].gameObject.SetActive(false);
			}
			if (i < bongSkill3.Length)
			{
				bongSkill3[i] = NGUITools.AddChild(skillEffectParent, bongSkill3Obj).GetComponent<Animator>();
				bongSkill3[i].transform.localScale = Vector2.one * effScale;
				bongSkill3[i].gameObject.SetActive(false);
			}
			bongBlood[i] = NGUITools.AddChild(skillEffectParent, bongBloodObj).GetComponent<BloodEff>();
			bongBlood[i].transform.localScale = Vector2.one;
			bongBlood[i].gameObject.SetActive(false);
			// Blood hit effects are children of player 0's effParent, and OnBloodHitEff never
			// moves them, so they always appear there.
			bongBloodHit[i] = NGUITools.AddChild(GameMgr.Instance.player[0].effParent, bongBloodHitObj);
			bongBloodHit[i].transform.localScale = Vector2.one;
			bongBloodHit[i].SetActive(false);
		}
		// Player indices are fixed here: 0 gets the warrior effects, 1 the archer, 2 the magician
		// and 3 the priest.
		bongSkill3_Energy = NGUITools.AddChild(GameMgr.Instance.player[0].effParent, bongSkill3_EnergyObj).GetComponent<Animator>();
		bongSkill3_Energy.transform.localScale = Vector2.one * effScale;
		bongSkill3_Energy.gameObject.SetActive(false);

		// Archer effects sit under player 1's own object at its effSpwanPoint, so they move with
		// that player.
		acAtkEff = NGUITools.AddChild(GameMgr.Instance.player[1].playerObj, archerAtkEff).GetComponent<ArcherEff>();
		acAtkEff.gameObject.SetActive(false);
		acAtkEff.transform.localScale = Vector2.one * effScale;
		acAtkEff.transform.localPosition = GameMgr.Instance.player[1].effSpwanPoint.transform.localPosition;
		acSkill1 = NGUITools.AddChild(GameMgr.Instance.player[1].playerObj, archerSkill1).GetComponent<ArcherEff>();
		acSkill1.gameObject.SetActive(false);
		acSkill1.transform.localScale = Vector2.one * effScale;
		acSkill1.transform.localPosition = GameMgr.Instance.player[1].effSpwanPoint.transform.localPosition;
		acSkill2 = NGUITools.AddChild(GameMgr.Instance.player[1].playerObj, archerSkill2).GetComponent<ArcherEff>();
		acSkill2.gameObject.SetActive(false);
		acSkill2.transform.localScale = Vector2.one * effScale;
		acSkill2.transform.localPosition = GameMgr.Instance.player[1].effSpwanPoint.transform.localPosition;
		acSkill3 = NGUITools.AddChild(GameMgr.Instance.player[1].playerObj, archerSkill3).GetComponent<Animator>();
		acSkill3.gameObject.SetActive(false);
		acSkill3.transform.localScale = Vector2.one * effScale;
		acSkill3.transform.localPosition = GameMgr.Instance.player[1].effSpwanPoint.transform.localPosition;
		// Unlike the other archer effects, the energy burst goes under player[1].gameObject and
		// keeps the prefab position.
		acSkill3_Energy = NGUITools.AddChild(GameMgr.Instance.player[1].gameObject, archerSkill3_EnergyObj).GetComponent<Animator>();
		acSkill3_Energy.gameObject.SetActive(false);
		acSkill3_Energy.transform.localScale = Vector2.one * effScale;


		// Loops 50 times (magicianSkill1Hit.Length); the guards stop skill 3 after its two slots.
		for (int i = 0; i < magicianSkill1Hit.Length; i++)
		{
			if (i < magicianSkill1.Length)
			{
				magicianSkill1[i] = NGUITools.AddChild(skillEffectParent, magicianSkill1Obj).GetComponent<MagicianEff>();
				// The animator comes from a child named "Skill1_Sprite"; if a prefab lacks that
				// child, Find returns null and GetComponent throws.
				magicianSkill1[i].myAnims = magicianSkill1[i].transform.Find("Skill1_Sprite").GetComponent<Animator>();
				magicianSkill1[i].mySprite.transform.localScale = Vector2.one * effScale;
				magicianSkill1[i].gameObject.SetActive(false);
			}
			if (i < magicianSkill2.Length)
			{
				magicianSkill2[i] = NGUITools.AddChild(skillEffectParent, magicianSkill2Obj).GetComponent<MagicianEff>();
				// Skill 2 keeps its animator on the root and uses a fixed scale of 70 instead of
				// effScale.
				magicianSkill2[i].myAnims = magicianSkill2[i].GetComponent<Animator>();
				magicianSkill2[i].transform.localScale = Vector2.one * 70f;
				magicianSkill2[i].gameObject.SetActive(false);
			}
			if (i < magicianSkill3.Length)
			{
				magicianSkill3[i] = NGUITools.AddChild(skillEffectParent, magicianSkill3Obj).GetComponent<Animator>();
				magicianSkill3[i].transform.localScale = Vector2.one * 100f;
				magicianSkill3[i].gameObject.SetActive(false);
			}
			magicianSkill1Hit[i] = NGUITools.AddChild(skillEffectParent, magicianSkill1HitObj).GetComponent<Animator>();
			magicianSkill1Hit[i].transform.localScale = Vector2.one * effScale;
			magicianSkill1Hit[i].gameObject.SetActive(false);
			magicianSkill2Hit[i] = NGUITools.AddChild(skillEffectParent, magicianSkill2HitObj).GetComponent<Animator>();
			magicianSkill2Hit[i].transform.localScale = Vector2.one * effScale;
			magicianSkill2Hit[i].gameObject.SetActive(false);
		}
		magicianSkill3_Energy = NGUITools.AddChild(GameMgr.Instance.player[2].gameObject, magicianSkill3_EnergyObj).GetComponent<Animator>();
		magicianSkill3_Energy.transform.localScale = Vector2.one * effScale;
		magicianSkill3_Energy.gameObject.SetActive(false);


		// Loops 20 times for the hit pool; the literals 10 and 5 must match the lengths of
		// priestSkill1, priestSkill2 and priestHeal set in Start.
		for (int i = 0; i < priestSkillHit.Length; i++)
		{
			if (i < 10)
			{
				priestSkill1[i] = NGUITools.AddChild(skillEffectParent, priestSkill1Obj).GetComponent<Animator>();
				priestSkill1[i].transform.localScale = Vector2.one * effScale;
				priestSkill1[i].gameObject.SetActive(false);
			}
			if (i < 5)
			{
				priestSkill2[i] = NGUITools.AddChild(skillEffectParent, priestSkill2Obj).GetComponent<Animator>();
				priestSkill2[i].transform.localScale = Vector2.one * effScale;
				priestSkill2[i].gameObject.SetActive(false);
				priestHeal[i] = NGUITools.AddChild(skillEffectParent, priestHealObj);
				priestHeal[i].transform.localScale = Vector2.one;
				priestHeal[i].gameObject.SetActive(false);
			}
			
			priestSkillHit[i] = NGUITools.AddChild(skillEffectParent, priestSkillHitObj).GetComponent<Animator>();
			priestSkillHit[i].transform.localScale = Vector2.one * effScale;
			priestSkillHit[i].gameObject.SetActive(false);
		}
		priestSkill3 = NGUITools.AddChild(skillEffectParent, priestSkill3Obj).GetComponent<Animator>();
		// Priest skill 3 is a single effect placed once, 600 units above prCenterPos, and is never
		// moved again in this class.
		priestSkill3.transform.localPosition = prCenterPos.localPosition + Vector3.up * 600f;
		priestSkill3.transform.localScale = Vector2.one * 85;
		priestSkill3.gameObject.SetActive(false);

		priestSkill3_Heal = NGUITools.AddChild(skillEffectParent, priestSkill3_HealObj).GetComponent<Animator>();
		// Non-uniform scale, 90 wide and 110 tall.
		priestSkill3_Heal.transform.localScale = new Vector2(90, 110);
		priestSkill3_Heal.gameObject.SetActive(false);
		priestSkill3_Energy = NGUITools.AddChild(GameMgr.Instance.player[3].gameObject, priestSkill3_EnergyObj).GetComponent<Animator>();
		priestSkill3_Energy.transform.localScale = Vector2.one * effScale;
		priestSkill3_Energy.gameObject.SetActive(false);

		// Builds every raid particle for players 0-3 under each player's effParticleParent, all
		// hidden; SetRaidParticle_1..3 later switch them on one at a time.
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				// If a prefab failed to load in InitRaidParticle, objRaidPar_1[j] is null here and
				// AddChild is handed a null prefab.
				raidParticle_1[i, j] = NGUITools.AddChild(GameMgr.Instance.player[i].effParticleParent, objRaidPar_1[j]);
				raidParticle_1[i, j].transform.localPosition = Vector2.up * 50f;
				raidParticle_1[i, j].gameObject.SetActive(false);
			}
			for (int j = 0; j < 4; j++)
			{
				raidParticle_2[i, j] = NGUITools.AddChild(GameMgr.Instance.player[i].effParticleParent, objRaidPar_2[j]);
				raidParticle_2[i, j].transform.localPosition = Vector2.up * 40f;
				raidParticle_2[i, j].gameObject.SetActive(false);
			}
			for (int j = 0; j < 5; j++)
			{
				raidParticle_3[i, j] = NGUITools.AddChild(GameMgr.Instance.player[i].effParticleParent, objRaidPar_3[j]);
				raidParticle_3[i, j].transform.localPosition = Vector2.up * 40f;
				raidParticle_3[i, j].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Resets this manager's own transform, not a pooled effect: rotation goes to zero and position
	/// to (100, 100).
	/// </summary>
	private void OnDisable()
	{
		transform.localEulerAngles = Vector3.zero;
		transform.localPosition = Vector2.one * 100f;			// 이펙트는 타겟 위치로 옮길거라서  여기선 화면 밖으로 인식안되게
	}
	#endregion

	#region 보석검기 파편 파티클
	/// <summary>
	/// Replaces the three objRaidPar arrays, so any prefabs assigned to them in the Inspector are
	/// discarded.
	/// </summary>
	private void InitRaidParticle()
	{
		objRaidPar_1 = new GameObject[4];
		objRaidPar_2 = new GameObject[4];
		objRaidPar_3 = new GameObject[5];
		raidParticle_1 = new GameObject[4, 4];
		raidParticle_2 = new GameObject[4, 4];
		raidParticle_3 = new GameObject[4, 5];
		
		
		// Resource names use 1-based suffixes, so index 0 loads raid_one_1. A missing resource
		// leaves null, because of the "as GameObject" cast.
		for (int i = 0; i < objRaidPar_1.Length; i++)
		{
			objRaidPar_1[i] = Resources.Load(string.Format("RaidParticle/Particle_1/raid_one_{0}", (i + 1)),
				typeof(GameObject)) as GameObject;
		}
		for (int i = 0; i < objRaidPar_2.Length; i++)
		{
			objRaidPar_2[i] = Resources.Load(string.Format("RaidParticle/Particle_2/raid_two_{0}", (i + 1)),
				typeof(GameObject)) as GameObject;
		}
		for (int i = 0; i < objRaidPar_3.Length; i++)
		{
			objRaidPar_3[i] = Resources.Load(string.Format("RaidParticle/Particle_3/raid_three_{0}", (i + 1)),
				typeof(GameObject)) as GameObject;
		}
	}
	/// <summary>
	/// Shows at most one type-1 raid particle for a player. idx is 1-based, e.g. idx 2 shows column
	/// 1 and hides the rest; idx 0 or any value above the column count hides them all. playerType
	/// outside 0..3 throws.
	/// </summary>
	public void SetRaidParticle_1(int playerType,int idx)
	{
		for (int i = 0; i < raidParticle_1.GetLength(1); i++)
		{
			raidParticle_1[playerType, i].SetActive(false);
			// Every column is turned off first, so the one that matches is the only active one
			// afterwards.
			if(i+1 == idx)
				raidParticle_1[playerType,i].SetActive(true);
		}
	}
	public void SetRaidParticle_2(int playerType, int idx)
	{
		for (int i = 0; i < raidParticle_2.GetLength(1); i++)
		{
			raidParticle_2[playerType, i].SetActive(false);
			if (i + 1 == idx)
				raidParticle_2[playerType, i].SetActive(true);
		}
	}
	public void SetRaidParticle_3(int playerType, int idx)
	{
		for (int i = 0; i < raidParticle_3.GetLength(1); i++)
		{
			raidParticle_3[playerType, i].SetActive(false);
			if (i + 1 == idx)
				raidParticle_3[playerType, i].SetActive(true);
		}
	}
	#endregion



	#region 블럭 이팩트
	/// <summary>
	/// type picks the animator controller from blockMatchAnims and defaults to 0; a type at or past
	/// that array's length throws.
	/// </summary>
	public void SetBlockMatchEff(Vector3 pos, int type = 0)
	{
		for (int i = 0; i < blockMatchEff.Length; i++)
		{
			if (!blockMatchEff[i].gameObject.activeSelf)
			{
				blockMatchEff[i].transform.position = pos;
				blockMatchEff[i].SetOnBlockMatchEff(blockMatchAnims[type]);
				break;
			}
		}
	}
	/// <summary>
	/// Launches up to 10 pieces of gold from pos; if fewer are free, only those launch. E.g. with 4
	/// free, 4 fly and the loop ends at the end of the pool.
	/// </summary>
	public void SetGoldEff(Vector3 pos)
	{
		int maxCnt = 0;
		int cnt = 0;
		maxCnt = 10;
		for (int i = 0; i < goldEff.Length; i++)
		{
			if (!goldEff[i].activeSelf)
			{
				// Integer Random.Range excludes its upper bound, so X ranges -15..14 and Y 30..49:
				// mostly upward with a small sideways spread.
				int rnX = Random.Range(-15, 15);
				int rnY = Random.Range(30, 50);
				goldEff[i].transform.position = pos;
				goldEff[i].SetActive(true);
				// The force is added on the frame of activation, so each piece flies from pos with
				// its own random push.
				goldEff[i].GetComponent<Rigidbody2D>().AddForce(new Vector2(rnX,rnY));
				cnt++;
				if (cnt >= maxCnt)
					break;
			}
		}
	}
	/// <summary>
	/// Sets up a block effect that travels to a player; the attack data is copied onto the instance
	/// before SetMoveBlock starts it.
	/// </summary>
	public void SetBlockEff(Vector3 pos, int id, int atkNum, bool buffSkill = false, int skillNum = 0)
	{
		for (int i = 0; i < blockEff.Length; i++)
		{
			if (!blockEff[i].gameObject.activeSelf)
			{
				blockEff[i].setAtkChk = true;
				blockEff[i].transform.position = pos;
				blockEff[i].playerId = id;
				blockEff[i].atkID = atkNum;
				blockEff[i].buffChk = buffSkill;
				blockEff[i].skillNum = skillNum;
				// Stamps the start time before SetMoveBlock, so timing that uses moveStartTime is
				// measured from this request.
				blockEff[i].moveStartTime = Time.time;
				blockEff[i].SetMoveBlock();
				break;
			}
		}
	}
	/// <summary>
	/// Like SetBlockEff, but for coin blocks, carrying coinCnt.
	/// </summary>
	public void SetBlockCoinEff(Vector3 pos, int coinCnt, int id)
	{
		for (int i = 0; i < blockCoinEff.Length; i++)
		{
			if (!blockCoinEff[i].gameObject.activeSelf)
			{
				// Only ever sets firstChk to true, and only for id 0; for other ids the instance
				// keeps whatever value it already had.
				if (id.Equals(0))
				{
					blockCoinEff[i].firstChk = true;
				}
				blockCoinEff[i].coinCnt = coinCnt;
				blockCoinEff[i].transform.position = pos;
				blockCoinEff[i].moveStartTime = Time.time;
				blockCoinEff[i].SetMoveBlock();
				break;
			}
		}
	}
	#endregion

	#region Skill Effect

	/// <summary>
	/// Places the spark at the target's world position, then shifts it 40 local units up so it
	/// shows above that point.
	/// </summary>
	public void HitEffect(Vector3 pos)		// 타격 이팩트 세팅
	{
		for (int i = 0; i < hitEffects.Length; i++)
		{
			if (!hitEffects[i].activeSelf)
			{
				hitEffects[i].transform.position = pos;
				// The offset is added in local space after the world position is set, so it scales
				// with the parent, not with world units.
				hitEffects[i].transform.localPosition += Vector3.up * 40f;				
				hitEffects[i].SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// Fires each free warrior skill 3 explosion in turn, one every 0.04 / gameSpeed seconds, e.g.
	/// 0.02 s at gameSpeed 2. Explosions already active are skipped without a wait.
	/// </summary>
	public IEnumerator SetBongsikSkill3()	// 스킬3(폭발) 이팩트 세팅
	{
		for(int i=0; i<bongSkill3.Length;)
		{
			if (!bongSkill3[i].gameObject.activeSelf)
			{
				StartBongsikSkill3(i);
				// The wait depends on gameSpeed at each step, so a speed change during the burst
				// changes the gaps that follow.
				yield return new WaitForSeconds(0.04f / GameMgr.Instance.gameSpeed);
			}
			i++;
		}
		yield return null;
	}
	/// <summary>
	/// Places one explosion at random near mobCenterPos, from x-50 to x+150 and y-60 to y+200, so
	/// the spread leans right and up.
	/// </summary>
	public void StartBongsikSkill3(int num)
	{
		float rnX, rnY;
		rnX = Random.Range(Instance.mobCenterPos.localPosition.x - 50f, Instance.mobCenterPos.localPosition.x + 150f);
		rnY = Random.Range(Instance.mobCenterPos.localPosition.y - 60f, Instance.mobCenterPos.localPosition.y + 200f);
		Instance.bongSkill3[num].transform.localPosition = new Vector2(rnX, rnY);
		// Animator speed follows gameSpeed, so the clip keeps pace with the fast-forward rate.
		Instance.bongSkill3[num].speed = GameMgr.Instance.gameSpeed;
		Instance.bongSkill3[num].gameObject.SetActive(true);
		SoundMgr.Instance.PlayEFT_OneShot("BongSikSkill3Eff",1, false);
	}

	/// <summary>
	/// Hands the heal amount and position to the first free blood effect, which handles its own
	/// display.
	/// </summary>
	public void OnBloodEff(long heal, Vector3 pos) // 전사 피수치 이팩트 오브젝트 세팅 함수
	{	
		for (int i=0; i<bongBlood.Length;i++)
		{
			if (!bongBlood[i].gameObject.activeSelf)
			{
				bongBlood[i].SetBloodEff(heal, pos);
				break;
			}
		}
	}
	/// <summary>
	/// Activates the first free blood hit; it appears wherever PlayerAddEff parented it, under
	/// player 0's effParent.
	/// </summary>
	public void OnBloodHitEff(Vector3 pos)	// 전사 피 히트 이팩트 
	{
		for (int i=0; i<bongBloodHit.Length; i++)
		{
			if (!bongBloodHit[i].activeSelf)
			{
				bongBloodHit[i].SetActive(true);
				break;
			}
		}
	}
	/// <summary>
	/// Priest hit effects are placed by localPosition, so pos must be in skillEffectParent's local
	/// space, not world space.
	/// </summary>
	public void OnHealHitEff(Vector3 pos)	// 힐 히트 이팩트
	{
		for (int i=0; i<priestSkillHit.Length; i++)
		{
			if (!priestSkillHit[i].gameObject.activeSelf)
			{
				// The two magician hit methods below follow the same rule on localPosition.
				priestSkillHit[i].transform.localPosition = pos;
				priestSkillHit[i].speed = GameMgr.Instance.gameSpeed;
				priestSkillHit[i].gameObject.SetActive(true);
				break;
			}
		}
	}
	/// <summary>
	/// Called from the tween that StartMagicianEff1 starts, with that bolt's local position.
	/// </summary>
	public void OnMagicianHitEff1(Vector3 pos)	// 마법사 스킬 1 히트 이팩트
	{
		for (int i=0; i<magicianSkill1Hit.Length; i++)
		{
			if (!magicianSkill1Hit[i].gameObject.activeSelf)
			{
				magicianSkill1Hit[i].transform.localPosition = pos;
				magicianSkill1Hit[i].speed = GameMgr.Instance.gameSpeed;
				magicianSkill1Hit[i].gameObject.SetActive(true);
				break;
			}
		}
	}
	public void OnMagicianHitEff2(Vector3 pos)	// 마법사 스킬 2 히트 이팩트
	{
		for (int i=0; i<magicianSkill2Hit.Length; i++)
		{
			if (!magicianSkill2Hit[i].gameObject.activeSelf)
			{
				magicianSkill2Hit[i].transform.localPosition = pos;
				magicianSkill2Hit[i].speed = GameMgr.Instance.gameSpeed;
				magicianSkill2Hit[i].gameObject.SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// Launches up to 16 skill 1 bolts, one every 0.05 / gameSpeed seconds, skipping busy slots.
	/// </summary>
	public IEnumerator SetMagicianEff1() // 마법사 스킬 1 세팅
	{
		int effCnt = 0;
		for (int i=0; i<Instance.magicianSkill1.Length;)
		{
			if (!Instance.magicianSkill1[i].gameObject.activeSelf)
			{
				Instance.StartMagicianEff1(i);
				effCnt++;
				// The check runs after the count goes up, so the 16th launch breaks the loop with
				// no wait after it. With all 50 free, that is 16 bolts and 15 waits.
				if (effCnt > 15)
					break;
				yield return new WaitForSeconds(0.05f / GameMgr.Instance.gameSpeed);
			}
			i++;
		}
		yield return null;
	}
	/// <summary>
	/// Places the bolt at a random point around mobCenterPos (x±150, y-60..y+140). Its sprite child
	/// then drops in from (-300, 500) to the bolt's origin. When the tween ends it hides the bolt
	/// and spawns a hit at the same spot.
	/// </summary>
	public void StartMagicianEff1(int num)
	{
		float rnX, rnY;
		rnX = Random.Range(Instance.mobCenterPos.localPosition.x - 150f, Instance.mobCenterPos.localPosition.x + 150f);
		rnY = Random.Range(Instance.mobCenterPos.localPosition.y - 60f, Instance.mobCenterPos.localPosition.y + 140f);
		Instance.magicianSkill1[num].transform.localPosition = new Vector2(rnX, rnY);
		// The offset on the child, not on the root, makes the bolt slide in diagonally while the
		// root stays on the target point.
		Instance.magicianSkill1[num].mySprite.transform.localPosition = new Vector2(-300f, 500f);
		Instance.magicianSkill1[num].render.color = new Color(1f, 1f, 1f, 0.4f);
		Instance.magicianSkill1[num].gameObject.SetActive(true);
		SoundMgr.Instance.PlayEFT_OneShot("MagicSkillEff", 1, false);
		// Tween length is 0.3 / gameSpeed seconds, e.g. 0.15 s at gameSpeed 2.
		Instance.magicianSkill1[num].mySprite.transform.DOLocalMove(Vector3.zero, 0.3f / GameMgr.Instance.gameSpeed).SetEase(Ease.Linear).OnUpdate(
			delegate ()
			{
				// Alpha starts at 0.4 and rises 0.07 per tween update, so how fast it turns opaque
				// depends on frame rate, not on the tween's length.
				Instance.magicianSkill1[num].render.color = new Color(1f, 1f, 1f, Instance.magicianSkill1[num].render.color.a + 0.07f);
			}).OnComplete(delegate ()
			{
				Instance.magicianSkill1[num].gameObject.SetActive(false);
				// The root's localPosition is still the random point set above, and the hit pool
				// shares skillEffectParent, so the hit lands exactly where the bolt ended.
				Instance.OnMagicianHitEff1(Instance.magicianSkill1[num].transform.localPosition);
				SoundMgr.Instance.PlayEFT_OneShot("MagicSkill1Eff", 1, false);
			});
	}

	/// <summary>
	/// Like SetMagicianEff1, but the break after the 13th launch caps a burst at 13 projectiles.
	/// </summary>
	public IEnumerator SetMagicianEff2() // 마법사 스킬 2 세팅
	{
		int effCnt = 0;
		for (int i = 0; i < Instance.magicianSkill2.Length;)
		{
			if (!Instance.magicianSkill2[i].gameObject.activeSelf)
			{
				Instance.StartMagicianEff2(i);
				effCnt++;
				if (effCnt > 12)
					break;
				yield return new WaitForSeconds(0.05f / GameMgr.Instance.gameSpeed);
			}
			i++;
		}
		yield return null;
	}
	/// <summary>
	/// Drops a whole projectile from 500 units above a random point near the monster back down onto
	/// that point, then hides it and spawns a skill 2 hit.
	/// </summary>
	public void StartMagicianEff2(int num)
	{
		float rnX, rnY;
		rnX = Random.Range(Instance.mobCenterPos.localPosition.x - 150f, Instance.mobCenterPos.localPosition.x + 150f);
		rnY = Random.Range(Instance.mobCenterPos.localPosition.y - 60f, Instance.mobCenterPos.localPosition.y + 140f);
		Instance.magicianSkill2[num].transform.localPosition = new Vector2(rnX, rnY);
		// savePos keeps the landing point so the tween can return to it after the object is moved
		// up next.
		Instance.magicianSkill2[num].savePos = new Vector2(rnX, rnY);
		// Moving the root up by 500 starts the fall from above its target.
		Instance.magicianSkill2[num].transform.localPosition += Vector3.up * 500f;
		Instance.magicianSkill2[num].gameObject.SetActive(true);
		Instance.magicianSkill2[num].render.color = new Color(1f, 1f, 1f, 0.3f);
		SoundMgr.Instance.PlayEFT_OneShot("MagicSkillEff", 1, false);
		Instance.magicianSkill2[num].transform.DOLocalMove(Instance.magicianSkill2[num].savePos, 0.5f / GameMgr.Instance.gameSpeed).SetEase(Ease.Linear).OnUpdate(
			delegate ()
			{
				// Alpha starts at 0.3 and rises 0.04 per update during a 0.5 / gameSpeed second
				// fall.
				Instance.magicianSkill2[num].render.color = new Color(1f, 1f, 1f, Instance.magicianSkill2[num].render.color.a + 0.04f);
			}).OnComplete(delegate ()
			{
				Instance.magicianSkill2[num].gameObject.SetActive(false);
				Instance.OnMagicianHitEff2(Instance.magicianSkill2[num].transform.localPosition);
				SoundMgr.Instance.PlayEFT_OneShot("MagicSkill2Eff", 1, false);
			});
	}

	/// <summary>
	/// Always plays both skill 3 effects, 0.2 / gameSpeed seconds apart, even if they are still
	/// active from an earlier cast.
	/// </summary>
	public IEnumerator SetMagicianEff3() // 마법사 스킬 3 세팅
	{
		for (int i=0; i<2; i++)
		{
			Instance.StartMagicianEff3(i);
			yield return new WaitForSeconds(0.2f / GameMgr.Instance.gameSpeed);
		}
		yield return null;
	}
	/// <summary>
	/// Slot 0 sits 80 units down-left of the monster center and slot 1 sits 80 units up-right; a
	/// num above 1 runs past magicianSkill3's two slots.
	/// </summary>
	public void StartMagicianEff3(int num)
	{
		// Uses the field mobCenterPos directly; it is the same object as Instance.mobCenterPos
		// when only one manager exists.
		if (num == 0)
			Instance.magicianSkill3[num].transform.localPosition = new Vector2(mobCenterPos.localPosition.x - 80f, mobCenterPos.localPosition.y - 80f);
		else
			Instance.magicianSkill3[num].transform.localPosition = new Vector2(mobCenterPos.localPosition.x + 80f, mobCenterPos.localPosition.y + 80f);
		Instance.magicianSkill3[num].speed = GameMgr.Instance.gameSpeed;
		Instance.magicianSkill3[num].gameObject.SetActive(true);
	}

	/// <summary>
	/// pos is applied as a local position under skillEffectParent.
	/// </summary>
	public void SetPet1_Hit(Vector3 pos)
	{
		for (int i = 0; i < pet1_Hit.Length; i++)
		{
			if (!pet1_Hit[i].gameObject.activeSelf)
			{
				pet1_Hit[i].transform.localPosition = pos;
				pet1_Hit[i].gameObject.SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// Copies the launch data onto the first free fireball and starts it with SetMoveBlock; target
	/// is optional and defaults to null.
	/// </summary>
	public void SetPet1_FireBall(GameObject startObj, Vector3 targetPos, bool allTarget = false,
		TestMonster target = null)
	{
		for (int i = 0; i < pet1_FireBall.Length; i++)
		{
			if (!pet1_FireBall[i].gameObject.activeSelf)
			{
				pet1_FireBall[i].allTarget = allTarget;
				pet1_FireBall[i].startObj = startObj;
				pet1_FireBall[i].targetPos = targetPos;
				pet1_FireBall[i].target = target;
				pet1_FireBall[i].SetMoveBlock();
				break;
			}
		}
	}

	/// <summary>
	/// Single instance: turning it off and on again restarts it at pos even if it was still
	/// playing.
	/// </summary>
	public void SetPet2_Atk(Vector3 pos)
	{
		// Toggling it off first makes OnEnable run again on every call.
		pet2_Atk.SetActive(false);
		pet2_Atk.transform.transform.position = pos;
		pet2_Atk.SetActive(true);
	}

	/// <summary>
	/// Attaches a buff effect 50 units above the target, as a child, so it follows the target.
	/// </summary>
	public void SetPet2_Buff(GameObject target)
	{
		for (int i = 0; i < pet2_Buff.Length; i++)
		{
			if (!pet2_Buff[i].gameObject.activeSelf)
			{
				// The pooled object stays a child of target after it deactivates; this method
				// moves it again on its next use.
				pet2_Buff[i].transform.parent = target.transform;
				pet2_Buff[i].transform.localPosition = Vector2.up * 50f;
				pet2_Buff[i].gameObject.SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// Same as SetPet2_Buff, but centred on the target at zero offset.
	/// </summary>
	public void SetPet2_DeBuff(GameObject target)
	{
		for (int i = 0; i < pet2_Debuff.Length; i++)
		{
			if (!pet2_Debuff[i].gameObject.activeSelf)
			{
				pet2_Debuff[i].transform.parent = target.transform;
				pet2_Debuff[i].transform.localPosition = Vector2.zero;
				pet2_Debuff[i].gameObject.SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// Attaches a slow effect 40 units above the target; pool of 10.
	/// </summary>
	public void SetPet4_Skill_2(GameObject target)
	{
		for (int i = 0; i < pet4_Skill2.Length; i++)
		{
			if (!pet4_Skill2[i].gameObject.activeSelf)
			{
				pet4_Skill2[i].transform.parent = target.transform;
				pet4_Skill2[i].transform.localPosition = Vector2.up * 40f;
				pet4_Skill2[i].gameObject.SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// Attaches a poison effect 40 units above the target; only 3 can show at once.
	/// </summary>
	public void SetPet4_Skill_3(GameObject target)
	{
		for (int i = 0; i < pet4_Skill3.Length; i++)
		{
			if (!pet4_Skill3[i].gameObject.activeSelf)
			{
				pet4_Skill3[i].transform.parent = target.transform;
				pet4_Skill3[i].transform.localPosition = Vector2.up * 40f;
				pet4_Skill3[i].gameObject.SetActive(true);
				break;
			}
		}
	}
	/// <summary>
	/// Attaches a heal effect 50 units above the target; only 5 can show at once, and later
	/// requests are dropped.
	/// </summary>
	public void SetHealEff(GameObject target)	// 타겟 위 힐 이팩트 세팅 함수
	{
		for (int i = 0; i < Instance.priestHeal.Length; i++)
		{
			if (!Instance.priestHeal[i].gameObject.activeSelf)
			{
				Instance.priestHeal[i].transform.parent = target.transform;
				Instance.priestHeal[i].transform.localPosition = Vector3.up * 50f;
				Instance.priestHeal[i].gameObject.SetActive(true);
				break;
			}
		}
	}
	/// <summary>
	/// Passes the value and type to the first free floating clear label; at most 10 can show at
	/// once.
	/// </summary>
	public void SetClearLabel(long value, int type)
	{
		for (int i = 0; i < Instance.clearLb.Length; i++)
		{
			if (!Instance.clearLb[i].gameObject.activeSelf)
			{
				Instance.clearLb[i].SetOnClearLabel(value, type);
				break;
			}
		}
	}

	/// <summary>
	/// Spawns one skill icon for the given skill, or two when a per-player chance roll passes. Each
	/// icon either flies to a free skill UI slot, which it claims, or plays in place when no slot
	/// is free.
	/// </summary>
	public void SetSkillSpriteEff(Vector3 pos, int playerID, E_SKILL skill, int skillNum)
	{
		int maxSprite = 1;


		int spriteCnt = 0;
		// The chance comes from GetParticleValue(1, player, 4); zero or less skips the roll, so
		// only one icon appears.
		if (DataMgr.Instance.GetParticleValue(1, (GameMgr.PLAYER)(playerID), 4) > 0)
		{
			// Integer Random.Range gives 0..99, so a value of 0.25 makes the threshold 25, and
			// rolls 0..24 add a second icon: a 25% chance.
			float roll = Random.Range(0, 100);
			if (roll < DataMgr.Instance.GetParticleValue(1, (GameMgr.PLAYER)(playerID), 4) * 100)
			{
				maxSprite += 1;
			}
		}


		// Each free icon counts toward maxSprite, and the loop stops once enough have been used or
		// the pool of 15 runs out.
		for (int i = 0; i < SkillSpriteEff.Length; i++)
		{
			if (!SkillSpriteEff[i].gameObject.activeSelf)
			{
				// A negative slot number means no slot is free; the icon then shows at pos with
				// its alpha effect and is not linked to any slot.
				if (GameMgr.Instance.skillUI.GetEmptySlotNum() < 0)
				{
					SkillSpriteEff[i].mySprite.spriteName = GameData.GetSkillIconPath(skill);
					SkillSpriteEff[i].mySprite.MakePixelPerfect();
					SkillSpriteEff[i].transform.localScale = Vector2.one;
					SkillSpriteEff[i].transform.position = pos;

					SkillSpriteEff[i].gameObject.SetActive(true);
					SkillSpriteEff[i].SetAlpha();
				}
				else
				{
					// The slot is marked as holding this player's skill before the icon starts
					// moving, so the second icon in the same call finds a different slot or none.
					int slotNum = GameMgr.Instance.skillUI.GetEmptySlotNum();
					GameMgr.Instance.skillUI.slot[slotNum].slotSkillChk = true;
					GameMgr.Instance.skillUI.slot[slotNum].playerID = playerID;
					GameMgr.Instance.skillUI.slot[slotNum].skillNum = skillNum;
					GameMgr.Instance.skillUI.slot[slotNum].iconMove = true;
					GameMgr.Instance.skillUI.slot[slotNum].skillID = skill.GetHashCode();
					// Reparenting to the slot comes before setting the world position, so the icon
					// starts at pos and StartSkillSpriteEff moves it in the slot's space.
					SkillSpriteEff[i].transform.parent = GameMgr.Instance.skillUI.slot[slotNum].transform;
					SkillSpriteEff[i].mySprite.spriteName = GameData.GetSkillIconPath(skill);
					SkillSpriteEff[i].mySprite.MakePixelPerfect();
					SkillSpriteEff[i].transform.localScale = Vector2.one;
					SkillSpriteEff[i].mySprite.alpha = 1;
					SkillSpriteEff[i].transform.position = pos;

					SkillSpriteEff[i].gameObject.SetActive(true);
					SkillSpriteEff[i].StartSkillSpriteEff(slotNum);
				}
				// Counts only icons actually spawned, so a full pool can leave fewer than
				// maxSprite.
				spriteCnt++;
				if(maxSprite <= spriteCnt)break;
			}
		}
	}
	#endregion


}
