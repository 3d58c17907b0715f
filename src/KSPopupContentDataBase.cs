/*
 * Holds one popup entry's label, whether it shows an arrow, and two callbacks. Its order flag
 * starts at UP, the enum's zero value, and ChangeOrder flips it between UP and DOWN.
 */
using UnityEngine;

public class KSPopupContentDataBase
{
    private KSPopupList.eVECTOR m_eOrder;
    private string m_strValue = string.Empty;
    private bool m_bUseVectorImage;
    private EventDelegate.Callback m_callback_Up;
    private EventDelegate.Callback m_callback_Down;

    public KSPopupContentDataBase(string strText, bool bUseVectorImage, EventDelegate.Callback callback_UpState, EventDelegate.Callback callback_DownState)
    {
        m_strValue = strText;
        m_bUseVectorImage = bUseVectorImage;
        m_callback_Down = callback_DownState;
        m_callback_Up = callback_UpState;
    }

    public string Value { get { return m_strValue; } }
    public KSPopupList.eVECTOR Order { get { return m_eOrder; } }
    public bool UseImage { get { return m_bUseVectorImage; } }

    public void ChangeOrder()
    {
        if (m_eOrder == KSPopupList.eVECTOR.UP)
        {
            m_eOrder = KSPopupList.eVECTOR.DOWN;
        }
        else if (m_eOrder == KSPopupList.eVECTOR.DOWN)
        {
            m_eOrder = KSPopupList.eVECTOR.UP;
        }
    }

    /// <summary>
    /// UP runs the up callback and any other order runs the down one; a null callback is skipped.
    /// </summary>
    public void RunCurrentStateCallBack()
    {
        if (m_eOrder == KSPopupList.eVECTOR.UP)
        {
            if (m_callback_Up != null)
            {
                m_callback_Up();
            }
        }
        else
        {
            if (m_callback_Down != null)
            {
                m_callback_Down();
            }
        }
    }

    /// <summary>
    /// A shallow copy: it keeps the order as it was when copied and shares the same callbacks.
    /// </summary>
    public KSPopupContentDataBase Clone() { return (KSPopupContentDataBase)MemberwiseClone(); }
}
