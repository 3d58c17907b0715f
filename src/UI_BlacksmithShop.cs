/*
 * Hosts the blacksmith screen, where four tab toggles switch among the production, toughen,
 * decomposition and composition panels. SetStartData is called before the scene's Awake; it
 * chooses which tab starts active and an item to pass to the panel that opens. Awake marks that
 * toggle as starting active and hooks each toggle's change event to SetState. It then resets the
 * start tab to production, so later openings default there unless SetStartData runs again.
 * SetState swaps panels through SceneManager components.
 */
using UnityEngine;


public class UI_BlacksmithShop : BaseScene
{
    public enum eSTATE
    {
        PRODUCTION = 0, TOUGHEN, DECOMPOSITION, COMPOSITION
    }


    UIToggle    m_tgProduction      = null;
    UIToggle    m_tgToughen         = null;
    UIToggle    m_tgDecomposition   = null;
    UIToggle    m_tgComposition     = null;

    /// <summary>
    /// Static, so it survives until the next blacksmith scene; it is handed to the first toughen,
    /// decomposition or composition panel opened and then cleared.
    /// </summary>
    static ItemData m_initData = null;
    /// <summary>
    /// Read once in Awake and reset there to PRODUCTION.
    /// </summary>
    static eSTATE m_eStartState = eSTATE.PRODUCTION;


    // Use this for initialization
	void Awake()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        var topButton = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton) as UI_BackButton;
        // The back button's callback routes to ClickClose.
        topButton.AddCallback(delegate
        {
            ClickClose();    
        });

        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

        m_tgProduction = transform.Find("UI_Tab/UI_Production").GetComponent<UIToggle>();
        m_tgToughen = transform.Find("UI_Tab/UI_Toughen").GetComponent<UIToggle>();
        m_tgDecomposition = transform.Find("UI_Tab/UI_Decomposition").GetComponent<UIToggle>();
        m_tgComposition = transform.Find("UI_Tab/UI_Composition").GetComponent<UIToggle>();

        // 초기화면
        if (m_eStartState == eSTATE.PRODUCTION)
            m_tgProduction.startsActive = true;
        else if (m_eStartState == eSTATE.TOUGHEN) 
            m_tgToughen.startsActive = true; 
        else if (m_eStartState == eSTATE.DECOMPOSITION)
            m_tgDecomposition.startsActive = true;
        else if (m_eStartState == eSTATE.COMPOSITION)
            m_tgComposition.startsActive = true;

        EventDelegate.Add(m_tgProduction.onChange, delegate
        {
            SetState(eSTATE.PRODUCTION, m_tgProduction.value);
        });
        EventDelegate.Add(m_tgToughen.onChange, delegate
        {
            SetState(eSTATE.TOUGHEN, m_tgToughen.value);
        });
        EventDelegate.Add(m_tgDecomposition.onChange, delegate
        {
            SetState(eSTATE.DECOMPOSITION, m_tgDecomposition.value);
        });
        EventDelegate.Add(m_tgComposition.onChange, delegate
        {
            SetState(eSTATE.COMPOSITION, m_tgComposition.value);
        });

        // Reset after the toggles are set up, so a one-time start tab does not carry into the next
        // visit.
        m_eStartState = eSTATE.PRODUCTION;
	}

    public static void SetStartData(eSTATE eState, ItemData initData)
    {
        m_eStartState   = eState;
        m_initData      = initData;
    }

    /// <summary>
    /// Toggle change events fire both when a toggle gains and when it loses the active state. Only
    /// activation does work, so switching from one tab to another builds the new panel once.
    /// </summary>
    private void SetState(eSTATE eState, bool bActive)
    {
        if (bActive)
        {
            // Every panel any tab can create, plus the two right-side popups, is removed first, so
            // only the chosen tab's panel remains.
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ItemProduction);
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Toughen);
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Decomposition);
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ToughenJewel);
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Composition);
			SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Toughen_RightPopup);
			SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Decomposition_RightPopup);

            switch (eState)
            { 
                case eSTATE.PRODUCTION:
                    SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ItemProduction);
                    break;
                case eSTATE.TOUGHEN:
                    var toughen = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Toughen) as UI_Toughen;
                    // Example: SetStartData(TOUGHEN, item) makes the toughen tab start active, its
                    // panel gets Init(item), and m_initData becomes null, so a later switch to
                    // decomposition opens empty. Production never consumes the item.
                    if (m_initData != null)
                    {
                        toughen.Init(m_initData);
                        m_initData = null;
                    }
                    break;
                case eSTATE.DECOMPOSITION:
                    var decomposition = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Decomposition) as UI_Decomposition;
                    if (m_initData != null)
                    {
                        decomposition.Init(m_initData);
                        m_initData = null;
                    }
                    break;
                case eSTATE.COMPOSITION:
                    var composition = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Composition) as UI_Composition;

                    if (m_initData != null)
                    {
                        composition.Insert(m_initData);
                        m_initData = null;
                    }
                    break;
            }
        }
    }


    private void ClickClose()
    {
    }
}
