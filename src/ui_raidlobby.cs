/*
 * Runs the raid lobby scene: four party slots, each with a character model, name, level, class
 * icon and leader or guest marker, plus controls for the leader. Awake caches each slot's widgets,
 * and SetPartyInfo must come after it; each call syncs the slots with RaidManager's member list,
 * then applies and clears its pending removals. SetUtil shows invite, start and public-toggle
 * buttons when the first entry of playerInfoList leads the raid, otherwise a waiting message. The
 * back button leaves the party by resetting RaidManager's member state and telling the server.
 */
using blame_messages;
using System.Collections.Generic;
using UnityEngine;

public class UI_RaidLobby : BaseScene
{
    /// <summary>
    /// Cached widgets of one party slot plus the model currently spawned in it; m_goCharacter is
    /// null when the slot shows no model.
    /// </summary>
    private class RaidUserInfo
    {
        public UILabel m_lbSlotName;
        public UILabel m_lbSlotLevel;
        public UISprite m_spCharacterIcon;
        public UISprite m_spBackGround;
        public GameObject m_goCharacter;
        public Transform m_trPosition;
        public UISprite m_spMaster;
        public UILabel m_lbGuest;
    }

    /// <summary>
    /// One entry per slot in slot order 0 to 3; SetPartyInfo fills them from the front.
    /// </summary>
    private List<RaidUserInfo> m_RaidUserInfo;
    private GameObject m_goMaster;
    private GameObject m_goNoneMaster;

    private void Awake()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        UI_BackButton backButton = (UI_BackButton)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
        // Pressing back runs ExitRaidParty.
        backButton.AddCallback(new EventDelegate.Callback(ExitRaidParty));

        // 새로운 방식 티켓, 골드 출력 시스템
        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

        m_RaidUserInfo = new List<RaidUserInfo>();
        // Slot objects Sp_PartySlot0 to Sp_PartySlot3 must exist under SlotGroup; a missing child
        // makes Find return null and the GetComponent call throw.
        int nMemberCount = 4;

        m_goMaster = base.transform.Find("BottomUtilGroup/Master").gameObject;
        m_goNoneMaster = base.transform.Find("BottomUtilGroup/NoneMaster").gameObject;

        GameObject goTitle = base.transform.Find("UI_Title/Lb_Title").gameObject;
        if (goTitle != null)
        {
            UILabel lbTitle = goTitle.GetComponent<UILabel>();
            MapData mapData = RaidManager.instance.GetMapDataCurRaidDungeon();
            if (mapData != null)
            {
                // The title stays unchanged when no map data is found for the current raid
                // dungeon.
                lbTitle.text = mapData.StageName;
            }
        }

        for (int i = 0; i < nMemberCount; ++i)
        {
            RaidUserInfo raidUserInfo = new RaidUserInfo();
            {
                raidUserInfo.m_goCharacter = null;
                raidUserInfo.m_lbSlotName = base.transform.Find("SlotGroup/Sp_PartySlot" + i + "/Lb_Name").GetComponent<UILabel>();
                raidUserInfo.m_lbSlotLevel = base.transform.Find("SlotGroup/Sp_PartySlot" + i + "/Lb_Level").GetComponent<UILabel>();
                raidUserInfo.m_spCharacterIcon = base.transform.Find("SlotGroup/Sp_PartySlot" + i + "/Sp_CharacterIcon").GetComponent<UISprite>();
                raidUserInfo.m_spBackGround = base.transform.Find("SlotGroup/Sp_PartySlot" + i + "/Sp_BackGround").GetComponent<UISprite>();
                raidUserInfo.m_spMaster = base.transform.Find("SlotGroup/Sp_PartySlot" + i + "/Sp_PartyMasterDeco").GetComponent<UISprite>();
                raidUserInfo.m_lbGuest = base.transform.Find("SlotGroup/Sp_PartySlot" + i + "/Lb_Guest").GetComponent<UILabel>();

                raidUserInfo.m_trPosition = base.transform.Find("SlotGroup/Sp_PartySlot" + i + "/CharacterPosition");

                // Leader and guest markers stay hidden until SetPartyInfo assigns a member.
                raidUserInfo.m_spMaster.gameObject.SetActive(false);
                raidUserInfo.m_lbGuest.gameObject.SetActive(false);
            }

            m_RaidUserInfo.Add(raidUserInfo);
        }
    }

    public void SetPartyInfo()
    {
        int nSlotIndex = -1;
        int nRaidUserIndex = 0;

        // playerInfoList[0] is compared with the leader name; the same entry gets the
        // raid_party_me background below, so the code treats it as the local player.
        if(RaidManager.instance.m_MasterRaidName.Equals(PlayerManager.instance.playerInfoList[0].strName))
        {
            SetUtil(true);
        }
        else
        {
            SetUtil(false);
        }

        // nRaidUserIndex advances only for members with a name, so filled slots are packed from
        // slot 0: members A, empty, B put A in slot 0 and B in slot 1, and slots 2 and 3 are reset
        // below. The loop assumes no more named members than the four slots.
        for (int i = 0; i < RaidManager.instance.m_PartyMemberList.Length; ++i)
        {
            if (RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName != null)
            {
                // A slot that already shows this member keeps its model, so repeated calls do not
                // spawn duplicates; the leader badges are still updated.
                if (m_RaidUserInfo[nRaidUserIndex].m_goCharacter == null
                    || !RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName.Equals(m_RaidUserInfo[nRaidUserIndex].m_lbSlotName.text))
                {
                    // A slot whose name no longer matches loses its old model before the new
                    // member's model is created.
                    if (m_RaidUserInfo[nRaidUserIndex].m_goCharacter != null)
                    {
                        GameObject.DestroyObject(m_RaidUserInfo[nRaidUserIndex].m_goCharacter);
                    }

                    if (RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName.Equals(PlayerManager.instance.playerInfoList[0].strName))
                    {
                        m_RaidUserInfo[nRaidUserIndex].m_spBackGround.spriteName = "raid_party_me";
                    }
                    else
                    {
                        m_RaidUserInfo[nRaidUserIndex].m_spBackGround.spriteName = "raid_party_on";
                    }


                    m_RaidUserInfo[nRaidUserIndex].m_lbSlotName.text = RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName;
                    m_RaidUserInfo[nRaidUserIndex].m_lbSlotLevel.text = RaidManager.instance.m_PartyMemberList[i].rMemInfo.level.ToString();

                    // The icon is set on the slot index from the member entry at i.
                    SetCharacterIcon(nRaidUserIndex, i);

                    // Gives CreateCharacter an equipment dictionary even when none was set.
                    if (RaidManager.instance.m_PartyMemberList[i].rMemInfo.equipedItems == null)
                    {
                        RaidManager.instance.m_PartyMemberList[i].rMemInfo.equipedItems =
                            new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();
                    }

                    m_RaidUserInfo[nRaidUserIndex].m_goCharacter = CharacterFactory.CreateCharacter(RaidManager.instance.m_PartyMemberList[i].rMemInfo, SceneManager.eMAP_CREATE_TYPE.UI);
                    m_RaidUserInfo[nRaidUserIndex].m_goCharacter.transform.parent = m_RaidUserInfo[nRaidUserIndex].m_trPosition;
                    m_RaidUserInfo[nRaidUserIndex].m_goCharacter.transform.localPosition = Vector3.zero;
                    // The model sits at the slot anchor, turned 180 degrees around Y.
                    m_RaidUserInfo[nRaidUserIndex].m_goCharacter.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    m_RaidUserInfo[nRaidUserIndex].m_goCharacter.transform.localScale = Vector3.one;
                }

                // Runs for every named member, even when the model was kept, so a change of leader
                // updates the markers.
                if (RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName.Equals(RaidManager.instance.m_MasterRaidName))
                {
                    m_RaidUserInfo[nRaidUserIndex].m_spMaster.gameObject.SetActive(true);
                    m_RaidUserInfo[nRaidUserIndex].m_lbGuest.gameObject.SetActive(false);
                }
                else
                {
                    m_RaidUserInfo[nRaidUserIndex].m_spMaster.gameObject.SetActive(false);
                    m_RaidUserInfo[nRaidUserIndex].m_lbGuest.gameObject.SetActive(true);
                }

                ++nRaidUserIndex;
            }
        }

        // Slots past the last named member return to the empty state and lose their models.
        for (int j = nRaidUserIndex; j < m_RaidUserInfo.Count; ++j)
        {
            if (m_RaidUserInfo[j].m_goCharacter != null)
            {
                GameObject.DestroyObject(m_RaidUserInfo[j].m_goCharacter);
                m_RaidUserInfo[j].m_goCharacter = null;
            }
            m_RaidUserInfo[j].m_lbSlotName.text = null;
            m_RaidUserInfo[j].m_lbSlotLevel.text = null;
            m_RaidUserInfo[j].m_spCharacterIcon.gameObject.SetActive(false);
            m_RaidUserInfo[j].m_spBackGround.spriteName = "raid_party_off";
            m_RaidUserInfo[j].m_spMaster.gameObject.SetActive(false);
            m_RaidUserInfo[j].m_lbGuest.gameObject.SetActive(false);
        }

        nRaidUserIndex = 0;

        // Runs after the slot pass, so a removed member was still shown there and is cleared here.
        // The name must still be found by GetMemberIndexByName, because its result indexes
        // m_PartyMemberList directly.
        for (int i = 0; i < RaidManager.instance.m_DeletedMembers.Length; ++i)
        {
            // 삭제되어야할 맴버가 있나 체크
            if (RaidManager.instance.m_DeletedMembers[i] != null)
            {
                // 삭제되어야할 맴버의 슬롯을 체크해서 슬롯 정보 초기화
                nSlotIndex = RaidManager.instance.GetMemberIndexByName(RaidManager.instance.m_DeletedMembers[i]);
                for (int j = 0; j < m_RaidUserInfo.Count; ++j)
                {
                    // The slot is found by its label text rather than nSlotIndex, since slots are
                    // packed and slot numbers need not match member indices.
                    if (m_RaidUserInfo[j].m_lbSlotName.text.Equals(RaidManager.instance.m_PartyMemberList[nSlotIndex].rMemInfo.strName))
                    {
                        m_RaidUserInfo[j].m_lbSlotName.text = null;
                        m_RaidUserInfo[j].m_lbSlotLevel.text = null;
                        m_RaidUserInfo[j].m_spCharacterIcon.gameObject.SetActive(false);
                        m_RaidUserInfo[j].m_spBackGround.spriteName = "raid_party_off";

                        m_RaidUserInfo[j].m_spMaster.gameObject.SetActive(false);

                        // The slot's model reference is cleared after this Destroy, so the slot
                        // can be rebuilt on a later refresh.
                        GameObject.DestroyObject(m_RaidUserInfo[j].m_goCharacter);
                        m_RaidUserInfo[j].m_goCharacter = null;

                        // The member's player object in PlayerManager is also hidden when it
                        // exists.
                        int nIndex = PlayerManager.instance.GetPlayerIndexByName(RaidManager.instance.m_DeletedMembers[i]);
                        if (nIndex != -1 && PlayerManager.instance.m_PlayerInfo[nIndex].playerObj != null)
                        {
                            PlayerManager.instance.m_PlayerInfo[nIndex].playerObj.SetActive(false);
                        }
                        break;
                    }
                }
                // 매니저의 멤버 이름 초기화
                RaidManager.instance.m_PartyMemberList[nSlotIndex].rMemInfo.strName = null;
                // deleteMember 도 초기화
                RaidManager.instance.m_DeletedMembers[i] = null;
            }
        }
    }

    /// <summary>
    /// Slots are packed, so nPlayerIndex picks the slot and nMemberIndex the member entry. A job
    /// outside the three cases leaves the previous sprite but still shows the icon.
    /// </summary>
    private void SetCharacterIcon(int nPlayerIndex, int nMemberIndex)
    {
        m_RaidUserInfo[nPlayerIndex].m_spCharacterIcon.gameObject.SetActive(true);
        switch (RaidManager.instance.m_PartyMemberList[nMemberIndex].rMemInfo.jobType)
        {
            case eCharacter.eWarrior:
                m_RaidUserInfo[nPlayerIndex].m_spCharacterIcon.spriteName = "ico_worrior_S";
                break;
            case eCharacter.eArcher:
                m_RaidUserInfo[nPlayerIndex].m_spCharacterIcon.spriteName = "eArcher";
                break;
            case eCharacter.eWizard:
                m_RaidUserInfo[nPlayerIndex].m_spCharacterIcon.spriteName = "ico_magician_S";
                break;
            default: break;
        }
    }

    /// <summary>
    /// EventDelegate.Set replaces the previous handler, so calling this from every SetPartyInfo
    /// does not stack click handlers.
    /// </summary>
    private void SetUtil(bool bCheckMaster)
    {
        if (bCheckMaster)
        {
            m_goMaster.gameObject.SetActive(true);
            m_goNoneMaster.gameObject.SetActive(false);

            UIButton buttonComponent;

            // 초대 버튼 구성
            buttonComponent = m_goMaster.transform.Find("Bt_Invite").GetComponent<UIButton>();
            EventDelegate.Set(buttonComponent.onClick, () =>
            {
                ClickInviteButton();
            });

            // 게임 시작 버튼 구성
            buttonComponent = m_goMaster.transform.Find("Bt_Start").GetComponent<UIButton>();
            EventDelegate.Set(buttonComponent.onClick, () =>
            {
                ClickStartButton();
            });

            // 공개 설정 버튼 구성
            buttonComponent = m_goMaster.transform.Find("Bt_ChangePublinc").GetComponent<UIButton>();
            EventDelegate.Set(buttonComponent.onClick, () =>
            {
                ClickChangePublicButton();
            });
        }
        else
        {
            // Non-leaders get only the waiting message.
            m_goMaster.gameObject.SetActive(false);
            m_goNoneMaster.gameObject.SetActive(true);

            UILabel labelComponent = m_goNoneMaster.transform.Find("Lb_Guide").GetComponent<UILabel>();
            labelComponent.text = "파티원을 모으는 중입니다\n잠시만 기다려 주세요......";
        }

        // Called in both branches; SetPublic reads widgets under m_goMaster even while it is
        // inactive, which Transform.Find allows.
        SetPublic();
    }

    public void SetPublic()
    {
        UIButton buttonComponent = m_goMaster.transform.Find("Bt_ChangePublinc").GetComponent<UIButton>();
        UILabel labelComponent = m_goMaster.transform.Find("Bt_ChangePublinc/Lb_Invite").GetComponent<UILabel>();

        // publicOpen holds Sp_RoomClose and publicClose holds Sp_RoomOpen, so a public raid shows
        // Sp_RoomOpen and a private one Sp_RoomClose.
        Transform publicOpen = base.transform.Find("UI_RoomState/Sp_RoomClose");
        Transform publicClose = base.transform.Find("UI_RoomState/Sp_RoomOpen");

        // Both are hidden first so that exactly one is visible afterwards.
        publicOpen.gameObject.SetActive(false);
        publicClose.gameObject.SetActive(false);

        if (RaidManager.instance.m_bPublicRaid)
        {
            // A public raid disables the toggle button; only a private raid gets the
            // switch-to-public label.
            buttonComponent.isEnabled = false;
            publicClose.gameObject.SetActive(true);
        }
        else
        {
            labelComponent.text = "공개 방 전환";
            publicOpen.gameObject.SetActive(true);
        }
    }

    void ExitRaidParty()
    {
        // After this the slot list is empty, so the slot widgets are no longer reachable through
        // it.
        m_RaidUserInfo.Clear();

        // Pending removals are dropped and member names cleared so RaidManager holds no members
        // from this party.
        for (int i = 0; i < RaidManager.instance.m_DeletedMembers.Length; ++i)
        {
            RaidManager.instance.m_DeletedMembers[i] = null;
        }

        for (int i = 0; i < RaidManager.instance.m_PartyMemberList.Length; ++i)
        {
            // Entries without member info are skipped.
            if (RaidManager.instance.m_PartyMemberList[i].rMemInfo != null)
            {
                RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName = null;
            }
        }

        // The game mode is reset before the exit request is sent.
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);

        NetworkManager.instance.networkSender.SendExitRaid();
    }

    void ClickInviteButton()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.RaidInvite);
    }

    void ClickStartButton()
    {
        // The stage is looked up by RaidManager.dungeonID; nothing is sent when it has no map
        // data.
        MapData mapData = MapManager.instance.GetMapDataByStageIndex(RaidManager.instance.dungeonID);
        if (mapData != null)
        {
            // The theme is stored locally before the start request is sent.
            InGameManager.instance.m_CurTheme = mapData.ThemeIndex;
            NetworkManager.instance.networkSender.SendStartMulti();
        }
    }

    void ClickChangePublicButton()
    {
        // Requests the opposite of the current setting; m_bPublicRaid is not changed here, so the
        // display updates only when SetPublic runs after it changes.
        NetworkManager.instance.networkSender.SendChangePublic(!RaidManager.instance.m_bPublicRaid);
    }
}
