/*
 * Shows a debug overlay with the server IP, a fixed local-data note and the version saved in
 * PlayerPrefs, on a label created from the UI_TestInfo prefab.
 */
using UnityEngine;

public class UI_TestInfo : MonoBehaviour
{
    private UILabel m_lbText;
    private string m_strVersion = string.Empty;
    private string m_strLocal = string.Empty;

    void Awake()
    {
        m_strLocal = "CDN데이터사용";

        if(m_lbText == null)
        {
            m_lbText = ObteVex.KSUIManager.CreateUI("UI/Prefabs/UI_TestInfo").transform.FindChild("Label").GetComponent<UILabel>();
        }
    }

    void Start()
    {
        m_strVersion = PlayerPrefs.GetString("Version");
        SetText(NetworkManager.instance.ServerIp, m_strLocal, m_strVersion);
    }

    /// <summary>
    /// If the label is destroyed, it is recreated from the prefab and refilled on the next frame.
    /// </summary>
    void Update()
    {
        if(m_lbText == null)
        {
            m_lbText = ObteVex.KSUIManager.CreateUI("UI/Prefabs/UI_TestInfo").transform.FindChild("Label").GetComponent<UILabel>();
            m_strVersion = PlayerPrefs.GetString("Version");
            SetText(NetworkManager.instance.ServerIp, m_strLocal, m_strVersion);
        }
    }

    private void SetText(string strServer, string strLocal, string strVersion)
    {
        if(m_lbText == null)
        {
            m_lbText = ObteVex.KSUIManager.CreateUI("UI/Prefabs/UI_TestInfo").transform.FindChild("Label").GetComponent<UILabel>();
        }
        // The fields are joined with single spaces in the order server, note, version.
        m_lbText.text = string.Format("{0} {1} {2}", strServer, strLocal, strVersion);
    }

}
