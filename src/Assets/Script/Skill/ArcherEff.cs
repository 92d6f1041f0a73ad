/*
 * Drives an archer's attack and skill effects, scaling animator speed and tween durations by
 * GameMgr's game speed. The skill hit methods hide this object and show EffectMgr's hit animators
 * where it stood. The skill-3 methods act on the animator of the player at index 1.
 */
using UnityEngine;
using DG.Tweening;

public class ArcherEff : MonoBehaviour 
{
    Vector3 savePos;

    public Animator myAnims;

    void Awake()
    {
        myAnims = GetComponent<Animator>();
        myAnims.speed = GameMgr.Instance.gameSpeed;
    }

    void OnEnable()
    {
        myAnims.speed = GameMgr.Instance.gameSpeed;
    }

    // 공격효과
    public void StartAttackEff(Vector3 pos)
    {
		myAnims = GetComponent<Animator> ();
        savePos = this.transform.localPosition;

        this.gameObject.SetActive(true);

        myAnims.speed = GameMgr.Instance.gameSpeed;

        // Duration divides by game speed, so at gameSpeed 2 the 140-unit slide takes 0.15s. On
        // completion the object hides and returns to the saved position, ready for reuse.
        this.transform.DOLocalMoveX(savePos.x + 140, 0.3f / GameMgr.Instance.gameSpeed)
            .SetEase(Ease.Linear)
            .OnComplete(() => { this.gameObject.SetActive(false); this.transform.localPosition = savePos; });
    }
    // 스킬
    public void StartSkillEff1()
    {
        this.transform.DOLocalMoveX(this.transform.localPosition.x + 200, 0.3f / GameMgr.Instance.gameSpeed)
            .SetEase(Ease.Linear)
            .SetId(50);

    }
    public void SetSkill1HitEff()
    {
        // The hit effect takes this object's position, which is read after it is hidden.
        this.gameObject.SetActive(false);
        EffectMgr.Instance.acSkill1Hit.transform.position = this.transform.position;
        EffectMgr.Instance.acSkill1Hit.speed = GameMgr.Instance.gameSpeed;
        EffectMgr.Instance.acSkill1Hit.gameObject.SetActive(true);
    }
    
    public void SetSkill2HitEff()
    {
        this.gameObject.SetActive(false);
        EffectMgr.Instance.acSkill2Hit.transform.position = this.transform.position;
        EffectMgr.Instance.acSkill2Hit.speed = GameMgr.Instance.gameSpeed;
        EffectMgr.Instance.acSkill2Hit.gameObject.SetActive(true);
    }

    public void SetSkill3Eff()
    {
        GameMgr.Instance.player[1].SetAnimSpeed(GameMgr.Instance.gameSpeed);
    }


    public void SetSkill3()
    {
        GameMgr.Instance.player[1].myAnim.SetBool("IsIdle", false);
        GameMgr.Instance.player[1].myAnim.SetBool("IsWalk", false);
        GameMgr.Instance.player[1].myAnim.SetBool("IsSkill", false);
        GameMgr.Instance.player[1].myAnim.SetBool("IsAttack", true);
        // Restarts the current state from normalized time 0.
        GameMgr.Instance.player[1].myAnim.ForceStateNormalizedTime(0);
    }
}
