/*
 * Runs a match-three board as a scene singleton. A tap or drag swaps two adjacent blocks by
 * exchanging their grid coordinates and their board.blocks entries, and Update then lerps them
 * into place each frame through SwapBlockMove. On arrival, CheckMatch flood-fills same-item runs
 * into numbered groups. MakeSkillBlock scores each group once at its highest shape tier and hands
 * it to a player's attack or to the gold effect, while a swap with no match is animated back.
 * Cleared blocks are parked above the visible grid, faded, rerolled and dropped, and the drop's
 * tween callback checks the board again, so cascades repeat until it is still. A still board is
 * searched for possible moves: none triggers a shrink, reroll and regrow, and found moves feed the
 * delayed hint and the auto-play swap.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BlockMgr : MonoBehaviour
{
	/// <summary>
	/// The block tapped first or where a drag began. selectBlock2 is its swap partner. SwapBlock,
	/// SwapBackBlock, SwapBlockMove and MakeSkillBlock all read this pair, so it must stay set
	/// until the swap and its match check finish.
	/// </summary>
	public Block selectBlock1;
	public Block selectBlock2;
	/// <summary>
	/// True while one block is selected and the next SelectBlock call is taken as the partner. It
	/// is cleared on that second call whether or not a swap happens.
	/// </summary>
	public bool firstChk = false;
	/// <summary>
	/// While true, Update calls SwapBlockMove every frame. SwapBlockMove clears it once the blocks
	/// reach their end positions.
	/// </summary>
	public bool swapChk = false;
	public bool allMatchingChk = false;
	/// <summary>
	/// Set once a match is found and cleared in InitMoveDownBlockList after the drop lands. While
	/// it is true, Update neither drives a swap nor shows a hint.
	/// </summary>
	public bool matching = false;
	/// <summary>
	/// Marks the running swap animation as the return of a swap that made no match. Arrival then
	/// gives control back instead of calling CheckMatch again.
	/// </summary>
	public bool swapBack = false;
	/// <summary>
	/// Cleared when a swap starts and set again once the board settles with a move available. The
	/// auto-play branch in Update only fires while it is true.
	/// </summary>
	public bool blockCtrl = false;
	/// <summary>
	/// Start and end local positions of the two swapped blocks. Each block's end is the other's
	/// start, so the two blocks trade places.
	/// </summary>
	public Vector3 sBlock1PosStart;
	public Vector3 sBlock1PosEnd;
	public Vector3 sBlock2PosStart;
	public Vector3 sBlock2PosEnd;
	public int matchCnt = 0;
	/// <summary>
	/// While true, Update keeps regenerating the whole board in one frame until it has at least one
	/// possible move and no ready-made run.
	/// </summary>
	public bool resetChk = false;
	public bool coruStart = false;

    /// <summary>
    /// Armed whenever FindHint records a move. Update shows the hint effect once hintTime seconds
    /// have passed since hintStartTime, then disarms it.
    /// </summary>
    public bool hintBlockChk = false;
    public List<Block> matchSearchList1 = new List<Block> ();
	public List<Block> matchSearchList2 = new List<Block> ();
	public List<Block> match3List1 = new List<Block> ();
	public List<Block> match3List2 = new List<Block> ();
	/// <summary>
	/// Blocks that are falling in the current drop. BlockDownPos fills it, and
	/// InitMoveDownBlockList resets their state and empties it.
	/// </summary>
	public List<Block> moveBlockList = new List<Block> ();
	public int matchAmount = 3;
	/// <summary>
	/// Seconds a swap takes at gameSpeed 1. SwapBlockMove scales elapsed time by gameSpeed, so with
	/// swapSpeed 1 and gameSpeed 2 a swap finishes in about half a second.
	/// </summary>
	public float swapSpeed = 1f;
	public float boardXpos = -317f;
	/// <summary>
	/// Local y the board slides to when a reset in Update finishes.
	/// </summary>
	public float blockDownPos = -329f;
	/// <summary>
	/// Base drop tween duration. It is copied to _downSpeed in Start, and the copy is what the drop
	/// uses.
	/// </summary>
	public float downSpeed = 1f;
    /// <summary>
    /// Idle seconds before the hint effect appears. It is measured from hintStartTime, which
    /// FindHint, SelectBlock and a returned swap reset.
    /// </summary>
    public float hintTime = 10f;
    public  Block hintBlock;
	[HideInInspector]
	public float hintStartTime;

    /// <summary>
    /// Regenerated boards appear through OnSetBlocksScale and OffSetBlocksScale, which use a fixed
    /// 0.3 second duration rather than this value.
    /// </summary>
    public float changeSpeed = 0.2f;

	private Vector3 mousePos;
	private Block center;
	private Board board;
	private GameMgr gameMgr;
	/// <summary>
	/// Sprite names indexed by blockItem. Indices 0 to 4 are the ordinary items, and index 5 is the
	/// sprite CreateSkillBlocks gives a block when it sets skillNum 5.
	/// </summary>
	private string [] itemSprite = {"Sword", "Bow", "Magic", "Heal", "Coin", "Block3", "tuto_block"};
	/// <summary>
	/// Sprite names for the first, second and third skill tiers, indexed by blockItem 0 to 4.
	/// CreateSkillBlocks reads the first two arrays by the block's current item.
	/// </summary>
	private string [] skillSprite = {"Sword_Skill1", "Bow_Skill1", "Magic_Skill1", "Heal_Skill1", "Coin_Skill1"};
	private string [] skillSprite2 = {"Sword_Skill2", "Bow_Skill2", "Magic_Skill2", "Heal_Skill2", "Coin_Skill2"};
	private string [] skillSprite3 = {"Sword_Skill3", "Bow_Skill3", "Magic_Skill3", "Heal_Skill3", "Coin_Skill3"};
    /// <summary>
    /// These getters return the arrays themselves rather than copies, so a change made through them
    /// alters the names this class uses.
    /// </summary>
    public string [] getItemName{
        get{
            return itemSprite;
        }
    }
    public string [] getSkillName{
        get{
            return skillSprite;
        }
    }
    public string [] getSkillName2{
        get{
            return skillSprite2;
        }
    }
    public string [] getSkillName3{
        get{
            return skillSprite3;
        }
    }

	/// <summary>
	/// Matched blocks parked above the grid and waiting to fade. fadeBlockTweener keeps their alpha
	/// tweens so InitBlocks can kill them.
	/// </summary>
	public List<Block> fadeBlockList = new List<Block> ();
	public List<Tweener> fadeBlockTweener = new List<Tweener> ();
	/// <summary>
	/// Fade length at gameSpeed 1. BlockUpPos divides it by gameSpeed, so 0.4 at speed 2 gives 0.2
	/// seconds.
	/// </summary>
	public float fadeBlockTime = 0.4f;

	/// <summary>
	/// Names for blockItem values 0 to 4, in the same order as the first five itemSprite entries
	/// and the per-item sounds in MatchingCheckBlocks.
	/// </summary>
	enum BLOCKITEM
	{
		SWORD=0,
		BOW,
		MAGIC,
		HEAL,
		COIN
	};
	/// <summary>
	/// Values stored in Block.macroBlockDir, starting at 1 so that 0 can mean no direction;
	/// InitMoveDownBlockList resets it to 0. UP points to y+1 and RIGHT to x+1, as MacroBlockSwap
	/// reads them.
	/// </summary>
	enum MACROBLOCKDIR
	{
		UP=1,
		RIGHT,
		DOWN,
		LEFT
	};
	/// <summary>
	/// Next group id handed out by MatchingCheckBlocks. It starts at 1 because a matchingID of 0
	/// means the block is not yet in a group.
	/// </summary>
	private int blockNum = 1;
	private int comboCnt = 0;
	/// <summary>
	/// Matched blocks gathered by MatchingCheckBlocks. MakeSkillBlock consumes the list and clears
	/// it at its end.
	/// </summary>
	public List<Block> bList = new List<Block>();
	private List<Block> gList = new List<Block>();
	public int testBlockXNum = 0;
	public int testBlockYNum = 0;
	private bool dragChk = false;
	private bool changeBlockSet = false;
	/// <summary>
	/// Time the current swap animation began. SwapBlockMove measures progress from it.
	/// </summary>
	private float swapStartTime;

    private List<Block> tempList = new List<Block>();
    private List<Block> dontMoveList = new List<Block>();
    /// <summary>
    /// Scratch list of poison candidates, refilled on each PoisonBlockMake call.
    /// </summary>
    private List<Block> poisonList = new List<Block>();
    /// <summary>
    /// Scratch list of movable neighbours, from which Skill3MacroSwap draws a random partner.
    /// </summary>
    private List<Block> skill3SwapList = new List<Block>();
    /// <summary>
    /// Blocks a swap could start from, filled by SetHintBlock. A block may appear more than once,
    /// and every caller clears the list before FindHint refills it.
    /// </summary>
    public List<Block> hintBlockList = new List<Block>();
    public int coinBlockCount = 0;
    public int tutoBlockCnt = 10000;

    /// <summary>
    /// Holds the instance whose Awake ran last. Instance reads it, so it stays null until some
    /// BlockMgr has woken.
    /// </summary>
    private static BlockMgr _instance = null;
    private void Awake() 
    {
		_instance = this;
	}

    void Start() 
    {
        // Both lookups need objects tagged BOARD and GAMEMGR that carry these components to exist
        // when Start runs. Without them every later board access fails.
        board = GameObject.FindGameObjectWithTag("BOARD").GetComponent<Board>();
        gameMgr = GameObject.FindGameObjectWithTag("GAMEMGR").GetComponent<GameMgr>();
        // Taken once here, so a change to downSpeed after Start does not affect drops.
        _downSpeed = downSpeed;
    }

    public static BlockMgr Instance 
    {
		get 
        {
			return _instance;
		}
	}

    private float _downSpeed = 1f;
    void Update () 
    {
        // Runs in full within this frame. Outside the tutorial it keeps regenerating until the
        // board has a hint and no existing run. In the tutorial the test below is false on the
        // first pass, so the loop runs once and ends without rerolling.
        while (resetChk)
        {
            if(!gameMgr.tutorialChk)
            {
                // The array is indexed [column, row], the transpose of board.blocks[row, column].
                // When a fresh draw of 0 to 4 equals both cells before it along either axis,
                // column-- makes the inner loop draw that cell again. For example, after 2 and 2,
                // a third 2 is redrawn.
                int[,] returnNumberAddRandom = new int[board.gridHeight, board.gridWith];
                for (int row = 0; row < board.gridWith; row++)
                {
                    for (int column = 0; column < board.gridHeight; column++)
                    {
                        returnNumberAddRandom[column, row] = UnityEngine.Random.Range(0, 5);
                        if (row >= 2)
                        {
                            if (returnNumberAddRandom[column, row - 1] == returnNumberAddRandom[column, row] && returnNumberAddRandom[column, row - 2] == returnNumberAddRandom[column, row])
                            {
                                column--;
                            }
                        }
                        if (column >= 2)
                        {
                            if (returnNumberAddRandom[column - 1, row] == returnNumberAddRandom[column, row] && returnNumberAddRandom[column - 2, row] == returnNumberAddRandom[column, row])
                            {
                                column--;
                            }
                        }
                    }
                }
                for (int row = 0; row < board.gridWith; row++)
                {
                    for (int column = 0; column < board.gridHeight; column++)
                    {
                        // Reads the transposed array back, so each cell gets the value drawn for
                        // it above.
                        board.blocks[row, column].CreateItem(returnNumberAddRandom[column, row]);
                    }
                }
            }
            hintBlockList.Clear();
            FindHint();
            // The empty branch keeps resetChk set, which sends the while loop back for another
            // board.
            if (!gameMgr.tutorialChk && (board.hintCount == 0 || HintMatchingCheckBlocks()))
            {
            }
            else
            {
                resetChk = false;
                blockCtrl = true;
                SetOnOffBlock(true);
                // Slides the board down to blockDownPos over 1.5 seconds. The id "StartBlock" is
                // what InitBlocks kills, so a reset can stop this slide part-way.
                board.transform.DOLocalMove(new Vector2(board.transform.localPosition.x, blockDownPos), 1.5f).SetEase( Ease.InOutQuad ).SetId("StartBlock");
            }
        }
        // The empty branch holds swaps and hints back while a clear and drop are running.
        if ( matching )
        {	//블록들이 이동하고 있는 중이면.
        }
        else if( swapChk )
        {
            SwapBlockMove(selectBlock1, selectBlock2);
        }
        else if( hintBlockChk && gameMgr.gameState == GameMgr.GAMESTATE.PLAY && hintTime < Time.time - hintStartTime && hintBlock != null )
        {
            if(hintBlockList.Count > 0) hintBlock = hintBlockList[UnityEngine.Random.Range(0, hintBlockList.Count)];
            board.hintEff.transform.position = hintBlock.transform.position;
            board.hintEff.gameObject.SetActive(true);
            hintBlockChk = false;
        }
        // While the button is held, MouseDragBlock checks the pointer every frame. Releasing it
        // clears dragChk, so a new drag needs a fresh first selection.
        if (Input.GetMouseButton(0))
        {
            MouseDragBlock();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            dragChk = false;
        }
        if (gameMgr.gameState == GameMgr.GAMESTATE.PLAY)
        {
            if (gameMgr.macroChk)
            {
                // Auto-play swaps a random recorded move only when the player, the attack flow and
                // any regrow are idle, the board is controllable, a move exists and no revive is
                // running.
                if (!gameMgr.playerCtrl && !gameMgr.attackStart && !gameMgr.attackCheck && !changeBlockSet && gameMgr.playerState == GameMgr.PLAYERSTATE.IDLE && blockCtrl &&  board.hintCount > 0 && !gameMgr.playRevive)
                {
                    MacroBlockSwap(hintBlockList[UnityEngine.Random.Range(0, hintBlockList.Count)]);
                }
            }
        }
    }

    /// <summary>
    /// Returns the board to its pre-start state. Tweens are killed without completing, so pending
    /// fade callbacks such as FadeBlockSetPos do not run after the lists below are cleared. Blocks
    /// are hidden until a reset in Update shows them again.
    /// </summary>
    public void InitBlocks()
    {
        resetChk = false;
        swapChk = false;
        matching = false;
        coruStart = false;
        blockCtrl = false;
        allMatchingChk = false;
        comboCnt = 0;
        moveBlockList.Clear();
        hintBlockList.Clear();
        DOTween.Kill("StartBlock");
        for (int i = 0; i < fadeBlockTweener.Count; i++)
        {
            fadeBlockTweener[i].Kill();
        }
        fadeBlockTweener.Clear();
        fadeBlockList.Clear();
        StartBlocksDown();
        SetOffHintBlock();
        SetOnOffBlock(false);
    }

    /// <summary>
    /// Shows or hides every block in the visible grid.
    /// </summary>
    public void SetOnOffBlock( bool chk )
    {
        for (int row = 0; row < board.gridWith; row++)
		{
			for (int column = 0; column < board.gridHeight; column++)
			{
				board.blocks[row,column].gameObject.SetActive(chk);
			}
		}
    }

    /// <summary>
    /// Starts the clear step. Each matched block frees its grid cell in blocksPos and is parked in
    /// the lowest free slot above the visible grid in its own column, that is blocksPos rows
    /// gridHeight and up. It keeps its board.blocks entry, so for now that entry no longer matches
    /// its coordinates. Parking also lifts its lock and poison and removes it from infectBlockList.
    /// </summary>
    public void BlockUpPos()
    {
		for (int row = 0; row < board.gridWith; row++)
		{
			for (int column = 0; column < board.gridHeight; column++)
			{
				if(board.blocks[row, column].isMatched)
				{
					board.blocksPos[board.blocks[row, column].x, board.blocks[row, column].y].blockChk = false;
					// Scans the hidden slots from the bottom and takes the first free one. With
					// two matches in a column, the first goes to slot gridHeight and the second to
					// gridHeight + 1, so the order above the grid follows the scan.
					for (int top = 0; top< board.gridHeight; top++)
					{
						if(!board.blocksPos[board.blocks[row, column].x, board.gridHeight + top].blockChk)
						{
							fadeBlockList.Add(board.blocks[row, column]);
							board.blocks[row, column].y = board.blocksPos[board.blocks[row, column].x, board.gridHeight + top].posY;
							board.blocksPos[board.blocks[row, column].x, board.gridHeight + top].blockChk = true;
                            infectBlockList.Remove(board.blocks[row, column]);
                            board.blocks[row, column].SetDontMove(0);
                            board.blocks[row, column].SetPoison(false);
                            break;
						}
					}
				}
			}
		}
        // 옮길블락들 알파값 0으로 하고 자리로 이동 
        for (int i = 0; i < fadeBlockList.Count; i++)
        {
            Block tempBlock = fadeBlockList[i];
            Tweener fadeTween;
            if (i == fadeBlockList.Count - 1)
            {
                fadeTween = DOTween.ToAlpha(() => tempBlock.mySprite.color, x => tempBlock.mySprite.color = x, 0, fadeBlockTime / gameMgr.gameSpeed).SetEase(Ease.Linear).OnComplete(() =>
                {
                    FadeBlockSetPos();
                });
            }
            else
            {
                fadeTween = DOTween.ToAlpha(() => tempBlock.mySprite.color, x => tempBlock.mySprite.color = x, 0, fadeBlockTime / gameMgr.gameSpeed).SetEase(Ease.Linear);
            }
            fadeBlockTweener.Add(fadeTween);
        }
    }
    /// <summary>
    /// Runs once the fades end. It snaps each parked block to its hidden slot's position and gives
    /// it a new item: the tutorial item when tutorialBlock is set, otherwise MatchItemReset. It
    /// then starts the drop.
    /// </summary>
    public void FadeBlockSetPos()
    {
        for (int i = 0; i < fadeBlockList.Count; i++)
        {
            fadeBlockList[i].transform.position = board.blocksPos[fadeBlockList[i].x, fadeBlockList[i].y].transform.position;
            if(gameMgr.tutorialBlock)
                fadeBlockList[i].SetTutoItem(6);
			else
            	fadeBlockList[i].MatchItemReset();
        }

        BlockDownPos();
    }

    /// <summary>
    /// Applies gravity column by column, where the outer index row is x. Each empty visible cell,
    /// taken from y 0 upward, pulls down the nearest occupied slot above it. For example, with
    /// gridHeight 7 and cell 2 cleared, cell 2 takes block 3, cell 3 takes 4, and so on, until cell
    /// 6 takes the block parked at 7.
    /// </summary>
    public void BlockDownPos()
    {
        fadeBlockList.Clear();
        moveBlockList = new List<Block>();

        for (int row = 0; row < board.gridWith; row++)
		{
			for (int column = 0; column < board.gridHeight; column++)
			{
				// An empty cell is one whose blockChk was cleared in BlockUpPos, or one vacated
				// earlier in this pass when its block moved down.
				if(!board.blocksPos[row, column].blockChk)
				{
					for (int j = board.blocksPos[row, column].posY; j < board.gridHeight * 2; j++)
					{
						if(board.blocksPos[row, j].blockChk)
						{
							for (int x = 0; x < board.gridWith; x++)
							{
								for (int y = 0; y < board.gridHeight; y++)
								{
									// Finds the block by its coordinates rather than by array
									// slot, because parked blocks still sit in their old
									// board.blocks entries.
									if(board.blocks[x, y].x.Equals(row) && board.blocks[x, y].y.Equals(j))
									{

                                        if(!moveBlockList.Contains(board.blocks[x, y]))
										    moveBlockList.Add(board.blocks[x, y]);

                                        // Moves the block's claim down and frees its old slot.
                                        // Swapping the two board.blocks entries puts the moved
                                        // block back at board.blocks[x, y] for its new
                                        // coordinates.
                                        board.blocksPos[row, column].blockChk = true;
										board.blocks[x, y].x = board.blocksPos[row, column].posX;
										board.blocks[x, y].y = board.blocksPos[row, column].posY;
										board.blocksPos[row, j].blockChk = false;
										Block changeBlock = board.blocks[row, column];
										board.blocks[row, column] = board.blocks[x, y];
										board.blocks[x, y] = changeBlock;
										// Pushing y, x and j past their bounds, together with the
										// break, leaves all three search loops, so each empty cell
										// takes exactly one block.
										y = board.gridHeight + 1;
										x = board.gridWith + 1;
										j = board.gridHeight * 2;
										break;
									}
								}
							}
						}
					}
				}
			}
		}

        // Blocks that were parked are still transparent from the fade. Restoring full colour
        // before the tweens start makes them visible as they fall.
        for(int i = 0; i < moveBlockList.Count; i++)
        {
            moveBlockList[i].mySprite.color = Color.white;
        }
        SoundMgr.Instance.PlayEFT_OneShot("BlockDown_2", 1, false);
        for(int i = 0; i < moveBlockList.Count; i++)
        {
            BlockDownMove(i);
        }
	}
    /// <summary>
    /// Tweens a moved block's local y to its cell. Every tween has the same duration, _downSpeed /
    /// gameSpeed, so the callback on index 0 stands for the whole drop.
    /// </summary>
    public void BlockDownMove( int idx )
    {
        //블락 다 옮기면 후에 매치체크
        if(idx.Equals(0))
            moveBlockList[idx].transform.DOLocalMoveY(board.blocksPos[moveBlockList[idx].x, moveBlockList[idx].y ].transform.localPosition.y, _downSpeed / gameMgr.gameSpeed).SetEase(Ease.OutQuart).OnComplete(()=>{
                InitMoveDownBlockList();
            });
        else
            moveBlockList[idx].transform.DOLocalMoveY(board.blocksPos[moveBlockList[idx].x, moveBlockList[idx].y ].transform.localPosition.y, _downSpeed / gameMgr.gameSpeed).SetEase(Ease.OutQuart);
    
    }
    /// <summary>
    /// Ends a drop. It clears the fallen blocks' matched flag and auto-play direction and lifts the
    /// matching hold. During play it checks the board again, which is how cascades chain.
    /// </summary>
    public void InitMoveDownBlockList()
    {
        for(int i = 0; i < moveBlockList.Count; i++)
        {
            moveBlockList[i].isMatched = false;
            moveBlockList[i].macroBlockDir = 0;
        }
        moveBlockList.Clear();
        matching = false;
        if(gameMgr.gameState == GameMgr.GAMESTATE.PLAY)
            AllBlockMatchCheck();
    }
    /// <summary>
    /// Recounts every possible move. It resets hintCount and the idle timer, tests each block and
    /// picks a random recorded block as hintBlock. Callers clear hintBlockList first, because
    /// FindHintBlock only appends.
    /// </summary>
    public void FindHint()
    {
        hintStartTime = Time.time;
        board.hintCount = 0;
        hintBlock = null;
        for (int row = 0; row < board.gridWith; row++)
        {
            for (int column = 0; column < board.gridHeight; column++)
            {
                FindHintBlock(board.blocks[row, column]);
            }
        }
        if(board.hintCount != 0)
            hintBlock = hintBlockList[UnityEngine.Random.Range(0, hintBlockList.Count)];
    }
    /// <summary>
    /// Tests the moves starting at one block. A block with skillNum 5 counts by itself when it has
    /// a movable neighbour. Otherwise each in-bounds neighbour has its item traded with the block,
    /// the block's cell is tested for a run, and the items are traded back, so the board is left as
    /// it was. Only the block's side of each trade is tested here, and the neighbour's side is
    /// covered when the scan reaches that neighbour.
    /// </summary>
    public void FindHintBlock(Block block)
    {
        if (block.dontMove) return;
        if (block.skillNum.Equals(5))
        {
            SetHintBlock(block, block);
        }
        else
        {
            tempList.Clear();
            if (GetFindBlock(block.x + 1, block.y) != null) tempList.Add(GetFindBlock(block.x + 1, block.y));
            if (GetFindBlock(block.x - 1, block.y) != null) tempList.Add(GetFindBlock(block.x - 1, block.y));
            if (GetFindBlock(block.x, block.y + 1) != null) tempList.Add(GetFindBlock(block.x, block.y + 1));
            if (GetFindBlock(block.x, block.y - 1) != null) tempList.Add(GetFindBlock(block.x, block.y - 1));
            for (int i = 0; i < tempList.Count; i++)
            {
                if (!tempList[i].dontMove)
                {
                    // A neighbour with skillNum 5 is recorded and ends the search for this block,
                    // so later neighbours are not tried.
                    if (tempList[i].skillNum.Equals(5))
                    {
                        SetHintBlock(tempList[i], tempList[i]);
                        break;
                    }
                    else
                    {
                        int temp = block.blockItem;
                        block.blockItem = tempList[i].blockItem;
                        tempList[i].blockItem = temp;
                        NormalHintCheck(block, tempList[i]);
                        temp = block.blockItem;
                        block.blockItem = tempList[i].blockItem;
                        tempList[i].blockItem = temp;
                    }
                }
            }

            tempList.Clear();
        }
    }
    // ############ 바꿀데없는 경우.. ############ 
    public void NoMatchChangeBlocks()
    {
        OffSetBlocksScale();
    }
    /// <summary>
    /// Regrows the ordinary blocks, those with skillNum 0 and no poison, over 0.3 seconds. Only the
    /// first tween's callback returns control and clears changeBlockSet, because all tweens share
    /// that duration. This step also ends tutorial mode.
    /// </summary>
    public void OnSetBlocksScale()
    {
        bool check = false;
        for (int row = 0; row < board.gridWith; row++)
        {
            for (int column = 0; column < board.gridHeight; column++)
            {
                if (board.blocks[row, column].skillNum.Equals(0) && !board.blocks[row, column].poison )
                {
                    if (!check)
                        board.blocks[row, column].transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack, 1.5f).OnComplete(() =>
                        {
                            blockCtrl = true;
                            changeBlockSet = false;
                        });
                    else
                        board.blocks[row, column].transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack, 1.5f);
                    check = true;
                }
            }
        }
        if(gameMgr.tutorialChk)
            gameMgr.tutorialChk = false;
    }
    /// <summary>
    /// Shrinks the same set of blocks to zero. The first tween's callback calls ChangeBlocks once,
    /// and skill and poisoned blocks keep their scale throughout.
    /// </summary>
    public void OffSetBlocksScale()
    {
        bool check = false;
        for (int row = 0; row < board.gridWith; row++)
        {
            for (int column = 0; column < board.gridHeight; column++)
            {
                if (board.blocks[row, column].skillNum.Equals(0) && !board.blocks[row, column].poison )
                {
                    if (!check)
                    {
                        board.blocks[row, column].transform.DOScale(0f, 0.3f).SetEase(Ease.InBack, 1.5f).OnComplete(() =>
                        {
                            Instance.ChangeBlocks();
                        });
                    }
                    else
                        board.blocks[row, column].transform.DOScale(0f, 0.3f).SetEase(Ease.InBack, 1.5f);

                    check = true;
                }
            }
        }
    }

    /// <summary>
    /// Rerolls every cell, in tutorial or normal form, within one call until the board has a move
    /// and no existing run. It then starts the regrow.
    /// </summary>
    public void ChangeBlocks()
    {
        bool isFindMatch = true;

        while (isFindMatch)
        {
            // Same transposed draw and redraw rule as the reset in Update.
            int[,] returnNumberAddRandom = new int[board.gridHeight, board.gridWith];
            for (int row = 0; row < board.gridWith; row++)
            {
                for (int column = 0; column < board.gridHeight; column++)
                {
                    returnNumberAddRandom[column, row] = UnityEngine.Random.Range(0, 5);
                    if (row >= 2)
                    {
                        if (returnNumberAddRandom[column, row - 1] == returnNumberAddRandom[column, row] && returnNumberAddRandom[column, row - 2] == returnNumberAddRandom[column, row])
                        {
                            column--;
                        }
                    }
                    if (column >= 2)
                    {
                        if (returnNumberAddRandom[column - 1, row] == returnNumberAddRandom[column, row] && returnNumberAddRandom[column - 2, row] == returnNumberAddRandom[column, row])
                        {
                            column--;
                        }
                    }
                }
            }
            for (int row = 0; row < board.gridWith; row++)
            {
                for (int column = 0; column < board.gridHeight; column++)
                {
                    if(gameMgr.tutorialChk)
                        board.blocks[row, column].TutoCreateItem(returnNumberAddRandom[column, row]);
                    else
                        board.blocks[row, column].CreateItem(returnNumberAddRandom[column, row]);
                    
                }
            }
            hintBlockList.Clear();
            FindHint();
            if (board.hintCount > 0 && !HintMatchingCheckBlocks())
            {
                isFindMatch = false;
            }
        }

        if (!isFindMatch)
        {
            OnSetBlocksScale();
        }
    }
    //조작할 경우 이동하고 스왑되고 스왑할 블락이 없으면 다시 위치로 돌아가는 역할.
    // 블락에 매칭이 있는지 없는지를 확인하고 매칭되는 블락이 있으면 스킬체크 호출
    public void CheckMatch()
    {
        // Resets an error counter on GameMgr before the match check.
        gameMgr.errorCount = 0f;
        MatchingCheckBlocks();
        if (bList.Count > 0)
        {
            matching = true;
            // Passing true lets MakeSkillBlock place the four-in-a-line skill effect on whichever
            // swapped block belongs to the group.
            MakeSkillBlock(true);
        }

        if (matching)	// 블락이 스킬로 바꼇을경우.
        {
            BlockUpPos();
            gameMgr.attackCheck = true;
            gameMgr.firstAttackChk = true;
            allMatchingChk = true;

            if (gameMgr.tutorialNum.Equals(1))
                gameMgr.blockTuto.SetTutoStep(1, false);
            else if (gameMgr.tutorialNum.Equals(4))
                gameMgr.blockTuto.SetTutoStep(4, false);
            else if (gameMgr.tutorialNum.Equals(9))
                gameMgr.blockTuto.SetTutoStep(9, false);
            else if (gameMgr.tutorialNum.Equals(10))
                gameMgr.blockTuto.SetTutoStep(10, false);

            if (gameMgr.tutorialChk && gameMgr.tutorialNum.Equals(8))
                gameMgr.blockTuto.SetTutoStep(8, false);
            
            gameMgr.StartPetAttack();
        }
        else				// 없을경우 원위치.
        {
            swapBack = true;
            SwapBackBlock();
        }
    }

    /// <summary>
    /// Collects a same-item region into matchList by recursion. It stops on a mismatch, on item 5
    /// or on a repeat. It finds neighbours by scanning the whole grid for orthogonally adjacent
    /// coordinates, abandons the scan at the first same-item neighbour already marked isMatched,
    /// and recurses only while the current block shares a row or column with centerBlock.
    /// </summary>
    public void BlockMatchList(Block block, int blockItem, ref List<Block> matchList , Block centerBlock )
    {
        if (block.Equals (null)) {
            return;
        }
        if (!block.blockItem.Equals (blockItem) || block.blockItem.Equals(5)) {
            return;
        }
        if (matchList.Contains (block)) {
            return;
        }
        matchList.Add (block);
		for (int row = 0; row < board.gridWith; row++) {
			for (int column = 0; column < board.gridHeight; column++) {
				if (board.blocks [row, column].x.Equals (block.x+1) && board.blocks [row, column].y.Equals (block.y) || 
                    board.blocks [row, column].x.Equals (block.x-1) && board.blocks [row, column].y.Equals (block.y) || 
					board.blocks [row, column].y.Equals (block.y+1) && board.blocks [row, column].x.Equals (block.x) || 
                    board.blocks [row, column].y.Equals (block.y-1) && board.blocks [row, column].x.Equals (block.x)) {
					if (board.blocks [row, column].blockItem.Equals (block.blockItem) ) {
						if (board.blocks [row, column].isMatched) {
							return;
						}
						if (centerBlock.x.Equals (block.x) || centerBlock.y.Equals (block.y)) {
							BlockMatchList (board.blocks [row, column], blockItem, ref matchList, centerBlock);
						}
					}
				}
			}
		}
    }

    //플레이어가 보드를 터치해 블락을 선택 했을 경우 호출.
    public void SelectBlock(Block b)
    {
        if(b.dontMove) return;
        if (firstChk)
        {
            dragChk = false;
            selectBlock1.selecte = false;
            selectBlock1.selecteObj.gameObject.SetActive(selectBlock1.selecte);
            selectBlock2 = b;
            firstChk = false;
            if (selectBlock2.x.Equals(selectBlock1.x + 1) && selectBlock2.y.Equals(selectBlock1.y) || selectBlock2.x.Equals(selectBlock1.x - 1) && selectBlock2.y.Equals(selectBlock1.y)
                || selectBlock2.y.Equals(selectBlock1.y + 1) && selectBlock2.x.Equals(selectBlock1.x) || selectBlock2.y.Equals(selectBlock1.y - 1) && selectBlock2.x.Equals(selectBlock1.x))
            {
                blockCtrl = false;
                SwapBlock(selectBlock1, selectBlock2);
                hintBlockChk = false;
            }
            else
            {
                hintBlockChk = true;
                hintStartTime = Time.time;
            }
        }
        else
        {
            SetOffHintBlock();
            firstChk = true;
            b.selecte = true;
            b.selecteObj.gameObject.SetActive(b.selecte);
            selectBlock1 = b;
            mousePos = Input.mousePosition;
            dragChk = true;
            hintBlockChk = false;
            if (hintBlock != null) hintBlock.selecteObj.color = Color.white;
        }
    }

    //매칭 체크함수에 매칭이 없어서 다시 블락을 원위치 시키는 동작.
	public void SwapBackBlock()
	{
		sBlock1PosStart = selectBlock1.transform.localPosition;
		sBlock2PosStart = selectBlock2.transform.localPosition;
        sBlock1PosEnd = sBlock2PosStart;
        sBlock2PosEnd = sBlock1PosStart;
        int tempX = selectBlock1.x;
		int tempY = selectBlock1.y;
		selectBlock1.x = selectBlock2.x;
		selectBlock1.y = selectBlock2.y;		
		selectBlock2.x = tempX;
		selectBlock2.y = tempY;
		board.blocks[selectBlock1.x, selectBlock1.y] = selectBlock1;		
		board.blocks[selectBlock2.x, selectBlock2.y] = selectBlock2;
		swapStartTime = Time.time;
        swapChk = true;
        //매칭 없어서 돌아가는사운드..
        SoundMgr.Instance.PlayEFT_OneShot("BlockSwapMiss", 1f, false);
	}
    /// <summary>
    /// Starts a swap. Positions and the saved coordinates are read from selectBlock1 and
    /// selectBlock2, so the arguments are expected to be those same two blocks, as both callers
    /// pass. board.blocks is updated at once, which means a match check sees the new layout before
    /// the animation ends.
    /// </summary>
    public void SwapBlock( Block block1, Block block2 )
    {
		sBlock1PosStart = selectBlock1.transform.localPosition;
		sBlock2PosStart = selectBlock2.transform.localPosition;
        sBlock1PosEnd = sBlock2PosStart;
        sBlock2PosEnd = sBlock1PosStart;
        int tempX = selectBlock1.x;
		int tempY = selectBlock1.y;
		block1.x = block2.x;
		block1.y = block2.y;		
		block2.x = tempX;
		block2.y = tempY;
		board.blocks[block1.x, block1.y] = block1;		
		board.blocks[block2.x, block2.y] = block2;
		swapStartTime = Time.time;
        swapChk = true;
    }
    /// <summary>
    /// Progress is (elapsed / swapSpeed) * gameSpeed, and Vector2.Lerp clamps it to 1. For example,
    /// 0.25 seconds in at speed 1 gives 0.25. Once block 1 is within 0.3 units of its end, both
    /// blocks snap to their ends. Assigning a Vector2 here also sets local z to 0.
    /// </summary>
    public void SwapBlockMove(Block block1, Block block2 )
    {
        float fracComplete = (Time.time - swapStartTime) / swapSpeed * gameMgr.gameSpeed;
        block1.transform.localPosition = Vector2.Lerp(sBlock1PosStart, sBlock1PosEnd, fracComplete);
        block2.transform.localPosition = Vector2.Lerp(sBlock2PosStart, sBlock2PosEnd, fracComplete);
        if (Vector2.Distance(selectBlock1.transform.localPosition, sBlock1PosEnd) < 0.3f)
        {
            selectBlock1.transform.localPosition = sBlock1PosEnd;
            selectBlock2.transform.localPosition = sBlock2PosEnd;
            swapChk = false;
            if (!swapBack)
            {
                CheckMatch();
            }
            else
            {
                swapBack = false;
                blockCtrl = true;
                hintStartTime = Time.time;
                hintBlockChk = true;
            }
        }
    }
    //스킬블락을 만들어준다 블락 매칭체크에서 삭제되는 블락중 3뭉치를 사용했을경우, 
    //가로 3개 혹은 세로 3개 이면 총 10자, 코너로 3가로,세로 같은경우. 2가로 1세로, 1가로 2세로인경우(점대칭) 총6가지
    //가로 로우 1개, 세로 로우 1개인경우 총 4가지가 다르게 만들어진다 즉 스킬 종류 3개(3자무늬, 전체공격, 단일공격)이 나온다.
    public void CreateSkillBlocks( int nNum, Block block, int leftRUD, List<Block> blockList )
    {
        board.effects[block.x, block.y].gameObject.SetActive(false);
        board.effects[block.x, block.y].gameObject.SetActive( true );

        if (block.skillNum != 0)
        {
            for (int idx = 0; idx < blockList.Count; idx++)
            {
                if (blockList[idx].skillNum == 0)
                {
                    block = blockList[idx];
                }
            }
        }
        if (nNum == 1)
		{
			block.isMatched = false;
			block.mySprite.spriteName = skillSprite[block.blockItem];
            block.mySprite.MakePixelPerfect();
			block.skillNum = 1;
            // leftRUD 1 stores withHeight 1 and turns the direction marker 90 degrees. 2 stores
            // withHeight 2 and leaves it unturned. Any other value changes neither.
            if (leftRUD.Equals(1))
            {
                block.withHeight = 1;
                block.upDownLR.transform.localRotation = Quaternion.Euler(0, 0, 90);
            }
            else if (leftRUD.Equals(2))
            {
                block.withHeight = 2;
                block.upDownLR.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
		}
        else if (nNum == 2)
		{
			block.isMatched = false;
			block.mySprite.spriteName = skillSprite2[block.blockItem];
            block.mySprite.MakePixelPerfect();
            block.skillNum = 2;
        }
        else
        {
            block.isMatched = false;
            block.blockItem = 5;
            block.mySprite.spriteName = itemSprite[5];
            block.mySprite.MakePixelPerfect();
            block.skillNum = 5;
        }
	}
	/// <summary>
	/// Returns the block at a grid coordinate, or null off the grid. The lookup relies on
	/// board.blocks[x, y] holding the block whose coordinates are x and y.
	/// </summary>
	public Block GetFindBlock(int getX, int getY)
	{
		if(getX < 0 || getX > board.gridWith-1 || getY < 0 || getY > board.gridHeight-1)
		{
            return null;
		}
		else
		{
			return board.blocks[getX, getY];
		}
	}
	/// <summary>
	/// Off the grid it returns -9999, which no item code equals, so a run test that reaches past an
	/// edge simply fails. For a block at x = gridWith - 1, the x + 1 check gets -9999.
	/// </summary>
	public int GetBlockItem(int getX, int getY)
	{
		if(getX < 0 || getX > board.gridWith-1 || getY < 0 || getY > board.gridHeight-1)
		{
			return -9999;
		}
		else
		{
			return board.blocks[getX, getY].blockItem;
		}
	}
    /// <summary>
    /// Puts a whole list into one group. It uses the first nonzero matchingID found in the list, or
    /// blockNum when every id is 0, and blockNum is not advanced here.
    /// </summary>
    public void SetBlockListGroup(List<Block> matchList)
    {
        int groupId = 0;
        for (int i = 0; i < matchList.Count; i++)
        {
            groupId = matchList[i].matchingID;
            if (groupId != 0)
                break;
        }
        if (groupId == 0)
        {
            for (int i = 0; i < matchList.Count; i++)
            {
                matchList[i].matchingID = blockNum;
            }

        }
        else
        {
            for (int i = 0; i < matchList.Count; i++)
            {
                matchList[i].matchingID = groupId;
            }
        }
        gList.Clear();

    }
    //움직인 직후 매칭 체크함수
    public void AllBlockMatchCheck()
    {
        if (!gameMgr.tutorialChk)
        {
            gameMgr.errorCount = 0f;
            MatchingCheckBlocks();
            if (bList.Count > 0)
            {
                matching = true;
                MakeSkillBlock(false);
            }

            if (matching)
            {
                BlockUpPos();
            }
            else
            {
                hintBlockList.Clear();
                FindHint();
                if ( board.hintCount < 1)
                {
                    changeBlockSet = true;
                    NoMatchChangeBlocks();
                }
                else
                {
                    blockCtrl = true;
                }
                allMatchingChk = false;
                comboCnt = 0;
                //블럭 놓지고 감염 상태 원상복귀는 애니메이션 리턴에서 진행한다.
                if (gameMgr.playerState != GameMgr.PLAYERSTATE.RUN)
                    gameMgr.playerTurnOffChk = true;
            }
        }
        else    // 튜토리얼 중일시 짬
        {
            blockCtrl = true;
            allMatchingChk = false;
            comboCnt = 0;
            if (gameMgr.playerState != GameMgr.PLAYERSTATE.RUN)
                gameMgr.playerTurnOffChk = true;
        }
    }
	/// <summary>
	/// Gives each untagged block a fresh group id and flood-fills from it. blockNum advances even
	/// when no run forms, so ids stay unique. The item sound plays once per group found, keyed to
	/// the item of the group's first scanned block, because the group's other members already carry
	/// the id when the scan reaches them. All matched blocks are then appended to bList.
	/// </summary>
	public void MatchingCheckBlocks()
	{	
		for (int row = 0; row < board.gridWith; row++)
		{
			for (int column = 0; column < board.gridHeight; column++)
			{
                if (board.blocks[row, column].matchingID == 0)
                {
                    MatchingBlockSetID(board.blocks[row, column], blockNum);
                    //리스트는 그룹끼리 묶어준다.
                    blockNum++;
                    if (board.blocks[row, column].isMatched)
                    {
                        if (board.blocks[row, column].blockItem.Equals(0))
                        {
                            SoundMgr.Instance.PlayEFT_OneShot("BlockSword", 1, false);
                        }
                        else if (board.blocks[row, column].blockItem.Equals(1))
                        {
                            SoundMgr.Instance.PlayEFT_OneShot("BlockArcher", 1, false);
                        }
                        else if (board.blocks[row, column].blockItem.Equals(2))
                        {
                            SoundMgr.Instance.PlayEFT_OneShot("BlockMagic", 1, false);
                        }
                        else if (board.blocks[row, column].blockItem.Equals(3))
                        {
                            SoundMgr.Instance.PlayEFT_OneShot("BlockHeal", 1, false);
                        }
                        else if (board.blocks[row, column].blockItem.Equals(4))
                        {
                            SoundMgr.Instance.PlayEFT_OneShot("BlockCoin", 1, false);
                        }
                    }
                }
			}
		}
        // 매칭됬다고 수정된 블락들을 블락리스트에 담아서 리턴.
        for (int row = 0; row < board.gridWith; row++)
        {
            for (int column = 0; column < board.gridHeight; column++)
            {
                if (board.blocks[row, column].isMatched)
                {
                    bList.Add(board.blocks[row, column]);
                }
            }
        }
        gameMgr.errorCount = 0f;
    }
    /// <summary>
    /// Reports whether the board already holds a run of three anywhere. Board generation uses it to
    /// reject layouts that would clear before any move.
    /// </summary>
    public bool HintMatchingCheckBlocks()
    {
        for (int row = 0; row < board.gridWith; row++)
        {
            for (int column = 0; column < board.gridHeight; column++)
            {
                if (!board.blocks[row, column].skillNum.Equals(5))
                    if (NormalCheck(board.blocks[row, column]))
                        return true;
            }
        }
        return false;
	}

    //IDRef속성은 기본적으로 값이 0이니. ID값이 0이면 매칭되는 그룹이 없으니 새롭게 그룹ID를 넣어주고
    //아닐경우 ID값으로 그루핑해준다. ( 한블락당 그룹하나. )
    public void MatchingBlockSetID(Block block, int id )
    {
        if (block.matchingID > 0)
            return;
        if (block.skillNum.Equals(5))
        {
            return;
        }

        if (block.blockItem.Equals(GetBlockItem(block.x + 1, block.y)) && 
			block.blockItem.Equals(GetBlockItem(block.x + 2, block.y)))
		{
			block.matchingID = id;
			block.isMatched = true;
			// These cells just matched this block's item, so they lie inside the grid and
			// GetFindBlock returns a block.
			MatchingBlockSetID (GetFindBlock (block.x + 1, block.y), id);
            MatchingBlockSetID (GetFindBlock (block.x + 2, block.y), id);
		}
        if (block.blockItem.Equals(GetBlockItem(block.x - 1, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x + 1, block.y)))
        {
            block.matchingID = id;
            block.isMatched = true;
            MatchingBlockSetID(GetFindBlock(block.x - 1, block.y), id);
            MatchingBlockSetID(GetFindBlock(block.x + 1, block.y), id);
        }
        if (block.blockItem.Equals(GetBlockItem(block.x - 1, block.y)) &&
			block.blockItem.Equals(GetBlockItem(block.x - 2, block.y)))
		{
			block.matchingID = id;
			block.isMatched = true;
			MatchingBlockSetID (GetFindBlock (block.x - 1, block.y), id);
            MatchingBlockSetID(GetFindBlock (block.x - 2, block.y), id);
		}
		if (block.blockItem.Equals(GetBlockItem(block.x, block.y + 1)) &&
			block.blockItem.Equals(GetBlockItem(block.x, block.y + 2)))
		{
			block.matchingID = id;
			block.isMatched = true;
			MatchingBlockSetID (GetFindBlock (block.x, block.y + 1), id);
            MatchingBlockSetID (GetFindBlock (block.x, block.y + 2), id);
		}
        if (block.blockItem.Equals(GetBlockItem(block.x, block.y - 1)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y + 1)))
        {
            block.matchingID = id;
            block.isMatched = true;
            MatchingBlockSetID(GetFindBlock(block.x, block.y - 1), id);
            MatchingBlockSetID(GetFindBlock(block.x, block.y + 1), id);
        }
        if (block.blockItem.Equals(GetBlockItem(block.x, block.y - 1)) &&
			block.blockItem.Equals(GetBlockItem(block.x, block.y - 2)))
		{
			block.matchingID = id;
			block.isMatched = true;
			MatchingBlockSetID (GetFindBlock (block.x, block.y - 1), id);
            MatchingBlockSetID (GetFindBlock (block.x, block.y - 2), id);
		}
	}
    //스킬체크 함수	0-?-1-?-2-?-3-?-4-?
    public void MakeSkillBlock(bool swapChk)
    {
        GameMgr.Instance.SetAutoSkillCheck();
        gameMgr.SetSkillSlotCheck();
        gameMgr.errorCount = 0f;
        //confirm skill3 length 6(2+3)
        for(int row = 0; row < bList.Count; row++)
        {
            if(!bList[row].makeSkillChk)
            {
                if(SkillCheck3(bList[row]))
                {
                    List<Block> tempList1 = new List<Block>();
                    for(int i = 0; i < bList.Count; i++)
                    {
                        if(bList[row].matchingID.Equals(bList[i].matchingID))
                        {
                            if(!tempList1.Contains(bList[i]))
                            {
                                tempList1.Add(bList[i]);
                            }
                            bList[i].makeSkillChk = true;
                            bList[i].blockEff.SetActive(false);
                            EffectMgr.Instance.SetBlockMatchEff(bList[i].transform.position, 1);
                        }
                    }
                    if(bList[row].blockItem != 4)
                    {
						EffectMgr.Instance.SetSkillSpriteEff(bList [row].transform.position, bList [row].blockItem, DataMgr.Instance.GetPlayer (bList [row].blockItem).GetSkill3().getId(), 5);
                        gameMgr.player[bList[row].blockItem].SetAttackCnt(tempList1);
                    }
                    else
                    {
						gameMgr.SetBlockGoldEff (tempList1);
                    }
                    // Steps back so the same index is read again. That block is now claimed, so
                    // the loop moves straight on.
                    row--;
                }
            }
        }
        //confirm skill2 length 4
        for (int row = 0; row < bList.Count; row++)
        {
            if (!bList[row].makeSkillChk)
            {
                if (SkillCheck2(bList[row]))
                {
                    List<Block> tempList1 = new List<Block>();
                    for (int i = 0; i < bList.Count; i++)
                    {
                        if (bList[row].matchingID.Equals(bList[i].matchingID))
                        {
                            if (!tempList1.Contains(bList[i]))
                            {
                                tempList1.Add(bList[i]);
                            }
                            bList[i].makeSkillChk = true;
                            bList[i].blockEff.SetActive(false);
                            EffectMgr.Instance.SetBlockMatchEff(bList[i].transform.position, 0);
                        }
                    }
                    if (bList[row].blockItem != 4)
                    {
                        EffectMgr.Instance.SetSkillSpriteEff(bList[row].transform.position, bList[row].blockItem, DataMgr.Instance.GetPlayer(bList[row].blockItem).GetSkill2().getId(), 2);
                        gameMgr.player[bList[row].blockItem].SetAttackCnt(tempList1);
                        row--;
                    }
                    else
                    {
                        gameMgr.SetBlockGoldEff(tempList1);
                    }
                }
            }
        }
        //confirm skill1 length 4
        for (int row = 0; row < bList.Count; row++)
        {
            if (!bList[row].makeSkillChk)
            {
                if (SkillCheck1(bList[row]))
                {
                    List<Block> tempList1 = new List<Block>();
                    for (int i = 0; i < bList.Count; i++)
                    {
                        if (bList[row].matchingID.Equals(bList[i].matchingID))
                        {
                            if (!tempList1.Contains(bList[i]))
                            {
                                tempList1.Add(bList[i]);
                            }
                            bList[i].makeSkillChk = true;
                            bList[i].blockEff.SetActive(false);
                            EffectMgr.Instance.SetBlockMatchEff(bList[i].transform.position, 0);
                        }
                    }
                    if (bList[row].blockItem != 4)
                    {
                        gameMgr.player[bList[row].blockItem].SetAttackCnt(tempList1);
                        // After a player swap, the effect appears on the swapped block that
                        // belongs to this group. After a cascade, it appears on the block that
                        // claimed the group.
                        if (swapChk)
                        {
                            if (selectBlock1.matchingID == bList[row].matchingID)
                            {
                                EffectMgr.Instance.SetSkillSpriteEff(selectBlock1.transform.position, selectBlock1.blockItem, DataMgr.Instance.GetPlayer(selectBlock1.blockItem).GetSkill1().getId(), 1);
                            }
                            if (selectBlock2.matchingID == bList[row].matchingID)
                            {
                                EffectMgr.Instance.SetSkillSpriteEff(selectBlock2.transform.position, selectBlock2.blockItem, DataMgr.Instance.GetPlayer(selectBlock2.blockItem).GetSkill1().getId(), 1);
                            }
                        }
                        else
                        {
                            EffectMgr.Instance.SetSkillSpriteEff(bList[row].transform.position, bList[row].blockItem, DataMgr.Instance.GetPlayer(bList[row].blockItem).GetSkill1().getId(), 1);
                        }
                        row--;
                    }
                    else
                    {
                        gameMgr.SetBlockGoldEff(tempList1);
                    }
                }
            }
        }
        for (int row = 0; row < bList.Count; row++)
        {
            if (!bList[row].makeSkillChk)
            {
                // A group reaches this pass only if it failed the three tests above. Every run of
                // three has an end block in bList, so NormalCheck finds each remaining group.
                if (NormalCheck(bList[row]))//def attack
                {
                    List<Block> tempList1 = new List<Block>();
                    for (int i = 0; i < bList.Count; i++)
                    {
                        if (bList[row].matchingID.Equals(bList[i].matchingID))
                        {
                            if (!tempList1.Contains(bList[i]))
                            {
                                tempList1.Add(bList[i]);
                            }
                            bList[i].makeSkillChk = true;
                            bList[i].blockEff.SetActive(false);
                            EffectMgr.Instance.SetBlockMatchEff(bList[i].transform.position, 0);
                        }
                    }
                    if (bList[row].blockItem != 4)
                    {
                        gameMgr.player[bList[row].blockItem].SetAttackCnt(tempList1);
                    }
                    else
                    {
                        gameMgr.SetBlockGoldEff(tempList1);
                    }
                }
            }
        }
        bList.Clear();
    }

    /// <summary>
    /// True when the block is the middle of five equal items in a row or column, from -2 to +2. A
    /// run of five has such a middle block, so the group is caught here before the four-in-a-line
    /// test, which it would also pass.
    /// </summary>
    public bool SkillCheck3( Block block )
    {
        if (block.blockItem.Equals(GetBlockItem(block.x - 1, block.y)) &&
                block.blockItem.Equals(GetBlockItem(block.x - 2, block.y)) &&
                block.blockItem.Equals(GetBlockItem(block.x + 1, block.y)) &&
                block.blockItem.Equals(GetBlockItem(block.x + 2, block.y)) ||
                block.blockItem.Equals(GetBlockItem(block.x, block.y + 1)) &&
                block.blockItem.Equals(GetBlockItem(block.x, block.y + 2)) &&
                block.blockItem.Equals(GetBlockItem(block.x, block.y - 1)) &&
                block.blockItem.Equals(GetBlockItem(block.x, block.y - 2))
            )
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// True when the block is the joint of two runs along both axes. The shapes are a plus with
    /// arms of one, T shapes with a two-cell stem, and corner shapes with two-cell arms. For
    /// example, a corner at (0,0) with (1,0), (2,0), (0,1) and (0,2) passes the sixth test.
    /// </summary>
    public bool SkillCheck2( Block block )
    {


        if (block.blockItem.Equals(GetBlockItem(block.x - 1, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x + 1, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y - 1)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y + 1))
        )
        {
            return true;
        }
        if (block.blockItem.Equals(GetBlockItem(block.x - 1, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x + 1, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y - 1)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y - 2))
        )
        {
            return true;
        }
        if (block.blockItem.Equals(GetBlockItem(block.x - 1, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x + 1, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y + 1)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y + 2))
        )
        {
            return true;
        }

        if (block.blockItem.Equals(GetBlockItem(block.x + 1, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x + 2, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y + 1)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y - 1))
        )
        {
            return true;
        }
        if (block.blockItem.Equals(GetBlockItem(block.x - 1, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x - 2, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y + 1)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y - 1))
        )
        {
            return true;
        }

        if (block.blockItem.Equals(GetBlockItem(block.x + 1, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x + 2, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y + 1)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y + 2))
        )
        {
            return true;
        }
        if (block.blockItem.Equals(GetBlockItem(block.x - 1, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x - 2, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y + 1)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y + 2))
        )
        {
            return true;
        }

        if (block.blockItem.Equals(GetBlockItem(block.x + 1, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x + 2, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y - 1)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y - 2))
        )
        {
            return true;
        }
        if (block.blockItem.Equals(GetBlockItem(block.x - 1, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x - 2, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y - 1)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y - 2))
        )
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// True when the block lies in four equal items along one axis, in any of the four positions
    /// within the run of four.
    /// </summary>
    public bool SkillCheck1(Block block)
    {

        if (block.blockItem.Equals(GetBlockItem(block.x, block.y + 1)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y + 2)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y + 3))
       )
        {
            return true;
        }
        if (block.blockItem.Equals(GetBlockItem(block.x, block.y - 1)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y - 2)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y - 3))
        )
        {
            return true;
        }

        if (block.blockItem.Equals(GetBlockItem(block.x + 1, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x + 2, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x + 3, block.y))
        )
        {
            return true;
        }
        if (block.blockItem.Equals(GetBlockItem(block.x - 1, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x - 2, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x - 3, block.y))
        )
        {
            return true;
        }
        if (block.blockItem.Equals(GetBlockItem(block.x - 1, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x + 1, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x + 2, block.y))
        )
        {
            return true;
        }
        if (block.blockItem.Equals(GetBlockItem(block.x - 1, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x - 2, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x + 1, block.y))
        )
        {
            return true;
        }

        if (block.blockItem.Equals(GetBlockItem(block.x, block.y + 1)) &&
                    block.blockItem.Equals(GetBlockItem(block.x, block.y - 1)) &&
                    block.blockItem.Equals(GetBlockItem(block.x, block.y - 2))
                )
        {
            return true;
        }
        if (block.blockItem.Equals(GetBlockItem(block.x, block.y + 1)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y + 2)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y - 1))
        )
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// True only when the block is an end of a run of three. The middle position is left out, since
    /// the ends of the same run already pass.
    /// </summary>
    public bool NormalCheck(Block block)
    {
        if (block.blockItem.Equals(GetBlockItem(block.x, block.y + 1)) && block.blockItem.Equals(GetBlockItem(block.x, block.y + 2)))
        {
            return true;
        }
        if (block.blockItem.Equals(GetBlockItem(block.x, block.y - 1)) && block.blockItem.Equals(GetBlockItem(block.x, block.y - 2)))
        {
            return true;
        }
        if (block.blockItem.Equals(GetBlockItem(block.x + 1, block.y)) && block.blockItem.Equals(GetBlockItem(block.x + 2, block.y)))
        {
            return true;
        }
        if (block.blockItem.Equals(GetBlockItem(block.x - 1, block.y)) && block.blockItem.Equals(GetBlockItem(block.x - 2, block.y)))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Tests the block's cell for a run after a trial item trade, including both middle positions.
    /// Each pattern that hits records the neighbour again, so one trade can add the same neighbour
    /// to hintBlockList several times and raise hintCount by each.
    /// </summary>
    public void NormalHintCheck(Block block, Block neighbor )
    {
        if (block.blockItem.Equals(GetBlockItem(block.x, block.y + 1)) && 
            block.blockItem.Equals(GetBlockItem(block.x, block.y + 2)))
        {
            SetHintBlock(block, neighbor);
        }
        if (block.blockItem.Equals(GetBlockItem(block.x, block.y - 1)) && 
            block.blockItem.Equals(GetBlockItem(block.x, block.y - 2)))
        {
            SetHintBlock(block, neighbor);
        }
        if (block.blockItem.Equals(GetBlockItem(block.x + 1, block.y)) && 
            block.blockItem.Equals(GetBlockItem(block.x + 2, block.y)))
        {
            SetHintBlock(block, neighbor);
        }
        if (block.blockItem.Equals(GetBlockItem(block.x - 1, block.y)) && 
            block.blockItem.Equals(GetBlockItem(block.x - 2, block.y)))
        {
            SetHintBlock(block, neighbor);
        }
        if (block.blockItem.Equals(GetBlockItem(block.x - 1, block.y)) &&
            block.blockItem.Equals(GetBlockItem(block.x + 1, block.y)))
        {
            SetHintBlock(block, neighbor);
        }
        if (block.blockItem.Equals(GetBlockItem(block.x, block.y - 1)) &&
            block.blockItem.Equals(GetBlockItem(block.x, block.y + 1)))
        {
            SetHintBlock(block, neighbor);
        }
    }
    /// <summary>
    /// Records a possible move. A skillNum 5 block is added once, only when a movable neighbour
    /// exists, and gets a random direction from 1 to 4; Random.Range with ints excludes the upper
    /// bound, hence LEFT + 1. Otherwise the neighbour is added, with the direction pointing back to
    /// the block. For example, block at x 3 and neighbour at x 4 gives LEFT, so the auto-play swap
    /// moves the neighbour onto x 3.
    /// </summary>
    public void SetHintBlock(Block block, Block neighbor)
    {
        if (block.skillNum.Equals(5))
        {
            if (hintBlockList.Contains(block)) return;
            if (HintNeighborsCheck(block))
            {
                board.hintCount++;
                hintBlockChk = true;
                hintBlockList.Add(block);
                block.macroBlockDir = UnityEngine.Random.Range((int)MACROBLOCKDIR.UP,(int)MACROBLOCKDIR.LEFT+1);
            }
            else
            {
                return;
            }
        }
        else
        {
            board.hintCount++;
            //힌트블락 있다.
            hintBlockChk = true;
            hintBlockList.Add(neighbor);
            if (block.x == neighbor.x - 1)
            {
                neighbor.macroBlockDir = (int)MACROBLOCKDIR.LEFT;
            }
            if (block.x == neighbor.x + 1)
            {
                neighbor.macroBlockDir = (int)MACROBLOCKDIR.RIGHT;
            }
            if (block.y == neighbor.y - 1)
            {
                neighbor.macroBlockDir = (int)MACROBLOCKDIR.DOWN;
            }
            if (block.y == neighbor.y + 1)
            {
                neighbor.macroBlockDir = (int)MACROBLOCKDIR.UP;
            }
        }
    }
    /// <summary>
    /// True when at least one orthogonal neighbour exists and is not locked.
    /// </summary>
    public bool HintNeighborsCheck(Block block)
    {
        if (GetFindBlock(block.x - 1, block.y) != null && 
            !GetFindBlock(block.x - 1, block.y).dontMove)
        {
            return true;
        }
        if (GetFindBlock(block.x + 1, block.y) != null)
        {
            if (!GetFindBlock(block.x + 1, block.y).dontMove)
                return true;
        }
        if (GetFindBlock(block.x, block.y - 1) != null)
        {
            if (!GetFindBlock(block.x, block.y - 1).dontMove)
                return true;
        }
        if (GetFindBlock(block.x, block.y + 1) != null)
        {
            if (!GetFindBlock(block.x , block.y + 1).dontMove)
                return true;
        }
        return false;
    }
    // MouseDragBlock Update에서
    //마우스 드래그 했을경우 // 드래그 시 움직일 블락체크. 마우스 마지막 위치 선택블록의 위치를 확인하고 블락을 체크해준다.
    private void MouseDragBlock()
    {
        if (dragChk)
        {
            if ((mousePos - Input.mousePosition).x < -30f)					//RIGHT
            {
                Block changeBlock = GetFindBlock(selectBlock1.x + 1, selectBlock1.y);
                if (changeBlock != null)
                {
                    SelectBlock(changeBlock);
                }
            }
            else if ((mousePos - Input.mousePosition).x > 30f)			//LEFT
            {
                Block changeBlock = GetFindBlock(selectBlock1.x - 1, selectBlock1.y);
                if (changeBlock != null)
                {
                    SelectBlock(changeBlock);
                }
            }
            else if ((mousePos - Input.mousePosition).y > 30f)			//UP
            {
                Block changeBlock = GetFindBlock(selectBlock1.x, selectBlock1.y - 1);
                if (changeBlock != null)
                {
                    SelectBlock(changeBlock);
                }
            }
            else if ((mousePos - Input.mousePosition).y < -30f)			//DOWN
            {
                Block changeBlock = GetFindBlock(selectBlock1.x, selectBlock1.y + 1);
                if (changeBlock != null)
                {
                    SelectBlock(changeBlock);
                }

            }
        }
    }

    #region 힌트 on/off
    /// <summary>
    /// Hides the hint effect.
    /// </summary>
    public void SetOffHintBlock()
    {
        board.hintEff.gameObject.SetActive(false); 
    }
    /// <summary>
    /// Hides the selection marker on every block that shows one.
    /// </summary>
    public void SetOffSelectBlock()
    {
        for (int row = 0; row < board.gridWith; row++)
        {
            for (int column = 0; column < board.gridHeight; column++)
            {
                if(board.blocks[row, column].selecteObj.gameObject.activeSelf)
                    board.blocks[row, column].selecteObj.gameObject.SetActive(false);
            }
        }
    }
    #endregion
    public void StopBlocksDown()
    {
    }
    public void StartBlocksDown()
    {
    }

    /// <summary>
    /// Performs one auto-play move from a recorded block. The partner is taken in its stored
    /// direction, falling back to the opposite side when that side is off the grid. A skillNum 5
    /// block instead gets a random movable neighbour. The move is dropped if either block is
    /// locked. Otherwise highlights are cleared, control is taken away and SwapBlock starts the
    /// animation.
    /// </summary>
    public void MacroBlockSwap(Block block)
    {
        selectBlock1 = block;
        if (block.macroBlockDir.Equals((int)MACROBLOCKDIR.UP))
        {
            if (GetFindBlock(block.x, block.y + 1) == null)
            {
                selectBlock2 = board.blocks[block.x, block.y - 1];
            }
            else
            {
                selectBlock2 = board.blocks[block.x, block.y + 1];
            }
        }
        else if (block.macroBlockDir.Equals((int)MACROBLOCKDIR.RIGHT))
        {
            if (GetFindBlock(block.x + 1, block.y) == null)
            {
                selectBlock2 = board.blocks[block.x - 1, block.y];
            }
            else
            {
                selectBlock2 = board.blocks[block.x + 1, block.y];
            }
        }
        else if (block.macroBlockDir.Equals((int)MACROBLOCKDIR.DOWN))
        {
            if (GetFindBlock(block.x, block.y - 1) == null)
            {
                selectBlock2 = board.blocks[block.x, block.y + 1];
            }
            else
            {
                selectBlock2 = board.blocks[block.x, block.y - 1];
            }
        }
        else if (block.macroBlockDir.Equals((int)MACROBLOCKDIR.LEFT))
        {
            if (GetFindBlock(block.x - 1, block.y) == null)
            {
                selectBlock2 = board.blocks[block.x + 1, block.y];
            }
            else
            {
                selectBlock2 = board.blocks[block.x - 1, block.y];
            }
        }
        if (selectBlock1.skillNum.Equals(5))
        {
            Skill3MacroSwap(selectBlock1);
        }
        if (selectBlock1.dontMove || selectBlock2.dontMove)
        {
            return;
        }
        SetOffHintBlock();
        SetOffSelectBlock();
        selectBlock1.selecteObj.color = Color.white;
        selectBlock1.selecteObj.gameObject.SetActive(false);
        selectBlock2.selecteObj.color = Color.white;
        selectBlock2.selecteObj.gameObject.SetActive(false);
        blockCtrl = false;
        SwapBlock(selectBlock1, selectBlock2);
        hintBlockChk = false;
    }

    public void Skill3MacroSwap(Block block)
    {
        skill3SwapList.Clear();
        if (GetFindBlock(block.x, block.y + 1) != null)
        {
            if (!GetFindBlock(block.x, block.y + 1).dontMove)
            {
                skill3SwapList.Add(GetFindBlock(block.x, block.y + 1));
            }
        }
        if (GetFindBlock(block.x, block.y - 1) != null)
        {
            if (!GetFindBlock(block.x, block.y - 1).dontMove)
            {
                skill3SwapList.Add(GetFindBlock(block.x, block.y - 1));
            }
        }
        if (GetFindBlock(block.x + 1, block.y) != null)
        {
            if (!GetFindBlock(block.x + 1, block.y).dontMove)
            {
                skill3SwapList.Add(GetFindBlock(block.x + 1, block.y));
            }
        }
        if (GetFindBlock(block.x - 1, block.y) != null)
        {
            if (!GetFindBlock(block.x - 1, block.y).dontMove)
            {
                skill3SwapList.Add(GetFindBlock(block.x - 1, block.y));
            }
        }
        if (skill3SwapList.Count > 0)
        {
            int rnd = UnityEngine.Random.Range(0, skill3SwapList.Count);
            selectBlock2 = skill3SwapList[rnd];
        }
    }
    /// <summary>
    /// Locks up to skillCnt random unlocked blocks with item playerId, using level 1. This happens
    /// only while fewer than 25 blocks are locked. Each pick is removed from the candidates so it
    /// cannot be chosen twice, and it is added to infectBlockList.
    /// </summary>
    public void SetDontMoveBlocks(int playerId, int skillCnt)
    {
        dontMoveList.Clear();
        int cnt = 0;
        for (int row = 0; row < board.gridWith; row++)
        {
            for (int column = 0; column < board.gridHeight; column++)
            {

                if (board.blocks[row, column].dontMove)
                {
                    cnt++;
                }
                if (board.blocks[row, column].blockItem == playerId && !board.blocks[row, column].dontMove)
                {
                    dontMoveList.Add(board.blocks[row, column]);
                }
            }
        }
        if (cnt < 25)
        {
            for (int i = 0; i < skillCnt; i++)
            {
                if (dontMoveList.Count > 0)
                {
                    int rnd = UnityEngine.Random.Range(0, dontMoveList.Count);
                    dontMoveList[rnd].SetDontMove(1);
                    infectBlockList.Add(dontMoveList[rnd]);
                    dontMoveList.Remove(dontMoveList[rnd]);
                }
            }
        }
    }

    /// <summary>
    /// Same picking rule, but it places level-2 locks and only while fewer than two dontMove2
    /// blocks exist.
    /// </summary>
    public void SetDontMove2Blocks(int playerId, int skillCnt)
    {
        dontMoveList.Clear();
        int cnt = 0;
        for (int row = 0; row < board.gridWith; row++)
        {
            for (int column = 0; column < board.gridHeight; column++)
            {

                if (board.blocks[row, column].dontMove2)
                {
                    cnt++;
                }
                if (board.blocks[row, column].blockItem == playerId && !board.blocks[row, column].dontMove2)
                {
                    dontMoveList.Add(board.blocks[row, column]);
                }
            }
        }
        if (cnt < 2)
        {
            for (int i = 0; i < skillCnt; i++)
            {
                if (dontMoveList.Count > 0)
                {
                    int rnd = UnityEngine.Random.Range(0, dontMoveList.Count);
                    dontMoveList[rnd].SetDontMove(2);
                    infectBlockList.Add(dontMoveList[rnd]);
                    dontMoveList.Remove(dontMoveList[rnd]);
                }
            }
        }
    }
    //플레이어 턴 end에서 로직. 
    public void SetDontMove2Skill()
    {
        for (int row = 0; row < board.gridWith; row++)
        {
            for (int column = 0; column < board.gridHeight; column++)
            {

                if (board.blocks[row, column].dontMove2)
                {
                    DontMove2Make(board.blocks[row, column]);
                    blockCtrl = false;
                }
            }
        }
        hintBlockList.Clear();
        FindHint();
        if (board.hintCount < 1)
        {
            changeBlockSet = true;
            NoMatchChangeBlocks();
        }
        else
        {
            blockCtrl = true;
        }
    }
    /// <summary>
    /// Visits every offset from -1 to 1 on both axes and skips cells off the grid.
    /// </summary>
    public void DontMove2Make( Block centerBlock )
    {
        for (int row = -1; row < 2; row++ )
        {
            for (int column = -1; column < 2; column++ )
            {
                if (GetFindBlock(centerBlock.x - row, centerBlock.y - column) != null )
                GetFindBlock(centerBlock.x - row, centerBlock.y - column).SetDontMove(1);
            }
        }
    }

    /// <summary>
    /// Each player with myState set loses 1% of getHp for every poisoned block of its item, with at
    /// least 1 lost. For example, getHp 2500 with 3 such blocks gives 75. getHp 50 with 1 block
    /// gives 0.5, which truncates to 0 and is raised to 1.
    /// </summary>
    public void SetPoisonBlocks()
    {
        for (int i = 0; i < gameMgr.player.Length; i++)
        {
            if(gameMgr.player[i].myState)
            {
                double per = GetPoisonBlock(i);
                if (per > 0)
                {
                    long value = (long) ( gameMgr.player[i].getHp * ( ( per ) / 100  ) );
                    if (value <= 0) value = 1;
                    gameMgr.player[i].PoisonHitMe(value);
                }
            }
        }
    }
    /// <summary>
    /// Counts poisoned blocks whose item equals playerId.
    /// </summary>
    public int GetPoisonBlock(int playerId)
    {
        int cnt = 0;
        for (int row = 0; row < board.gridWith; row++)
        {
            for (int column = 0; column < board.gridHeight; column++)
            {
                if (board.blocks[row, column].poison && board.blocks[row, column].blockItem == playerId)
                {
                    cnt++;
                }
            }
        }
        return cnt;
    }
    /// <summary>
    /// Poisons up to poisonCnt random unpoisoned blocks with item playerId. Each pick is removed
    /// from the candidates and added to infectBlockList.
    /// </summary>
    public void PoisonBlockMake(int playerId, int poisonCnt)
    {
        poisonList.Clear();
        int cnt = 0;
        for (int row = 0; row < board.gridWith; row++)
        {
            for (int column = 0; column < board.gridHeight; column++)
            {
                if (board.blocks[row, column].poison)
                {
                    cnt++;
                }
                if (board.blocks[row, column].blockItem == playerId && !board.blocks[row, column].poison)
                {
                    poisonList.Add(board.blocks[row, column]);
                }
            }
        }
        for (int i = 0; i < poisonCnt; i++)
        {
            if (poisonList.Count > 0)
            {
                int rnd = UnityEngine.Random.Range(0, poisonList.Count);
                poisonList[rnd].SetPoison(true);
                infectBlockList.Add(poisonList[rnd]);
                poisonList.Remove(poisonList[rnd]);
            }
        }
    }
    /// <summary>
    /// True as soon as any block has a level-2 lock or poison.
    /// </summary>
    public bool GetInfectBlockCheck()
    {
        for (int row = 0; row < board.gridWith; row++)
        {
            for (int column = 0; column < board.gridHeight; column++)
            {
                if (board.blocks[row, column].dontMove2 || board.blocks[row, column].poison)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Either resets the wave coin count to 0 or adds blockCnt to it, and writes the result to the
    /// on-screen label.
    /// </summary>
    public void SetWaveBlockCoinCount(int blockCnt, bool initCount = false)
    {
        if (initCount)
        {
            coinBlockCount = 0;
            gameMgr.screenUI.bCoinCntLabel.text = coinBlockCount.ToString();
        }
        else
        {
            coinBlockCount += blockCnt;
            gameMgr.screenUI.bCoinCntLabel.text = coinBlockCount.ToString();
        }
    }

    /// <summary>
    /// Blocks given a lock or poison by the methods above. BlockUpPos removes blocks from it when
    /// they are cleared.
    /// </summary>
    private List<Block> infectBlockList = new List<Block>();
}
