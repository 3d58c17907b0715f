/*
 * Drives the title step as a state machine that advances each time Process is called. ePREPARE
 * loads the Title scene once, then moves to eREADY; with GUEST_TO_GOOGLE as the last login type,
 * it waits for a connection first. In eREADY that login type sends a Google login; any other sets
 * the scene state to Patch or Title and moves on to eCLICK_LOGIN or eEND. The states after eREADY
 * do nothing in Process. SetLogIn, reached through UI_Title.ReceiveLogin, either opens character
 * creation or selects the last character.
 */
using UnityEngine;

public sealed class TitleManager : ObteVex.BaseManager
{
    /// <summary>
    /// Process does nothing in eCLICK_LOGIN, eCHANGE_FLOW or eEND, so reaching any of them stops
    /// the machine.
    /// </summary>
    enum eSTATUS : byte
    {
        ePREPARE = 0,
        eREADY,
        eCLICK_LOGIN,
        eCHANGE_FLOW,
        eEND
    }


    private static TitleManager m_Instance;
    private eSTATUS m_eStatus;
    /// <summary>
    /// Cleared in Initialize, so the Title scene loads once per Initialize.
    /// </summary>
    private bool m_bTitleLoaded;

    public bool m_bFromTitle = false;

    public static TitleManager instance
    {
        get
        {
            if (m_Instance == null)
            {
                if (MainManager.instance != null)
                {
                    m_Instance = CreateManager(typeof(TitleManager).Name).AddComponent<TitleManager>();
                }
                else
                {
                    m_Instance = new TitleManager();
                }
            }

            return m_Instance;
        }
    }

    public override void Initialize()
    {
        m_eStatus = eSTATUS.ePREPARE;
        m_bTitleLoaded = false;
    }

    public override void Process()
    {
        switch(m_eStatus)
        {
            case eSTATUS.ePREPARE:
                // The scene is loaded once, even if the state stays ePREPARE for several frames.
                if (!m_bTitleLoaded)
                {
                    UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
                    m_bTitleLoaded = true;
                }
                // For GUEST_TO_GOOGLE the state stays ePREPARE frame after frame until connected;
                // any other type moves on in the first call.
                if (MainManager.instance.m_LastLogInType == eLOGIN_TYPE.GUEST_TO_GOOGLE)
                {
                    if (NetworkManager.instance.network.Connected)
                        m_eStatus = eSTATUS.eREADY;
                }
                else                               
                    m_eStatus = eSTATUS.eREADY;
                break;
            case eSTATUS.eREADY:
                // This branch never changes m_eStatus, so GoogleLogIn is called on every Process
                // call while the session is open or the network is connected.
                if (MainManager.instance.m_LastLogInType == eLOGIN_TYPE.GUEST_TO_GOOGLE)
                {
                    if(NetworkManager.instance.m_bSessionClosed == false ||
                        NetworkManager.instance.network.Connected == true)
                    {
                        UI_Menu.DailyCheckTime = UI_Menu.CurrTime;
                        NetworkManager.instance.GoogleLogIn();
                    }

                }
                else
                {
                    // Coming from the logo (the server check), the patch step runs first and opens the title.
                    SceneManager.instance.SetSceneState(MainManager.instance.prevFlow == eMAIN_FLOW.eLOGO ? SceneManager.eSCENE_STATE.Patch : SceneManager.eSCENE_STATE.Title);

                    // A closed session leads to eEND, an open one to eCLICK_LOGIN; both are idle
                    // states.
                    if (NetworkManager.instance.m_bSessionClosed == false)
                    {
                        m_eStatus = eSTATUS.eCLICK_LOGIN;
                    }
                    else
                    {
                        m_eStatus = eSTATUS.eEND;
                    }
                }

                
                break;
            case eSTATUS.eCLICK_LOGIN:
                break;
            case eSTATUS.eCHANGE_FLOW:
                break;
            case eSTATUS.eEND:
                break;
        }
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    public void SetLogIn()
    {
        // -1 means there is no last selected character: the version component is removed and
        // character creation opens.
        if (UserManager.instance.m_last_select_character == -1)
        {
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Version);
            SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.CreateCharacter);
        }
        else
        {
            // The request then reads UniqueIndex through m_CurPlayingCharIdx, after
            // SetCharacterIndex has been given the last selection.
            UserManager.instance.SetCharacterIndex(UserManager.instance.m_last_select_character);
            NetworkManager.instance.networkSender.SendSelectCharacterReq(
                UserManager.instance.m_CharacterInfos[UserManager.instance.m_CurPlayingCharIdx].UniqueIndex);

            // Reset to -1 after sending, so a later SetLogIn goes to character creation unless the
            // value is set again.
            UserManager.instance.m_last_select_character = -1;
        }
    }
}
