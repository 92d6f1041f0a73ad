using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour {

	IEnumerator Start () {
		AsyncOperation async = Application.LoadLevelAsync(1);
		yield return new WaitForSeconds(3.5f);
		yield return async;
	}
}
