// Stand-in for LV0_RQChanger, a third-party particle render-queue component; the game only switches it on and off.
using UnityEngine;

public class LV0_RQChanger : MonoBehaviour
{
}
