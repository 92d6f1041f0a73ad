using System;
using UnityEngine;

// The scene files the game was built with, told as code: what the engine loads for build index 0 (Splash) and 1 (scPlay).
// Only what the code cannot tell: objects, scripts and tags, prefabs whose shape matters, array sizes, positions,
// which panels start hidden, and the animation clips with their events. Every other field is left to the engine's blanks.
public static class Scenes
{
	static readonly string[] heroes = { "Warrior", "Archer", "Magician", "Priest" };

	public static void Register()
	{
		EngineHost.RegisterScene(0, "scIntro", () => new GameObject("Splash").AddComponent<Splash>());
		EngineHost.RegisterScene(1, "scPlay", BuildPlay);
		Clips();
	}

	// A fresh world on scene 0 (the start).
	public static void Start()
	{
		EngineHost.Reset();
		EngineHost.LoadScene(0);
	}

	// ---- scPlay ----

	static void BuildPlay()
	{
		// Managers first: the tables and the save are ready before anything reads them (DataMgr.Awake loads both).
		Root<SoundMgr>("SoundMgr");
		Root<PrefsMgr>("PrefsMgr");
		Root<DataMgr>("DataMgr");
		PopupMgr popups = Root<PopupMgr>("PopupMgr");
		popups.alertPopup = Hidden<AlertPopup>("AlertPopup");
		popups.miniAlertPopup = Hidden<AlertPopup>("MiniAlertPopup");
		popups.stopPopup = Hidden<AlertPopup>("StopPopup");
		popups.networkPopup = Hidden("NetworkPopup");
		popups.toastPopup = Hidden("ToastPopup");
		Hidden<ClosePopup>("ClosePopup");
		Hidden<StatueUpPopup>("StatueUpPopup");
		AnimsMgr anims = Root<AnimsMgr>("AnimsMgr");
		anims.playerAnims = new RuntimeAnimatorController[3 * 4];	// costume 0 (own look) and 2 costumes, per hero
		for (int i = 0; i < anims.playerAnims.Length; i++) anims.playerAnims[i] = new RuntimeAnimatorController { name = heroes[i % 4] };
		anims.playerHitSprites = new Sprite[anims.playerAnims.Length];
		anims.petAnims = new RuntimeAnimatorController[5];
		for (int i = 0; i < anims.petAnims.Length; i++) anims.petAnims[i] = new RuntimeAnimatorController { name = "Pet" };

		// Effects before GameMgr: EffectMgr.Start makes the pools that GameMgr.Start fills.
		GameObject prefabs = Hidden("Prefabs");	// prefab assets: never awake themselves, copied by Instantiate
		EffectMgr eff = Root<EffectMgr>("EffectMgr", "EFFECTMGR");
		// a hero's skill-3 burst: its clip ends by starting the hero's attack (the hero's *Eff.SetSkill3)
		eff.bongSkill3_EnergyObj = Effect(prefabs, "WarriorEnergy", "WarriorEnergy");
		eff.bongSkill3_EnergyObj.AddComponent<BongsikEff>();
		eff.archerSkill3_EnergyObj = Effect(prefabs, "ArcherEnergy", "ArcherEnergy");
		eff.archerSkill3_EnergyObj.AddComponent<ArcherEff>();
		eff.magicianSkill3_EnergyObj = Effect(prefabs, "MagicianEnergy", "MagicianEnergy");
		eff.magicianSkill3_EnergyObj.AddComponent<MagicianEff>();
		eff.priestSkill3_EnergyObj = Effect(prefabs, "PriestEnergy", "PriestEnergy");
		eff.priestSkill3_EnergyObj.AddComponent<PriestEff>();
		eff.speech = Hidden<Speech>("Speech");
		// effects that end themselves: their clip's last event is Effect.SetActiveOff, so the pools free again
		foreach (string fx in new[] { "hitEffectObj", "bongSkill1Obj", "bongSkill2Obj", "bongSkill3Obj", "bongBloodHitObj", "archerSkill1Hit",
			"archerSkill2Hit", "archerSkill3", "magicianSkill3Obj", "magicianSkill1HitObj", "magicianSkill2HitObj", "priestHealObj", "priestSkill1Obj",
			"priestSkill2Obj", "priestSkillHitObj", "priestSkill3_HealObj", "objPet1_Hit", "objPet2_Buff", "objPet2_Debuff", "objPet2_Atk",
			"objPet4_Skill2", "objPet4_Skill3" })
			typeof(EffectMgr).GetField(fx).SetValue(eff, Effect(prefabs, fx, "Effect"));
		eff.blockMatchEffObj = Effect(prefabs, "BlockMatchEff", "Effect");
		BlockMatchEff match = eff.blockMatchEffObj.AddComponent<BlockMatchEff>();
		match.myAnim = match.GetComponent<Animator>();
		eff.blockMatchAnims = new[] { new RuntimeAnimatorController { name = "Effect" }, new RuntimeAnimatorController { name = "Effect" } };
		eff.archerSkill1 = Effect(prefabs, "ArcherSkill1", "ArcherSkill1");	// the arrow flies, then its hit (ArcherEff.SetSkill1HitEff)
		eff.archerSkill1.AddComponent<ArcherEff>();
		eff.archerSkill2 = Effect(prefabs, "ArcherSkill2", "ArcherSkill2");
		eff.archerSkill2.AddComponent<ArcherEff>();
		eff.goldObj = Child(prefabs, "Gold");	// a coin that drops and fades (GoldEff)
		eff.goldObj.AddComponent<Rigidbody2D>();
		eff.goldObj.AddComponent<GoldEff>().myRender = eff.goldObj.AddComponent<SpriteRenderer>();
		Root<MonsterMgr>("MonsterMgr");
		BackGroundCtrl bg = Root<BackGroundCtrl>("BackGround");
		bg.bg1Texture = new UITexture[12];
		bg.bg2Texture = new UITexture[12];
		Board board = Root<Board>("Board", "BOARD");
		board.gridWith = 7;
		board.gridHeight = 7;
		BlockMgr blocks = Root<BlockMgr>("BlockMgr", "BLOCKMGR");
		blocks.selectBlock1 = None<Block>();
		blocks.selectBlock2 = None<Block>();
		blocks.hintBlock = None<Block>();

		// The battle field: heroes stand left, monsters walk in from the right.
		GameObject field = new GameObject("Field");
		GameMgr game = Root<GameMgr>("GameMgr", "GAMEMGR");
		game.runSpeed = 300f;	// units per second at speed 1: monsters walk in from x 500 in about a second
		game.bgSpeed = 300f;
		game.gameObject.AddComponent<MonsterPos>();
		game.gameObject.AddComponent<FontMgr>();
		game.playerPos = Child(field, "PlayerPos");
		game.playerParent = game.playerPos;
		game.monsterPos = Child(field, "MonsterPos");
		game.mobParent = Child(game.monsterPos, "Monsters");
		game.centerPos = Child(field, "CenterPos", new Vector2(40f, 220f));
		game.dmgLabelParent = Child(field, "DmgLabels");
		game.playerAttackPoint = Points(field, "AttackPoint", new Vector2(-70f, 250f), new Vector2(-170f, 180f), new Vector2(-180f, 310f), new Vector2(-280f, 240f));
		game.playerClearPoint = Points(field, "ClearPoint", new Vector2(-70f, 250f), new Vector2(-170f, 180f), new Vector2(-180f, 310f), new Vector2(-280f, 240f));
		game.playerRunPoint = Points(field, "RunPoint", new Vector2(-70f, 250f), new Vector2(-170f, 180f), new Vector2(-180f, 310f), new Vector2(-280f, 240f));
		game.monsterSpawnPoint = Points(field, "SpawnPoint", new Vector2(130f, 280f), new Vector2(130f, 190f), new Vector2(270f, 290f), new Vector2(230f, 240f), new Vector2(260f, 170f));
		game.playerPrefab = Hero(prefabs);
		game.petPrefab = PetPrefab(prefabs);
		game.mobPrefab = Monster(prefabs);

		Root<PlayerSkillMgr>("PlayerSkillMgr");
		ScreenUI screen = Root<ScreenUI>("ScreenUI");
		screen.hitObj = Hidden("hitObj", screen.gameObject);	// the combo counter and the stage banner pop up at times
		screen.startStageAlarm = Hidden("startStageAlarm", screen.gameObject);
		Root<SkillUI>("SkillUI");
		BlockTuto tuto = Root<BlockTuto>("BlockTuto");
		tuto.tutoStep = Hiddens(tuto.gameObject, "Step", 13);
		foreach (GameObject step in tuto.tutoStep) Child(step, "Finger");
		tuto.step7Cut = Hiddens(tuto.tutoStep[6], "Cut", 3);	// the first cut shows with its step, the others follow taps
		tuto.step7Cut[0].SetActive(true);
		tuto.step8Text = Hiddens(tuto.tutoStep[7], "Text", 3);
		tuto.step2Text2 = Hidden("Text2", tuto.tutoStep[1]);	// second texts: shown by the first tap
		tuto.step3Text2 = Hidden("Text2", tuto.tutoStep[2]);	// shown by the skill slot's press
		tuto.step6Text2 = Hidden("Text2", tuto.tutoStep[5]);
		tuto.step8Mask = Hidden("Mask", tuto.tutoStep[7]);
		Hidden<BossAlarms>("BossAlarms");

		// The screens: MainUI with what it shows only at times, then its panels and popups, all hidden until opened.
		MainUI ui = Root<MainUI>("MainUI");
		foreach (string f in new[] { "objBackBG", "spBurn", "objStage_x", "objMenu_x", "objNavi", "objRaidQuest", "objRaidPoint" })
			typeof(MainUI).GetField(f).SetValue(ui, Hidden(f, ui.gameObject));
		ui.btnBack = Hidden("btnBack", ui.gameObject).AddComponent<UIButton>();
		CharacterUI chars = Hidden<CharacterUI>("CharacterUI");	// its popups open on taps
		chars.detailPopup = Hidden<CharacterDetailPopup>("CharacterDetailPopup", chars.gameObject);
		chars.evolPopup = Hidden<CharacterEvolPopup>("CharacterEvolPopup", chars.gameObject);
		chars.evolPopup.evolBox = Child(prefabs, "EvolBox").AddComponent<EvolBox>();
		CharacterBox charBox = Child(prefabs, "CharacterBox").AddComponent<CharacterBox>();	// the fast level-up shows after a few level-ups
		charBox.btnUpgrade_2 = Hidden("btnUpgrade_2", charBox.gameObject).AddComponent<UIButton>();
		charBox.btnUpgrade_2.gameObject.AddComponent<BoxCollider>();
		chars.characterBox = charBox.gameObject;
		Hidden<CharacterSkillUI>("CharacterSkillUI");
		Hidden<CharacterEquipUI>("CharacterEquipUI");
		TreasureUI treasure = Hidden<TreasureUI>("TreasureUI");	// its popups and the sell effect open on taps
		treasure.pickPopup = Hidden<TreasurePickPopup>("TreasurePickPopup", treasure.gameObject);
		treasure.sellPopup = Hidden<TreasureSellPopup>("TreasureSellPopup", treasure.gameObject);
		treasure.revivePopup = Hidden<RevivePopup>("RevivePopup", treasure.gameObject);
		treasure.sellEffect = Hidden<TreasureSellEffect>("TreasureSellEffect", treasure.gameObject);
		treasure.illustratedPopup = Hidden<IllustratedPopup>("IllustratedPopup", treasure.gameObject);
		PetDetailPopup petDetail = Hidden<PetDetailPopup>("PetDetailPopup", Hidden<PetUI>("PetUI").gameObject);	// three skills a pet
		petDetail.spSkillIcon = new UISprite[3];
		petDetail.spSkillLock = new UISprite[3];
		petDetail.lbSkillName = new UILabel[3];
		petDetail.lbSkillText = new UILabel[3];
		petDetail.lbSkillUnlock = new UILabel[3];
		Hidden<ShopUI>("ShopUI");
		RaidUI raid = Hidden<RaidUI>("RaidUI");	// its tabs show one at a time
		raid.btnRaidBottom = new UIButton[5];
		raid.btnBack = Hidden("btnBack", raid.gameObject).AddComponent<UIButton>();
		Hidden<RaidInfoUI>("RaidInfoUI", raid.gameObject).spSkill = new UISprite[4];
		Hidden<RaidCharInfo>("RaidCharInfo", raid.gameObject);	// its Awake reads GameMgr's heroes
		Hidden<RaidParticleDetail>("RaidParticleDetail", Hidden<RaidCharEffUI>("RaidCharEffUI", raid.gameObject).gameObject).exPlayerAnim = new Animator[4];
		Hidden<RaidShopUI>("RaidShopUI", raid.gameObject);
		Hidden<RaidCharCostume>("RaidCharCostume", raid.gameObject);
		MenuPopup menu = Hidden<MenuPopup>("MenuPopup");	// its popups open one at a time, each its own
		Hidden<StoryPopup>("StoryPopup", menu.gameObject).btnStory = new StoryButton[Enum.GetValues(typeof(E_STORYCOMIC)).Length];
		menu.couponPopup = Hidden<CouponPopup>("CouponPopup", menu.gameObject);
		menu.helpPopup = Hidden<HelpPopup>("HelpPopup", menu.gameObject);
		menu.capturePopup = Hidden<HelpPopup>("CapturePopup", menu.gameObject);
		Hidden<TutorialPopup>("TutorialPopup");
		Hidden<ComicPopup>("ComicPopup");
		Hidden<PackagePopup>("PackagePopup").arrPackObj = new GameObject[4];
		Hidden<ReviveEffect>("ReviveEffect");
		Hidden<PresentPopup>("PresentPopup");
		Hidden<QuestPopup>("QuestPopup");
		Hidden<NoticePopup>("NoticePopup");
		Hidden<PackageInfoPopup>("PackageInfoPopup");
		Hidden<RaidQuestPopup>("RaidQuestPopup");
		Hidden<AttendPopup>("AttendPopup");
		Hidden<ComeBackPopup>("ComeBackPopup");
		Hidden<NickNamePopup>("NickNamePopup");
		Hidden<RankPopup>("RankPopup");
		Hidden<StatuePopup>("StatuePopup");
		SoulPopup soul = Hidden<SoulPopup>("SoulPopup");
		soul.soulBox = new SoulBox[3];
		soul.soulCharBox = new SoulCharBox[4];
	}

	// The hero: TestPlayer on the root, its body below it, and the animated sprite below that (AnimAttacktoIdle finds the
	// TestPlayer two levels up).
	static GameObject Hero(GameObject prefabs)
	{
		GameObject root = Child(prefabs, "Player");
		TestPlayer hero = root.AddComponent<TestPlayer>();
		hero.playerObj = Child(root, "PlayerObj");
		GameObject body = Child(hero.playerObj, "Sprite");
		hero.myAnim = body.AddComponent<Animator>();
		hero.mySpriteRen = body.AddComponent<SpriteRenderer>();
		hero.mySpriteRen.sprite = new Sprite { name = "Player" };	// the animation's frames (art missing)
		body.AddComponent<AnimAttacktoIdle>().myAnim = hero.myAnim;
		hero.myTarget = None<TestMonster>();
		hero.prAttackTarget = None<TestPlayer>();
		hero.btnAds = Hidden("btnAds", root);	// the ad bubble shows only at times
		GameObject ui = Child(root, "PlayUI");
		hero.playUi = ui.AddComponent<PlayUI>();
		hero.playUi.myPlayer = hero;
		hero.playUi.iconObj = new GameObject[12];
		hero.prIconEff = Child(root, "IconEff").AddComponent<PlayerIconSkillEff>();
		hero.prIconEff.skillIconEff = new GameObject[12];
		return root;
	}

	// An effect prefab: an animated sprite whose clip (by controller name) ends in Effect.SetActiveOff.
	static GameObject Effect(GameObject prefabs, string name, string controller)
	{
		GameObject root = Child(prefabs, name);
		root.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = controller };
		root.AddComponent<Effect>();
		return root;
	}

	static GameObject PetPrefab(GameObject prefabs)
	{
		GameObject root = Child(prefabs, "Pet");
		Pet pet = root.AddComponent<Pet>();
		GameObject body = Child(root, "Sprite");
		pet.myAnims = body.AddComponent<Animator>();
		pet.mySpriteRen = body.AddComponent<SpriteRenderer>();
		pet.mySpriteRen.sprite = new Sprite { name = "Pet" };
		body.AddComponent<PetAnims>().pet = pet;
		return root;
	}

	static GameObject Monster(GameObject prefabs)
	{
		GameObject root = Child(prefabs, "Monster");
		TestMonster mob = root.AddComponent<TestMonster>();
		mob.skillIcon = new GameObject[12];
		mob.spriteCenter = Child(root, "SpriteCenter");
		GameObject body = Child(mob.spriteCenter, "Sprite");
		mob.myRenderer = body.AddComponent<SpriteRenderer>();
		mob.myAnims = root.AddComponent<MonsterAnim>();
		mob.myAnims.myMonster = mob;
		mob.myAnims.mySprite = mob.myRenderer;
		mob.mobSkillEff = Child(root, "SkillEff").AddComponent<MonsterIconSKillEff>();
		mob.mobSkillEff.skillIconEff = new GameObject[12];
		return root;
	}

	// ---- animation clips, by controller name: each hero's (all its costumes), "Pet", the effects' ----

	static void Clips()
	{
		foreach (string hero in heroes)
		{
			Animator.DefineDefaultState(hero, "IsIdle");
			Animator.DefineClip(hero, "IsIdle", 1f, true);
			Animator.DefineClip(hero, "IsWalk", 0.6f, true);
			Animator.DefineClip(hero, "Walk", 0.6f, true);
			Animator.DefineClip(hero, "IsHit", 0.3f, false);
			Animator.DefineClip(hero, "IsDie", 1f, false, new AnimationEvent(0.9f, "SetDieLoop"));
			Clip(hero + "Energy", 1f, new AnimationEvent(0.05f, hero == "Archer" ? "SetSkill3Eff" : hero == "Warrior" ? "BongsikSkill3" : "StartSkill3"),
				new AnimationEvent(0.8f, "SetSkill3"), new AnimationEvent(1f, "SetActiveOff"));
		}
		Clip("Effect", 0.5f, new AnimationEvent(0.5f, "SetActiveOff"));
		Clip("ArcherSkill1", 0.3f, new AnimationEvent(0.3f, "SetSkill1HitEff"));
		Clip("ArcherSkill2", 0.3f, new AnimationEvent(0.3f, "SetSkill2HitEff"));
		// attack clips: the hero's effect events, then the hit (AnimAttacktoIdle.SetAttackChk)
		AnimationEvent hit = new AnimationEvent(0.3f, "SetAttackChk");
		Animator.DefineClip("Warrior", "IsAttack", 0.5f, false, new AnimationEvent(0.15f, "SetBongsikSkillEff"), hit);
		Animator.DefineClip("Archer", "IsAttack", 0.5f, false, new AnimationEvent(0.1f, "StartArcherSkillEff"), new AnimationEvent(0.15f, "SetArcherAttackEff"),
			new AnimationEvent(0.15f, "ArcherSkill3"), hit);
		Animator.DefineClip("Magician", "IsAttack", 0.5f, false, hit);
		Animator.DefineClip("Magician", "IsSkill", 0.5f, false, new AnimationEvent(0.15f, "SetMagicianEff"), hit);
		Animator.DefineClip("Priest", "IsAttack", 0.5f, false, new AnimationEvent(0.1f, "SetPriestEff"), new AnimationEvent(0.15f, "SetPriestEffSkill2"),
			new AnimationEvent(0.15f, "SetPriestEffSkill3"), hit);
		// pets: the attack fires the pet's skill, then returns to idle
		Animator.DefineDefaultState("Pet", "Idle");
		Animator.DefineClip("Pet", "Idle", 1f, true);
		Animator.DefineClip("Pet", "Walk", 0.6f, true);
		Animator.DefineClip("Pet", "Attack", 0.8f, false, new AnimationEvent(0.4f, "Pet_Attack"), new AnimationEvent(0.8f, "AttackToIdle"));
	}

	// an effect's one clip, played when it is shown
	static void Clip(string controller, float length, params AnimationEvent[] events)
	{
		Animator.DefineDefaultState(controller, "Play");
		Animator.DefineClip(controller, "Play", length, false, events);
	}

	// ---- helpers ----

	static T Root<T>(string name, string tag = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		return go.AddComponent<T>();
	}

	// An object that starts hidden (a root one without parent).
	static GameObject Hidden(string name, GameObject parent = null)
	{
		GameObject go = parent == null ? new GameObject(name) : Child(parent, name);
		go.SetActive(false);
		return go;
	}

	static T Hidden<T>(string name, GameObject parent = null) where T : Component => Hidden(name, parent).AddComponent<T>();

	static GameObject[] Hiddens(GameObject parent, string name, int n)
	{
		GameObject[] list = new GameObject[n];
		for (int i = 0; i < n; i++) list[i] = Hidden(name + (i + 1), parent);
		return list;
	}

	// An unassigned reference: Unity's "null" object (== null is true), which the engine's blanks leave alone.
	static T None<T>() where T : Component
	{
		GameObject go = new GameObject("None");
		T c = go.AddComponent<T>();
		UnityEngine.Object.DestroyImmediate(go);
		return c;
	}

	static GameObject Child(GameObject parent, string name, Vector2 pos = default)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = pos;
		return go;
	}

	static Transform[] Points(GameObject parent, string name, params Vector2[] pos)
	{
		Transform[] list = new Transform[pos.Length];
		for (int i = 0; i < pos.Length; i++) list[i] = Child(parent, name + i, pos[i]).transform;
		return list;
	}
}
