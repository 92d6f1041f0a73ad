/*
 * Keeps running totals of attack, health and level gains and shows them on labels. Attack and
 * health count up with short tweens. SetInitUpInfo stops the tweens, zeroes the totals and labels,
 * and hides the object.
 */
using UnityEngine;
using DG.Tweening;

public class LevelUpEff : MonoBehaviour
{
	public UILabel atkLabel;
	public UILabel hpLabel;
	public UILabel levelLabel;
	
	private long upAtk = 0;
	private long upHp = 0;
	private int upLevel = 0;
	
	
	public  long beUpAtk = 0;
	public  long beUpHp = 0;
	
	
	public void SetLevelUpInfoLabel(long atk, long hp, int level)
	{
		// Each tween starts from the previous total, so totals of 10 followed by +5 count from 10
		// to 15.
		beUpAtk = upAtk;
		beUpHp = upHp;
		
		upAtk += atk;
		upHp += hp;
		upLevel += level;
		
		
		DOTween.To(()=> beUpAtk, x=> beUpAtk = x, upAtk, 0.3f)
			.SetEase(Ease.OutQuad).SetId(this)
				.OnUpdate(()=> atkLabel.text = string.Format("攻撃力 + {0}", beUpAtk));
		
		DOTween.To(()=> beUpHp, x=> beUpHp = x, upHp, 0.3f)
			.SetEase(Ease.OutQuad).SetId(this)
				.OnUpdate(()=> hpLabel.text = string.Format("体力 + {0}", beUpHp));
		
		
		levelLabel.text = string.Format("Lv + {0}", upLevel);
	}
	
	public void SetInitUpInfo()
	{
		// Killing the tweens tagged with SetId(this) stops them from overwriting the zeroed
		// labels.
		DOTween.Kill(this);
		upAtk = 0;
		upHp = 0;
		upLevel = 0;
	
		atkLabel.text = string.Format("攻撃力 + {0}", 0);
		hpLabel.text = string.Format("体力 + {0}", 0);
		levelLabel.text = string.Format("Lv + {0}", 0);
		
		gameObject.SetActive(false);
	}
}
