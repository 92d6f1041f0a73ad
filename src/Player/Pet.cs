/*
 * Drives one pet on the battle screen: its placement and draw order, its animation state, a
 * countdown of turns to its next attack, and the skill effects of pets 1, 3 and 4. CreatePet must
 * run first, because it stores the 1-based index that every DataMgr.GetPet lookup and the position
 * arrays in SetPos depend on. The turn count and pet 4's two damage values are kept as
 * XOR-encrypted strings and decoded on every read. A pet with level 0 in DataMgr counts as locked,
 * and several methods do nothing until the level reaches a skill's unlock level.
 */
using UnityEngine;
using DG.Tweening;

public class Pet : MonoBehaviour
{
    /// <summary>
    /// The values 1, 2 and 3 are the same numbers SetAnimState switches on, so casting a state to
    /// int picks the matching animation.
    /// </summary>
    private enum E_PETSTATE{
        IDLE = 1,
        WALK, ATTACK
    }

    private string myAtk;
    /// <summary>
    /// Turns left before the pet attacks again, stored encrypted; StartAttack fires when it reaches
    /// 0 and then refills it.
    /// </summary>
    private string myTurn;
    /// <summary>
    /// Damage pet 4's skill deals to normal monsters, set from outside through SetPet4_Skill2_Atk
    /// before SetPet4_Skill reads it.
    /// </summary>
    private string pet4_Skill2_Atk;
    /// <summary>
    /// Damage pet 4's skill deals to non-normal monsters, and in raid mode to every target; a value
    /// below 1 makes the raid branch skip the attack.
    /// </summary>
    private string pet4_Skill2_BossAtk;

    public SpriteRenderer mySpriteRen;
    public Animator myAnims;
    public GameObject effPos;

    public UILabel lbTestLabel;


    /// <summary>
    /// Both this and _idx hold the 1-based pet number idx + 1 from CreatePet; until then they are
    /// 0.
    /// </summary>
    private E_PET e_IDX;
    private int _idx;
    /// <summary>
    /// True while a pet other than PET_4 is in its attack animation; idle, walk and AttackToIdle
    /// clear it.
    /// </summary>
    public bool attackChk;

    // ---------------------------------------------------------
    void Start()
    {

    }

    // ---------------------------------------------------------
    void Update()
    {
    }

    public void SetAttackCheck(bool chk){
        attackChk = chk;
    }

    public void SetPet4_Skill2_Atk(long dmg){
        pet4_Skill2_Atk = MafEncrypt.XorEncrypt(dmg);
    }

    public void SetPet4_Skill2_BossAtk(long dmg){
        pet4_Skill2_BossAtk = MafEncrypt.XorEncrypt(dmg);
    }

    public long GetPet4_Skill2_Atk(){
        return MafEncrypt.XorDecryptLong(pet4_Skill2_Atk);
    }

    public long GetPet4_Skill2_BossAtk(){
        return MafEncrypt.XorDecryptLong(pet4_Skill2_BossAtk);
    }

    // ---------------------------------------------------------
    public void SetTurn(int value, bool init = false){
        // Locked pets are ignored. With init true, the value argument is overwritten by the pet's
        // configured turn count, so SetTurn(99, true) means refill to full. The label then shows
        // the decoded result.
        if(DataMgr.Instance.GetPet(GetIdx()).getLevel() > 0){
            myTurn = MafEncrypt.XorEncrypt(value);
            if(init){
                myTurn = MafEncrypt.XorEncrypt(DataMgr.Instance.GetPet(_idx).getTurn());
            }
            lbTestLabel.text = GetTurn().ToString();
        }
    }

    public void SetMinTurn(int value){
        // Subtracts value and floors at 0: a turn of 3 minus 5 gives -2, which is stored as 0 so
        // StartAttack sees the pet as ready.
        if(DataMgr.Instance.GetPet(GetIdx()).getLevel() > 0){
            int tempTurn = MafEncrypt.XorDecryptInt(myTurn);
            tempTurn -= value;
            if(tempTurn < 1){
                tempTurn = 0;
            }
            myTurn = MafEncrypt.XorEncrypt(tempTurn);
            lbTestLabel.text = GetTurn().ToString();
        }
    }

    public void TurnCheck(){
        // Caps the turn: if the stored count is above the pet's configured maximum, it is refilled
        // to that maximum.
        if(GetTurn() > DataMgr.Instance.GetPet(GetIdx()).getTurn()){
            SetTurn(99, true);
        }
    }

    public int GetTurn(){
        return MafEncrypt.XorDecryptInt(myTurn);
    }

    public void CreatePet(int idx){
        // idx is the 0-based slot, so idx + 1 is compared with the enum's value (GetHashCode on an
        // enum returns its underlying number). For example, idx 0 matches PET_1.
        if ((idx + 1).Equals(E_PET.PET_1.GetHashCode()))
        {
            transform.localPosition = new Vector2(-175, 135);

            // Only PET_1 also shifts its effect anchor 30 units right, which moves where its
            // attack effects spawn.
            effPos.transform.localPosition += Vector3.right * 30;
        }
        else if ((idx + 1).Equals(E_PET.PET_2.GetHashCode()))
        {
            transform.localPosition = new Vector2(-320, 215);
        }
        else if ((idx + 1).Equals(E_PET.PET_3.GetHashCode()))
        {
            transform.localPosition = new Vector2(-140, 215);
        }
        else if ((idx + 1).Equals(E_PET.PET_4.GetHashCode()))
        {
            transform.localPosition = new Vector2(-250, 300);
        }
        else if ((idx + 1).Equals(E_PET.PET_5.GetHashCode()))
        {
            transform.localPosition = new Vector2(-245, 395);
        }
        // The animator array is indexed by the 0-based slot, not by _idx.
        myAnims.runtimeAnimatorController = AnimsMgr.Instance.petAnims[idx];
        // Runs after the position is set, because the sorting order is derived from the local y.
        SetSpriteRen();

        e_IDX = (E_PET)(idx + 1);
        _idx = idx + 1;
        // Runs after _idx is assigned, because SetTurn looks the pet up through GetIdx().
        SetTurn(DataMgr.Instance.GetPet(_idx).getTurn());

        // The object is switched on only for unlocked pets. arrPet is indexed 0-based here, while
        // GetPet takes the 1-based _idx.
        if (DataMgr.Instance.arrPet[idx].getLevel() > 0){
            gameObject.SetActive(true);
        }
    }

    public void SetAnimState(int idx){
        // 1 = idle, 2 = walk and 3 = attack, matching E_PETSTATE; any other number changes
        // nothing.
        if(idx.Equals(1)){
            SetAttackCheck(false);
            myAnims.Play("Idle");
        }else if(idx.Equals(2)){
            SetAttackCheck(false);
            myAnims.Play("Walk");
        }else if(idx.Equals(3)){
            // PET_4 plays the attack animation without setting attackChk.
            if (e_IDX.Equals(E_PET.PET_4). Equals(false))
            {
                SetAttackCheck(true);
            }
                myAnims.Play("Attack");
        }
    }

    public void SetSpriteRen()
    {
            // Lower pets draw in front: y = 135 gives (450 - 135) / 5 = 63, while y = 395 gives
            // 11.
            mySpriteRen.sortingOrder = (int)((450 - transform.localPosition.y) / 5);
    }

    public void SetAnimSpeed(float speed){
        myAnims.speed = speed;
    }

    #region 펫 스킬

    public void StartAttack()
    {
        // Pets 3, 4 and 5 never attack on the turn countdown; their skills run through their own
        // methods.
        if (e_IDX.Equals(E_PET.PET_3) || e_IDX.Equals(E_PET.PET_4) || e_IDX.Equals(E_PET.PET_5))
        {
            return;
        }

        // Attacks only when unlocked and the countdown has reached 0. The turn is refilled before
        // the animation starts, so the pet attacks at most once per countdown.
        if (DataMgr.Instance.GetPet(GetIdx()).getLevel() > 0 && GetTurn() < 1)
        {
            SetTurn(99, true);
            SetAnimState((int)E_PETSTATE.ATTACK);
        }
    }

    public void SetBuyPet(){
        // Activates the pet with no level check, matches the animation to the player state (idle
        // or attack gives idle, anything else gives walk), and starts a full countdown.
        gameObject.SetActive(true);
        if(GameMgr.Instance.playerState == GameMgr.PLAYERSTATE.IDLE || GameMgr.Instance.playerState == GameMgr.PLAYERSTATE.ATTACK){
            SetAnimState((int)E_PETSTATE.IDLE);
        }else{
            SetAnimState((int)E_PETSTATE.WALK);
        }
        SetTurn(99, true);
    }

    public void SetOpenPet(){
        // Unlocks the pet only when it is still level 0 and the current stage is past its unlock
        // stage. The level-up is saved right away, and pets 1 to 4 show their introduction comic;
        // pet 5 shows none.
        if (DataMgr.Instance.GetPet(GetIdx()).getLevel() < 1 && DataMgr.Instance.GetPet(GetIdx()).getUnlockStage() < DataMgr.Instance.GetStage()){
            DataMgr.Instance.GetPet(GetIdx()).LevelUp();
            gameObject.SetActive(true);
            if(GameMgr.Instance.playerState == GameMgr.PLAYERSTATE.IDLE || GameMgr.Instance.playerState == GameMgr.PLAYERSTATE.ATTACK){
                SetAnimState((int)E_PETSTATE.IDLE);
            }else{
                SetAnimState((int)E_PETSTATE.WALK);
            }
            SetTurn(99, true);

            MainUI.Instance.uiPet.RedrawPetBox();

            PrefsMgr.Instance.SavePetData();

            if (GetE_Idx().Equals(E_PET.PET_1))
            {
                MainUI.Instance.objComicPopup.ShowComic(E_COMIC.PET_1, false);
            }
            else if (GetE_Idx().Equals(E_PET.PET_2))
            {
                MainUI.Instance.objComicPopup.ShowComic(E_COMIC.PET_2, false);
            }
            else if (GetE_Idx().Equals(E_PET.PET_3))
            {
                MainUI.Instance.objComicPopup.ShowComic(E_COMIC.PET_3, false);
            }
            else if (GetE_Idx().Equals(E_PET.PET_4))
            {
                MainUI.Instance.objComicPopup.ShowComic(E_COMIC.PET_4, false);
            }
        }
    }


    // --------------------------------------------------------
    public void SetPet1_Skill(TestMonster target){
        // The attack of every player slot is summed, using normal or raid attack by game mode; in
        // any other mode the sum stays 0.
        double getAtk = 0;
        for(int i = 0; i < GameMgr.Instance.player.Length; i++){
            if (GameMgr.Instance.gameMode == GAMEMODE.NORMAL)
            {
                getAtk += DataMgr.Instance.GetPlayer(i).GetAtk(true);
            }
            else if (GameMgr.Instance.gameMode == GAMEMODE.RAID)
            {
                getAtk += DataMgr.Instance.GetPlayer(i).GetRaidAtk();
            }
        }
        // Scales by skill 0 as a percent and truncates: a total of 1000 with a skill value of 25
        // hits for 250.
        getAtk = (long)(getAtk * (DataMgr.Instance.GetPet(_idx).getSkillValue(0) / 100.0));
        target.HitMe(getAtk, DmgLabel.E_DMG_TYPE.NORMAL, false, false);
    }
    #endregion

    #region PET3
    public void SetPet3_Skill_1()
    {
        int nowStage = DataMgr.Instance.GetStage();
        // Pays points only after stage 100, for an unlocked pet, while the flag for this stage's
        // slot is still 0. The amount is stage times skill 0 percent: stage 120 at 10 gives 12.
        if (DataMgr.Instance.GetPet3_StageData(Pet3_StageIdxConvert(nowStage)) == 0 && DataMgr.Instance.GetPet(GetIdx()).getLevel() > 0 && DataMgr.Instance.GetStage() > 100)
        {
            long getPoint = (long)(nowStage * (DataMgr.Instance.GetPet(GetIdx()).getSkillValue(0) / 100.0f));
            DataMgr.Instance.SetPoint(getPoint, true);
            GameMgr.Instance.pointLabel += getPoint;
        }
    }

    public void SetPet3_Skill_3()
    {
        if (DataMgr.Instance.GetPet(GetIdx()).getLevel() > 0 && DataMgr.Instance.GetStage() > 100 && DataMgr.Instance.GetPet(GetIdx()).getLevel() >= DataMgr.Instance.GetPet(GetIdx()).getSkillUnlock(2))
        {
            int nowStage = DataMgr.Instance.GetStage();
            // Runs only on every 50th stage above 100, such as 150 and 200.
            if (nowStage % 50 == 0)
            {
                // Pays skill 2's percent of the revive points, truncated to int: 1000 points at 5
                // gives 50.
                int getPoint = (int)(DataMgr.Instance.GetRevivePoint() * (DataMgr.Instance.GetPet(GetIdx()).getSkillValue(2) / 100.0f));

                Debug.Log("ペット3_Skill3 Point = " + getPoint + "  パーセント = "+ DataMgr.Instance.GetPet(GetIdx()).getSkillValue(2) + 
                          "  転生のクリスタル = "+DataMgr.Instance.GetRevivePoint()+"  計算値 = "+ DataMgr.Instance.GetRevivePoint() * (DataMgr.Instance.GetPet(GetIdx()).getSkillValue(2) / 100.0f));
                DataMgr.Instance.SetPoint(getPoint, true);
                GameMgr.Instance.pointLabel += getPoint;
            }
        }
    }
    #endregion

    #region PET4

    public void SetPet4_Skill()
    {
        // In normal mode, the attack needs the second skill (unlock index 1). In raid mode it
        // needs the third (unlock index 2) and uses the boss damage for every target.
        if(GameMgr.Instance.gameMode == GAMEMODE.NORMAL){
            if (SetPet4_SkillCheck_2())
            {
                SetAnimState((int)E_PETSTATE.ATTACK);
                for (int i = 0; i < GameMgr.Instance.monster.Length; i++)
                {
                    // Only monsters whose myState is true are hit or given an effect.
                    if (GameMgr.Instance.monster[i].myState)
                    {
                        EffectMgr.Instance.SetPet4_Skill_2(GameMgr.Instance.monster[i].gameObject);
                        
                        // Normal monsters take the normal damage; every other monster type takes
                        // the boss damage.
                        if(GameMgr.Instance.monster[i].mobType == TestMonster.MONSTER_TYPE.NORMAL){
                            GameMgr.Instance.monster[i].HitMe(GetPet4_Skill2_Atk(), DmgLabel.E_DMG_TYPE.NORMAL, true, true);
                        }else{
                            GameMgr.Instance.monster[i].HitMe(GetPet4_Skill2_BossAtk(), DmgLabel.E_DMG_TYPE.NORMAL, true, true);
                        }
                    }
                }
            }
        }else if(GameMgr.Instance.gameMode == GAMEMODE.RAID){
            if (SetPet4_SkillCheck_3())
            {
                // Checked before the animation plays, so a pet with no raid damage set stays idle.
                if (GetPet4_Skill2_BossAtk() < 1)
                {
                    return;
                }
                SetAnimState((int)E_PETSTATE.ATTACK);
                for (int i = 0; i < GameMgr.Instance.monster.Length; i++)
                {
                    if (GameMgr.Instance.monster[i].myState)
                    {
                        EffectMgr.Instance.SetPet4_Skill_3(GameMgr.Instance.monster[i].gameObject);
                        GameMgr.Instance.monster[i].HitMe(GetPet4_Skill2_BossAtk(), DmgLabel.E_DMG_TYPE.NORMAL, true, false);
                    }
                }
            }
        }
    }

    public bool SetPet4_OpenCheck(){
        // Same test as every other unlock check in this class: any level above 0 counts as open.
        if (DataMgr.Instance.GetPet(GetIdx()).getLevel() > 0)
        {
            return true;
        }
        return false;
    }

    public bool SetPet4_SkillCheck_2()
    {
        // Unlock index 1 is the pet's second skill; the level must reach that skill's unlock
        // level.
        if (DataMgr.Instance.GetPet(GetIdx()).getLevel() >= DataMgr.Instance.GetPet(GetIdx()).getSkillUnlock(1))
        {
            return true;
        }
        return false;
    }

    public bool SetPet4_SkillCheck_3()
    {
        // Unlock index 2 is the third skill.
        if (DataMgr.Instance.GetPet(GetIdx()).getLevel() >= DataMgr.Instance.GetPet(GetIdx()).getSkillUnlock(2))
        {
            return true;
        }
        return false;
    }

    #endregion

    private int Pet3_StageIdxConvert(int stage){
        // Maps a stage onto one of ten slots by its last digit: stage 105 gives 4, and stage 110
        // gives -1, which wraps to 9.
        int stageIdx = stage % 10 - 1;
        if(stageIdx < 0){
            stageIdx = 9;
        }
        return stageIdx;
    }

    #region 스테이지 보너스 퀘스트
    public long GetReviveItemPet3_Skill1(int nowStage){
        // Pays the same amount as SetPet3_Skill_1, then sets the slot flag to 1 so that slot pays
        // only once. On slot 9, InitPet3StageData(false) runs. For example, stage 130 with a skill
        // value of 10 returns 13 and hits slot 9.
        if (DataMgr.Instance.GetPet(GetIdx()).getLevel() > 0
                && nowStage > 100
                && DataMgr.Instance.GetPet3_StageData(Pet3_StageIdxConvert(nowStage)) == 0)
        {
            long getPoint = (long)(nowStage * (DataMgr.Instance.GetPet(GetIdx()).getSkillValue(0) / 100.0f));
            DataMgr.Instance.SetPet3_StageData(Pet3_StageIdxConvert(nowStage), 1);
            if (Pet3_StageIdxConvert(nowStage).Equals(9)){
                DataMgr.Instance.InitPet3StageData(false);
            }
            return getPoint;
        }
        return 0;
    }

    public long GetReviveItemPet3_Skill3(int nowStage, bool comeback = false)
    {
        // Uses the same stage and unlock test as SetPet3_Skill_3. With comeback true, the revive
        // points are taken for nowStage rather than the current value. Returns the amount without
        // granting it.
        if (DataMgr.Instance.GetPet(GetIdx()).getLevel() > 0
        && nowStage > 100
        && DataMgr.Instance.GetPet(GetIdx()).getLevel() >= DataMgr.Instance.GetPet(GetIdx()).getSkillUnlock(2)
        &&  nowStage % 50 == 0)
        {
            int getPoint = 0;
            if (comeback == true){
                getPoint = (int)(DataMgr.Instance.GetRevivePoint(nowStage) * (DataMgr.Instance.GetPet(GetIdx()).getSkillValue(2) / 100.0f));
            } else {
                getPoint = (int)(DataMgr.Instance.GetRevivePoint() * (DataMgr.Instance.GetPet(GetIdx()).getSkillValue(2) / 100.0f));
            }
            return getPoint;
        }
        return 0;
    }
    #endregion

    #region 펫 배치
    public void SetPos(GameMgr.GAMESTATE gState, bool noAnim = false){
		// Moves the pet to its main or play slot; _idx - 1 turns the 1-based pet number into an
		// array index, so CreatePet must have run.
		if(gState == GameMgr.GAMESTATE.MAIN){
            if(noAnim){
                transform.localPosition = GameMgr.Instance.petMainPos[_idx - 1];
                SetSpriteRen();
            }else{
                // The tween takes prPosSpeed divided by gameSpeed, so faster game speed moves
                // quicker. The sorting order is recomputed on each tween update so depth follows
                // the changing y.
                transform.DOLocalMove(GameMgr.Instance.petMainPos[_idx - 1], GameMgr.Instance.prPosSpeed/GameMgr.Instance.gameSpeed).SetEase(Ease.InOutQuad).SetLoops(1).OnUpdate(() => {
                    SetSpriteRen();
                });
            }
        }else if(gState == GameMgr.GAMESTATE.PLAY){
            if(noAnim){
                transform.localPosition = GameMgr.Instance.petPlayPos[_idx - 1];
                SetSpriteRen();
            }else{
                transform.DOLocalMove(GameMgr.Instance.petPlayPos[_idx - 1], GameMgr.Instance.prPosSpeed/GameMgr.Instance.gameSpeed).SetEase(Ease.InOutQuad).SetLoops(1).OnUpdate(() => {
                    SetSpriteRen();
                });
            }
        }
	}
    #endregion

    public E_PET GetE_Idx(){
        return e_IDX;
    }

    public int GetIdx(){
        return _idx;
    }
}
