/*
 * Holds an inspector-assigned array of skill icon effect objects.
 */
using UnityEngine;

public class MonsterIconSKillEff : MonoBehaviour {

	public GameObject[] skillIconEff;

}
