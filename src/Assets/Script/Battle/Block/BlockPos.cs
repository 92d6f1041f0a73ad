using UnityEngine;

// One cell position of the board (two board heights: the visible grid and the refill rows above it).
public class BlockPos : MonoBehaviour
{
	/// <summary>
	/// Column and row of this cell in the board grid.
	/// </summary>
	public int posX;
	public int posY;
	public bool blockChk;	// a block sits here
}
