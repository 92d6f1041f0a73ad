/*
 * Holds skill icon effect objects and on and off effect objects for other code to use.
 */
using UnityEngine;

public class PlayerIconSkillEff : MonoBehaviour {

	public GameObject[] skillIconEff;
	public GameObject skillOnEff;
	public GameObject skillOffEff;

}
