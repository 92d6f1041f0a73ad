// Stands in for NGUI's widgets (UIWidget, UIBasicSprite, UISprite, UITexture, UILabel, UIFont): they keep what they show, nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color { get; set; } = Color.white;
	public int depth { get; set; }
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public Vector2 localSize
	{
		get { return new Vector2(width, height); }
	}

	// No art to measure: the size stays as it is.
	public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
	public float fillAmount { get; set; } = 1f;
}

public class UISprite : UIBasicSprite
{
	public string spriteName { get; set; }
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture { get; set; }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }

	public string text { get; set; } = "";
	public int fontSize { get; set; } = 16;
	public UIFont bitmapFont { get; set; }
	public Effect effectStyle { get; set; }
}

public class UIFont : MonoBehaviour
{
}
