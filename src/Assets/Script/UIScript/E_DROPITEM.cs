/// <summary>
/// Kind of dropped item; its only member, STONE, has value 0.
/// </summary>
public enum E_DROPITEM
{
	STONE
}
