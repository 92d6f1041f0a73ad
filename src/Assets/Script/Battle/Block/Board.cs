/*
 * Builds and resets the match board. Start creates gridWith columns of position markers, each
 * twice gridHeight tall, but puts blocks only in the lower gridHeight rows; both are placed at
 * blockSpace intervals. The reset methods rewrite the existing blocks through Block's item
 * methods, then zero BlockMgr.matchCnt and set resetChk. Other code reaches the board through the
 * static Instance set in Awake, so only the last Board to wake is reachable.
 */
using UnityEngine;

public class Board : MonoBehaviour 
{
    private static Board _instance = null;

    public BlockMgr blockMgr;

    public int blockSpace = 116;

    public int gridWith;
    public int gridHeight;

    public int hintCount;

    public GameObject blockPrefab;
    public GameObject blockPosPrefab;

    public GameObject blockParent;
    public GameObject blockPosParent;
    public GameObject effectParent;

    public GameObject[,] effects;
    public Block[,] blocks;
    public BlockPos[,] blocksPos;

    public GameObject blockFade;

    public GameObject hintEff;

    public static Board Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // BlockMgr is found by tag, so an object tagged BLOCKMGR must exist when Start runs. Its
        // boardXpos and blockDownPos place the board and the effect layer at the end of Start.
        blockMgr = GameObject.FindGameObjectWithTag("BLOCKMGR").GetComponent<BlockMgr>();

        blocks = new Block[gridWith, gridHeight];
        blocksPos = new BlockPos[gridWith, (gridHeight * 2)];
        effects = new GameObject[gridWith, gridHeight];

        for (int x = 0; x < gridWith; x++)
        {
            for (int y = 0; y < gridHeight*2; y++)
            {
                blocksPos[x,y] = NGUITools.AddChild(blockPosParent, blockPosPrefab).GetComponent<BlockPos>();
                // Local position is the grid index times blockSpace. With 116, cell (2,3) sits at
                // (232,348).
                blocksPos[x,y].transform.localPosition = new Vector2(x * blockSpace, y * blockSpace);
                blocksPos[x, y].posX = x;
                blocksPos[x, y].posY = y;

                // Only the lower gridHeight rows get a block and have blockChk set true. The upper
                // rows get position markers only.
                if (y < gridHeight)
                {
                    blocks[x, y] = NGUITools.AddChild(blockParent, blockPrefab).GetComponent<Block>();
                    blocks[x, y].transform.localPosition = new Vector2(x * blockSpace, y * blockSpace);
                    blocks[x, y].x = x;
                    blocks[x, y].y = y;
                    blocksPos[x,y].blockChk = true;
                }
            }
        }

        this.transform.localPosition = new Vector2(blockMgr.boardXpos, 150f);
        effectParent.transform.localPosition = new Vector2(blockMgr.boardXpos, blockMgr.blockDownPos);
    }

    // 1~7,8~12 턴 블럭을 재생성
    public void ResetBlock()
    {
        for (int x = 0; x < gridWith; x++)
        {
            for (int y = 0; y < gridHeight; y++)
            {
                // CreateItem skips blocks that have a skill or poison, so those keep their state.
                // Every other block becomes item 3.
                blocks[x, y].CreateItem(3);
            }
        }

        blockMgr.matchCnt = 0;
        blockMgr.resetChk = true;
    }

    // 6,13,20턴 블럭을 재생성
    public void ResetAllBlock()
    {
        for (int x = 0; x < gridWith; x++)
        {
            for (int y = 0; y < (gridHeight * 2); y++)
            {
                // Every position is first marked empty so the upper rows end up clear. Each block
                // is then returned to its home cell with a random item, and its indices and
                // position are reset.
                blocksPos[x, y].blockChk = false;

                if (y < gridHeight)
                {
                    blocks[x, y].MatchItemReset();

                    blocks[x, y].x = x;
                    blocks[x, y].y = y;

                    blocks[x, y].transform.localPosition = new Vector2(x * blockSpace, y * blockSpace);
                    blocksPos[x, y].blockChk = true;
                }
            }
        }

        blockMgr.matchCnt = 0;
        blockMgr.resetChk = true;
    }

    // 튜토리얼용
    public void TutorialBlock(int tutoStep)
    {
        for (int x = 0; x < gridWith; x++)
        {
            for (int y = 0; y < (gridHeight * 2); y++)
            {
                blocksPos[x, y].blockChk = false;

                if (y < gridHeight)
                {
                    // Every block is first filled with image 6, which locks it, disables its
                    // collider and gives it a distinct blockItem through tutoBlockCnt. The step
                    // branches then overwrite chosen cells.
                    blocks[x, y].SetTutoItem(6);

                    blocks[x, y].x = x;
                    blocks[x, y].y = y;

                    blocks[x, y].transform.localPosition = new Vector2(x * blockSpace, y * blockSpace);
                    blocksPos[x, y].blockChk = true;
                }
            }
        }

        // 튜토 단계별 블럭 재생성
        if (tutoStep == 1)
        {
            // SetCreateBlock unlocks each listed cell, but only the cell passed true gets its
            // collider on. In step 1, (3,4) is the one block that can be tapped.
            blocks[3, 4].SetCreateBlock(0, true);

            blocks[4, 2].SetCreateBlock(0);
            blocks[4, 3].SetCreateBlock(0);
            blocks[4, 4].SetCreateBlock(4);
            blocks[4, 5].SetCreateBlock(0);
        }
        else if (tutoStep == 4)
        {
            blocks[3, 4].SetCreateBlock(0, true);

            blocks[2, 3].SetCreateBlock(0);
            blocks[3, 3].SetCreateBlock(4);
            blocks[4, 3].SetCreateBlock(0);
        }
        else if (tutoStep == 7)
        {
            blocks[2, 5].SetCreateBlock(0);
            blocks[3, 5].SetCreateBlock(1);
            blocks[4, 5].SetCreateBlock(2);
            blocks[5, 5].SetCreateBlock(3);
        }
        else if (tutoStep == 8)
        {
            blocks[1, 1].SetCreateBlock(0);
            blocks[2, 2].SetCreateBlock(0, true);
            blocks[3, 1].SetCreateBlock(0);
            blocks[4, 1].SetCreateBlock(0);

            blocks[2, 1].SetCreateBlock(4);
        }
        else if (tutoStep == 9)
        {
            blocks[2, 3].SetCreateBlock(0);

            blocks[3, 4].SetCreateBlock(0, true);
            blocks[3, 3].SetCreateBlock(4);
            blocks[3, 2].SetCreateBlock(0);
            blocks[3, 1].SetCreateBlock(0);

            blocks[4, 3].SetCreateBlock(0);
        }
        else if (tutoStep == 10)
        {
            blocks[1, 3].SetCreateBlock(0);
            blocks[2, 3].SetCreateBlock(0);

            blocks[3, 4].SetCreateBlock(0, true);

            blocks[4, 3].SetCreateBlock(0);
            blocks[5, 3].SetCreateBlock(0);

            blocks[3, 3].SetCreateBlock(4);
        }

        // Steps without a branch leave the whole board as locked image 6 blocks.
        blockMgr.matchCnt = 0;
        blockMgr.resetChk = true;
    }
}
