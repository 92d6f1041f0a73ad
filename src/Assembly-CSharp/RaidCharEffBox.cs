/*
 * Shows one raid particle slot for a player: its title, description and icon, or placeholder text
 * and the particle_empty sprite when nothing is equipped. SetParticleInfo fills the box from a
 * given RaidParticleInfo and remembers the player and slot index. SetRedrawBox later uses those
 * stored values to fetch the slot's current particle from DataMgr and redraw it. Both methods
 * disable the change button when MainUI.Instance.raidBtnNum is 2. Clicking the button opens the
 * detail popup for the stored player and slot.
 */
using UnityEngine;

public class RaidCharEffBox : MonoBehaviour
{
    public UILabel lbTitle;
    public UILabel lbContent;
    public UISprite spIcon;
    public UIButton btnChange;
    private RaidParticleInfo _particleInfo;
    /// <summary>
    /// Slot index: 0, 1 and 2 select GetParticle_1, GetParticle_2 and GetParticle_3 in
    /// SetRedrawBox.
    /// </summary>
    public int _type;
    public int _playerType;

    public void SetParticleInfo(RaidParticleInfo info, int playerType, int type) {
        this._particleInfo = info;
        this._type = type;
        this._playerType = playerType;

        if (this._particleInfo == null) {
            this.lbTitle.text = "未着用";
            this.lbContent.text = "------";
            this.spIcon.spriteName = "particle_empty";
        } else {
            this.lbTitle.text = info.GetName();
            this.lbContent.text = info.GetContent();
            this.spIcon.spriteName = GameData.GetParticleIconPath(info.GetItemType(), info.GetImage());
        }

        // A button number of 2 swaps in the empty sprite and turns off the UIButton component, so
        // the slot cannot be changed in that mode.
        if (MainUI.Instance.raidBtnNum.Equals(2))
        {
            this.btnChange.normalSprite = "btn_alter_empty";
            this.btnChange.enabled = false;
        } else {
            this.btnChange.normalSprite = "btn_alter_on";
            this.btnChange.enabled = true;
        }
    }
    public void SetRedrawBox()
    {
        // If _type is anything other than 0, 1 or 2, the previously stored particle is kept, so
        // the box redraws its old content.
        if (this._type.Equals(0)) {
            this._particleInfo = DataMgr.Instance.GetPlayer(this._playerType).GetParticle_1();
        } else if (this._type.Equals(1)) {
            this._particleInfo = DataMgr.Instance.GetPlayer(this._playerType).GetParticle_2();
        } else if (this._type.Equals(2)) {
            this._particleInfo = DataMgr.Instance.GetPlayer(this._playerType).GetParticle_3();
        } 

        if (this._particleInfo == null) {
            this.lbTitle.text = "未着用";
            this.lbContent.text = "------";
            this.spIcon.spriteName = "particle_empty";
        } else {
            this.lbTitle.text = this._particleInfo.GetName();
            this.lbContent.text = this._particleInfo.GetContent();
            this.spIcon.spriteName = GameData.GetParticleIconPath(this._particleInfo.GetItemType() ,this._particleInfo.GetImage());
        }

        if (MainUI.Instance.raidBtnNum.Equals(2))
        {
            this.btnChange.normalSprite = "btn_alter_empty";
            this.btnChange.enabled = false;
        } else {
            this.btnChange.normalSprite = "btn_alter_on";
            this.btnChange.enabled = true;
        }
    }

    public void On_Click_Change()
    {
        // Uses the player and slot recorded by SetParticleInfo, so SetParticleInfo must have run
        // before a click.
        MainUI.Instance.uiRaid.raidCharEffUI.detailPopup.ShowParticleDetail(_playerType,_type);
    }

}
