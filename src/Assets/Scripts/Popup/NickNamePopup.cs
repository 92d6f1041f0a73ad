/*
 * Collects a nickname. ShowNickNamePopup clears the input, resets the prompt labels and shows the
 * popup. OnClick_OK validates the input and hands it to MainUI. SetNickNameOverlab clears the
 * input and shows an already-in-use message.
 */
using UnityEngine;

public class NickNamePopup : MonoBehaviour 
{
	public UILabel	lbNick;
	public UILabel	lbCommend;
	public UIInput	uiInput;
	
	public void ShowNickNamePopup ()
	{
		lbCommend.text = "ご使用になるニックネームを入力してください。";
		lbNick.text = "ニックネームを入力してください。";
		uiInput.value = string.Empty;
		
		gameObject.SetActive ( true );
	}
	
	public void OnClick_OK ()
	{
		bool nickCheck = NickCheck ( uiInput.value );
		
		if ( !nickCheck )
		{
			lbCommend.text = "使用できないニックネームです。";
			return;
		}
		
		MainUI.Instance.SetCreateNickName ( uiInput.value );
	}
	
	public string GetSampleNick ()
	{
		return uiInput.value;
	}
	
	public void SetNickNameOverlab ()
	{
		lbCommend.text = "既にご使用中のニックネームです。";
		lbNick.text = string.Empty;
		uiInput.value = string.Empty;
	}
	
	/// <summary>
	/// Rejects an empty name and any name containing an ASCII space, a tilde or a full-width space.
	/// Every other character passes, so "abc" is accepted and "a b" is rejected.
	/// </summary>
	bool NickCheck ( string name )
	{
		if ( name == string.Empty )
		{
			return false;
		}
		
		foreach ( char c in name )
		{
			if ( c == ' '  || c == '~' || c == '　' )
			{
				return false;
			}
		}
		
		return true;
	}
}
