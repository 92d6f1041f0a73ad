/// <summary>
/// Icon choice for AlertPopup; mini alerts always use Default, stop popups Report.
/// </summary>
public enum PopupIcon
{
	Default,
	Report,
	Gold
}
