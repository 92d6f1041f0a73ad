/// <summary>
/// Button layout for AlertPopup: the jewel prompt uses TwoBtn, while the stop and error popups use
/// OneBtn.
/// </summary>
public enum PopupType
{
	OneBtn,
	TwoBtn
}
