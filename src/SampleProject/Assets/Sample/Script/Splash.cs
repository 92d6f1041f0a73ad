/*
 * Starts loading scene 1 at once but holds its activation until a 3.5 second splash delay ends.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour {

	IEnumerator Start () {
		AsyncOperation async = Application.LoadLevelAsync(1);
		async.allowSceneActivation = false;
		yield return new WaitForSeconds(3.5f);
		async.allowSceneActivation = true;
		yield return async;
	}
}
