/*
 * Plays the talk scene tied to a scenario's state and, when the talk ends, asks the server to open
 * or reward that scenario. A scenario that is not yet open runs its start talk and then sends an
 * open request. A cleared scenario runs its end talk and then sends a reward request. Open and
 * rewarded scenarios trigger nothing.
 */
using UnityEngine;

public class UI_QuestContent : MonoBehaviour
{
	public void Init( ScenarioData scenarioData )
	{
		switch ( scenarioData.State ) {
			case ScenarioData.eSCENARIO_STATE.NOT_OPEN:
				StartTalk( scenarioData, ScenarioData.eSCENARIO_STATE.OPEN );
				break;
			case ScenarioData.eSCENARIO_STATE.OPEN:
				break;
			case ScenarioData.eSCENARIO_STATE.CLEARED:
				StartTalk( scenarioData, ScenarioData.eSCENARIO_STATE.CLEARED );
				break;
			case ScenarioData.eSCENARIO_STATE.REWARDED:

				break;
		}
	}

	private void StartTalk( ScenarioData scenarioData, ScenarioData.eSCENARIO_STATE eState )
	{
		// SetUIComponent returns the Talk component as a base type, and the cast lets it be
		// initialized with a talk group and a completion callback.
		UI_Talk talk = ( UI_Talk )SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.Talk );

		switch ( eState ) {
			case ScenarioData.eSCENARIO_STATE.OPEN:
				// Talk groups are looked up by the event index cast to uint; if no group matches,
				// the dictionary indexer throws.
				talk.Init( TalkManager.instance.DicTalkDatasByGroupIndex[ ( uint )scenarioData.StartTalkEvent ], () => { OnOpen( scenarioData ); } );
				break;
			case ScenarioData.eSCENARIO_STATE.CLEARED:
				talk.Init( TalkManager.instance.DicTalkDatasByGroupIndex[ ( uint )scenarioData.EndTalkEvent ], () => { OnClear( scenarioData ); } );
				break;
		}
	}

	private void ClickShowQuestBook( VillageCharacterInfo npc )
	{

	}

	private void OnOpen( ScenarioData scenarioData )
	{
		NetworkManager.instance.networkSender.SendOpenQuestReq( scenarioData.ScenarioIndex );
	}

	private void OnClear( ScenarioData scenarioData )
	{
		NetworkManager.instance.networkSender.SendRewardScenarioReq( scenarioData.ScenarioIndex );
	}
}
