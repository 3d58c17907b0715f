/*
 * Shared helpers for friend rows: a class icon sprite name and a short elapsed-time text.
 */
using UnityEngine;
using blame_messages;

public class UI_FriendContentBase : MonoBehaviour
{
	protected string GetIconName(CharacterClass eClass)
	{
		if (eClass == CharacterClass.CLASS_1)
			return "ico_worrior_L";
		else if (eClass == CharacterClass.CLASS_2)
			return "ico_magician_L";

		return string.Empty;
	}	

	/// <summary>
	/// Subtracts one minute, then shows only the largest nonzero unit: 3 h 20 m ago becomes 3 h 21
	/// m and shows 3 hours; 30 seconds ago shows 1 minute.
	/// </summary>
	protected string GetDateFromNow(long lTime)
	{
		System.DateTime dt = UtilManager.instance.GetDateTime(lTime);
		dt = dt.AddMinutes(-1);
		System.TimeSpan span = System.DateTime.Now - dt;

		if (span.Days != 0)
		{
			return string.Format("{0} 일", span.Days);
		}
		else
		{
			if (span.Hours != 0)
			{
				return string.Format("{0} 시간", span.Hours);
			}
			else
			{
				return string.Format("{0} 분", span.Minutes);
			}
		}
	}
}
