/*
 * One reward row in a pack list. The row shows the pack's claimed or unclaimed state, enables its
 * button by stage progress, and grants jewels when clicked. SetIdx and SetInfo must run before
 * SetRedraw, because every later method branches on _idx and _packIdx. SetRedraw reads the claim
 * flag from DataMgr for pack 3 or 4. An unclaimed row goes through RedrawBtn to compare
 * DataMgr.GetStage with a per-row threshold. OnClick_JewelOk stores the claim, adds the jewels,
 * shows a popup, and then calls SetRedraw so the row switches to its claimed look.
 */
using UnityEngine;

public class PackBox : MonoBehaviour
{
	public UISprite spIcon;
	public UISprite spBtnIcon;
	public UILabel lbName;
	public UILabel lbPrice;

	public UIButton btnPack;

	public BoxCollider collBtn;

	public UISprite spLine;

	/// <summary>
	/// Row position inside its pack. It indexes the reward tables in OnClick_JewelOk and picks the
	/// stage threshold in RedrawBtn, so pack 3 expects 0 to 6 and pack 4 expects 0 to 4.
	/// </summary>
	private int _idx;
	/// <summary>
	/// Only 3 and 4 do anything. With any other value, SetRedraw, RedrawBtn and OnClick_JewelOk
	/// leave the row untouched.
	/// </summary>
	private int _packIdx;


	public void SetIdx(int idx)
	{
		_idx = idx;
	}
	public int GetIdx()
	{
		return _idx;
	}


	public void SetInfo(string name, string price, int packIdx)
	{
		lbName.text = name;
		lbPrice.text = price;
		_packIdx = packIdx;
		
		// Pack 4 rows move the line sprite to y = -53 and keep its x. This happens once here, not
		// on every redraw.
		if(_packIdx.Equals(4))
		{
			spLine.transform.localPosition = new Vector2 (spLine.transform.localPosition.x, -53);
		}
	}


	public void SetRedraw()
	{
		if(_packIdx.Equals(3))
		{
			// A stored value of 0 counts as unclaimed. Any other value counts as claimed, which
			// matches the 1 that OnClick_JewelOk writes.
			if(DataMgr.Instance.GetPack3Data(_idx).Equals(0))
			{
				spIcon.spriteName = "grow_off";
				lbName.color = new Color ( 1f, 0.823f, 0f );
				RedrawBtn();
			}
			else
			{
				spIcon.spriteName = "grow_clear";
				spBtnIcon.gameObject.SetActive(false);
				btnPack.normalSprite = "btn_grow_off";
				lbPrice.text = "獲得完了";
				lbPrice.transform.localPosition = Vector2.right * 40;

				// Turning off the collider stops a claimed reward from being clicked and granted a
				// second time.
				collBtn.enabled = false;
				lbName.color = new Color ( 0.188f, 0.596f, 0.105f );
				lbPrice.color = new Color ( 0.235f, 0.152f, 0.129f );
				lbPrice.effectStyle = UILabel.Effect.None;
			}
		}
		else if(_packIdx.Equals(4))
		{
			if(DataMgr.Instance.GetPack4Data(_idx).Equals(0))
			{
				spIcon.spriteName = "grow_off";
				lbName.color = new Color ( 1f, 0.823f, 0f );
				RedrawBtn();
			}
			else
			{
				spIcon.spriteName = "grow_clear";
				spBtnIcon.gameObject.SetActive(false);
				btnPack.normalSprite = "btn_grow_off";
				lbPrice.text = "獲得完了";
				lbPrice.transform.localPosition = Vector2.right * 40;

				collBtn.enabled = false;
				lbName.color = new Color ( 0.188f, 0.596f, 0.105f );
				lbPrice.color = new Color ( 0.235f, 0.152f, 0.129f );
				lbPrice.effectStyle = UILabel.Effect.None;
			}
		}
	}



	/// <summary>
	/// Index 0 is always clickable. In pack 3, index n unlocks once the stage is above n*100, so
	/// index 3 needs stage 301. In pack 4, index n needs a stage above 600 + n*100, so index 1
	/// needs above 700 and index 4 above 1000. An index outside these ranges leaves the button as
	/// it was.
	/// </summary>
	public void RedrawBtn()
	{
		
		if(_packIdx.Equals(3))
		{
			if(_idx.Equals(0))
			{
				BtnActiveOn();	
			}
			
			else if(_idx.Equals(1))
			{
				if(DataMgr.Instance.GetStage() > 100)
				{
					BtnActiveOn();
				}
				else
					BtnActiveOff();
			}
			
			else if(_idx.Equals(2))
			{
				if(DataMgr.Instance.GetStage() > 200)
				{
					BtnActiveOn();
				}
				else
					BtnActiveOff();

			}
			else if(_idx.Equals(3))
			{
				if(DataMgr.Instance.GetStage() > 300)
				{
					BtnActiveOn();
				}
				else
					BtnActiveOff();

			}
			else if(_idx.Equals(4))
			{
				if(DataMgr.Instance.GetStage() > 400)
				{
					BtnActiveOn();
				}
				else
					BtnActiveOff();

			}
			else if(_idx.Equals(5))
			{
				if(DataMgr.Instance.GetStage() > 500)
				{
					BtnActiveOn();
				}
				else
					BtnActiveOff();

			}
			else if(_idx.Equals(6))
			{
				if(DataMgr.Instance.GetStage() > 600)
				{
					BtnActiveOn();
				}
				else
					BtnActiveOff();

			}
		}


		else if(_packIdx.Equals(4))
		{
			if(_idx.Equals(0))
			{
				BtnActiveOn();	
			}
			
			else if(_idx.Equals(1))
			{
				if(DataMgr.Instance.GetStage() > 700)
				{
					BtnActiveOn();
				}
				else
					BtnActiveOff();
			}

			else if(_idx.Equals(2))
			{
				if(DataMgr.Instance.GetStage() > 800)
				{
					BtnActiveOn();
				}
				else
					BtnActiveOff();
				
			}
			else if(_idx.Equals(3))
			{
				if(DataMgr.Instance.GetStage() > 900)
				{
					BtnActiveOn();
				}
				else
					BtnActiveOff();
							
			}
			else if(_idx.Equals(4))
			{
				if(DataMgr.Instance.GetStage() > 1000)
				{
					BtnActiveOn();
				}
				else
					BtnActiveOff();
			}
		}
		
	}
	
	
	
	/// <summary>
	/// The sprite and the collider change together, so the look of the button always matches
	/// whether it can be clicked.
	/// </summary>
	private void BtnActiveOn()
	{
		btnPack.normalSprite = "btn_grow_clear";
		collBtn.enabled = true;
	}
	
	private void BtnActiveOff()
	{
		btnPack.normalSprite = "btn_grow_off";
		collBtn.enabled = false;
	}
	
	
	
	public void OnClick_JewelOk()
	{
		if(_packIdx.Equals(3))
		{
			// Jewel amounts by row: index 2 grants 1000. An _idx above 6 would throw
			// IndexOutOfRangeException, but only after nothing has been stored yet.
			int[] up = {3600, 500, 1000, 1500, 2000, 3000, 4000};
			DataMgr.Instance.SetPack3Data(_idx, 1, true);
			DataMgr.Instance.SetJewel( up[_idx], true);
			PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "お知らせ", "肉 " + FenvotroUtils.ConvertNumberToString(up[_idx]) + "個を獲得しました。", null, null);
		}

		else if(_packIdx.Equals(4))
		{
			// Pack 4 has five entries, so valid indexes are 0 to 4.
			int[] up = {3600, 1800, 2400, 3300, 4500};
			DataMgr.Instance.SetPack4Data(_idx, 1, true);
			DataMgr.Instance.SetJewel( up[_idx], true);
			PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "お知らせ", "肉 " + FenvotroUtils.ConvertNumberToString(up[_idx]) + "個を獲得しました。", null, null);
		}


		SetRedraw();
	}
}
