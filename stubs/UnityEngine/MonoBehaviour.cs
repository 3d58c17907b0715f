// Stand-in for UnityEngine.MonoBehaviour: the base of the scripts. Life-cycle messages (Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable, OnDestroy) are called by the engine stand-in's Runtime; this class
// holds coroutines and the Invoke family.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// life-cycle state kept by Runtime
		internal bool m_Awoken, m_EnableCalled, m_Started, m_StartQueued;

		public bool useGUILayout { get; set; } = true;

		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Runtime.FindMethod(GetType(), methodName, value != null ? 1 : 0);
			if (m == null)
			{
				Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
				return null;
			}
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return Runtime.StartCoroutine(this, routine, methodName);
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);

		public void StopCoroutine(IEnumerator routine) => Runtime.StopCoroutines(this, c => (object)routine != null && c.m_Root == routine);
		public void StopCoroutine(Coroutine routine) => Runtime.StopCoroutines(this, c => (object)routine != null && c == routine);
		public void StopCoroutine(string methodName) => Runtime.StopCoroutines(this, c => c.m_MethodName == methodName);
		public void StopAllCoroutines() => Runtime.StopCoroutines(this, c => true);

		public void Invoke(string methodName, float time) => Runtime.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Runtime.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Runtime.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => Runtime.CancelInvoke(this, methodName);
		public bool IsInvoking() => Runtime.IsInvoking(this, null);
		public bool IsInvoking(string methodName) => Runtime.IsInvoking(this, methodName);
	}
}
