/*
 * Hides the object it sits on by deactivating its GameObject.
 */
using UnityEngine;

public class Effect : MonoBehaviour {

	public void SetActiveOff()
	{
		gameObject.SetActive(false);
	}
}
