using UnityEngine;

/// <summary>
/// The achievements window of the menu: the missions window with one list, the achievements.
/// </summary>
public class UI_Achievement : UI_Mission
{
	protected override eMISSION_TYPE[] MissionTypes
	{
		get { return new eMISSION_TYPE[] { eMISSION_TYPE.eACHIEVEMENT }; }
	}

	protected override void SetTitle(UI_MenuTitle p_Title)
	{
		p_Title.Set(CDataManager.m_LocalText["achivements_en"], CDataManager.m_LocalText["achivements"], true, true);
	}

	/// <summary>
	/// Achievements have no scene of their own.
	/// </summary>
	protected override bool IsLoadedAsScene()
	{
		return false;
	}
}
