// Stands in for NGUI's UIGrid, UITable, UIScrollView and UIDragScrollView: Reposition lays the active children out in cells.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition()
	{
		Lay(transform, arrangement == Arrangement.Horizontal, maxPerLine, cellWidth, cellHeight);
	}

	// Active children in order, left to right (or top to bottom), perLine to a line (0: one line), cell by cell.
	internal static void Lay(Transform t, bool horizontal, int perLine, float cellWidth, float cellHeight)
	{
		int n = 0;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform c = t.GetChild(i);
			if (!c.gameObject.activeSelf) continue;
			int along = perLine > 0 ? n % perLine : n, across = perLine > 0 ? n / perLine : 0;
			float x = horizontal ? along : across, y = horizontal ? across : along;
			c.localPosition = new Vector3(x * cellWidth, -y * cellHeight, c.localPosition.z);
			n++;
		}
	}
}

// NGUI's table sizes each cell by its content; with no art, every cell has the given size.
public class UITable : MonoBehaviour
{
	public int columns;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition()
	{
		UIGrid.Lay(transform, true, columns, cellWidth, cellHeight);
	}
}

public class UIScrollView : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView { get; set; }
}
