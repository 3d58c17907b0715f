/*
 * Drives one row of the stat table. Awake caches a background bar and three labels by child name,
 * and Set toggles the bar and writes the same color to all three labels.
 */
using UnityEngine;
using UnityEngine.Advertisements;

using Server;
using Common.Util;
using LitJson;

public class UI_MyCharacterInfo_Contents : MonoBehaviour {

    GameObject m_goBackground;
    UILabel m_lbLeft;
    UILabel m_lbCenter;
    UILabel m_lbRight;


    void Awake()
    {
        Transform t = transform;

        m_goBackground = t.FindChild("Sp_bg_bar").gameObject;
        m_lbLeft = t.FindChild("Lb_Left").GetComponent<UILabel>();
        m_lbCenter = t.FindChild("Lb_Center").GetComponent<UILabel>();
        m_lbRight = t.FindChild("Lb_Right").GetComponent<UILabel>();
    }

    /// <summary>
    /// _left, _center and _right get the name, current and total text; callers pass a Color32,
    /// which Unity converts implicitly to Color.
    /// </summary>
    public void Set(bool _back, string _left, string _center, string _right, Color _color)
    {
        m_goBackground.SetActive(_back);

        m_lbLeft.text = _left;
        m_lbCenter.text = _center;
        m_lbRight.text = _right;

        m_lbLeft.color = _color;
        m_lbCenter.color = _color;
        m_lbRight.color = _color;
    }

}
