/*
 * Shows the app bundle version, prefixed with "ver ", in a child label on wake.
 */
using UnityEngine;
using ObteVex;

public class UI_Version : BaseUIComponent 
{
	UILabel    m_lbVersion;
    
	void Awake()
	{
        m_lbVersion = transform.Find("Label").GetComponent<UILabel>();
        m_lbVersion.text = "ver " + SelreTix.NBGSNativeUtil.Instance.GetBundleVersion();
	}
}
