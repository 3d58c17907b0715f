// Stand-in for UnityEngine.Coroutine: a running coroutine; Runtime steps its stack of enumerators.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Root;
		internal string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal object m_Waiting;    // what the top enumerator yielded last
		internal int m_YieldFrame;     // frame in which it yielded
		internal bool m_YieldedAtEnd;  // yielded during the end-of-frame phase
		internal float m_ResumeAt;     // for WaitForSeconds (scaled time)

		internal Coroutine() { }
	}
}
