using UnityEngine;
using SOLVITIX;

/// <summary>
/// The Google Play buttons of the battle HUD: achievements and leaderboard. Without a signed-in
/// player a tap signs in first and opens the page once signed in.
/// </summary>
public class UI_GPGSButton : BaseUIComponent
{
	void Awake()
	{
		UIButton btAchievement = transform.FindChild("Bt_Achievement").GetComponent<UIButton>();
		EventDelegate.Set(btAchievement.onClick, delegate() { Open(CGPGS.ShowAchievementsUI); });

		UIButton btLeaderboard = transform.FindChild("Bt_Leaderboard").GetComponent<UIButton>();
		EventDelegate.Set(btLeaderboard.onClick, delegate() { Open(CGPGS.ShowLeaderboardUI); });
	}

	void Open(System.Action p_ShowUI)
	{
		if (CGPGS.Authenticated)
		{
			p_ShowUI();
			return;
		}

		CGPGS.Login(delegate(bool p_bSuccess)
		{
			if (p_bSuccess)
			{
				p_ShowUI();
			}
		});
	}
}
