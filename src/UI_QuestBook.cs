/*
 * Runs the quest book screen. Clicking a content entry marks it, shows its title and story, and
 * stores it as the scenario the OK button will start. OK sets the last played map to that
 * scenario's stage and switches to the stage lobby with a scene stack that leads back through
 * stage select to the lobby. Cancel jumps to the lobby and then steps to the previous scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_QuestBook : BaseScene
{
    private UILabel		m_lbTitle;
    private UILabel		m_lbStory;
    private UIButton	m_btCancel;
    private UIButton	m_btOK;
    private UIButton	m_btGetReward;

	private List<UI_QuestBook_Content> m_contents = new List<UI_QuestBook_Content>();
	/// <summary>
	/// SetQuestInfo sets this, and ClickDoQuest reads its ScenarioStage, so an entry must be
	/// selected before OK is pressed.
	/// </summary>
	private ScenarioData			m_selectedScenarioData;

	void Awake()
	{
		SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.TopInfo );
		SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.BackButton );

		UtilManager.instance.SetTicketPointUI( eTICKETPOINT_STATE.eVIEW_AP );

        m_btCancel = transform.Find( "Sp_Right/Bt_Cancel" ).GetComponent<UIButton>();
        EventDelegate.Set( m_btCancel.onClick, () => { ClickCancel(); } );

        m_btOK = transform.Find( "Sp_Right/Bt_Ok" ).GetComponent<UIButton>();
        EventDelegate.Set( m_btOK.onClick, () => { ClickDoQuest(); } );

        m_btGetReward = transform.Find( "Sp_Right/Bt_GetReward" ).GetComponent<UIButton>();

        m_lbTitle = transform.Find( "Sp_Right/UI_MissionInfo/Lb_Title" ).GetComponent<UILabel>();
        m_lbStory = transform.Find( "Sp_Right/UI_MissionInfo/Lb_Story" ).GetComponent<UILabel>();
	}

	private void ClickDoQuest()
	{
		Stack<SceneManager.eSCENE_STATE>	nextScenes = new Stack<SceneManager.eSCENE_STATE>();

		MapData landData = MapManager.instance.DicMapDatasByStageIndex[ m_selectedScenarioData.ScenarioStage ];
		MapManager.instance.LastPlayMapData = landData;

		// A Stack is last-in first-out, so StageSelect sits on top of MyLobby in the reset scene
		// stack.
		SceneManager.instance.SetSceneState( SceneManager.eSCENE_STATE.StageNewLobby );
		nextScenes.Push( SceneManager.eSCENE_STATE.MyLobby );
		nextScenes.Push( SceneManager.eSCENE_STATE.StageSelect );
		SceneManager.instance.ResetSceneStack( nextScenes );
	}

	private void ClickCancel()
	{
		SceneManager.instance.GoDirectToMyLobby();
		SceneManager.instance.GoPrevScene();
	}

	private void ClickContent( UI_QuestBook_Content clickedContent )
	{
        // Every active entry is deselected before the clicked one is selected, so only one check
        // mark is shown.
        for (int i = 0; i < m_contents.Count; i++) {
            if (m_contents[i].gameObject.activeSelf) {
                m_contents[i].SetSelected(false);
            }
        }

        clickedContent.SetSelected(true);

		SetQuestInfo( clickedContent.ScenarioData, m_lbTitle, m_lbStory );
	}

	private void SetQuestInfo( ScenarioData scenarioData, UILabel lbTitle, UILabel lbStory )
	{
		m_selectedScenarioData = scenarioData;

		// With no scenario selected, both labels are cleared, the reward button is hidden, and OK
		// is grayed out with its collider turned off so it cannot be clicked.
		if ( scenarioData == null ) {
			lbTitle.text = string.Empty;
			lbStory.text = string.Empty;

			m_btGetReward.gameObject.SetActive( false );
			m_btCancel.gameObject.SetActive( true );
			m_btOK.gameObject.SetActive( true );

			m_btOK.GetComponent<Collider>().enabled = false;
			UtilManager.instance.ButtonImageAllColorChange( m_btOK, Color.gray );
		} else {
			lbTitle.text = scenarioData.ScenarioName;
			lbStory.text = scenarioData.ScenarioInfo;
		}
	}
}
