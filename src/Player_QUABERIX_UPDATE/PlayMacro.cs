using UnityEngine;

public class PlayMacro : MonoBehaviour
{
    public GameObject macroBtn;
    public UISprite sprite;
    public UILabel label;
    public UILabel cntLabel;

    public GameObject popUp;
    public UILabel popUpLabel;
}
