/// <summary>
/// Loads one talk-event row from the CExcelData_TALK_EVENT table: the constructor reads nine
/// columns for the row number nIndex once, and the read-only properties return the cached values
/// without touching the table again. The stored Index and IndexGroup come from the row's own
/// columns, so they need not equal the nIndex passed in. CharacterType maps the stored code 1, 2 or
/// 3 to warrior, wizard or archer; any other code falls back to the job of the player info at slot
/// 0 from PlayerManager, read on every get. ActiveTalk casts the stored integer to eIMAGE_POSITION,
/// so 0 gives NONE, 1 LEFT and 2 RIGTH.
/// </summary>
public class TalkEventData
{
    public enum eIMAGE_POSITION
    {
        NONE = 0,
        LEFT,
        RIGTH,
    };


    private uint     m_unIndexGroup;
    private int      m_nIndex;
    private int      m_nCharacterType;
    private string   m_strLeftImg = string.Empty;
    private string   m_strRightImg = string.Empty;

    private int      m_nActiveTalk;
    private int      m_nTalkActiveTime;

    private string   m_strTalkName = string.Empty;
    private string   m_strTalkText = string.Empty;



    public TalkEventData(int nIndex)
    {
        m_unIndexGroup = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_GetINDEX_GROUP(nIndex);
        m_nIndex = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_GetTALK_INDEX(nIndex);
        m_nCharacterType = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_GetCHARACTER_TYPE(nIndex);
        m_strLeftImg = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_GetLEFT_IMG(nIndex);
        m_strRightImg = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_GetRIGHT_IMG(nIndex);
        m_nActiveTalk = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_GetACTIVE_TALK(nIndex);
        m_nTalkActiveTime = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_GetTALK_ACTIV_TIME(nIndex);

        m_strTalkName = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_GetTALK_NAME(nIndex);
        m_strTalkText = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_GetTALK_TEXT(nIndex);
    }

    public uint IndexGroup 
    {
        get { return m_unIndexGroup; }
    }

    public int Index
    {
        get { return m_nIndex; }
    }

    public eCharacter CharacterType
    {
        get
        {
            switch (m_nCharacterType)
            {
                case 1: return eCharacter.eWarrior;
                case 2: return eCharacter.eWizard;
                case 3: return eCharacter.eArcher;
                default:
                    return PlayerManager.instance.GetPlayerInfo(0).jobType;
            }
        }
    }

    public string LeftImage
    {
        get { return m_strLeftImg; }
    }

    public string RightImage
    {
        get { return m_strRightImg; }
    }

    public eIMAGE_POSITION ActiveTalk
    {
        get { return (eIMAGE_POSITION)m_nActiveTalk; }
    }

    public int TalkActiveTime
    {
        get { return m_nTalkActiveTime; }
    }

    public string TalkName
    {
        get { return m_strTalkName; }
    }
    
    public string TalkText
    {
        get { return m_strTalkText; }
    }
}
