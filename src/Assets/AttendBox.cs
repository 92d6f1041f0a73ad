using UnityEngine;

/// <summary>
/// One day cell of the attendance grid. It shows the reward icon, the day number, the reward amount
/// and a received mark.
/// </summary>
public class AttendBox : MonoBehaviour
{
	public UISprite spIcon; // speeddouble, atkdouble, reborn, gem, meet
	public UILabel lbCount;  // day
	public UILabel lbValue; // value
	public UISprite spComplete;

	public DailyInfo _info;

	/// <summary>
	/// Also keeps info in _info so that RedrawInfo can refresh later without it.
	/// </summary>
	public void SetDailyInfo(DailyInfo info, int dailyCount)
	{
		_info = info;
		//type별 아이콘
		spIcon.spriteName = GetDailyIconPath(info.GetValueType());
		//몇 일째 출석인지
		lbCount.text = info.GetIdx().ToString();
		//보상 수치 + 타입
		lbValue.text = info.GetValue().ToString() + " 個";
		// Types 0 and 1 are timed buffs, so the amount is in minutes (分) and not a count (個).
		if (info.GetValueType().Equals(0) || info.GetValueType().Equals(1))
		{
			lbValue.text = info.GetValue().ToString() + " 分";
		}

		//받은 일수 체크
		if (info.GetIdx() <= dailyCount)
		{
			spComplete.gameObject.SetActive(true);
		}
		else
		{
			spComplete.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Needs SetDailyInfo to have run first, because it reads _info.
	/// </summary>
	public void RedrawInfo(int dailyCount)
	{
		//type별 아이콘
		spIcon.spriteName = GetDailyIconPath(_info.GetValueType());
		//몇 일째 출석인지
		lbCount.text = _info.GetIdx().ToString();
		//보상 수치 + 타입
		lbValue.text = _info.GetValue().ToString() + " 個";
		if (_info.GetValueType().Equals(0) || _info.GetValueType().Equals(1))
		{
			lbValue.text = _info.GetValue().ToString() + " 分";
		}

		//받은 일수 체크
		if (_info.GetIdx() <= dailyCount)
		{
			spComplete.gameObject.SetActive(true);
		}
		else
		{
			spComplete.gameObject.SetActive(false);
		}
	}

	private string GetDailyIconPath(int valueType)
	{
		if (valueType.Equals(0)) // speed
		{
			return "attend_speed_double";
		}
		else if (valueType.Equals(1)) // atk
		{
			return "attend_attack_double";
		}
		else if (valueType.Equals(2)) // reborn
		{
			return "attend_reborn";
		}
		else if (valueType.Equals(3)) // gem
		{
			return "attend_gem";
		}
		else if (valueType.Equals(4)) // meet
		{
			return "attend_jewel";
		}
		// A type outside 0 to 4 gives an empty sprite name, so no icon is shown.
		return string.Empty;
	}
}
