/*
 * Lobby scene for the gold dungeon: Awake opens the shared top, back and character-info UI, fills
 * the buff slots for the stage the player's level unlocks, and wires the inventory, skill and
 * start buttons. Starting saves the bought buff data, resets GoldDungeonManager's rewards and
 * sends the enter request for that stage.
 */
using UnityEngine;

public class UI_GoldDungeonLobby : BaseScene
{
    void Awake()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_GP);

        UI_MyCharacterInfo myCharInfo = (UI_MyCharacterInfo)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.MyCharacterInfo);
        // 로비의 캐릭터 정보는 켜진 채로 (Awake에서 꺼지므로 그 안에 붙는 컴포넌트가 Awake를 돌도록)
        myCharInfo.gameObject.SetActive(true);
        myCharInfo.Init(ClickEquipItem);
        SetRightInfo();

        //OnClickEvtFunc
        UIButton btnPosting = transform.Find("UI_GroupButton/Bt_Inventory").GetComponent<UIButton>();
        EventDelegate.Set(btnPosting.onClick, ClickInventory);
        btnPosting = transform.Find("UI_GroupButton/Bt_Skill").GetComponent<UIButton>();
        EventDelegate.Set(btnPosting.onClick, ClickSkill);
        btnPosting = transform.Find("UI_GroupButton/Bt_SinglePlayStart").GetComponent<UIButton>();
        EventDelegate.Set(btnPosting.onClick, ClickSinglePlayStart);

    }

    void Start()
    {
        UILabel lbitemInfo = transform.Find("UI_RightInfo/UI_BuffItemInfo/Lb_ItemInfo").GetComponent<UILabel>();
        // Start runs after Awake, so this prompt is shown until a slot toggle's onChange writes a
        // buff description.
        lbitemInfo.text = "버프아이템을 선택해 주세요.";
    }

    public void ShowLeftPopup(ItemData equipItem)
    {
        UI_VillagePCInfoPopup m_PCInfoPopup = (UI_VillagePCInfoPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.VillagePCInfoPopup);
        m_PCInfoPopup.Init(equipItem);
    }

    void SetRightInfo()
    {
        SetBuffItemInfo();
    }

    void SetBuffItemInfo()
    {
        UILabel lbItemInfo = transform.Find("UI_RightInfo/UI_BuffItemInfo/Lb_ItemInfo").GetComponent<UILabel>();
        // 미니샵 Bought Data Load
        CharacterLobbyInfo lobbyInfo = UserManager.instance.m_CurPlayingCharInfo;
        // Index 1 of gModeName is the key here, when saving in ClickSinglePlayStart and in
        // ChangeBuffItemInfo, so bought data loads and saves under one name.
        string szGModeName = lobbyInfo.gModeName[1];
        // GetStageIndex returns the last listed gold dungeon stage whose open level the player's
        // level meets, the same stage the start button sends.
        MapData md = MapManager.instance.GetMapDataByStageIndex(GoldDungeonManager.instance.GetStageIndex());
        lobbyInfo.LoadMiniShopBoughtData(szGModeName);
        SetMiniShopBuff(md);

        // Four toggles, slots 0 to 3, matching the four slots SetMiniShopBuff fills.
        for (int i = 0; i < 4; i++)
        {
            UIToggle m_tgBuffItem = transform.Find("UI_RightInfo/UI_BuffItemInfo/Slot" + i + "/Tg_Slot").GetComponent<UIToggle>();
            // A per-iteration copy, so each delegate keeps its own slot rather than the shared
            // loop variable's final value 4.
            int nIndex = i;
            EventDelegate.Add(m_tgBuffItem.onChange, delegate { ChangeBuffItemInfo(md, nIndex, lbItemInfo, m_tgBuffItem, m_tgBuffItem.value); });
        }
    }

    void ClickInventory()
    {
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Inventory);
    }

    void ClickSkill()
    {
    }

    void ClickSinglePlayStart()
    {
        CharacterLobbyInfo lobbyInfo = UserManager.instance.m_CurPlayingCharInfo;
        string szGModeName = lobbyInfo.gModeName[1];
        lobbyInfo.SaveMiniShopBoughtData(szGModeName);

        // Reset before the enter request so gold and kill count start at zero for the new run.
        GoldDungeonManager.instance.InitReward();
        NetworkManager.instance.networkSender.SendEnterGoldDungeon(GoldDungeonManager.instance.GetStageIndex());
    }

    void ChangeBuffItemInfo(MapData mData, int nIndex, UILabel lbItemInfo, UIToggle toggle, bool bCheck)
    {
        lbItemInfo.text = mData.ChooseMiniShopBuff(UserManager.instance.m_CurPlayingCharInfo.gModeName[1], nIndex, bCheck);
    }

    void SetMiniShopBuff(MapData mData)
    {
        UISprite spSkillIcon = null;
        UILabel lbItemGold;
        // Slots 0 to 2 look up both icon and gold label; slot 3 only looks up its gold label.
        for (int i = 0; i < 3; i++)
        {
            spSkillIcon = transform.Find("UI_RightInfo/UI_BuffItemInfo/Slot" + i + "/Sp_SkillIcon").GetComponent<UISprite>();
            lbItemGold = transform.Find("UI_RightInfo/UI_BuffItemInfo/Slot" + i + "/Lb_GoldValue").GetComponent<UILabel>();
            mData.SetMiniShopBuff(mData, ref spSkillIcon, ref lbItemGold, i);
        }

        lbItemGold = transform.Find("UI_RightInfo/UI_BuffItemInfo/Slot3/Lb_GoldValue").GetComponent<UILabel>();
        mData.SetMiniShopBuff(mData, ref spSkillIcon, ref lbItemGold, 3);
    }

    void ClickEquipItem(ItemData itemData)
    {
    }

    void ClickGoShop()
    {
        // Show is called only while the shop is hidden, so repeated clicks do nothing.
        if (!InGameManager.instance.m_uiShop.gameObject.activeSelf)
        {
            InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.STAT_ITEM);
        }
    }
}
