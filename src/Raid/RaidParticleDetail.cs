/*
 * Shows a shop panel of particle effects for one player type and keeps its raid point label
 * current. ShowParticleDetail is the entry point: it shows that player's preview animator, resizes
 * the pool of RaidParticleListBox rows to match the chosen particle list in DataMgr, fills each
 * row and then activates the panel. Rows call back into SetRedrawBox after a purchase or equip so
 * every row refreshes its button. They also place the previewed particle in exParticle, which this
 * panel destroys when it is disabled.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RaidParticleDetail : MonoBehaviour
{
	public UITable table;
	public GameObject objParListBox;
	public Animator[] exPlayerAnim;
	public UILabel lbTitle;
	public UILabel lbRaidPoint;
	public UIScrollView scrollView;
	public GameObject objParticle;
	public GameObject exParticle;
	private List<RaidParticleListBox> parListBox = new List<RaidParticleListBox>();
	/// <summary>
	/// Starts at -1 so it cannot match a real total. ShowParticleDetail overwrites it with the
	/// current total before activating the panel, so opening shows the value directly instead of
	/// counting up to it.
	/// </summary>
	private long _saveRaidPoint = -1;

	void Update()
	{
		// Polled every frame. When the total changes, the label counts from the last shown value
		// to the new one over one second; for example, 100 to 160 shows rising values and then 160
		// on completion.
		if (this._saveRaidPoint != DataMgr.Instance.GetRaidPoint())
		{
			// The lambda-captured local is the tween's running value, so the stored total is
			// already final while the label still animates.
			long shownRaidPoint = this._saveRaidPoint;
			this._saveRaidPoint = DataMgr.Instance.GetRaidPoint();
			// Tweens are tagged with the label as their id, so killing by that id stops an
			// unfinished count before a new one writes to the same label.
			DOTween.Kill(this.lbRaidPoint);
			DOTween.To(() => shownRaidPoint, x => shownRaidPoint = x, this._saveRaidPoint, 1f).SetId(this.lbRaidPoint)
				.OnUpdate(delegate
				{
					this.lbRaidPoint.text = MafUtils.ConvertNumberToString(shownRaidPoint);
				}).OnComplete(delegate
				{
					this.lbRaidPoint.text = MafUtils.ConvertNumberToString(this._saveRaidPoint);
				});
		}
	}

	#region OnEnable, OnDisable

	void OnEnable()
	{ 
	}

	/// <summary>
	/// Removes the preview particle when the panel closes, so reopening never shows a leftover
	/// preview.
	/// </summary>
	void OnDisable()
	{
		if (this.exParticle != null)
		{
			Destroy(this.exParticle);
			exParticle = null;
		}
	}
	#endregion

	#region Redraw
	public void SetRedrawBox()
	{
		for (int i = 0; i < this.parListBox.Count; i++)
		{
			this.parListBox[i].SetRedraw();
		}
	}

	/// <summary>
	/// Rows are created and filled before the panel is activated, so it never appears with stale
	/// rows.
	/// </summary>
	public void ShowParticleDetail(int playerType, int particleType)
	{
		SetPlayerAnimActive(playerType);
		SetCreateBox(playerType, particleType);
		SetRedrawBox();

		_saveRaidPoint = DataMgr.Instance.GetRaidPoint();
		lbRaidPoint.text = MafUtils.ConvertNumberToString(_saveRaidPoint);

		gameObject.SetActive(true);

		if(particleType.Equals(0))
		{
			lbTitle.text = "オーラ商店";
		}
		else if(particleType.Equals(1))
		{
			lbTitle.text = "オーラ商店";
		}
		else if(particleType.Equals(2))
		{
			lbTitle.text = "オーラ商店";
        }
    }
	#endregion

	#region SetBox

	/// <summary>
	/// Reuses existing rows and only adds or destroys enough to match the list length; for example,
	/// 5 rows and a list of 3 destroys two. Then row i is filled from element i. A particleType
	/// outside 0 to 2 leaves count at 0, which removes every row.
	/// </summary>
	private void SetCreateBox(int playerType, int particleType)
	{
		int count = 0;
		int createCount = this.parListBox.Count;

		if (particleType.Equals(0))
		{
			count = DataMgr.Instance.arrParticle_1[playerType].Count;
		}
		else if (particleType.Equals(1))
		{
			count = DataMgr.Instance.arrParticle_2[playerType].Count;
		}
		else if (particleType.Equals(2))
		{
			count = DataMgr.Instance.arrParticle_3[playerType].Count;
		}

		if (createCount < count)
		{
			for (int i = 0; i < count - createCount; i++)
			{
				var obj = NGUITools.AddChild(table.gameObject, objParListBox);
				var script = obj.GetComponent<RaidParticleListBox>();

				this.parListBox.Add(script);
				// Hooking each new row to the shared scroll view lets dragging a row scroll the
				// list.
				script.scroll.scrollView = this.scrollView;
			}
		}
		else if (createCount > count)
		{
			for (int i = 0; i < createCount - count; i++)
			{
				// Rows are removed from the front; the rows that remain are all refilled
				// afterwards, so which ones go does not matter.
				Destroy(this.parListBox[0].gameObject);
				this.parListBox.Remove(parListBox[0]);
			}
		}

		for (int i = 0; i < this.parListBox.Count; i++)
		{
			if (particleType.Equals(0))
			{
				this.parListBox[i].SetBoxInfo(DataMgr.Instance.arrParticle_1[playerType][i]);
			}
			else if (particleType.Equals(1))
			{
				this.parListBox[i].SetBoxInfo(DataMgr.Instance.arrParticle_2[playerType][i]);
			}
			else if (particleType.Equals(2))
			{
				this.parListBox[i].SetBoxInfo(DataMgr.Instance.arrParticle_3[playerType][i]);
			}
		}

	}

	/// <summary>
	/// playerType indexes both this array and the per-player particle lists, so it must be within
	/// range for both.
	/// </summary>
	private void SetPlayerAnimActive(int playerType)
	{
		for(int i = 0; i < this.exPlayerAnim.Length; i++)
        {
			this.exPlayerAnim[i].gameObject.SetActive(false);
        }

		this.exPlayerAnim[playerType].gameObject.SetActive(true);
	}
	#endregion
}
