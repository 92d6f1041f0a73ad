/*
 * Hides the hint effect after three SetHintCntCheck calls. On any disable it zeroes the count and
 * restarts BlockMgr's hint timer, and if block control is on it flags a new hint check.
 */
using UnityEngine;

public class BlockHintEff : MonoBehaviour 
{
    private int hintCnt = 0;
    private int maxHintCnt = 3;
	
    // 힌트발생후 서로 다른 블럭 3개 이상까지 체크
    public void SetHintCntCheck()
    {
        hintCnt++;

        if (hintCnt >= maxHintCnt)
        {
            this.gameObject.SetActive(false);
        }
    }
	
	void OnDisable ()
    {
        hintCnt = 0;

        BlockMgr.Instance.hintStartTime = Time.time;

        if(BlockMgr.Instance.blockCtrl)
            BlockMgr.Instance.hintBlockChk = true;
	}
}
