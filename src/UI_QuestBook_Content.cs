/*
 * Represents one entry in the quest book list. Init stores the entry's scenario, routes its
 * background click to the owner's callback, hides the check mark, and writes the title and
 * condition text. SetSelected toggles the check mark and records the entry's index.
 */
using UnityEngine;

public class UI_QuestBook_Content : MonoBehaviour
{
	private ScenarioData	m_scenarioData;
    private UISprite        m_spCheck;

	public ScenarioData ScenarioData {
		get { return m_scenarioData; }
	}

	public void Init( ScenarioData scenarioData, EventDelegate.Callback callBack )
	{
		m_scenarioData = scenarioData;

		UIButton btBackground = transform.Find( "Bt_Background" ).GetComponent<UIButton>();
		EventDelegate.Set( btBackground.onClick, callBack );

        m_spCheck = transform.Find("Sp_Select").GetComponent<UISprite>();
        m_spCheck.gameObject.SetActive(false);

		UILabel lbTitle = transform.Find( "Sp_Title/Label" ).GetComponent<UILabel>();
		lbTitle.text = scenarioData.ScenarioName;

		UILabel lbInfo = transform.Find( "Lb_Info0" ).GetComponent<UILabel>();
		lbInfo.text = GetQuestInfo0( scenarioData );

		UILabel lbInfo1 = transform.Find( "Lb_Info1" ).GetComponent<UILabel>();
		lbInfo1.text = GetQuestInfo1( scenarioData );

		UILabel lbState = transform.Find( "Lb_Info0/Lb_Ing" ).GetComponent<UILabel>();
		UILabel lbCompleteClear = transform.Find( "Lb_Info0/Lb_Complete" ).GetComponent<UILabel>();		
		SetState( scenarioData, lbState, lbCompleteClear );
	}

    public void SetSelected(bool bCheck)
    {
        // LastQuestIndex is written on deselect as well as select; because the list deselects the
        // others first, the last write is always the clicked entry.
        PlayerPrefs.SetInt("LastQuestIndex", m_scenarioData.ScenarioIndex);
        m_spCheck.gameObject.SetActive(bCheck);
    }

	private void SetState( ScenarioData scenarioData, UILabel lbIng, UILabel lbComplete )
	{
	}

	private string GetQuestInfo0( ScenarioData scenarioData )
	{
		// Every condition type other than STAGE_CLEAR falls through to the second fixed label.
		if ( scenarioData.ConditionType == ScenarioData.eCONDITION_TYPE.STAGE_CLEAR ) {
			return "스테이지 클리어";
		}else{
			return "몬스터 처치";
		}
	}

	private string GetQuestInfo1( ScenarioData scenarioData )
	{
		// The second info line is always returned empty here.
		string strResult = string.Empty;

		return strResult;
	}
}
