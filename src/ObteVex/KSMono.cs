using System.Collections.Generic;
using UnityEngine;

namespace ObteVex
{
	/// <summary>
	/// Base of the project's MonoBehaviours. When the object is destroyed, Destroy() runs, so a
	/// subclass lets go of what it holds there with SafeRelease and SafeClear.
	/// </summary>
	public class KSMono : MonoBehaviour
	{
		protected void OnDestroy()
		{
			Destroy();
		}

		/// <summary>
		/// Called once when the object is destroyed; subclasses release their references here.
		/// </summary>
		protected virtual void Destroy()
		{
		}

		/// <summary>
		/// Empties a list so the objects it held are no longer reachable through it.
		/// </summary>
		protected void SafeClear<T>(List<T> list)
		{
			if (list != null)
			{
				list.Clear();
			}
		}

		protected void SafeClear<T>(Queue<T> queue)
		{
			if (queue != null)
			{
				queue.Clear();
			}
		}

		/// <summary>
		/// Releases a held reference. A collection or array is emptied, so what it held can be
		/// collected; a disposable object is disposed. Engine objects are left alone: the holder
		/// does not own them.
		/// </summary>
		protected void SafeRelease<T>(List<T> list)
		{
			SafeClear(list);
		}

		protected void SafeRelease<T>(Queue<T> queue)
		{
			SafeClear(queue);
		}

		protected void SafeRelease(System.Array array)
		{
			if (array != null)
			{
				System.Array.Clear(array, 0, array.Length);
			}
		}

		protected void SafeRelease(object obj)
		{
			System.IDisposable disposable = obj as System.IDisposable;
			if (disposable != null && !(obj is Object))
			{
				disposable.Dispose();
			}
		}
	}
}
