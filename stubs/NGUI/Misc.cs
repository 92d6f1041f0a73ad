// Stands in for NGUI's UIInput, UISpriteAnimation, UI2DSpriteAnimation, TweenPosition and NGUITools.AddChild.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value { get; set; } = "";
}

public class UISpriteAnimation : MonoBehaviour
{
}

public class UI2DSpriteAnimation : MonoBehaviour
{
	bool mActive;

	public bool isPlaying
	{
		get { return enabled && mActive; }
	}

	public void Play()
	{
		mActive = true;
	}

	// No frames to show (no art): a started animation ends on the next frame.
	void Update()
	{
		mActive = false;
	}
}

public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
}

public static class NGUITools
{
	// A copy of the prefab under parent, keeping the prefab's name and local position/rotation/scale.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.name = prefab.name;
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}
}
