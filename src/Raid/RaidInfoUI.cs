using UnityEngine;
using DG.Tweening;

public class RaidInfoUI : MonoBehaviour
{
    public SpriteRenderer spBoss;
    public UISprite[] spSkill;
    public UISprite spJewelIcon;
    public UILabel lbWave;
    public UILabel lbText;
    public UILabel lbNormalinfo;
    public UILabel lbJewelPrice;
    public UILabel lbName;
    public UILabel lbAtk;
    public UILabel lbHp;
    public UILabel lbPoint;
    public UILabel lbBtnText_1;
    public UILabel lbBtnText_2;

    public UIButton btnNormal;
    public UIButton btnJewel;

    /// <summary>
    /// Read from PlayerPrefs key "RaidBattleCnt" (default 0) on each SetInfo call and only
    /// displayed here.
    /// </summary>
    private int battleCnt = 0;
    /// <summary>
    /// Cached normal-entry count so SetBossBtnActive(true) can restore the normal button without
    /// the caller passing the count again.
    /// </summary>
    private int norCnt = 0;

    private void Start()
    {
    }

    private void Update()
    {
    }

    #region View
    /// <summary>
    /// Fills every panel field for one raid wave, then sets button state. waveNum is a zero-based
    /// index into DataMgr.arrRaidBoss; the displayed wave number is waveNum + 1.
    /// </summary>
    public void SetInfo(int waveNum, int normalCnt, int normalMaxCnt, bool raidPlay = false)
    {
        // Clamps only the upper end to the last boss. With 10 bosses, waveNum 12 becomes 9, and
        // the labels show wave 10.
        if(waveNum >= DataMgr.Instance.arrRaidBoss.Count )
        {
            waveNum = DataMgr.Instance.arrRaidBoss.Count - 1;
        }

        // Uses the clamped index, so the quest value never exceeds the last boss index. The popup
        // re-check follows so it sees the updated value.
        DataMgr.Instance.SetRaidQuestValue(E_RAIDQUEST_TYPE.RAID_CLEAR, waveNum , true);

        Debug.Log(DataMgr.Instance.GetRaidQuestValue(E_RAIDQUEST_TYPE.RAID_CLEAR));

        MainUI.Instance.objRaidQuestPopup.SetRaidQuestClearCheck();

        spBoss.sprite = MonsterMgr.Instance.GetSprite(GameMgr.Instance.GetMobData(DataMgr.Instance.GetRaid(waveNum).GetBossId()).GetSpriteName());
        SetBossSpriteScale();

        // CC slots 1 to 4 fill spSkill[0] to spSkill[3], so the array needs at least four entries.
        spSkill[0].spriteName = GetSkillSpriteName(DataMgr.Instance.GetRaid(waveNum).GetCC(1));
        spSkill[1].spriteName = GetSkillSpriteName(DataMgr.Instance.GetRaid(waveNum).GetCC(2));
        spSkill[2].spriteName = GetSkillSpriteName(DataMgr.Instance.GetRaid(waveNum).GetCC(3));
        spSkill[3].spriteName = GetSkillSpriteName(DataMgr.Instance.GetRaid(waveNum).GetCC(4));

        lbName.text = DataMgr.Instance.GetRaid(waveNum).GetName();
        lbAtk.text = MafUtils.ConvertNumberToString(DataMgr.Instance.GetRaid(waveNum).GetBossAtk());
        lbHp.text = MafUtils.ConvertNumberToString(DataMgr.Instance.GetRaid(waveNum).GetBossHp());
        lbPoint.text = MafUtils.ConvertNumberToString(DataMgr.Instance.GetRaid(waveNum).GetClearPoint());
        lbJewelPrice.text = DataMgr.Instance.GetRaidPrice().ToString();
        lbNormalinfo.text = string.Format("残り回数 : {0}/{1}(Max)", normalCnt, normalMaxCnt);
        
        battleCnt = PlayerPrefs.GetInt("RaidBattleCnt", 0);
        lbText.text = string.Format("今日の戦闘回数 : {0}回", battleCnt);

        norCnt = normalCnt;
        
        // Button state is set from the count and flag passed in, but both helpers also check
        // DataMgr.GetRaidWave() rather than waveNum.
        SetBossNormalBtnActive(normalCnt);
        SetBossJewelBtnActive(raidPlay);

        lbWave.text = string.Format("[FFE9C2]魔界探検 [FFFFFF]{0}", waveNum+1);
        MainUI.Instance.RedrawStageLabel(string.Format("魔界探検 {0}", waveNum + 1));
    }

    public void SetBossJewelBtnActive(bool raidPlay = false)
    {
        // When the current raid wave is at or past the boss count, every wave is finished, so the
        // jewel button is disabled whatever raidPlay says.
        if( DataMgr.Instance.GetRaidWave() >= DataMgr.Instance.arrRaidBoss.Count )
        {
            btnJewel.normalSprite = "btn_combat_add_off";
            btnJewel.enabled = false;

            return;
        }
        
        if (raidPlay == true)
        {
            btnJewel.normalSprite = "btn_combat_add_off";
            btnJewel.enabled = false;

            return;
        }

        btnJewel.normalSprite = "btn_combat_add";
        btnJewel.enabled = true;
    }

    public void SetBossNormalBtnActive(int cnt)
    {
        if (DataMgr.Instance.GetRaidWave() >= DataMgr.Instance.arrRaidBoss.Count)
        {
            btnNormal.normalSprite = "btn_combat_entry_off";
            btnNormal.enabled = false;

            return;
        }

        // Zero or a negative count disables normal entry; one or more enables it.
        if (cnt < 1)
        {
            btnNormal.normalSprite = "btn_combat_entry_off";
            btnNormal.enabled = false;
        }
        else
        {
            btnNormal.normalSprite = "btn_combat_entry";
            btnNormal.enabled = true;
        }
    }

    /// <summary>
    /// chk true shows price, jewel icon and remaining-count info, then restores both buttons from
    /// the current data. chk false swaps those for the button text labels and disables both
    /// buttons.
    /// </summary>
    public void SetBossBtnActive(bool chk)
    {
        lbJewelPrice.gameObject.SetActive(chk);
        spJewelIcon.gameObject.SetActive(chk);
        lbNormalinfo.gameObject.SetActive(chk);
        lbBtnText_1.gameObject.SetActive(!chk);
        lbBtnText_2.gameObject.SetActive(!chk);

        if (chk == true)
        {
            SetBossJewelBtnActive();
            SetBossNormalBtnActive(norCnt);
        }
        else
        {
            btnNormal.normalSprite = "btn_combat_entry_off";
            btnJewel.normalSprite = "btn_combat_add_off";
            btnNormal.enabled = false;
            btnJewel.enabled = false;
        }

        // Runs after the chk branch so that, once all waves are cleared, the clear text always
        // replaces the price and info labels, even when chk is true.
        if (DataMgr.Instance.GetRaidWave() >= DataMgr.Instance.arrRaidBoss.Count)
        {
            lbJewelPrice.gameObject.SetActive(false);
            spJewelIcon.gameObject.SetActive(false);
            lbNormalinfo.gameObject.SetActive(false);
            lbBtnText_1.gameObject.SetActive(true);
            lbBtnText_2.gameObject.SetActive(true);
            lbBtnText_1.text = "クリア";
            lbBtnText_2.text = "クリア";
        }
    }
    #endregion

    private void SetBossSpriteScale()
    {
        // Reads spBoss.sprite.name, so the sprite set in SetInfo must not be null. The two named
        // boss sprites are drawn at 70 instead of 100.
        if (spBoss.sprite.name.Equals("Boss_500") || spBoss.sprite.name.Equals("Boss_1000"))
        {
            spBoss.transform.localScale = Vector2.one * 70;
        }
        else
        {
            spBoss.transform.localScale = Vector2.one * 100;
        }
    }
    
    private string GetSkillSpriteName(int skillNum)
    {
        // CC values are one-based while the enum values are compared zero-based. For an enum,
        // GetHashCode returns its underlying integer, so a CC of 3 matches the state whose value
        // is 2.
        skillNum -= 1;
        if (skillNum.Equals(PlayerSkillMgr.SkillState.STUN.GetHashCode()))
        {
            return "skill_condition_2";
        }
        else if (skillNum.Equals(PlayerSkillMgr.SkillState.SILENCE.GetHashCode()))
        {
            return "skill_condition_3";
        }
        else if (skillNum.Equals(PlayerSkillMgr.SkillState.CHAOS.GetHashCode()))
        {
            return "skill_condition_4";
        }
        else if (skillNum.Equals(PlayerSkillMgr.SkillState.POISON.GetHashCode()))
        {
            return "skill_condition_5";
        }
        else
        {
            // Any CC with no matching state, including 0, gets the generic boss skill icon.
            return "raid_boss_skill";
        }
    }
}
