/*
 * Shows up to three other players in a multiplayer session, each slot with name, level, HP gauge,
 * HP percent and job icon. Start builds the slot table, then adds each PlayerInfo whose name
 * differs from the first playerInfoList entry and whose player object exists. Slot i always shows
 * m_userInfoList[i]. Update recomputes HP every frame, and a change to or from zero swaps the job
 * icon between class and dead icons. DeleteUserInfo marks a slot OFFLINE by hiding its HP gauge,
 * which stops HP and icon updates for it because both check that gauge's activeSelf.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class UI_MultiPlayUserInfo : BaseUIComponent
{
    /// <summary>
    /// Cached widgets for one player slot.
    /// </summary>
    private struct UserInfoUI
    {
        public GameObject m_goUserInfoUI;
        public UILabel m_lbName;
        public UILabel m_lbLv;
        public UISlider m_slHP;
        public UILabel m_lbHP;
        public UISprite m_spJob;
        public UISprite[] m_spAntenna;
    }
    /// <summary>
    /// Three slots, matched to list entries by index.
    /// </summary>
    private UserInfoUI[] m_userInfoUI = new UserInfoUI[3];

    /// <summary>
    /// Entries are only added; DeleteUserInfo leaves them in place so slot positions never shift.
    /// </summary>
    private List<PlayerInfo> m_userInfoList = new List<PlayerInfo>();

    /// <summary>
    /// Shared for level and HP text; each use clears it right after.
    /// </summary>
    StringBuilder m_strBuilder = new StringBuilder( );

    void Start( )
    {
        InitUserInfoUI();

        for (int i = 0; i < PlayerManager.instance.m_PlayerInfo.Count; i++)
        {
            if (PlayerManager.instance.m_PlayerInfo[i].strName == null)
                continue;

            // Players sharing a name with the first playerInfoList entry are skipped.
            if (!PlayerManager.instance.playerInfoList[0].strName.Equals(PlayerManager.instance.m_PlayerInfo[i].strName))
            {
                // The index is looked up again by name and used against m_PlayerInfo; -1 means not
                // found and skips the player.
                int iIndex = PlayerManager.instance.GetPlayerIndexByName(PlayerManager.instance.m_PlayerInfo[i].strName);
                if (iIndex != -1)
                {
                    // Players with no spawned object are not shown.
                    if (PlayerManager.instance.m_PlayerInfo[iIndex].playerObj == null)
                    {
                        continue;
                    }
                    AddUserInfo(PlayerManager.instance.m_PlayerInfo[iIndex]);
                }

            }
        }
    }

    private void InitUserInfoUI(  )
    {
        for (int i = 0; i < 3; ++i)
        {
            // Slot paths are Sp_User0 to Sp_User2.
            m_userInfoUI[i].m_goUserInfoUI = transform.Find("UserInfo/Sp_User" + i).gameObject;
            // Hidden until SetUserInfo has an entry for the slot.
            m_userInfoUI[i].m_goUserInfoUI.SetActive( false );

            m_userInfoUI[i].m_lbName = transform.Find("UserInfo/Sp_User" + i + "/Lb_Name").GetComponent< UILabel >( );
            m_userInfoUI[i].m_lbName.text = "-";

            m_userInfoUI[i].m_slHP = transform.Find("UserInfo/Sp_User" + i + "/Sl_HP").GetComponent< UISlider >( );
            m_userInfoUI[i].m_slHP.value = 1.0f;

            m_userInfoUI[i].m_lbLv = transform.Find("UserInfo/Sp_User" + i + "/Lb_Lv").GetComponent< UILabel >( );

            m_userInfoUI[i].m_lbHP = transform.Find("UserInfo/Sp_User" + i + "/Lb_HP").GetComponent< UILabel >( );
            m_userInfoUI[i].m_lbHP.text = "100%";
            
            m_userInfoUI[i].m_spJob = transform.Find("UserInfo/Sp_User" + i + "/Sp_CharJob").GetComponent< UISprite >( );
            
            // Three antenna sprites per slot are cached here.
            m_userInfoUI[i].m_spAntenna = new UISprite[3];
            for (int j = 0; j < 3; ++j)
            {
                m_userInfoUI[i].m_spAntenna[j] = transform.Find("UserInfo/Sp_User" + i + "/Sp_Antenna/" + "Sp_Antenna" + j).GetComponent<UISprite>();
            }
        }
    }

    private void SetUserInfo( )
    {
        for (int i = 0; i < m_userInfoUI.Length; ++i)
        {
            // Slots past the list count are hidden.
            if (i < m_userInfoList.Count)
            {
                // A slot whose gauge was hidden by DeleteUserInfo keeps its old name and level.
                if (m_userInfoList[i].strName != null && m_userInfoUI[i].m_slHP.gameObject.activeSelf )
                {
                    if (!m_userInfoUI[i].m_goUserInfoUI.activeInHierarchy)
                    {
                        m_userInfoUI[i].m_goUserInfoUI.SetActive(true);
                    }
                    // 유저 이름, 레벨

                    m_userInfoUI[i].m_lbName.text = m_userInfoList[i].strName;

                    // Level 12 becomes "Lv12".
                    m_strBuilder.AppendFormat("Lv{0}", m_userInfoList[i].level);
                    m_userInfoUI[i].m_lbLv.text = m_strBuilder.ToString();
                    m_strBuilder.Remove(0, m_strBuilder.Length);
                }
            }
            else
            {
                if (m_userInfoUI[i].m_goUserInfoUI.activeInHierarchy)
                {
                    m_userInfoUI[i].m_goUserInfoUI.SetActive(false);
                }
            }
        }
    }

    private void AddUserInfo( PlayerInfo playerInfo )
    {
        m_userInfoList.Add(playerInfo);
        
        // 유저 이름, 레벨
        SetUserInfo();
        // Only the newest slot's icon is set here; earlier slots keep theirs.
        SetUserClass(m_userInfoList.Count - 1);
    }

    public void DeleteUserInfo(string strDeletedUserName)
    {
        for (int i = 0; i < m_userInfoList.Count; ++i)
        {
            if (strDeletedUserName.Equals(m_userInfoList[i].strName))
            {
                for (int j = 0; j < m_userInfoUI.Length; ++j)
                {
                    // The slot is found by its label text, which SetUserInfo wrote earlier.
                    if (m_userInfoUI[j].m_lbName.text.Equals(m_userInfoList[i].strName))
                    {
                        m_userInfoUI[j].m_lbHP.text = "OFFLINE";
                        m_userInfoUI[j].m_slHP.gameObject.SetActive( false );
                    }
                }
                // Stops after the first list entry with that name.
                break;
            }
        }
    }
    
    /// <summary>
    /// 유저 HP 갱신
    /// </summary>
    private void SetUserHP( )
    {
        for (int i = 0; i < m_userInfoList.Count; ++i)
        {
            if (m_userInfoUI[i].m_slHP.gameObject.activeSelf)
            {
                float fCURRENT_HIT_POINT = (float) m_userInfoList[i].playerCharBase.damageCalculationData.fCURRENT_HIT_POINT;
                float fMAX_HIT_POINT = (float)m_userInfoList[i].playerCharBase.damageCalculationData.fMAX_HIT_POINT;
                float fResultValue = fCURRENT_HIT_POINT / fMAX_HIT_POINT;

                // HP is truncated to whole percent: 733 of 1000 gives 0.733, then 73, then 0.73 on
                // the gauge and "73%".
                int iResultValue = (int)(fResultValue * 100.0f);
                fResultValue = iResultValue / 100.0f;

                // Zero HP is forced to exactly 0; nonzero HP under 1% also truncates to 0.
                if (fCURRENT_HIT_POINT == 0)
                {
                    fResultValue = 0;
                }

                float fOldHPValue = m_userInfoUI[i].m_slHP.value;
                m_userInfoUI[i].m_slHP.value = fResultValue;
                // Text and icon change only when the truncated value changes, so small changes
                // within one percent skip the rebuild.
                if ( fOldHPValue != fResultValue )
                {
                    m_strBuilder.AppendFormat("{0}%", (int)(fResultValue * 100));
                    m_userInfoUI[i].m_lbHP.text = m_strBuilder.ToString();
                    m_strBuilder.Remove(0, m_strBuilder.Length);

                    // Reaching zero or leaving zero refreshes the job icon.
                    if (fResultValue == 0 && fOldHPValue != 0)
                    {
                        SetUserClass(i);
                    }
                    if (fResultValue != 0 && fOldHPValue == 0)
                    {
                        SetUserClass(i);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 유저 직업 변경
    /// </summary>
    /// <param name="p_iIndex"></param>
    private void SetUserClass(int p_iIndex)
    {
        // Acts only on slot p_iIndex, and only while its gauge is active and the index is within
        // the list.
        for (int i = 0; i < m_userInfoList.Count; ++i)
        {
            if (m_userInfoUI[i].m_slHP.gameObject.activeSelf && i == p_iIndex)
            {
                float fCURRENT_HIT_POINT = (float)m_userInfoList[i].playerCharBase.damageCalculationData.fCURRENT_HIT_POINT;

                // The icon follows raw HP, so a player under 1% shows the class icon with a 0%
                // gauge.
                if (fCURRENT_HIT_POINT != 0)
                {
                    switch (m_userInfoList[i].jobType)
                    {
                        case eCharacter.eWarrior:
                            m_userInfoUI[i].m_spJob.spriteName = "ico_raid_worrior";
                            break;
                        case eCharacter.eWizard:
                            m_userInfoUI[i].m_spJob.spriteName = "ico_raid_magician";
                            break;
                        // Archers keep whatever sprite the slot already had.
                        case eCharacter.eArcher:
                            break;
                    }

                    // Alive players get an orange level label, dead ones gray.
                    m_userInfoUI[i].m_lbLv.color = new Color(1.0f, 0.702f, 0.313f, 1.0f);
                }
                else
                {
                    m_userInfoUI[i].m_spJob.spriteName = "ico_raid_dead";
                    m_userInfoUI[i].m_lbLv.color = new Color(0.54f, 0.54f, 0.54f, 1.0f);
                }

                break;
            }
        }
    }

    /// <summary>
    /// HP is polled every frame rather than pushed by events.
    /// </summary>
    void Update( )
    {
        // HP
        SetUserHP();
    }


}
