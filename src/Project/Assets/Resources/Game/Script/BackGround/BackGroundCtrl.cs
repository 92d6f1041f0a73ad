/*
 * Drives a two-layer, twelve-slot background made of UITexture pairs. Textures for each chapter
 * and for raid are loaded once in Start, and the slots are grouped in threes so that group k shows
 * background image k+1 of the current chapter. A stage change within a chapter goes through
 * SetChangeBG, which compares the stored count bgCnt with the new stage and uses DOTween to fade
 * earlier groups out or back in over two seconds. A chapter change instead fades the shared
 * GameMgr bgFade overlay to opaque, rebuilds every slot with SetBackGround and SetStageBG while
 * covered, then fades the overlay away. SetBackGround needs the tables that Start fills.
 */
using UnityEngine;
using DG.Tweening;

public class BackGroundCtrl : MonoBehaviour
{
    public GameObject bg1;
    public GameObject bg2;

    /// <summary>
    /// Paired slot arrays read at indices 0 to 11. Slot i*3+j holds image i+1, so slots 0-2, 3-5,
    /// 6-8 and 9-11 form the four groups, and both arrays need at least twelve entries.
    /// </summary>
    public UITexture[] bg1Texture;
    public UITexture[] bg2Texture;

    /// <summary>
    /// Number of chapter rows allocated and loaded in Start; chapters passed to SetBackGround must
    /// lie in 1..chapterCount or the table lookup throws.
    /// </summary>
    public int chapterCount = 6;
    /// <summary>
    /// The 1-based chapter and stage currently applied; SetChangeBG compares against nowChapNum to
    /// choose between a partial fade and a full rebuild.
    /// </summary>
    public int nowChapNum = 1;
    public int nowStageNum = 1;
    /// <summary>
    /// bgCnt is the group currently shown (1 to 4) and nowBgCnt the group the latest stage asks
    /// for; SetChangeBG fades according to which is larger, then copies nowBgCnt into bgCnt.
    /// </summary>
    public int bgCnt = 1;
    public int nowBgCnt = 1;

    /// <summary>
    /// Indexed [chapter - 1, image - 1] with four images per chapter; Resources.Load with an
    /// as-cast leaves a null entry when an asset is missing.
    /// </summary>
    public Texture[,] chapter_Bg1;
    public Texture[,] chapter_Bg2;

    public Texture raid_Bg1;
    public Texture raid_Bg2;

    void Start()
    {
        chapter_Bg1 = new Texture[chapterCount, 4];
        chapter_Bg2 = new Texture[chapterCount, 4];

        for (int i = 0; i < chapterCount; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                // For chapter 2, image 3 this builds BG/Chapter2/c2_bg3_1 for the first layer and
                // the same path ending in _2 for the second.
                chapter_Bg1[i, j] = Resources.Load(string.Format("BG/Chapter{0}/c{1}_bg{2}_{3}",(i + 1) ,(i + 1), j + 1, 1), typeof(Texture)) as Texture;
                chapter_Bg2[i, j] = Resources.Load(string.Format("BG/Chapter{0}/c{1}_bg{2}_{3}", (i + 1), (i + 1), j + 1, 2), typeof(Texture)) as Texture;
            }
        }

        raid_Bg1 = Resources.Load("BG/Raid/r1_bg1_1", typeof(Texture)) as Texture;
        raid_Bg2 = Resources.Load("BG/Raid/r1_bg1_2", typeof(Texture)) as Texture;


        // Starts on chapter 1 with every slot opaque, which also sets nowChapNum to 1.
        SetBackGround(1);
    }

    /// <summary>
    /// Puts the single raid texture pair into all twelve slots; unlike SetBackGround it leaves slot
    /// alpha unchanged, so groups hidden earlier stay hidden.
    /// </summary>
    public void SetRaidBG()
    {
        Debug.Log("Change raid background");
        int cnt = 0;

        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                bg1Texture[cnt].mainTexture = raid_Bg1;
                bg2Texture[cnt].mainTexture = raid_Bg2;
                cnt++;
            }
        }
    }

    /// <summary>
    /// Takes a 1-based chapter, fills slot i*3+j of both layers with image i+1 of that chapter,
    /// then makes all twelve slots opaque, undoing any hiding done by SetStageBGOff or the fade
    /// methods.
    /// </summary>
    public void SetBackGround(int chapter)
    {
        nowChapNum = chapter;   //챕터 저장
        int cnt = 0;
        // Converted to a row index here; chapter 0 or one above chapterCount throws
        // IndexOutOfRangeException on the lookup below.
        chapter--;
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                bg1Texture[cnt].mainTexture = chapter_Bg1[chapter, i];
                bg2Texture[cnt].mainTexture = chapter_Bg2[chapter, i];
                cnt++;
            }
        }

        for (int i = 0; i < 12; i++)
        {
            bg1Texture[i].alpha = 1f;
            bg2Texture[i].alpha = 1f;
        }
    }


    //스테이지 변경시 챕터바꿀지 확인
    public void SetChangeBG(int chap, int stage)
    {
        // In raid mode, stage and chapter changes are ignored and none of the stored counters
        // move.
        if (GameMgr.Instance.gameMode == GAMEMODE.RAID)
        {
            return;
        }

        // Same chapter: the stage number becomes the target group. Example: with bgCnt 1 and stage
        // 3, nowBgCnt is 3, so bgCnt becomes 3 and OffStageBGSmooth(3) fades slots 0 to 5 out;
        // returning to stage 1 then calls OnStageBGSmooth(1). Equal counts change nothing.
        if (nowChapNum.Equals(chap))
        {
            NowBgCntCheck(stage);
            if (bgCnt < nowBgCnt)//실제 배경장 수보다 늘어나는 상황이 되면 <- off처리
            {
                bgCnt = nowBgCnt;
                OffStageBGSmooth(nowBgCnt);
            }
            else if (bgCnt > nowBgCnt)                                    //줄어들면 <-on처리
            {
                bgCnt = nowBgCnt;
                OnStageBGSmooth(nowBgCnt);
            }
        }
        else					//챕터가 변하면 다 바꿔야 함
        {
            // Chapter and stage are stored before StartChangeBG because its completion callback
            // reads them two seconds later; bgCnt itself is updated only by SetStageBG inside that
            // callback.
            nowChapNum = chap;
            nowStageNum = stage;
            NowBgCntCheck(stage);
            StartChangeBG();
        }
    }

    public void StartChangeBG()
    {
        // Runs as two 2-second linear steps, bgFade alpha to 1 and then back to 0, with the
        // rebuild between them. The rebuild happens only in NORMAL mode, so in other modes the
        // overlay fades in and out with no change underneath.
        DOTween.ToAlpha(() => GameMgr.Instance.bgFade.color, x => GameMgr.Instance.bgFade.color = x, 1f, 2f).SetEase(Ease.Linear).OnComplete(
              () =>
              {
                  if (GameMgr.Instance.gameMode == GAMEMODE.NORMAL)
                  { 
                     SetBackGround(nowChapNum);
                     // SetBackGround must come first because it resets every slot to alpha 1, and
                     // SetStageBG only hides slots.
                     SetStageBG();
                  }

                  DOTween.ToAlpha(() => GameMgr.Instance.bgFade.color, x => GameMgr.Instance.bgFade.color = x, 0f, 2f).SetEase(Ease.Linear);
              });

    }

    /// <summary>
    /// Sets bgCnt and hides the first 3 × (stage − 1) slots at once, so the stored stage's group is
    /// the earliest visible one. Stage 1 hides nothing, and any stage other than 1, 2 or 3 is
    /// handled as 4, hiding nine slots.
    /// </summary>
    public void SetStageBG()
    {
        if (nowStageNum.Equals(1))
        {
            bgCnt = 1;
        }
        else if (nowStageNum.Equals(2))
        {
            bgCnt = 2;
            SetStageBGOff(3);
        }
        else if (nowStageNum.Equals(3))
        {
            bgCnt = 3;
            SetStageBGOff(6);
        }
        else
        {
            bgCnt = 4;
            SetStageBGOff(9);
        }
    }

    public void SetStageBGOff(int cnt)
    {
        // Sets alpha to 0 instantly on slots 0 to cnt − 1 of both layers; cnt must not exceed the
        // array lengths.
        for (int i = 0; i < cnt; i++)
        {
            bg1Texture[i].alpha = 0f;
            bg2Texture[i].alpha = 0f;
        }
    }

    public void NowBgCntCheck(int stage)
    {
        // The stage number is used directly as the group count; a stage above 4 matches no branch
        // in OffStageBGSmooth.
        nowBgCnt = stage;
    }

    //배경스크롤 변화
    //ON 
    public void OnStageBGSmooth(int num)
    {
        // Fades group num − 1, slots 3(num − 1) to 3num − 1, of both layers to alpha 1 over two
        // seconds. For num 1 and 2, the later groups up to slot 8 are set opaque in one step when
        // the bg1Texture[2] or [5] fade ends. Example: going from bgCnt 3 back to stage 1 fades
        // slots 0 to 2 in, then snaps 3 to 8 on. Slots 9 to 11 are never touched, and num outside
        // 1 to 3 does nothing.
        if(num.Equals(1))
        {
            DOTween.ToAlpha(() => bg1Texture[0].color, x => bg1Texture[0].color = x, 1f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[1].color, x => bg1Texture[1].color = x, 1f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[2].color, x => bg1Texture[2].color = x, 1f, 2f).SetEase(Ease.Linear).OnComplete(()=> {
                bg1Texture[3].alpha = 1f;
                bg1Texture[4].alpha = 1f;
                bg1Texture[5].alpha = 1f;
                bg1Texture[6].alpha = 1f;
                bg1Texture[7].alpha = 1f;
                bg1Texture[8].alpha = 1f;
                bg2Texture[3].alpha = 1f;
                bg2Texture[4].alpha = 1f;
                bg2Texture[5].alpha = 1f;
                bg2Texture[6].alpha = 1f;
                bg2Texture[7].alpha = 1f;
                bg2Texture[8].alpha = 1f;
            });
            DOTween.ToAlpha(() => bg2Texture[0].color, x => bg2Texture[0].color = x, 1f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[1].color, x => bg2Texture[1].color = x, 1f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[2].color, x => bg2Texture[2].color = x, 1f, 2f).SetEase(Ease.Linear);
        }
        else if(num.Equals(2))
        {
            DOTween.ToAlpha(() => bg1Texture[3].color, x => bg1Texture[3].color = x, 1f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[4].color, x => bg1Texture[4].color = x, 1f, 2f).SetEase(Ease.Linear);
            // The callback hangs on this bg1 tween only; the bg2 tweens start in the same call
            // with the same duration, so they finish at about the same time.
            DOTween.ToAlpha(() => bg1Texture[5].color, x => bg1Texture[5].color = x, 1f, 2f).SetEase(Ease.Linear).OnComplete(() => {
                bg1Texture[6].alpha = 1f;
                bg1Texture[7].alpha = 1f;
                bg1Texture[8].alpha = 1f;
                bg2Texture[6].alpha = 1f;
                bg2Texture[7].alpha = 1f;
                bg2Texture[8].alpha = 1f;
            });
            DOTween.ToAlpha(() => bg2Texture[3].color, x => bg2Texture[3].color = x, 1f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[4].color, x => bg2Texture[4].color = x, 1f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[5].color, x => bg2Texture[5].color = x, 1f, 2f).SetEase(Ease.Linear);
        }
        else if(num.Equals(3))
        {
            DOTween.ToAlpha(() => bg1Texture[6].color, x => bg1Texture[6].color = x, 1f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[7].color, x => bg1Texture[7].color = x, 1f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[8].color, x => bg1Texture[8].color = x, 1f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[6].color, x => bg2Texture[6].color = x, 1f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[7].color, x => bg2Texture[7].color = x, 1f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[8].color, x => bg2Texture[8].color = x, 1f, 2f).SetEase(Ease.Linear);
        }
    }

    //OFF
    public void OffStageBGSmooth(int num)
    {
        // Fades slots 0 to 3(num − 1) − 1 of both layers to alpha 0 over two seconds, leaving
        // group num − 1 as the earliest visible one; for num 3 that is slots 0 to 5. Slots already
        // at 0 are tweened again with no visible change, and num 1 or above 4 does nothing.
        if (num.Equals(2))
        {
            DOTween.ToAlpha(() => bg1Texture[0].color, x => bg1Texture[0].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[1].color, x => bg1Texture[1].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[2].color, x => bg1Texture[2].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[0].color, x => bg2Texture[0].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[1].color, x => bg2Texture[1].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[2].color, x => bg2Texture[2].color = x, 0f, 2f).SetEase(Ease.Linear);
        }
        else if(num.Equals(3))
        {
            DOTween.ToAlpha(() => bg1Texture[0].color, x => bg1Texture[0].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[1].color, x => bg1Texture[1].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[2].color, x => bg1Texture[2].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[3].color, x => bg1Texture[3].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[4].color, x => bg1Texture[4].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[5].color, x => bg1Texture[5].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[0].color, x => bg2Texture[0].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[1].color, x => bg2Texture[1].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[2].color, x => bg2Texture[2].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[3].color, x => bg2Texture[3].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[4].color, x => bg2Texture[4].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[5].color, x => bg2Texture[5].color = x, 0f, 2f).SetEase(Ease.Linear);
        }
        else if(num.Equals(4))
        {
            // num 4 fades out all three lower groups, leaving only slots 9 to 11 visible, the same
            // state that SetStageBG gives for stage 4.
            DOTween.ToAlpha(() => bg1Texture[0].color, x => bg1Texture[0].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[1].color, x => bg1Texture[1].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[2].color, x => bg1Texture[2].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[3].color, x => bg1Texture[3].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[4].color, x => bg1Texture[4].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[5].color, x => bg1Texture[5].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[6].color, x => bg1Texture[6].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[7].color, x => bg1Texture[7].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg1Texture[8].color, x => bg1Texture[8].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[0].color, x => bg2Texture[0].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[1].color, x => bg2Texture[1].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[2].color, x => bg2Texture[2].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[3].color, x => bg2Texture[3].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[4].color, x => bg2Texture[4].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[5].color, x => bg2Texture[5].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[6].color, x => bg2Texture[6].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[7].color, x => bg2Texture[7].color = x, 0f, 2f).SetEase(Ease.Linear);
            DOTween.ToAlpha(() => bg2Texture[8].color, x => bg2Texture[8].color = x, 0f, 2f).SetEase(Ease.Linear);
        }
    }
}
