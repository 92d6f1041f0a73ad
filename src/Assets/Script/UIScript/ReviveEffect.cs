using UnityEngine;

// The rebirth effect that MainUI.ShowReviveEffect shows.
public class ReviveEffect : MonoBehaviour
{
}
