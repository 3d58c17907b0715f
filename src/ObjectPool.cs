using System;
using System.Collections.Generic;

/// <summary>
/// Keeps objects that were handed back so they can be handed out again instead of being created
/// anew. The pool starts with p_iCapacity objects made by the factory.
/// </summary>
public class ObjectPool<T> where T : class
{
	Func<T> m_Factory;
	Stack<T> m_FreeObjects;

	public ObjectPool(Func<T> p_Factory, int p_iCapacity)
	{
		m_Factory = p_Factory;
		m_FreeObjects = new Stack<T>(p_iCapacity);
		for (int i = 0; i < p_iCapacity; ++i)
		{
			m_FreeObjects.Push(m_Factory());
		}
	}

	/// <summary>
	/// A kept object when there is one, else a new one.
	/// </summary>
	public T ObjectNew()
	{
		if (m_FreeObjects.Count > 0)
		{
			return m_FreeObjects.Pop();
		}
		return m_Factory();
	}

	/// <summary>
	/// Takes the object back for a later ObjectNew. An object already in the pool is not added twice.
	/// </summary>
	public void ObjectDelete(T p_Object)
	{
		if (p_Object == null || m_FreeObjects.Contains(p_Object))
		{
			return;
		}
		m_FreeObjects.Push(p_Object);
	}

	public void Clear()
	{
		m_FreeObjects.Clear();
	}
}
