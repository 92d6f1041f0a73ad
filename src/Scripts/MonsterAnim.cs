/*
 * Drives a monster sprite's looping idle and run motions with DOTween and records which of three
 * states it is in. Each Set method first kills the tweens it replaces, then resets the sprite
 * transform and starts new endless yoyo tweens. Their duration is divided by GameMgr's gameSpeed
 * when the method runs, so a later speed change only takes effect on the next Set call.
 */
using UnityEngine;
using DG.Tweening;

public class MonsterAnim : MonoBehaviour
{
    public TestMonster myMonster;
    public SpriteRenderer mySprite;

    public float initPosY;

    public Tweener idleX;
    public Tweener idleY;
    public Tweener run;

    /// <summary>
    /// Duration actually handed to DOTween: the base value below divided by gameSpeed.
    /// </summary>
    private float animSpeed;

    private float _animSpeed;

    public STATE animState;

    public enum STATE
    {
        IDLE,
        RUN,
        ATTACK
    }


    public void SetIdle()
    {
        run.Kill();
        idleX.Kill();
        idleY.Kill();

        animState = STATE.IDLE;
        mySprite.transform.localPosition = Vector2.up * initPosY;
        mySprite.transform.localScale = new Vector2( 1.03f , 0.97f );

        // A random base of 0.23 to 0.3 seconds; for example 0.26 at gameSpeed 2 gives a 0.13
        // second half cycle.
        _animSpeed = Random.Range( 0.23f , 0.3f );
        animSpeed = _animSpeed / GameMgr.Instance.gameSpeed;

        // Starting from the 1.03 by 0.97 scale set above, X shrinks to 0.97 while Y grows to 1.03,
        // so the two axes trade sizes back and forth.
        idleX = mySprite.transform.DOScaleX( 0.97f , animSpeed ).SetEase( Ease.Linear ).SetLoops( -1 , LoopType.Yoyo );
        idleY = mySprite.transform.DOScaleY( 1.03f , animSpeed ).SetEase( Ease.Linear ).SetLoops( -1 , LoopType.Yoyo );
    }

    public void SetRun()
    {
        idleX.Kill();
        idleY.Kill();

        animState = STATE.RUN;
        mySprite.transform.localScale = Vector2.one;

        _animSpeed = 0.13f;
        animSpeed = _animSpeed / GameMgr.Instance.gameSpeed;
        run = mySprite.transform.DOLocalMoveY( initPosY + 0.2f , animSpeed ).SetEase( Ease.Linear ).SetLoops( -1 , LoopType.Yoyo );
    }

    public void SetAttack()
    {
        run.Kill();
        idleX.Kill();
        idleY.Kill();

        animState = STATE.ATTACK;
        // Only the height is reset here; the scale stays wherever the killed idle tweens left it.
        mySprite.transform.localPosition = Vector2.up * initPosY;
    }
}
