// Stands in for NGUI's UIButtonColor and UIButton: the button keeps its state and colours, and shows its normal sprite.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.gray;

	public Color defaultColor { get; set; } = Color.white;
	public State state { get; private set; }

	public virtual void SetState(State state, bool instant)
	{
		this.state = state;
	}
}

public class UIButton : UIButtonColor
{
	string mNormalSprite;

	// As NGUI: in the normal state the button's sprite shows the new normal sprite at once.
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			if (state == State.Normal) ShowSprite();
		}
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		if (state == State.Normal) ShowSprite();
	}

	void ShowSprite()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null && !string.IsNullOrEmpty(mNormalSprite)) sprite.spriteName = mNormalSprite;
	}
}
