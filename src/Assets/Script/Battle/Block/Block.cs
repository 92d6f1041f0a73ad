/*
 * Holds one board gem's state: its item kind, its match and skill flags, a lock set by mob
 * attacks, poison, and the effect objects that show these. Board creates the blocks and calls the
 * reset methods. Those methods set the sprite from BlockMgr's getItemName table and turn the
 * collider and effect objects on or off to match the flags. A tap reaches BlockMgr.SelectBlock
 * only when BlockMgr and GameMgr report an idle, unlocked state.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    public int matchingID;
    public int blockItem;
    public int skillNum;
    public int withHeight;
    public bool skillBomb;
    public bool isMatched;
    public bool selecte;

    public bool makeSkillChk;

    // 매크로에 활용
    public int macroBlockDir;
    public int x;
    public int y;

    public bool poison;
    public bool dontMove;
    public bool dontMove2;
    public int mobSkill; // 0:normal 1:필드,스킬 , 2:스킬

    public UISprite upDownLR;

    public UISprite selecteObj;
    public UISpriteAnimation selecteAnim;
    public UISprite mySprite;

    public UILabel idLabel;

    public GameObject blockEff;
    public GameObject dontMoveEff;
    public GameObject dontMoveEff2;
    public GameObject poisonEff;

    void Start ()
    {
        // Gives the block item 3 and then hides it. CreateItem changes the block only while
        // skillNum is 0 and poison is false, which is true for the field defaults.
        CreateItem(3);
        
        this.gameObject.SetActive(false);
    }

    void Update ()
    {
    }

    void OnBtnDown()
    {
        // The tap is ignored if any of these hold: BlockMgr has block control off, a player action
        // or attack is running, a macro is active, the player is not IDLE, or this block has
        // dontMove set.
        if (!BlockMgr.Instance.blockCtrl ||
            GameMgr.Instance.playerCtrl ||
            dontMove ||
            GameMgr.Instance.attackCheck ||
            GameMgr.Instance.macroChk ||
            GameMgr.Instance.playerState != GameMgr.PLAYERSTATE.IDLE)
        {
            return;
        }

        BlockMgr.Instance.SelectBlock(this);
        SoundMgr.Instance.PlayEFT_OneShot("BlockSelect", 1, false);
    }

    // 스킬생성 , 튜토리얼
    public void TutoCreateItem(int itemNum)
    {
        blockItem = itemNum;
        mySprite.spriteName = BlockMgr.Instance.getItemName[blockItem];
        mySprite.MakePixelPerfect();
        mySprite.enabled = true;
        mySprite.alpha = 1f;

        isMatched = false;
        skillNum = 0;
        skillBomb = false;
        this.GetComponent<Collider>().enabled = true;
        dontMove = false;
        dontMove2 = false;
        poison = false;

        dontMoveEff.SetActive(false);
        dontMoveEff2.SetActive(false);
        poisonEff.SetActive(false);

        matchingID = 0;
        makeSkillChk = false;

        upDownLR.gameObject.SetActive(false);
        blockEff.SetActive(false);
    }
    
    // 스킬보석 아닌 일반 블럭 생성
    public void CreateItem(int itemNum)
    {
        // 스킬 아닐때
        if (skillNum == 0 && !poison)
        {
            // Skill and poisoned blocks keep their item and flags, so Board.ResetBlock leaves them
            // untouched. Alpha, dontMove and the effect objects are not reset on this path.
            blockItem = itemNum;
            mySprite.spriteName = BlockMgr.Instance.getItemName[blockItem];
            mySprite.MakePixelPerfect();
            mySprite.enabled = true;

            isMatched = false;

            this.GetComponent<Collider>().enabled = true;
            matchingID = 0;
            makeSkillChk = false;
        }
    }

    // 매칭후 생성
    public void MatchItemReset()
    {
        // Random.Range with int bounds excludes the upper bound, so the new item is 0 to 4. Unlike
        // CreateItem, this clears every skill, lock and poison flag along with its effect object.
        blockItem = Random.Range(0,5);
        mySprite.spriteName = BlockMgr.Instance.getItemName[blockItem];
        mySprite.MakePixelPerfect();
        mySprite.enabled = true;
        mySprite.alpha = 1f;

        isMatched = false;
        skillNum = 0;
        skillBomb = false;
        this.GetComponent<Collider>().enabled = true;
        dontMove = false;
        dontMove2 = false;
        poison = false;

        dontMoveEff.SetActive(false);
        dontMoveEff2.SetActive(false);
        poisonEff.SetActive(false);

        matchingID = 0;
        makeSkillChk = false;

        upDownLR.gameObject.SetActive(false);
        blockEff.SetActive(false);
    }

    // 튜토리얼 블럭 생성
    public void SetTutoItem(int blockIMG)
    {
        // blockItem takes the running tutoBlockCnt, not blockIMG. Each tutorial filler block
        // therefore gets a different item value even though they all show the same sprite. The
        // counter is incremented at the end.
        blockItem = BlockMgr.Instance.tutoBlockCnt;
        mySprite.spriteName = BlockMgr.Instance.getItemName[blockIMG];
        mySprite.MakePixelPerfect();
        mySprite.enabled = true;
        mySprite.alpha = 1f;

        isMatched = false;
        skillNum = 0;
        skillBomb = false;
        // The collider stays off, so the block cannot be tapped unless SetCreateBlock later
        // enables it.
        this.GetComponent<Collider>().enabled = false;
        dontMove = false;
        dontMove2 = false;
        poison = false;

        dontMoveEff.SetActive(false);
        dontMoveEff2.SetActive(false);
        poisonEff.SetActive(false);

        matchingID = 0;
        makeSkillChk = false;

        upDownLR.gameObject.SetActive(false);
        blockEff.SetActive(false);

        // A block with image 6 is also locked against moving.
        if (blockIMG == 6)
        {
            dontMove = true;
        }

        BlockMgr.Instance.tutoBlockCnt++;
    }

    // 몹 공격블럭 생성(1턴간,2턴간 못움직임)
    public void SetDontMove(int nNum)
    {
        mobSkill = nNum;
        // 0 clears both locks. 1 sets only dontMove and leaves dontMove2 as it was. 2 sets both.
        // Any other value only changes mobSkill.
        if (mobSkill == 0)
        {
            dontMove = false;
            dontMove2 = false;
            dontMoveEff.SetActive(false);
            dontMoveEff2.SetActive(false);
        }
        else if (mobSkill == 1)
        {
            dontMove = true;
            dontMoveEff.SetActive(true);
        }
        else if (mobSkill == 2)
        {
            dontMove = true;
            dontMove2 = true;
            dontMoveEff.SetActive(true);
            dontMoveEff2.SetActive(true);
        }
    }
    // 맹독 생성
    public void SetPoison(bool chk)
    {
        poison = chk;
        if (poison)
        {
            poisonEff.SetActive(true);
        }
        else
        {
            poisonEff.SetActive(false);
        }
    }

    // 블럭 이미지 지정 생성
    public void SetCreateBlock(int itemNum, bool coll = false)
    {
        // Clears dontMove and defaults the collider to off. Match, skill and poison flags are left
        // as they were.
        blockItem = itemNum;

        mySprite.spriteName = BlockMgr.Instance.getItemName[itemNum];
        mySprite.MakePixelPerfect();

        this.GetComponent<Collider>().enabled = coll;
        dontMove = false;
    }
}
