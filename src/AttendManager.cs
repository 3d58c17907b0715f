/*
 * Lazily created singleton manager with empty Initialize and Process hooks. While the application
 * is playing it is added as a component to a created manager object; otherwise it is a plain
 * instance.
 */
using UnityEngine;

public class AttendManager : ObteVex.BaseManager
{
	private static AttendManager m_Instance = null;
	public static AttendManager instance
	{
		get
		{
			if( m_Instance == null )
			{
				if( Application.isPlaying )
				{
                    m_Instance = CreateManager(typeof(AttendManager).Name).AddComponent<AttendManager>();
				}
				else
				{
					m_Instance = new AttendManager();
				}
			}
			
			return m_Instance;
		}
	}
	
	
	public override void Initialize()
	{
	}
	
	public override void Process()
	{
		
	}
	
	public override void Destroy()
	{
		base.Destroy();
	}
}
