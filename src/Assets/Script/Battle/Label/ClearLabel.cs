/*
 * Shows a floating "+ amount" label beside MainUI's jewel, point or gold counter, chosen by
 * comparing type with the E_GOODS hash codes. The label is placed 77 units right and 45 down from
 * that icon. DOTween then lifts it 15 units over 1.5 seconds while it fades, and hides it at the
 * end. Any other type keeps the label's current position before the offset.
 */
using UnityEngine;
using DG.Tweening;

public class ClearLabel : MonoBehaviour 
{
    public UILabel myLabel;

    public void SetOnClearLabel(long value, int type)
    {
        myLabel.text = "+ " + MafUtils.ConvertNumberToString(value);

        if (type == E_GOODS.JEWEL.GetHashCode())
        {
            this.transform.position = MainUI.Instance.objJewel.transform.position;
        }
        else if (type == E_GOODS.POINT.GetHashCode())
        {
            this.transform.position = MainUI.Instance.objPoint.transform.position;
        }
        else if (type == E_GOODS.GOLD.GetHashCode())
        {
            this.transform.position = MainUI.Instance.objGold.transform.position;
        }

        this.transform.localPosition += Vector3.right * 77f;
        this.transform.localPosition += -Vector3.up * 45f;

        // Alpha is reset because each tween update subtracts 0.01 from it until the label is
        // hidden.
        myLabel.alpha = 1.0f;

        this.gameObject.SetActive(true);

        this.transform.DOLocalMoveY(this.transform.localPosition.y + 15f, 1.5f)
            .SetEase(Ease.Linear)
            .OnUpdate(() => { myLabel.alpha -= 0.01f; })
            .OnComplete(() => { this.gameObject.SetActive(false); });
    }
}
