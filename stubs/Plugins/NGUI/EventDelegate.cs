// Stand-in for NGUI's EventDelegate: a callback kept in a list (a button's onClick, a toggle's onChange,
// a tween's onFinished), either a plain delegate or a method named on a target, with its parameters.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	// One argument of a method named by target and name; its value is passed when the delegate runs.
	public class Parameter
	{
		public object value;
	}

	public bool oneShot;

	Callback m_callback;
	MonoBehaviour m_target;
	MethodInfo m_method;
	Parameter[] m_parameters;

	public EventDelegate() { }

	public EventDelegate(Callback call) { m_callback = call; }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		m_target = target;
		if (target != null && !string.IsNullOrEmpty(methodName))
			m_method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		ParameterInfo[] infos = m_method != null ? m_method.GetParameters() : new ParameterInfo[0];
		m_parameters = new Parameter[infos.Length];
		for (int i = 0; i < infos.Length; i++)
			m_parameters[i] = new Parameter();
	}

	public Parameter[] parameters { get { return m_parameters ?? (m_parameters = new Parameter[0]); } }

	public bool Execute()
	{
		if (m_callback != null)
		{
			m_callback();
			return true;
		}
		if (m_method == null || (object)m_target == null || m_target == null) return false;
		object[] args = new object[parameters.Length];
		for (int i = 0; i < args.Length; i++)
			args[i] = m_parameters[i].value;
		m_method.Invoke(m_method.IsStatic ? null : m_target, args);
		return true;
	}

	// Runs every delegate of the list in order; one-shot delegates leave the list after running.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del == null) continue;
			if (del.oneShot) list.Remove(del);
			del.Execute();
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		list.Clear();
		if (callback == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		if (del != null) list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null || callback == null) return null;
		EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate del)
	{
		if (list != null && del != null) list.Add(del);
	}
}
