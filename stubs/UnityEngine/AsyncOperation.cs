// Stand-in for UnityEngine.AsyncOperation: an operation (scene load, web request, ...) that a
// coroutine can yield on until it is done.
using System;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		bool m_Done;
		Action<AsyncOperation> m_Completed;

		public bool isDone => m_Done;
		public float progress { get; internal set; }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;

		public event Action<AsyncOperation> completed
		{
			add { if (m_Done) value(this); else m_Completed += value; }
			remove { m_Completed -= value; }
		}

		internal void Complete()
		{
			if (m_Done) return;
			m_Done = true;
			progress = 1f;
			var c = m_Completed;
			m_Completed = null;
			c?.Invoke(this);
		}
	}
}
