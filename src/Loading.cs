/*
 * Lazily finds or creates a single Loading object. While LoadingManager reports eSHOW, OnGUI calls
 * PrepareNext, and Unity can run OnGUI several times per frame.
 */
using UnityEngine;

public class Loading : ObteVex.KSMono
{
    static Loading m_Instance;
    public static Loading instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(Loading)) as Loading;
            }

            if (m_Instance == null)
            {

                GameObject go = new GameObject("Loading");
                m_Instance = go.AddComponent<Loading>();
            }

            return m_Instance;
        }
    }

    void Awake()
    {
    }

    void OnGUI()
    {
        if (LoadingManager.instance.status != LoadingManager.eSTATUS.eSHOW)
            return;

        LoadingManager.instance.PrepareNext();

    }

    public void PrepareNext()
    {
        LoadingManager.instance.PrepareNext();
    }

    /// <summary>
    /// Clearing the static lets the next access find or create a fresh instance.
    /// </summary>
    override protected void Destroy()
    {
        m_Instance = null;
    }
}
