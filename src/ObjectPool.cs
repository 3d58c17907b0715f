using System;
using System.Collections.Generic;

/// <summary>
/// Reuses objects of one kind: ObjectNew hands out a free one (made by the factory when none is
/// free) and ObjectDelete gives it back for the next ObjectNew.
/// </summary>
public class ObjectPool<T> where T : class
{
	private Func<T> m_fnCreate;
	private Stack<T> m_stFree;

	/// <summary>
	/// nCount objects are made at once, ready for the first requests.
	/// </summary>
	public ObjectPool(Func<T> fnCreate, int nCount)
	{
		m_fnCreate = fnCreate;
		m_stFree = new Stack<T>(nCount);
		for (int i = 0; i < nCount; i++)
		{
			m_stFree.Push(m_fnCreate());
		}
	}

	public T ObjectNew()
	{
		if (m_stFree.Count > 0)
		{
			return m_stFree.Pop();
		}

		return m_fnCreate();
	}

	/// <summary>
	/// Takes the object back; an object already given back is not kept twice.
	/// </summary>
	public void ObjectDelete(T obj)
	{
		if (obj != null && !m_stFree.Contains(obj))
		{
			m_stFree.Push(obj);
		}
	}

	/// <summary>
	/// Lets go of every free object.
	/// </summary>
	public void Clear()
	{
		m_stFree.Clear();
	}
}
