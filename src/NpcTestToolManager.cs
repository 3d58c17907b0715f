/*
 * Lazily created singleton that holds state for the NPC test tool: the map index to use (starting
 * at 33001), the tool's controller and the NPC created for it. It is added to a manager object
 * when MainManager exists and constructed directly otherwise, and Initialize runs once on
 * creation. The values are only stored and read here; nothing in this class acts on them.
 */
using UnityEngine;
using ObteVex;


public class NpcTestToolManager : BaseManager
{
	#region variable.
	private NpcTestToolController	m_NpcTestToolController;
	private int						m_nMapIndex				= 33001;
	private CharacterBase			m_CreateNpc;
	#endregion

	#region singleton
	private static NpcTestToolManager m_Instance;
	public static NpcTestToolManager instance
	{
		get
		{
			if(m_Instance == null)
			{
				if(MainManager.instance != null)
				{
					m_Instance = CreateManager( typeof(NpcTestToolManager).Name ).AddComponent<NpcTestToolManager>();
				}
				else
				{
					m_Instance = new NpcTestToolManager();
				}
				m_Instance.Initialize();
			}
			
			return m_Instance;
		}
	}
	
	public override void Initialize()
	{
	}
	
	public override void Destroy()
	{
		base.Destroy();
	}
	
	public override void Process()
	{
	}
	#endregion

	#region property.
	public int nMapIndex
	{
		set{m_nMapIndex				= value;}
		get{return m_nMapIndex;}
	}
	
	public NpcTestToolController npcTestToolController
	{
		set{m_NpcTestToolController = value;}
		get{return m_NpcTestToolController;}
	}

	public CharacterBase createNpc
	{
		set{m_CreateNpc 			= value;}
		get{return m_CreateNpc;}
	}
	#endregion
}
