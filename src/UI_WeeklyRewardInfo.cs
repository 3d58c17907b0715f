using System.Collections.Generic;

/// <summary>
/// 주간 보상 정보 UI.
/// </summary>
public class UI_WeeklyRewardInfo : BaseUIComponent
{
    private List<UI_WeeklyReward_Contents> m_Contents;
    private Dictionary<int, ArenaManager.PvPWeeklyRewardInfo> m_PvpInfo;

    /// <summary>
    /// 이 초기화 블럭 안의 내용들은 인스턴스가 다시 초기화 돼도 수정되지 않게 한다.
    /// </summary>
    private void Awake()
    {
        // The list exists before the table fills its first rows (InitContent adds to it).
        m_Contents = new List<UI_WeeklyReward_Contents>();
        InitDailyStreakRewardInfo();
    }

    /// <summary>
    /// 초기화.
    /// </summary>
    public void InitDailyStreakRewardInfo()
    {
        UnityEngine.Transform root = transform;
        // The PvP management scene shows the PvP table; every other scene falls back to the
        // free-fight table.
        if (SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.PvpManagement)
        {
            m_PvpInfo = CDataManager.pvp_WeeklyRewardInfo;
        }
        else
        {
            m_PvpInfo = CDataManager.freefight_WeeklyRewardInfo;
        }

        ObteVex.KSTableUtil table = root.Find("UI_List").gameObject.AddComponent<ObteVex.KSTableUtil>();
        // The table gets one row per reward entry, and InitContent is called again as rows are
        // reused while scrolling.
        table.SetInit(InitContent, m_PvpInfo.Count);

        UIButton btnExit = root.Find("Btn_Close").GetComponent<UIButton>();
        EventDelegate.Set(btnExit.onClick, () =>
        {
            // 닫기 버튼.
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.WeeklyRewardInfo);
        });
    }

    /// <summary>
    /// 컨텐츠 초기화.
    /// </summary>
    private void InitContent(UnityEngine.GameObject go, int nWrapIndex, int nRealIndex)
    {
        UI_WeeklyReward_Contents contents = go.GetComponent<UI_WeeklyReward_Contents>();
        // A reused row already has its component, so each row object is added to m_Contents only
        // once.
        if (contents == null)
        {
            contents = go.AddComponent<UI_WeeklyReward_Contents>();
            m_Contents.Add(contents);
        }

        // An index past the data inits the row with null, which leaves its previous contents
        // unchanged.
        if (nRealIndex < m_PvpInfo.Count)
        {
            contents.Init(m_PvpInfo[nRealIndex], nRealIndex);
        }
        else
        {
            contents.Init(null, nRealIndex);
        }
    }
}
