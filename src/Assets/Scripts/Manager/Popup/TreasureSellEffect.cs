/*
 * Plays the sale effect for a treasure. The icon shows at full alpha while particles play, holds
 * for one second and fades out over one second. The object then hides itself, two seconds in all.
 */
using UnityEngine;
using DG.Tweening;

public class TreasureSellEffect : MonoBehaviour
{
	public UISprite sprBlack;
	public UISprite sprIcon;
	public ParticleSystem particleEffect;

	void OnEnable()
	{
	}

	void Start ()
	{
	}
	
	void Update ()
	{
	}

	public void StartEffect( TreasureInfo info )
	{
		gameObject.SetActive( true );

		// Alpha is reset because the previous run left the icon faded to zero.
		sprIcon.alpha 		= 1;
		sprIcon.spriteName  = GameData.GetTreasureIconPath( info.GetClass(), info.GetId() );
		particleEffect.Play();

		Sequence seq = DG.Tweening.DOTween.Sequence();
		seq.AppendInterval( 1 );
		seq.Append( DOTween.ToAlpha( () => sprIcon.color, x => sprIcon.color = x, 0, 1 ).SetEase( Ease.Linear ) );
		seq.AppendCallback( EndEffect );
	}
	
	void EndEffect()
	{
		gameObject.SetActive( false );
	}
}
