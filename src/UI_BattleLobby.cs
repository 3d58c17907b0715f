/*
 * Battle lobby that shows three entries of m_datas at a time in a carousel of slots. Each Data
 * pairs a sprite name with the action run when that slot's enter button is clicked. Awake wires
 * the left and right arrows and the three slots, then SetSlots copies the first three entries onto
 * them. ClickLeft and ClickRight rotate the list by one and call SetSlots again, so the visible
 * slots always mirror m_datas[0], [1] and [2].
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_BattleLobby : BaseScene
{
    private class Data
    {
        public EventDelegate.Callback m_callback;
        public string m_strSprite = string.Empty;

        public Data(string strSprite, EventDelegate.Callback callback)
        {
            m_strSprite = strSprite;
            m_callback = callback;
        }
    }

    private class Slot
    {
        public UISprite m_sprite;
        public UIButton m_bt;

        public Slot(UISprite sp, UIButton bt)
        {
            m_sprite = sp;
            m_bt = bt;
        }
    }

    /// <summary>
    /// Order matters: the first three of these six entries are shown at start, and the arrows
    /// rotate the list as a ring.
    /// </summary>
    private List<Data> m_datas = new List<Data>()
    {
        new Data("img_war_1vs1", delegate() 
        {
            NetworkManager.instance.networkSender.SendPvpInfo();
        }),
        new Data("img_war_scuffle", delegate()
        {
            NetworkManager.instance.networkSender.SendFreeFightInfo();
        }),
        new Data("img_war_gold", delegate()
        {
            SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.GoldDungeonLobby);
        }),
        new Data("img_war_daydungeon", delegate()
        {
			DayOfTheWeekDungeonManager.instance.LobbyDungeonJoin();
        }),

        // 서버 테스트
        new Data("img_war_raid4", delegate()
        {
            Debug.Log("NpcToolStart");
            SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);
            // 몬스터들 정리
            NpcManager.instance.ClearLists();
            // 맵 인덱스 자체가 스폰 인덱스이다.
            SpawnDataManager.instance.EventTriggerIndex = NpcTestToolManager.instance.nMapIndex;
            // Test용 맵 인덱스 지정
            MapManager instMap = MapManager.instance;
            // The test tool's map index, also used above as the spawn trigger index, selects the
            // map sequence entry whose stage file name is loaded.
            instMap.m_strSceneMapName = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_FILE_NAME(CDataManager.dyMapDataSequenceIndex[(uint)NpcTestToolManager.instance.nMapIndex]);

            InGameManager.instance.m_bOffLine = true;
            SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eNPC_TEST_TOOL);
            LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eINGAME);
        }),

		// 서버 테스트
        new Data("img_war_tower", delegate()
        {
            SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.TrialTowerLobby);
        })
    };

    private List<Slot> m_slots = new List<Slot>();

	void Awake()
	{
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
		UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

        UIButton btLeft = transform.Find("ButtonGroup/Bt_Left").GetComponent<UIButton>();
        EventDelegate.Set(btLeft.onClick, () => { ClickLeft(); });
        UIButton btRight = transform.Find("ButtonGroup/Bt_Right").GetComponent<UIButton>();
        EventDelegate.Set(btRight.onClick, () => { ClickRight(); });

        // The slot count is fixed at three here and in SetSlots, so m_datas must hold at least
        // three entries.
        for (int i = 0; i < 3; i++)
        {
            UISprite spSlot = transform.Find("SlotGroup/Slot" + i + "/Sprite").GetComponent<UISprite>();
            UIButton btSlot = transform.Find("SlotGroup/Slot" + i + "/Bt_Enter").GetComponent<UIButton>();
            Slot slot = new Slot(spSlot, btSlot);
            m_slots.Add(slot);
        }

        SetSlots();
    }

    private void SetSlots()
    {
        for (int i = 0; i < 3; i++)
        {
            m_slots[i].m_sprite.spriteName = m_datas[i].m_strSprite;
            // Set replaces instead of adding, so each enter button only runs the callback of the
            // entry now shown in its slot.
            EventDelegate.Set(m_slots[i].m_bt.onClick, m_datas[i].m_callback);
        }
    }

    private void ClickLeft()
    {
        // last -> first
        Data last = m_datas[m_datas.Count - 1];
        m_datas.Remove(last);
        m_datas.Insert(0, last);
        SetSlots();
    }

    private void ClickRight()
    {
        // first -> last
        Data first = m_datas[0];
        m_datas.Remove(first);
        m_datas.Insert(m_datas.Count, first);
        SetSlots();
    }
}
