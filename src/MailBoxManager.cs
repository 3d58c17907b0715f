/*
 * Keeps the mail entries shown to the player in one list owned by a lazily created singleton,
 * where each MailDataInformation pairs a display index with a MailInfo message. The cap of 86 is
 * only reported through nMaxMailBoxCount; nothing here stops the list from growing past it.
 */
using UnityEngine;

using ObteVex;
using System.Collections.Generic;

using blame_messages;

public class MailBoxManager : BaseManager
{
	// Singleton
	private static MailBoxManager	m_Instance;
	public static MailBoxManager instance
	{
		get
		{
			if(m_Instance == null)
			{
				if(MainManager.instance != null)
				{
					m_Instance = CreateManager( typeof(MailBoxManager).Name ).AddComponent<MailBoxManager>();
				}
				else
				{
					m_Instance = new MailBoxManager();
				}
				// Runs only on first access, so the list exists before any caller reads
				// mailDataInformationList.
				m_Instance.Initialize();
				
			}
			
			return m_Instance;
		}
	}

	private List<MailDataInformation> m_MailDataInformationList;
	
	private readonly int m_nMaxMailBoxCount = 86;

	public List<MailDataInformation> mailDataInformationList
	{
		get{return m_MailDataInformationList;}
		// Assigning replaces the shared list reference, and MailBoxInit then clears whichever list
		// was assigned.
		set{m_MailDataInformationList = value;}
	}

	public int nMaxMailBoxCount
	{
		get{return m_nMaxMailBoxCount;}
	}


    public override void Process()
    {
    }

	public override void Initialize()
	{

		m_MailDataInformationList = new List<MailDataInformation>();

	}
	
	public override void Destroy()
	{
	}

	public void MailBoxInit()
	{
		m_MailDataInformationList.Clear();
	}
}

public class MailDataInformation
{
	
	public MailDataInformation()
	{

	}
	
	~MailDataInformation()
	{
	}

	private int m_nIndex;
	public int nIndex
	{
		set{m_nIndex = value;}
		get{return m_nIndex;}
	}

	private blame_messages.MailInfo m_MailInfo;
	public blame_messages.MailInfo mailInfo
	{
		set{m_MailInfo = value;}
		get{return m_MailInfo;}
	}

}
