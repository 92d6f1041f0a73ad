// Soul box slot content; NONE (0) is an empty slot.
public enum E_SOULBOX
{
	NONE,
	BOX_FREE,
	BOX_CLEAR
}
