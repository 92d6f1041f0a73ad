using UnityEngine;

// One line of MainUI's drop notice ("石像のかけら + n"); MainUI slides it in and out.
public class DropText : MonoBehaviour
{
	public UISprite spBG;
	public UILabel lbText;

	public void SetText(string text)
	{
		lbText.text = text;
	}
}
