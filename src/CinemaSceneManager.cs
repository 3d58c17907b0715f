using System.Collections.Generic;
using UnityEngine;
using CinemaDirector;
using ObteVex;

/// <summary>
/// Loads and plays the in-game cutscenes (the boss's entrance, its death and the victory) from
/// Resources/Cinema, and tells whether a boss or skill cutscene is playing. When the boss's
/// entrance or death scene ends, the stage's triggers are told as the scene's own end events
/// would.
/// </summary>
public class CinemaSceneManager : BaseManager
{
	private const string CINEMA_PATH = "Cinema/";

	private static CinemaSceneManager m_Instance = null;

	public static CinemaSceneManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(CinemaSceneManager).Name).AddComponent<CinemaSceneManager>();
				}
				else
				{
					m_Instance = new CinemaSceneManager();
				}
			}
			return m_Instance;
		}
	}

	// The victory scene of each class (the PvP ones are Victory_PVP and Victory_M_PVP).
	private Dictionary<eCharacter, string> m_dicVictoryCutscene = new Dictionary<eCharacter, string>();
	// The trigger the boss's entrance adds to the scene ends when it is over.
	private int m_nBossSceneEndEvent;

	public bool m_bBossCutScenePlaying;
	public bool m_bSkillCutScenePlaying;

	/// <summary>
	/// The speed a cutscene's own event asked for; 1 is normal.
	/// </summary>
	public float m_Cutscene_SpeedTime = 1.0f;

	public void InitCinemaData()
	{
		m_dicVictoryCutscene.Clear();
		m_dicVictoryCutscene.Add(eCharacter.eWarrior, CINEMA_PATH + "Victory");
		m_dicVictoryCutscene.Add(eCharacter.eWizard, CINEMA_PATH + "Victory_M");
		InitCutScene();
	}

	public override void Process()
	{
	}

	public override void Destroy()
	{
		base.Destroy();
	}

	public void InitCutScene()
	{
		m_bBossCutScenePlaying = false;
		m_bSkillCutScenePlaying = false;
		m_Cutscene_SpeedTime = 1.0f;
	}

	/// <summary>
	/// The class's victory scene, not yet shown; null for a class without one.
	/// </summary>
	public Cutscene GetVictoryCutscene(PlayerInfo playerInfo)
	{
		string strName;
		if (playerInfo == null || m_dicVictoryCutscene.TryGetValue(playerInfo.jobType, out strName) == false)
			return null;
		return LoadCutscene(strName);
	}

	/// <summary>
	/// The boss's entrance of a stage: the stage's BOSS scene event names it (ActionValue, else
	/// Boss_ and the stage) and gives the trigger its end adds (ActionTargets[0]).
	/// </summary>
	public Cutscene GetBossCutscene(int nEventTriggerIndex, List<EventTriggerData> datas)
	{
		string strName = CINEMA_PATH + "Boss_" + nEventTriggerIndex;
		m_nBossSceneEndEvent = 0;
		for (int i = 0; datas != null && i < datas.Count; ++i)
		{
			if (datas[i].ActionType == EventTriggerData.eACTION_TYPE.START_SCENE_EVENT &&
				(EventTriggerData.eACTION_TYPE_START_SCENE_EVENT)datas[i].ActionKind == EventTriggerData.eACTION_TYPE_START_SCENE_EVENT.BOSS)
			{
				if (string.IsNullOrEmpty(datas[i].ActionValue) == false && datas[i].ActionValue != "0")
					strName = CINEMA_PATH + datas[i].ActionValue;
				if (datas[i].ActionTargets.Count > 0)
					m_nBossSceneEndEvent = datas[i].ActionTargets[0];
				break;
			}
		}

		Cutscene cutscene = LoadCutscene(strName);
		cutscene.CutsceneFinished += (sender, e) =>
		{
			EventTriggerManager.instance.BossSceneEndEvent(m_nBossSceneEndEvent);
		};
		return cutscene;
	}

	public Cutscene GetBossDieCutscene()
	{
		Cutscene cutscene = LoadCutscene(CINEMA_PATH + "BossDie");
		cutscene.CutsceneFinished += (sender, e) =>
		{
			EventTriggerManager.instance.BossDieSceneStop();
		};
		return cutscene;
	}

	private Cutscene LoadCutscene(string strName)
	{
		GameObject goCutscene = Instantiate(Resources.Load(strName)) as GameObject;
		goCutscene.SetActive(false);
		Cutscene cutscene = goCutscene.GetComponent<Cutscene>();
		if (cutscene == null)
			cutscene = goCutscene.AddComponent<Cutscene>();
		return cutscene;
	}

	/// <summary>
	/// Puts the scene where the target stands, facing its way.
	/// </summary>
	public void SetCutSceneTransform(Cutscene cutscene, Transform target)
	{
		if (cutscene == null || target == null)
			return;
		cutscene.transform.position = target.position;
		cutscene.transform.rotation = target.rotation;
	}

	public void CutScenePlay(Cutscene cutscene)
	{
		if (cutscene == null)
			return;
		cutscene.gameObject.SetActive(true);
		cutscene.Play();
	}

	public void CutSceneStop(Cutscene cutscene)
	{
		if (cutscene == null)
			return;
		cutscene.Stop();
		cutscene.gameObject.SetActive(false);
	}

	/// <summary>
	/// The boss's death plays where the boss fell.
	/// </summary>
	public void BossDieSceneStart(Cutscene cutscene)
	{
		if (cutscene == null)
		{
			m_bBossCutScenePlaying = false;
			return;
		}
		if (NpcManager.instance.NpcBoss != null)
			SetCutSceneTransform(cutscene, NpcManager.instance.NpcBoss.transform);
		CutScenePlay(cutscene);
	}
}
