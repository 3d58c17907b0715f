/*
 * Shows the player's friends as a scrollable invite list for the current raid and sends raid
 * invites with a per-friend cooldown. UI_RaidInvite rebuilds the rows from the current character's
 * friend list in Awake and whenever g_FriendUpdateEventDeleGate fires while it is enabled. Its
 * Refresh button asks the server for a new friend list, then locks itself for a countdown. Each
 * row is a UI_RaidInviteContent cloned from a hidden template; clicking its button sends the
 * invite and records the friend with the invite time in the static m_InviateFriend list. Because
 * that list and the last-refresh time are static, cooldowns and the refresh delay carry over when
 * the panel is closed and reopened.
 */
using blame_messages;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_RaidInvite : BaseUIComponent
{
    /// <summary>
    /// Shared by every panel instance and every row, pairing a friend name with the Time.time of
    /// the invite on record. Entries are removed only in UpdateFriend, once 15 seconds have passed
    /// and that friend is listed again.
    /// </summary>
    public static List<KeyValuePair<string, float>> m_InviateFriend = new List<KeyValuePair<string, float>>();
    /// <summary>
    /// Time.time of the last Refresh. It is static so the 10-second check in OnEnable spans
    /// separate openings of the panel, and it starts at 0, so an opening after ten seconds of play
    /// refreshes at once.
    /// </summary>
    private static float m_fAutoRefreshTIme = 0.0f;

    private GameObject m_goOriginalContent;
    private UIButton m_btRefresh;
    private UILabel m_lbCoolTime;

    //-----------------------------------------------------------------------------------------------------
    private void Awake()
    {
        UIButton btAction = base.transform.Find("Bt_Back").GetComponent<UIButton>();
        EventDelegate.Set(btAction.onClick, () =>
        {
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.RaidInvite);
        });

        m_btRefresh = base.transform.Find("Bt_Refresh").GetComponent<UIButton>();
        EventDelegate.Set(m_btRefresh.onClick, () =>
        {
            Refresh();
        });
        m_lbCoolTime = base.transform.Find("Bt_Refresh/Lb_CoolTime").GetComponent<UILabel>();

        m_goOriginalContent = base.transform.Find("UI_Friends/UI_OriginalContent").gameObject;
        // The template row stays hidden; UpdateFriend clones it and activates each clone.
        m_goOriginalContent.SetActive(false);

        // Builds rows from the friend data already held, so the panel is filled even when OnEnable
        // skips the refresh.
        UpdateFriend();
    }

    //-----------------------------------------------------------------------------------------------------
    private void OnEnable()
    {
        // Subscribed only while enabled so friend-list updates rebuild the rows; OnDisable removes
        // the handler again.
        UserManager.instance.m_CurPlayingCharInfo.g_FriendUpdateEventDeleGate += UpdateFriend;

        // 마지막 새로고침누른지 10초 경과
        if(Time.time - m_fAutoRefreshTIme > 10f)
        {
            Refresh();
        }
    }

    //-----------------------------------------------------------------------------------------------------
    private void OnDisable()
    {
        // Each link is checked so unsubscribing does not throw when the manager, the character
        // info or the delegate is null.
        if(UserManager.instance != null && UserManager.instance.m_CurPlayingCharInfo != null && UserManager.instance.m_CurPlayingCharInfo.g_FriendUpdateEventDeleGate != null)
        {
            UserManager.instance.m_CurPlayingCharInfo.g_FriendUpdateEventDeleGate -= UpdateFriend;
        }
    }

    //-----------------------------------------------------------------------------------------------------
    private void UpdateFriend()
    {
        UITable uiTable = base.transform.Find("UI_Friends/UI_Table/ScrollView/Table").GetComponent<UITable>();
        if (uiTable != null)
        {
            List<Transform> old = uiTable.GetChildList();
            MapData mapData = RaidManager.instance.GetMapDataCurRaidDungeon();

            for (int i = 0; i < old.Count; ++i)
            {
                // Detaching first removes the row from the table's child list right away, since
                // Destroy only takes effect at the end of the frame, so the reposition below does
                // not lay out rows being removed.
                old[i].parent = null;
                GameObject.Destroy(old[i].gameObject);
            }

            List<FriendInfo> friendList = UserManager.instance.m_CurPlayingCharInfo.friends;
            for (int i = 0; i < friendList.Count; ++i)
            {
                // 이미 레이드 파티에 참가한 친구면 패스
                if (RaidManager.instance.GetMemberInfoByName(friendList[i].cname) != null)
                {
                    continue;
                }

                UI_RaidInviteContent uiContent = GameObject.Instantiate(m_goOriginalContent).AddComponent<UI_RaidInviteContent>();
                uiContent.transform.parent = uiTable.transform;
                // Reset after reparenting so the clone keeps the template's size under the table.
                uiContent.transform.localScale = Vector3.one;

                // The last argument is the cooldown in seconds that the row applies after its
                // invite is clicked.
                uiContent.Init(friendList[i].cname, (int)friendList[i].level, (int)friendList[i].attrclass, 15);
                uiContent.gameObject.SetActive(true);

                // 초대한 플레이어인지 체크. 초대한 플레이어 였으면 쿨타임 알려주기
                for (int j = 0; j < m_InviateFriend.Count; ++j)
                {
                    if (m_InviateFriend[j].Key.Equals(friendList[i].cname))
                    {
                        // 초대한 시간 체크
                        float time = m_InviateFriend[j].Value;
                        // 초대한 시간까지 가야하는 시간
                        time = Time.time - time;
                        // 만약 쿨타임이면 남은 쿨타임 알려주기
                        if (time < 15)
                        {
                            // Example: invited at Time.time 100 and rebuilt at 106 gives 6
                            // elapsed, so the row starts a 9-second cooldown; at 115 or later the
                            // entry is dropped instead.
                            uiContent.StartCoolTime(15 - time);
                        }
                        // 리스트에서 삭제
                        else
                        {
                            // Removing at j is safe because the break right after ends the scan.
                            m_InviateFriend.RemoveAt(j);
                        }
                        break;
                    }
                }
            }

            // Asks the table to lay out the rows added above.
            uiTable.repositionNow = true;
        }
    }

    //-----------------------------------------------------------------------------------------------------
    private void Refresh()
    {
        // 새로고침하기
        NetworkManager.instance.networkSender.SendFriendListReq();
        // Both the NGUI button state and the component are switched off during the countdown;
        // BlockRefresh turns both back on.
        m_btRefresh.isEnabled = false;
        m_btRefresh.enabled = false;
        m_lbCoolTime.gameObject.SetActive(true);
        m_lbCoolTime.text = "10";

        // The label starts at 10 and BlockRefresh counts it down.
        StartCoroutine(BlockRefresh());
        // 마지막 새로고침 누른시간 초기화.
        m_fAutoRefreshTIme = Time.time;
    }

    //-----------------------------------------------------------------------------------------------------
    private IEnumerator BlockRefresh()
    {
        int time = 10;
        // The pre-decrement makes the body run for 9, 8 and so on down to 1: nine one-second
        // waits, each followed by showing the new number, after which the button is unlocked and
        // the label hidden.
        while(0 < --time)
        {
            yield return new WaitForSeconds(1);
            m_lbCoolTime.text = string.Format("{0}", time);
        }

        m_btRefresh.isEnabled = true;
        m_btRefresh.enabled = true;
        m_lbCoolTime.gameObject.SetActive(false);
    }
}

/// <summary>
/// One friend row in the invite list: it shows name, level and class icon, sends the invite on
/// click, then locks its button for a countdown.
/// </summary>
public class UI_RaidInviteContent : MonoBehaviour
{
    public int Stage { get; private set; }

    /// <summary>
    /// Seconds left in the current cooldown, decreased by one on each pass of BuffDamageProcess.
    /// </summary>
    private float m_fTime = 0f;
    private UIButton m_InviateBtn = null;
    private UILabel m_BtnText = null;

    //-----------------------------------------------------------------------------------------------------.
    void OnDestroy()
    {
        // Stops a running countdown when UpdateFriend destroys the row.
        StopAllCoroutines();
    }
    
    //-----------------------------------------------------------------------------------------------------
    public void Init(string p_strName, int p_iLV, int p_iClass, float p_fTime)
    {
        UILabel lb_Name = base.transform.Find("Lb_Name").GetComponent<UILabel>();
        lb_Name.text = p_strName;

        UILabel lb_LV = base.transform.Find("Lb_Lv").GetComponent<UILabel>();
        lb_LV.text = "Lv " + p_iLV;

        UISprite sp_job = base.transform.Find("Sp_Job").GetComponent<UISprite>();
        sp_job.spriteName = SetCharacterIcon(p_iClass);

        m_InviateBtn = base.transform.Find("Bt_Friend").GetComponent<UIButton>();
        m_BtnText = base.transform.Find("Bt_Friend/Lb_Text").GetComponent<UILabel>();

        // EventDelegate.Set replaces any earlier handler on the button.
        EventDelegate.Set(m_InviateBtn.onClick, () =>
        {
            StartInviate(p_fTime, p_strName);
        });
    }

    //-----------------------------------------------------------------------------------------------------
    string SetCharacterIcon(int p_iClass)
    {
        switch ((CharacterClass)p_iClass)
        {
            // 전사
            case CharacterClass.WARRIOR: { return "ico_worrior_S"; }
            // 궁수
            case CharacterClass.ARCHER: { return "eArcher"; }
            // 마법사
            case CharacterClass.WIZARD: { return "ico_magician_S"; }
        }
        return string.Empty;
    }

    //-----------------------------------------------------------------------------------------------------
    void StartInviate(float p_fCoolTime, string p_strFriend)
    {
        // 쿨타임 적용
        StartCoolTime(p_fCoolTime);

        // 초대요청.
        NetworkManager.instance.networkSender.SendInviteRaidReq(p_strFriend);

        // A friend already on the shared list keeps the time of the earlier invite; a new one is
        // added with the current time, which UpdateFriend uses to restore the cooldown after a
        // rebuild.
        bool isInvite = false;

        // 리스트에 넣어놓기
        for (int i = 0; i < UI_RaidInvite.m_InviateFriend.Count; ++i)
        {
            if (UI_RaidInvite.m_InviateFriend[i].Key.Equals(p_strFriend))
            {
                isInvite = true;
                break;
            }
        }

        if (!isInvite)
        {
            UI_RaidInvite.m_InviateFriend.Add(new KeyValuePair<string, float>(p_strFriend, Time.time));
        }
    }

    /// <summary>
    /// Called from a click with the full cooldown, or from UpdateFriend with the remaining part.
    /// </summary>
    public void StartCoolTime(float p_fCoolTime)
    {
        m_fTime = p_fCoolTime;
        StartCoroutine(BuffDamageProcess());
    }

    //-----------------------------------------------------------------------------------------------------
    private IEnumerator BuffDamageProcess()
    {
        m_InviateBtn.isEnabled = false;
        
        while (m_fTime > 0.0f)
        {
            // (int)(m_fTime * 1000) / 1000 is integer division, so only whole seconds show: 9.4
            // shows 9, then 8 a second later, down to 0 for the last 0.4.
            m_BtnText.text = string.Format("{0}초", (int)(m_fTime * 1000) / 1000);
            m_fTime--;
            yield return new WaitForSeconds(1);
       }

        // Restores the button text and re-enables it once the remaining time reaches zero or
        // below.
        m_BtnText.text = "초 대";
        m_InviateBtn.isEnabled = true;
    }
}
