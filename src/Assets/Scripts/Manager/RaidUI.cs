/*
 * Runs the raid screen and its five tabs, and starts raid entry. ShowRaidMenu opens the screen on
 * the Battle tab. OnClick_RaidMenu hides every panel through uiEnable(false), shows the one
 * matching the button name, disables that tab, and places btnBack over it with a sprite chosen by
 * MainUI.raidBtnNum. Entry is free or paid in jewels; paid entry needs confirmation and a local
 * balance check. SetStartRaidBoss posts the request and routes the reply to one of two handlers.
 * When the server allows entry, both start the raid game, and only the jewel path deducts the
 * price and saves.
 */
using UnityEngine;
using System;

public class RaidUI : MonoBehaviour {

    public GameObject objButtonUI;
    /// <summary>
    /// Indexed in tab order Battle, Character, Effect, RaidShop, Costume; uiEnable touches indices
    /// 0 to 4, so five entries are needed.
    /// </summary>
    public UIButton[] btnRaidBottom;
    /// <summary>
    /// Overlay moved onto the open tab to mark it selected; OnClick_Back hides it.
    /// </summary>
    public UIButton btnBack;
    public RaidInfoUI raidInfoUI;
    public RaidCharInfo raidCharInfoUI;
    public RaidCharEffUI raidCharEffUI;    
    public RaidShopUI raidShopUI;
    public RaidCharCostume raidCostume;

    #region button callback function

    public void OnClick_Normal()
    {
        SoundMgr.Instance.PlayEFT("ButtonClick");
        // 0 requests free entry, answered by SetRaidNormalBoss.
        SetStartRaidBoss(0);
    }

    public void OnClick_Jewel()
    {
        SoundMgr.Instance.PlayEFT("ButtonClick");
        PopupMgr.Instance.ShowMiniAlertPopup(PopupType.TwoBtn, "お知らせ", 
            "本当に魔界に入りますか？",
            new ReturnFunc(SetRaidJewelOk), null);
    }
    #endregion

    /// <summary>
    /// Shows the raid menu.
    /// </summary>
    public void ShowRaidMenu()
    {
        gameObject.SetActive(true);
        // A value of 1 selects the "_on2" sprites and makes OnClick_Back do nothing.
        MainUI.Instance.raidBtnNum = 1;
        OnClick_RaidMenu("Button-Battle");
    }

    #region Button function

    public void OnClick_RaidMenu(string name)
    {
        SoundMgr.Instance.PlayEFT("ButtonClick");

        // An unknown name keeps 0, so the Battle tab's button and sprite are used while no panel
        // is shown.
        int activeButtonNum = 0;
        // Hides all five panels and re-enables all tab buttons, so only the panel chosen below
        // stays open.
        uiEnable(false);
        if (name.Equals("Button-Battle"))
        {
            activeButtonNum = 0;
            raidInfoUI.gameObject.SetActive(true);                   
        }
        else if (name.Equals("Button-Character"))
        {
            activeButtonNum = 1;
            raidCharInfoUI.gameObject.SetActive(true);
        }
        else if (name.Equals("Button-Effect"))
        {
            activeButtonNum = 2;
            raidCharEffUI.gameObject.SetActive(true);            
            // The Effect tab redraws its equip boxes each time it is opened.
            raidCharEffUI.AllRedrawEquipBox();
        }
        else if (name.Equals("Button-RaidShop"))
        {
            activeButtonNum = 3;
            raidShopUI.gameObject.SetActive(true);
        }
        else if (name.Equals("Button-Costume"))
        {
            activeButtonNum = 4;
            raidCostume.gameObject.SetActive(true);
        }
        // Stays disabled until the next uiEnable(false) re-enables it.
        btnRaidBottom[activeButtonNum].enabled = false;
        btnBack.transform.localPosition = btnRaidBottom[activeButtonNum].transform.localPosition;
        btnBack.gameObject.SetActive(true);
        // Each tab uses its plain "_on" sprite when raidBtnNum is 2 and the "_on2" variant for any
        // other value.
        if (activeButtonNum == 0)
        {
            if (MainUI.Instance.raidBtnNum.Equals(2))
            {
                btnBack.normalSprite = "btn_raid_battle_on";
            }
            else
            {
                btnBack.normalSprite = "btn_raid_battle_on2";
            }
        }
        else if (activeButtonNum == 1)
        {
            if (MainUI.Instance.raidBtnNum.Equals(2))
            {
                btnBack.normalSprite = "btn_raid_character_on";
            }
            else
            {
                btnBack.normalSprite = "btn_raid_character_on2";
            }
            
        }
        else if (activeButtonNum == 2)
        {
            if (MainUI.Instance.raidBtnNum.Equals(2))
            {
                btnBack.normalSprite = "btn_raid_particle_on";
            }
            else
            {
                btnBack.normalSprite = "btn_raid_particle_on2";
            }
        }
        else if (activeButtonNum == 3)
        {
            if (MainUI.Instance.raidBtnNum.Equals(2))
            {
                btnBack.normalSprite = "btn_raid_shop_on";
            }
            else
            {
                btnBack.normalSprite = "btn_raid_shop_on2";
            }
        }
        else if (activeButtonNum == 4)
        {
            if (MainUI.Instance.raidBtnNum.Equals(2))
            {
                btnBack.normalSprite = "btn_raid_costume_on";
            }
            else
            {
                btnBack.normalSprite = "btn_raid_costume_on2";
            }
        }
        MainUI.Instance.objBackBG.gameObject.SetActive(true);
    }

    public void OnClick_Back()
    {
        // Closes panels and overlay only when raidBtnNum is 2; with 1, as set by ShowRaidMenu, the
        // call has no effect.
        if (MainUI.Instance.raidBtnNum.Equals(2))
        {
            uiEnable(false);
            MainUI.Instance.objBackBG.gameObject.SetActive(false);
            btnBack.gameObject.SetActive(false);            
        }
    }

    #endregion

    #region private function

    private void uiEnable(bool value)
    {
        // Tab buttons get the inverse of the panel state: hiding panels enables the buttons.
        btnRaidBottom[0].enabled = !value;
        btnRaidBottom[1].enabled = !value;
        btnRaidBottom[2].enabled = !value;
        btnRaidBottom[3].enabled = !value;
        btnRaidBottom[4].enabled = !value;
        raidInfoUI.gameObject.SetActive(value);
        raidCharInfoUI.gameObject.SetActive(value);
        raidCharEffUI.gameObject.SetActive(value);
        raidShopUI.gameObject.SetActive(value);
        raidCostume.gameObject.SetActive(value);        
    }

    private void SetRaidJewelOk()
    {
        // Checked locally before any request; if short, the jewel popup opens and nothing is sent.
        // The jewels are taken only after the server allows entry.
        if (DataMgr.Instance.GetJewel() < DataMgr.Instance.GetRaidPrice())
        {
            PopupMgr.Instance.ShowJewelPopup();
            return;
        }
        else
        {
            SetStartRaidBoss(1);
        }
    }

    /// <summary>
    /// Sets the start raid boss.
    /// </summary>
    /// <param name="num">Number.</param>
    private void SetStartRaidBoss(int num)
    {
        PopupMgr.Instance.ShowNetworkPopup();
        FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://game-api.example:5000/game/dungeon_start");
        // gemstart 0 means free entry and 1 jewel entry; the same value picks the reply handler.
        FenvotroHttp.Instance.SetData("gemstart", num);
        if (num.Equals(0))
        {
            FenvotroHttp.Instance.Send(new FenvotroHttp.ReturnCB(SetRaidNormalBoss));    
        }
        else
        {
            FenvotroHttp.Instance.Send(new FenvotroHttp.ReturnCB(SetRaidJewelBoss));    
        }
        
    }

    /// <summary>
    /// Sets the raid normal boss.
    /// </summary>
    /// <param name="data">Data.</param>
    private void SetRaidNormalBoss(string data)
    {
        PopupMgr.Instance.HideNetworkPopup();
        // A non-JSON reply only hides the network popup.
        if (FenvotroJson.Instance.IsJsonData(data))
        {
            bool enable = FenvotroJson.Instance.getBool("enable");
            if (enable)
            {
                // Turned off while the raid runs and back on when entry is refused.
                raidInfoUI.SetBossBtnActive(false);
                MainUI.Instance.SetRaidPlayMenu();
                // Closes the menu panels only if raidBtnNum is 2 at this point.
                OnClick_Back();
                GameMgr.Instance.SetStartRaidGame();
            }
            else
            {
                PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "お知らせ", "魔界に入ることができません。",
                    null, null);
                raidInfoUI.SetBossBtnActive(true);
                return;
            }
        }
    }

    /// <summary>
    /// Sets the raid jewel boss.
    /// </summary>
    /// <param name="data">Data.</param>
    private void SetRaidJewelBoss(string data)
    {
        PopupMgr.Instance.HideNetworkPopup();
        if (FenvotroJson.Instance.IsJsonData(data))
        {
            bool enable = FenvotroJson.Instance.getBool("enable");
            if (enable)
            {
                raidInfoUI.SetBossBtnActive(false);
                MainUI.Instance.SetRaidPlayMenu();
                OnClick_Back();
                GameMgr.Instance.SetStartRaidGame();
                // The price is passed negated, e.g. a price of 50 passes -50, and the change is
                // saved right after.
                DataMgr.Instance.SetJewel(-DataMgr.Instance.GetRaidPrice(), true);
                GameMgr.Instance.SendSaveData();
            }
            else
            {
                PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "お知らせ", "魔界に入ることができません。",
                    null, null);
                raidInfoUI.SetBossBtnActive(true);
                return;
            }
        }
    }
    #endregion

}
