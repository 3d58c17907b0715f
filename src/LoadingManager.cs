using UnityEngine;
using ObteVex;

/// <summary>
/// Changes the main flow (logo, title, contents, in game). ChanageMainFlow asks for the change;
/// it is made on the next PrepareNext, from this manager's Process or the Loading object.
/// </summary>
public sealed class LoadingManager : BaseManager
{
	public enum eSTATUS
	{
		eNONE,
		eSHOW,		// a flow change is waiting for PrepareNext
	}

	private static LoadingManager m_Instance;

	private eSTATUS m_eStatus = eSTATUS.eNONE;
	private eMAIN_FLOW m_eFlow;

	public static LoadingManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(LoadingManager).Name).AddComponent<LoadingManager>();
				}
				else
				{
					m_Instance = new LoadingManager();
				}
			}

			return m_Instance;
		}
	}

	public eSTATUS status
	{
		get { return m_eStatus; }
	}

	// The flow being changed to, or the current one once the change is made.
	public eMAIN_FLOW flow
	{
		get { return m_eFlow; }
	}

	public override void Process()
	{
		if (m_eStatus == eSTATUS.eSHOW)
		{
			PrepareNext();
		}
	}

	public void ChanageMainFlow(eMAIN_FLOW eFlow)
	{
		m_eFlow = eFlow;
		m_eStatus = eSTATUS.eSHOW;

		// The loading object calls PrepareNext as well while the change waits.
		Loading loading = Loading.instance;
	}

	/// <summary>
	/// Makes the waiting flow change: the old flow manager is destroyed, the new one initialized.
	/// Entering the contents flow opens the scene on top of SceneManager's back stack, which the
	/// caller set up (MyLobby, or the screen to come back to).
	/// </summary>
	public void PrepareNext()
	{
		if (m_eStatus != eSTATUS.eSHOW)
		{
			return;
		}
		m_eStatus = eSTATUS.eNONE;

		MainManager mainManager = MainManager.instance;
		if (mainManager.flowManager != null)
		{
			mainManager.flowManager.Destroy();
		}

		mainManager.prevFlow = mainManager.currentFlow;
		mainManager.currentFlow = m_eFlow;
		mainManager.flowManager = GetFlowManager(m_eFlow);

		if (mainManager.flowManager != null)
		{
			mainManager.flowManager.Initialize();
		}

		if (m_eFlow == eMAIN_FLOW.eCONTENTS)
		{
			SceneManager.instance.GoPrevScene();
		}
	}

	private BaseManager GetFlowManager(eMAIN_FLOW eFlow)
	{
		switch (eFlow)
		{
		case eMAIN_FLOW.eLOGO:		return LogoManager.instance;
		case eMAIN_FLOW.eTITLE:		return TitleManager.instance;
		case eMAIN_FLOW.eCONTENTS:	return MyLobbyManager.instance;
		case eMAIN_FLOW.eINGAME:	return InGameManager.instance;
		}

		return null;
	}
}
