// Stand-in for UnityEngine.Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb && (object)m_GameObject != null) Runtime.RefreshBehaviour(mb);
			}
		}

		public bool isActiveAndEnabled => m_Enabled && (object)m_GameObject != null && m_GameObject.m_InScene && m_GameObject.activeInHierarchy;
	}
}
