using ObteVex;

/// <summary>
/// System manager of the version check. The check itself is the server check of LogoManager
/// (the client version goes with it); this manager only takes its place in MainManager's order.
/// </summary>
public sealed class VersionManager : BaseManager
{
	private static VersionManager m_Instance;

	public static VersionManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(VersionManager).Name).AddComponent<VersionManager>();
				}
				else
				{
					m_Instance = new VersionManager();
				}
			}

			return m_Instance;
		}
	}
}
