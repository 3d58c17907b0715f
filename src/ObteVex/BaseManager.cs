/*
 * Base class for managers, with empty Initialize, Process and Destroy hooks; CreateManager makes a
 * named GameObject parented under MainManager's transform.
 */
using UnityEngine;

namespace ObteVex
{
    public class BaseManager : MonoBehaviour
    {
        virtual public void Initialize() { }
        virtual public void Process() { }
        virtual public void Destroy() { }

        static protected GameObject CreateManager(string strName)
        {
            return new GameObject(strName) { transform = { parent = MainManager.instance.transform } };
        }
    }
}
