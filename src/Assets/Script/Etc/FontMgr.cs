/*
 * Holds four UIFont references in public fields for other code to read.
 */
using UnityEngine;

public class FontMgr : MonoBehaviour {

	public UIFont dmgFont;
	public UIFont healFont;
	public UIFont criFont;
	public UIFont gameFont;
}
