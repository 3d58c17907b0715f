/*
 * Shows a four-week, seven-day attendance reward board and lets the player claim today's reward.
 * Awake caches the detail panel, and it must run before Init, which uses those widgets. Init
 * builds per-week slot data from the attendance reward table rows for the user's type, keyed by
 * accrued day 1 to 28. It then fills three copies of the card table (start, idle and select
 * roots), whose widgets are cached in dictionaries keyed by each root's name. The START tween's
 * end moves the UI to IDLE; arrow clicks redraw another week and replay the SELECT tweens, whose
 * end also returns to IDLE. The receive button marks attendance done locally and sends a reward
 * request, and ShowAttendanceRewardPopup later shows the mail notice.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;
using Server;


//접속 출석 보상
public class UI_AttendNew : BaseScene
{
    /// <summary>
    /// These values double as indexes into the three user type sprites in m_SpUserType, so they
    /// must stay 0, 1 and 2 in this order. They are also compared as ints with the table's
    /// USER_TYPE column.
    /// </summary>
    public enum eUSER_TYPE
    {
        NEW = 0,
        NORMAL,
        DORMANT,
    }
    /// <summary>
    /// START plays the opening tween of the card table. IDLE is the clickable table. SELECT replays
    /// the card scale tweens after a page change.
    /// </summary>
    public enum eATTENDUI_STATE
    {
        START = 0,
        IDLE,
        SELECT,
    }
    /// <summary>
    /// Holds one week's seven rewards in parallel arrays indexed by day slot 0 to 6. initWeekData
    /// fills the reward arrays, and SetCurAttendPage sets bComplete.
    /// </summary>
    public class WeekSlotInfo
    {
        public const int SEVENDAYS = 7;
        public UISprite[] Icon = null;
        public UIAtlas[] AtlasName = null;
        public string[] SpriteName = null;
        public byte[] Type = null;
        public string[] Name = null;
        public uint[] Quantity = null; // 몇개인지
        public UILabel[] lbValue = null;
        /// <summary>
        /// Caption for the card. Rewards with type under 7 get a grouped count such as "x 1,500";
        /// other rewards show their name instead.
        /// </summary>
        public string[] Value = null;
        public UILabel[] lbDayCnt = null;
        public string[] explain = null;
        public string[] speExplain = null;
        /// <summary>
        /// Becomes true for days before today on today's week, and for today once claimed.
        /// SetCurAttendPage uses it to choose which connector lines light.
        /// </summary>
        public bool[] bComplete = null;
        public GameObject[] LineEffObj = null;
        public EventDelegate.Callback m_callback = null;

        public WeekSlotInfo()
        {
            Icon = new UISprite[SEVENDAYS];
            AtlasName = new UIAtlas[SEVENDAYS];
            SpriteName = new string[SEVENDAYS];
            Type = new byte[SEVENDAYS];
            Name = new string[SEVENDAYS];
            Quantity = new uint[SEVENDAYS];
            lbDayCnt = new UILabel[SEVENDAYS];
            explain = new string[SEVENDAYS];
            speExplain = new string[SEVENDAYS];
            lbValue = new UILabel[SEVENDAYS];
            Value = new string[SEVENDAYS];
            bComplete = new bool[SEVENDAYS];
            for (int i = 0; i < SEVENDAYS; i++)
            {
                bComplete[i] = false;
            }
            LineEffObj = new GameObject[SEVENDAYS];
        }
    }
    /// <summary>
    /// One row of the attendance reward table, read in full by the constructor from the row index.
    /// </summary>
    public class AttendData
    {
        public AttendData(int nExcelIndex)
        {
            m_eUserType = (eUSER_TYPE)CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetUSER_TYPE(nExcelIndex);
            m_byAccrueDay = (byte)CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetACCRUE_DAY(nExcelIndex);
            m_byRewardType = (byte)CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetREWARD_TYPE(nExcelIndex);
            m_unRewardQuantity = (uint)CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetREWARD_QUANTITY(nExcelIndex);
            m_RewardName = CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetREWARD_NAME(nExcelIndex);

            // ITEM_ICON holds "atlas,sprite". The part before the comma is loaded as an atlas and
            // the part after it is the sprite name. A value with no comma throws at the [1] index.
            string tmpStrIcon = CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetITEM_ICON(nExcelIndex);
            string tmpStrAtlas = tmpStrIcon.Split(',')[0];

            m_atlas = ResourceManager.instance.GetAtlas(tmpStrAtlas);
            m_strSprite = tmpStrIcon.Split(',')[1];

            m_strDescription = CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetDESCRIPTION(nExcelIndex);
            m_strSpecialDescription = CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetDESCRIPTION2(nExcelIndex);
        }

        public eUSER_TYPE m_eUserType { get; private set; }
        public byte m_byAccrueDay { get; private set; }
        public byte m_byRewardType { get; private set; }
        public uint m_unRewardQuantity { get; private set; }
        public string m_RewardName { get; private set; }
        public UIAtlas m_atlas { get; private set; }
        public string m_strSprite { get; private set; }
        public string m_strDescription { get; private set; }
        public string m_strSpecialDescription { get; private set; }
    }

    /// <summary>
    /// Keyed by accrued day. initWeekData reads keys 1 through 28 in turn, so a missing day throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<byte, AttendData> m_AttendDataDic = null;

    /// <summary>
    /// Week page (0 to 3) that contains today; it is fixed once Init has run.
    /// </summary>
    int m_WeekIdx = 0;
    /// <summary>
    /// Week page currently shown. The arrows move it, wrapping within 0 to 3.
    /// </summary>
    int m_CurWeekIdx = 0;
    /// <summary>
    /// One-based day within today's week (1 to 7).
    /// </summary>
    int m_DayPerWeekIdx = 0;
    int m_DayIdx = 0;
    /// <summary>
    /// Zero-based slot of today. It is set only while SetCurAttendPage draws today's week.
    /// </summary>
    int m_TodayIdx = 0;
    /// <summary>
    /// Slot whose details fill the receive panel. START resets it to today, and slot clicks change
    /// it.
    /// </summary>
    int m_SelectedSlotIdx = 0;

    UI_AttendNew.eATTENDUI_STATE m_State = eATTENDUI_STATE.START;
    /// <summary>
    /// Four weeks, matching the four page indicators and the wrap range in ClickMovePage.
    /// </summary>
    WeekSlotInfo[] m_WeekSlotInfo = new WeekSlotInfo[4];

    /// <summary>
    /// These caches are keyed by root object name ("UI_Start", "UI_Idle", "UI_Select"), each
    /// holding that root's seven card widgets. SetSlotItemDesc looks them up by literal name, so
    /// the scene object names must match.
    /// </summary>
    public Dictionary<string, UISprite[]> iconDic = new Dictionary<string, UISprite[]>();
    public Dictionary<string, UILabel[]> lbValueDic = new Dictionary<string, UILabel[]>();
    public Dictionary<string, UILabel[]> lbDayCntDic = new Dictionary<string, UILabel[]>();
    public Dictionary<string, ParticleSystem[]> FxFramePSDic = new Dictionary<string, ParticleSystem[]>();
    public Dictionary<string, GameObject[]> CompleteObjDic = new Dictionary<string, GameObject[]>();
    /// <summary>
    /// Six entries per root: the connector lines between the seven cards.
    /// </summary>
    public Dictionary<string, GameObject[]> LineObjDic = new Dictionary<string, GameObject[]>();

    private GameObject m_uiIdle = null;
    private GameObject m_uiStart = null;
    private GameObject m_uiSelect = null;

    private GameObject[] m_uiPageIndexer;
    private TweenScale m_uiStartTScale;
    private TweenScale[] m_uiSelectTScales;
    private UIButton[] m_btItemSlot = null;

    private GameObject m_ItemSlotDetail = null;
    private UILabel m_lbWeekIdx = null;
    private UILabel m_lbDayCnt = null;
    private UILabel m_lbItemName = null;
    private UISprite m_spSlotItem = null;
    private UILabel m_lbValue = null;
    private UILabel m_lbSItemDayCnt = null;
    private UILabel m_lbExplan = null;
    private UILabel m_lbGoalItemExp = null;
    private UIButton m_btReceive = null;
    private UISprite m_btRecvLock = null;
    private ParticleSystem m_FxFramePS = null;
    private UISprite[] m_SpUserType;

    private string m_rewardMsg;

    /// <summary>
    /// Sizes the widget arrays (7 slots, 4 page indicators, 3 user type sprites) and caches the
    /// shared detail panel, which starts hidden.
    /// </summary>
    public void Awake()
    {
        m_btItemSlot = new UIButton[7];
        m_uiPageIndexer = new GameObject[4];
        m_uiSelectTScales = new TweenScale[7];
        m_SpUserType = new UISprite[3];

        m_ItemSlotDetail = transform.FindChild("receive_item_slot").gameObject;
        m_ItemSlotDetail.SetActive(false);

        m_lbDayCnt = m_ItemSlotDetail.transform.FindChild("banner/count").GetComponent<UILabel>();
        m_lbItemName = m_ItemSlotDetail.transform.FindChild("item_info/info_name").GetComponent<UILabel>();
        m_spSlotItem = m_ItemSlotDetail.transform.FindChild("UI_SlotItem/Sp_Item").GetComponent<UISprite>();
        m_lbValue = m_ItemSlotDetail.transform.FindChild("UI_SlotItem/value").GetComponent<UILabel>();
        m_lbSItemDayCnt = m_ItemSlotDetail.transform.FindChild("UI_SlotItem/day_slot/day_count").GetComponent<UILabel>();
        m_lbExplan = m_ItemSlotDetail.transform.FindChild("item_info/info_itemDetail").GetComponent<UILabel>();
        m_lbGoalItemExp = m_ItemSlotDetail.transform.FindChild("item_info/info_font").GetComponent<UILabel>();

        m_btReceive = m_ItemSlotDetail.transform.FindChild("Bt_Receive").GetComponent<UIButton>();
        // The receive button claims today's reward.
        EventDelegate.Set(m_btReceive.onClick, delegate ()
        {
            this.Click_AttendToday();
        });
        m_btRecvLock = m_ItemSlotDetail.transform.FindChild("ReceiveLock").GetComponent<UISprite>();
        m_FxFramePS = m_ItemSlotDetail.transform.FindChild("UI_SlotItem/slot/FX_UI_Button_Twinkle_0").GetComponent<ParticleSystem>();
        // The twinkle stays off until SetSlotItemDesc shows an unclaimed today.
        m_FxFramePS.Stop();
        m_FxFramePS.gameObject.SetActive(false);

        for(int i=0; i<3; ++i)
        {
            m_SpUserType[i] = transform.FindChild("week_lable/sp_UserType_" + i).GetComponent<UISprite>();
            m_SpUserType[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < 4; i++)
        {
            // Builds paths page_01 to page_04; each "slot_on" object lights one page indicator.
            m_uiPageIndexer[i] = transform.FindChild("page_slot/page_0" + (i + 1) + "/slot_on").gameObject;
            m_uiPageIndexer[i].SetActive(false);
        }
    }

    /// <summary>
    /// The order of steps matters. initWeekData fills m_WeekSlotInfo before any page is drawn, and
    /// m_lbWeekIdx and the three roots are found before InitWeekPage writes to them.
    /// SetAttendState(START) follows InitWeekPage because it reads m_TodayIdx and the UI_Start icon
    /// cache. curRewardDay must lie in 1 to 28, or the week index leaves the four-entry
    /// m_WeekSlotInfo.
    /// </summary>
    public void Init(long curRewardDay)
    {
        initWeekData();

        // curRewardDay is split into a week page and a day within it. For example, 10 gives week
        // index 1 (shown as "2") and m_DayPerWeekIdx 3, so slot 2 becomes today's card; 7 gives
        // week index 0 and its seventh card.
        m_WeekIdx = (int)((curRewardDay - 1) / 7);
        m_CurWeekIdx = m_WeekIdx;
        m_DayPerWeekIdx = (int)((curRewardDay - 1) % 7) + 1;
        m_DayIdx = (int)curRewardDay;
        m_lbWeekIdx = transform.FindChild("week_lable/num_weekIdx").GetComponent<UILabel>();
        m_lbWeekIdx.text = (m_WeekIdx + 1).ToString();
        
        this.SetWeekIndexer(m_WeekIdx);

        UIButton btnClose = transform.FindChild("title/btn_close").GetComponent<UIButton>();
        EventDelegate.Set(btnClose.onClick, delegate ()
        {
            this.ClickClose();
        });

        m_uiStart = transform.FindChild("UI_Start").gameObject;
        m_uiIdle = transform.FindChild("UI_Idle").gameObject;
        m_uiSelect = transform.FindChild("UI_Select").gameObject;

        this.InitWeekPage();        //innerWeek(현재 주 데이터)

        for (int k = 0; k < 7; k++)
        {
            m_btItemSlot[k] = m_uiIdle.transform.FindChild("attend_table/day" + (k + 1) + "_card/item_slot").GetComponent<UIButton>();
        }
        // Each handler passes a constant slot index, so the value does not depend on a captured
        // loop variable.
        EventDelegate.Set(m_btItemSlot[0].onClick, delegate ()
        {
            this.ClickItemSlot(0);
        });
        EventDelegate.Set(m_btItemSlot[1].onClick, delegate ()
        {
            this.ClickItemSlot(1);
        });
        EventDelegate.Set(m_btItemSlot[2].onClick, delegate ()
        {
            this.ClickItemSlot(2);
        });
        EventDelegate.Set(m_btItemSlot[3].onClick, delegate ()
        {
            this.ClickItemSlot(3);
        });
        EventDelegate.Set(m_btItemSlot[4].onClick, delegate ()
        {
            this.ClickItemSlot(4);
        });
        EventDelegate.Set(m_btItemSlot[5].onClick, delegate ()
        {
            this.ClickItemSlot(5);
        });
        EventDelegate.Set(m_btItemSlot[6].onClick, delegate ()
        {
            this.ClickItemSlot(6);
        });




        //Start
        SetAttendState(eATTENDUI_STATE.START);
        // When the opening table tween ends, the state moves from START to IDLE.
        m_uiStartTScale = m_uiStart.transform.FindChild("attend_table").GetComponent<TweenScale>();
        
        EventDelegate.Set(m_uiStartTScale.onFinished, delegate ()
        {
            this.OnStateChangeFinished(eATTENDUI_STATE.START);
        });

        //Select
        for (int k = 0; k < 7; k++)
        {
            m_uiSelectTScales[k] = m_uiSelect.transform.FindChild("attend_table/day" + (k + 1) + "_card").GetComponent<TweenScale>();
        }

        // Only the seventh card's tween signals the end of SELECT. The other six finish silently.
        EventDelegate.Set(m_uiSelectTScales[6].onFinished, delegate ()
        {
            this.OnStateChangeFinished(eATTENDUI_STATE.SELECT);
        });


        // Direction 0 means the previous week and 1 means the next.
        UIButton btLeft = transform.FindChild("btn_arrow/btn_l").GetComponent<UIButton>();
        EventDelegate.Set(btLeft.onClick, delegate ()
        {
            this.ClickMovePage(0);
        });

        UIButton btRight = transform.FindChild("btn_arrow/btn_r").GetComponent<UIButton>();
        EventDelegate.Set(btRight.onClick, delegate ()
        {
            this.ClickMovePage(1);
        });
    }

    /// <summary>
    /// Walks accrued days 1 to 28 in order, so week ii, slot jj gets day ii*7+jj+1. For example,
    /// week 2 slot 3 holds day 18.
    /// </summary>
    public void initWeekData()
    {
        int nAccurDay = 1;
        m_AttendDataDic = GetAttendDatas(UserManager.instance.userType);
        // The user type indexes the three type sprites, so it must be 0 to 2.
        m_SpUserType[(int)UserManager.instance.userType].gameObject.SetActive(true);

        for (int ii = 0; ii < m_WeekSlotInfo.Length; ++ii)
        {
            m_WeekSlotInfo[ii] = new WeekSlotInfo();

            for (int jj = 0; jj < m_WeekSlotInfo[ii].AtlasName.Length; ++jj)
            {
                m_WeekSlotInfo[ii].AtlasName[jj] = m_AttendDataDic[(byte)nAccurDay].m_atlas;
                m_WeekSlotInfo[ii].SpriteName[jj] = m_AttendDataDic[(byte)nAccurDay].m_strSprite;
                m_WeekSlotInfo[ii].Type[jj] = m_AttendDataDic[(byte)nAccurDay].m_byRewardType;
                m_WeekSlotInfo[ii].Name[jj] = m_AttendDataDic[(byte)nAccurDay].m_RewardName;
                m_WeekSlotInfo[ii].Quantity[jj] = m_AttendDataDic[(byte)nAccurDay].m_unRewardQuantity;
                m_WeekSlotInfo[ii].explain[jj] = m_AttendDataDic[(byte)nAccurDay].m_strDescription;
                m_WeekSlotInfo[ii].speExplain[jj] = m_AttendDataDic[(byte)nAccurDay].m_strSpecialDescription;

                if (m_WeekSlotInfo[ii].Type[jj] < 7)
                {
                    // With "#,###", a quantity of 1500 prints "x 1,500", while 0 prints just "x "
                    // because the pattern writes no digits for zero.
                    m_WeekSlotInfo[ii].Value[jj] = string.Format("x {0:#,###}", m_AttendDataDic[(byte)nAccurDay].m_unRewardQuantity);
                }
                else
                {
                    m_WeekSlotInfo[ii].Value[jj] = m_WeekSlotInfo[ii].Name[jj];
                }
                nAccurDay += 1;
            }
        }
    }
    
    /// <summary>
    /// Loads the reward table, then keeps the rows whose USER_TYPE equals the given type, keyed by
    /// ACCRUE_DAY. Two rows with the same day for one type make Dictionary.Add throw
    /// ArgumentException.
    /// </summary>
    private Dictionary<byte, AttendData> GetAttendDatas(eUSER_TYPE eUserType)
    {
        Dictionary<byte, AttendData> tmpAttendDatas = new Dictionary<byte, AttendData>();

        CExcelData_ATTEND_REWARD tmpExecel = CExcelData_ATTEND_REWARD.instance;
        tmpExecel.Create();
        tmpExecel.MEMORYTEXT_Create();
        for (int ii = 0; ii < tmpExecel.ATTEND_REWARDBASE_nRecordCount; ++ii)
        {
            if(tmpExecel.ATTEND_REWARDBASE_GetUSER_TYPE(ii) == (int)eUserType)
            {
                AttendData tmpAttendData = new AttendData(ii);
                tmpAttendDatas.Add(tmpAttendData.m_byAccrueDay, tmpAttendData);
            }
        }
        return tmpAttendDatas;
    }

    /// <summary>
    /// Caches one root's seven icons, day labels, captions, complete marks and frame effects, and
    /// its six connector lines; all marks, effects and lines start hidden. Dictionary.Add rejects a
    /// repeated root name, so this can run only once per root on an instance.
    /// </summary>
    void InitAttendPacks(GameObject setRootObj)
    {
        var tmpLineFX = new GameObject[6];
        var tmpCompleteObj = new GameObject[7];
        var tmpFxFrame = new ParticleSystem[7];
        var tmpSpIcon = new UISprite[7];
        var tmpLbDayCnt = new UILabel[7];
        var tmpLbValue = new UILabel[7];

        for (int k = 0; k < 7; k++)
        {
            tmpSpIcon[k] = setRootObj.transform.FindChild("attend_table/day" + (k + 1) + "_card/item_reward").GetComponent<UISprite>();
            tmpLbDayCnt[k] = setRootObj.transform.FindChild("attend_table/day" + (k + 1) + "_card/day_slot/day" + (k + 1)).GetComponent<UILabel>();
            tmpLbValue[k] = setRootObj.transform.FindChild("attend_table/day" + (k + 1) + "_card/Label_name").GetComponent<UILabel>();

            tmpCompleteObj[k] = setRootObj.transform.FindChild("attend_table/day" + (k + 1) + "_card/icon_complete").gameObject;
            tmpCompleteObj[k].SetActive(false);

            tmpFxFrame[k] = setRootObj.transform.FindChild("attend_table/day" + (k + 1) + "_card/item_slot/FX_UI_Button_Twinkle_0").GetComponent<ParticleSystem>();
            tmpFxFrame[k].gameObject.SetActive(false);
            // Only six connector lines exist, bg_line01 to bg_line06, one between each pair of
            // cards.
            if( k < 6)
            {
                tmpLineFX[k] = setRootObj.transform.FindChild("attend_table/bg_deco/bg_line0" + (k + 1) + "/fx").gameObject;
                tmpLineFX[k].SetActive(false);
            }
        }
        iconDic.Add(setRootObj.name, tmpSpIcon);
        lbDayCntDic.Add(setRootObj.name, tmpLbDayCnt);
        lbValueDic.Add(setRootObj.name, tmpLbValue);
        LineObjDic.Add(setRootObj.name, tmpLineFX);
        CompleteObjDic.Add(setRootObj.name, tmpCompleteObj);
        FxFramePSDic.Add(setRootObj.name, tmpFxFrame);
    }

    /// <summary>
    /// Caches all three roots and draws today's week into each one, so switching state needs no
    /// redraw.
    /// </summary>
    private void InitWeekPage()
    {
        this.InitAttendPacks(m_uiStart);
        this.InitAttendPacks(m_uiIdle);
        this.InitAttendPacks(m_uiSelect);

        this.SetCurAttendPage(m_uiStart, m_WeekIdx);
        this.SetCurAttendPage(m_uiIdle, m_WeekIdx);
        this.SetCurAttendPage(m_uiSelect, m_WeekIdx);

        this.SetWeekIndexer(0);
    }
    /// <summary>
    /// Draws a week's seven cards into one root and sets the shown week number. Completion marks
    /// and today's twinkle are applied only when drawing today's week; any other week hides its
    /// marks and effects. For example, with m_DayPerWeekIdx 3, slots 0 and 1 get complete marks and
    /// slot 2 becomes today: it is marked if already claimed, otherwise it twinkles. Slots 3 to 6
    /// are left unmarked.
    /// </summary>
    private void SetCurAttendPage(GameObject rootObj, int weekIdx)
    {
        m_lbWeekIdx.text = (weekIdx + 1).ToString();
        for (int k = 0; k < 7; k++)
        {
            //rootObj 정의(Start, Select, Idle, 어느 페이지인지)
            iconDic[rootObj.name][k].atlas = m_WeekSlotInfo[weekIdx].AtlasName[k];
            iconDic[rootObj.name][k].spriteName = m_WeekSlotInfo[weekIdx].SpriteName[k];
            lbDayCntDic[rootObj.name][k].text = (k + 1).ToString();
            lbValueDic[rootObj.name][k].text = m_WeekSlotInfo[weekIdx].Value[k];

            if(m_WeekIdx == weekIdx)
            {
                if (k < m_DayPerWeekIdx - 1)
                {
                    m_WeekSlotInfo[weekIdx].bComplete[k] = true;
                    CompleteObjDic[rootObj.name][k].SetActive(true);
                }
                else if (k == m_DayPerWeekIdx - 1)
                {
                    m_TodayIdx = k;
                    if (UserManager.instance.m_attendState == eATTEND_STATE.DONE)
                    {
                        m_WeekSlotInfo[weekIdx].bComplete[k] = true;
                        CompleteObjDic[rootObj.name][k].SetActive(true);
                    }
                    else
                    {
                        FxFramePSDic[rootObj.name][k].gameObject.SetActive(true);
                        FxFramePSDic[rootObj.name][k].Play();
                    }
                }
            }
            else
            {
                CompleteObjDic[rootObj.name][k].SetActive(false);
                FxFramePSDic[rootObj.name][k].Stop();
                FxFramePSDic[rootObj.name][k].gameObject.SetActive(false);
            }
            // A connector line lights for today's slot on today's week, or for a completed slot.
            // On other weeks bComplete is never set, so their lines stay off.
            if (k < 6)
            {
                bool bActive = false;

                if ((m_WeekIdx == weekIdx) && (k == m_TodayIdx))
                    bActive = true;
                else if (m_WeekSlotInfo[weekIdx].bComplete[k])
                    bActive = true;
                else
                    bActive = false;

                LineObjDic[rootObj.name][k].gameObject.SetActive(bActive);
            }
        }
    }
    

    /// <summary>
    /// Records the state and toggles which of the three roots is visible. IDLE only switches
    /// visibility and keeps the detail panel as it was.
    /// </summary>
    private void SetAttendState(eATTENDUI_STATE state)
    {
        m_State = state;
        switch (state)
        {
            case eATTENDUI_STATE.START:
                m_uiStart.SetActive(true);
                m_ItemSlotDetail.SetActive(true);

                // Entering START always focuses today's slot in the detail panel.
                m_SelectedSlotIdx = m_TodayIdx;
                SetSlotItemDesc(state);

                m_uiIdle.SetActive(false);
                m_uiSelect.SetActive(false);
                break;
            case eATTENDUI_STATE.IDLE:
                m_uiIdle.SetActive(true);
                m_uiStart.SetActive(false);
                m_uiSelect.SetActive(false);
                break;
            case eATTENDUI_STATE.SELECT:
                m_uiIdle.SetActive(false);
                m_uiStart.SetActive(false);
                m_uiSelect.SetActive(true);

                Vector3 insert = new Vector3(1, 1, 1);
                for (int k = 0; k < 7; k++)
                {
                    if (k < 6)
                    {
                        // The first six cards grow from 0.85 and the seventh from 0.75 to full
                        // size. ResetToBeginning makes each replay start from these values rather
                        // than from the last scale.
                        insert.x = insert.y = 0.85f;
                    }
                    else
                    {
                        insert.x = insert.y = 0.75f;
                    }
                    
                    m_uiSelectTScales[k].from = insert;
                    m_uiSelectTScales[k].to = new Vector3(1f,1f, 1f);

                    m_uiSelectTScales[k].ResetToBeginning();
                    m_uiSelectTScales[k].PlayForward();
                }

                SetSlotItemDesc(state);
                break;
        }
    }

    /// <summary>
    /// Fills the detail panel for the selected slot, taking the icon from the given state's root.
    /// When a week other than today's is shown, the selection is ignored and slot 0 of that week is
    /// used.
    /// </summary>
    private void SetSlotItemDesc(eATTENDUI_STATE state)
    {
        string sObjName = string.Empty;
        string sItemName = string.Empty;
        // "\\n" is the two characters backslash and n, not a newline. Replacing it with a space
        // shows table-stored line breaks in the name on one line.
        string chkLB = "\\n";
        string reviseLB = " ";

        int weekIdx = 0;
        int slotIdx = 0;
        switch (state)
        {
            case eATTENDUI_STATE.START:
                sObjName = "UI_Start";
                break;
            case eATTENDUI_STATE.IDLE:
                sObjName = "UI_Idle";
                break;
            case eATTENDUI_STATE.SELECT:
                sObjName = "UI_Select";
                break;
        }

        if (m_CurWeekIdx == m_WeekIdx)
        {
            weekIdx = m_WeekIdx;
            slotIdx = m_SelectedSlotIdx;
        }
        else
        {
            weekIdx = m_CurWeekIdx;
            slotIdx = 0;
        }

        m_lbDayCnt.text = (slotIdx + 1).ToString();
        sItemName = UtilManager.instance.ReplaceStr(m_WeekSlotInfo[weekIdx].Name[slotIdx], chkLB, reviseLB);
        m_lbItemName.text = sItemName;
        m_spSlotItem.atlas = iconDic[sObjName][slotIdx].atlas;
        m_spSlotItem.spriteName = iconDic[sObjName][slotIdx].spriteName;

        if (m_WeekSlotInfo[weekIdx].Type[slotIdx] < 7)
        {
            // Unlike the card caption, this count is not grouped, so 1500 shows as "x 1500".
            m_lbValue.text = string.Format("x {0}", m_WeekSlotInfo[weekIdx].Quantity[slotIdx]);
        }
        else
        {
            m_lbValue.text = string.Format("{0}", m_WeekSlotInfo[weekIdx].Name[slotIdx]);
        }
        m_lbSItemDayCnt.text = (slotIdx + 1).ToString();
        m_lbExplan.text = m_WeekSlotInfo[weekIdx].explain[slotIdx];
        m_lbGoalItemExp.text = m_WeekSlotInfo[weekIdx].speExplain[slotIdx];

        // The receive button appears only for today's slot, before claiming, and only while
        // today's week is shown. Otherwise the lock sprite covers it.
        if (slotIdx == m_TodayIdx && UserManager.instance.m_attendState == eATTEND_STATE.NOT_YET)
        {
            if (m_CurWeekIdx == m_WeekIdx)
            {
                m_btReceive.gameObject.SetActive(true);
                m_btRecvLock.gameObject.SetActive(false);
            }
            else
            {
                m_btReceive.gameObject.SetActive(false);
                m_btRecvLock.gameObject.SetActive(true);
            }
            m_FxFramePS.gameObject.SetActive(true);
            m_FxFramePS.Play();
        }
        else
        {
            m_btReceive.gameObject.SetActive(false);
            m_btRecvLock.gameObject.SetActive(true);
            m_FxFramePS.Stop();
            m_FxFramePS.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lights only the indicator at idx. An idx outside 0 to 3 turns all four off.
    /// </summary>
    private void SetWeekIndexer(int idx)
    {
        for(int k=0; k<4; k++)
        {
            if(k == idx)
            {
                m_uiPageIndexer[k].SetActive(true);
            }
            else
            {
                m_uiPageIndexer[k].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Both START and SELECT end in IDLE; nothing is tied to the end of IDLE.
    /// </summary>
    private void OnStateChangeFinished(eATTENDUI_STATE state)
    {
        Debug.Log("UI_AttendNew.OnStateChangeFinished() state = " + state);
        switch (state)
        {
            case eATTENDUI_STATE.START:
                SetAttendState(eATTENDUI_STATE.IDLE);
                break;
            case eATTENDUI_STATE.SELECT:
                SetAttendState(eATTENDUI_STATE.IDLE);
                break;
            case eATTENDUI_STATE.IDLE:
                break;
        }
    }

    /// <summary>
    /// Slots are clickable only on the idle table, so the panel is drawn from the idle root's
    /// icons.
    /// </summary>
    private void ClickItemSlot(int itemIdx)
    {
        m_SelectedSlotIdx = itemIdx;
        SetSlotItemDesc(eATTENDUI_STATE.IDLE);
    }

    /// <summary>
    /// Marks attendance done locally before sending the request. Then it updates all three roots,
    /// so whichever root shows next has the complete mark and no twinkle on today's card.
    /// </summary>
    private void Click_AttendToday()
    {
        UserManager.instance.m_attendState = eATTEND_STATE.DONE;
        m_btReceive.gameObject.SetActive(false);
        m_btRecvLock.gameObject.SetActive(true);

        this.CompleteObjDic[m_uiStart.name][m_TodayIdx].SetActive(true);
        this.CompleteObjDic[m_uiIdle.name][m_TodayIdx].SetActive(true);
        this.CompleteObjDic[m_uiSelect.name][m_TodayIdx].SetActive(true);
     
        this.FxFramePSDic[m_uiStart.name][m_TodayIdx].Stop();
        this.FxFramePSDic[m_uiStart.name][m_TodayIdx].gameObject.SetActive(false);
        this.FxFramePSDic[m_uiIdle.name][m_TodayIdx].Stop();
        this.FxFramePSDic[m_uiIdle.name][m_TodayIdx].gameObject.SetActive(false);
        this.FxFramePSDic[m_uiSelect.name][m_TodayIdx].Stop();
        this.FxFramePSDic[m_uiSelect.name][m_TodayIdx].gameObject.SetActive(false);
        
        m_FxFramePS.Stop();
        m_FxFramePS.gameObject.SetActive(false);

        // 출석 보상 수령 요청
        NetworkManager.instance.networkSender.SendAttendanceRewardReq();
    }

    /// <summary>
    /// Moves the shown week with wrap-around. For example, going left from week 0 lands on week 3,
    /// and going right from 3 lands on 0.
    /// </summary>
    private void ClickMovePage(int dir)
    {
        switch (dir)
        {
            case 0:
                {
                    m_CurWeekIdx--;
                    if (m_CurWeekIdx < 0)
                    {
                        m_CurWeekIdx = 3;
                    }
                    break;
                }
            case 1:
                {
                    m_CurWeekIdx++;
                    if (m_CurWeekIdx > 3)
                    {
                        m_CurWeekIdx = 0;
                    }
                    break;
                }
        }

        this.SetCurAttendPage(m_uiStart, m_CurWeekIdx);
        this.SetCurAttendPage(m_uiIdle, m_CurWeekIdx);
        this.SetCurAttendPage(m_uiSelect, m_CurWeekIdx);

        // Switching to SELECT replays the card tweens. Their end brings the screen back to IDLE.
        // It comes after the pages are redrawn, so the detail panel copies the new week's icon.
        SetAttendState(eATTENDUI_STATE.SELECT);
        
        // The page indicator follows the shown week, not today's week.
        this.SetWeekIndexer(m_CurWeekIdx);
    }

    /// <summary>
    /// If the top info component exists, it refreshes its new-item mark before the previous scene
    /// is restored.
    /// </summary>
    private void ClickClose()
    {
        UI_TopInfo uiTopInfo = (UI_TopInfo)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        if(uiTopInfo != null)
        {
            uiTopInfo.SetNewMark();
        }

        SceneManager.instance.GoPrevScene();
    }

    /// <summary>
    /// Builds the mail notice from today's week at the selected slot. Title reward types show only
    /// the name; other types append " x quantity".
    /// </summary>
    public void ShowAttendanceRewardPopup(RewardType type)
    {
        string sRewardName = string.Empty;

        if (type != RewardType.RT_TITLE && type != RewardType.RT_TITLE_QUANTITY_1)
        {
            sRewardName = string.Format("{0} x {1}", m_WeekSlotInfo[m_WeekIdx].Name[m_SelectedSlotIdx], m_WeekSlotInfo[m_WeekIdx].Quantity[m_SelectedSlotIdx]);
        }
        else
        {
            sRewardName = string.Format("{0}", m_WeekSlotInfo[m_WeekIdx].Name[m_SelectedSlotIdx]);
        }

        // "[FF370A]" and "[-]" are NGUI color markup around the reward name. The message says the
        // attendance reward was sent by mail and asks the player to check the mailbox.
        m_rewardMsg = string.Format("출석 보상으로[FF370A] {0} [-]이(가) 우편으로\n 발송 되었습니다.\n 우편함을 확인하세요.", sRewardName);
        // Invoke finds the method by name, so Show must keep its name; it runs 0.7 seconds later
        // with the message stored in m_rewardMsg.
        Invoke("Show", 0.7f);
    }

    /// <summary>
    /// Shows the stored reward message in a one-button popup labelled with the localized "ok" text.
    /// </summary>
    public void Show()
    {
        PopupManager.instance.ShowPopupOneButton(m_rewardMsg, CDataManager.m_LocalText["ok"], null, true);
    }

    
}
