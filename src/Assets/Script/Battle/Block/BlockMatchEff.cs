/*
 * Swaps in the given animator controller, then activates the object to play the match effect.
 */
using UnityEngine;

public class BlockMatchEff : MonoBehaviour 
{
    public Animator myAnim;

    public void SetOnBlockMatchEff(RuntimeAnimatorController type)
    {
        myAnim.runtimeAnimatorController = type;

        this.gameObject.SetActive(true);
    }
}
