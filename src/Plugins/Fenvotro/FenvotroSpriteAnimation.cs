using UnityEngine;

// Plays the frames namePrefix1..namePrefix<frameCount> once on the UISprite beside it, then hides its object
// (the callers reuse a hidden effect sprite for the next effect).
public class FenvotroSpriteAnimation : MonoBehaviour
{
	public string namePrefix = string.Empty;
	public int frameCount = 10;
	public float framesPerSecond = 30f;

	private UISprite _sprite;
	private float _time;
	private bool _playing;

	public void ResetToBeginning()
	{
		_time = 0f;
		SetFrame(0);
	}

	public void Play()
	{
		_playing = true;
	}

	void Update()
	{
		if (!_playing)
			return;

		_time += Time.deltaTime;
		int frame = (int)(_time * framesPerSecond);
		if (frame >= frameCount)
		{
			_playing = false;
			gameObject.SetActive(false);
			return;
		}
		SetFrame(frame);
	}

	private void SetFrame(int frame)
	{
		if (_sprite == null)
			_sprite = GetComponent<UISprite>();
		_sprite.spriteName = namePrefix + (frame + 1);
	}
}
