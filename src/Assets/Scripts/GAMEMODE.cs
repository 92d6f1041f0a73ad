/// <summary>
/// The two modes of play the game has: the normal mode and raids.
/// </summary>
public enum GAMEMODE
{
	NORMAL,
	RAID
}
