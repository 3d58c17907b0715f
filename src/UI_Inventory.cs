/*
 * Runs the inventory screen around a UI_InventoryItems list: Awake builds the list with seven
 * options and ClickInvenItem as its click handler, and outside the fight it also wires a back
 * button and the status panel. The shared inventoryStep works as a lock: at 0 a left click outside
 * the menu closes the inventory, while a popup sets it to 1 and ClickPopupClose clears it after a
 * delay. In normal mode a click opens an item popup; in selling mode it toggles the item in
 * InventoryManager's selected list and the matching checkbox. Closing sends the inventory to the
 * server, and in the fight the panel is closed and the network paused first.
 */
using System;
using UnityEngine;
using blame_messages;

public class UI_Inventory : BaseUIComponent
{
    [HideInInspector]
    public UI_InventoryItems m_inventoryItems;
    [HideInInspector]
    public UI_ItemPopup m_ItemPopup;

    private Camera m_uiCam;
    private bool m_bActive;

    /// <summary>
    /// The item list slides in from 800 units to the right and comes to rest at the origin.
    /// </summary>
    private readonly Vector3 START_POS = new Vector3(800, 0, 0);
    private readonly Vector3 END_POS = Vector3.zero;

    /// <summary>
    /// This tweener is taken from the item list's transform, so the list slides and this object
    /// does not.
    /// </summary>
    public TweenPosition m_tweenPosition;

    UILabel m_lbTitle;

    /// <summary>
    /// The inventory open now: the fight's, or the lobby's (a screen of its own, which SceneManager
    /// keeps as no component).
    /// </summary>
    public static UI_Inventory Current
    {
        get { return InGameManager.instance.m_uiInven != null ? InGameManager.instance.m_uiInven : FindObjectOfType<UI_Inventory>(); }
    }

    /// <summary>
    /// 최초 초기화 시켜줍니다.
    /// </summary>
    private void Awake()
    {
        m_lbTitle = transform.FindChild("UI_Deco/Lb_Title").GetComponent<UILabel>();
        m_lbTitle.text = CDataManager.m_LocalText["inven_full_en"];

        // The click camera is a sibling named Camera under this object's parent, and Update uses
        // it for raycasts.
        m_uiCam = transform.parent.FindChild("Camera").GetComponent<Camera>();
        m_inventoryItems = (UI_InventoryItems)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.InventoryItems);

        UI_InventoryItems.eOPTION[] options = new UI_InventoryItems.eOPTION[]
        {
            UI_InventoryItems.eOPTION.WEAPON,
            UI_InventoryItems.eOPTION.DEFENCE,
            UI_InventoryItems.eOPTION.ACCESSORY,
            UI_InventoryItems.eOPTION.JEWEL,
            UI_InventoryItems.eOPTION.ETC,
            UI_InventoryItems.eOPTION.POSSESSION_NUMBER,
            UI_InventoryItems.eOPTION.SELL,
        };

        // The tab and mode are reset before Init so that the list opens on weapons in normal,
        // non-selling mode.
        InventoryManager.instance.m_SelTabOption = UI_InventoryItems.eOPTION.WEAPON;
        InventoryManager.instance.m_InvenMode = InventoryManager.eINVEN_MODE.NORMAL;

        m_inventoryItems.Init(options, ClickInvenItem, null, null);

        //tween
        m_tweenPosition = UI_Menu.GetTweener<TweenPosition>(m_inventoryItems.transform);

        // Outside the fight the inventory is a screen of its own: its back button leaves it, and the
        // character's status (the fight menu's Status screen) opens with it, counted from the worn items.
        if (MainManager.instance.currentFlow != eMAIN_FLOW.eINGAME)
        {
            UI_BackButton backButton = (UI_BackButton)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
            // The back button sends the inventory to the server and then destroys this object.
            backButton.AddCallback(() => { NetworkManager.instance.networkSender.SendPutInInventory(); Destroy(gameObject); });
            PlayerInfo player = PlayerManager.instance.m_PlayerInfo[0];
            player.m_ItemStatus = new ItemStatus(player.curEquipItems.m_dicItems);
            player.playerCharBase.damageCalculationData.DataSetting(player, player.playerCharBase.m_BuffController);
            ((UI_MyCharacterInfo)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.MyCharacterInfo)).Show(null);
        }
    }

    private void Update()
    {
        // This acts on the release of the left button, and only while no popup holds inventoryStep
        // at 1.
        if (Input.GetMouseButtonUp(0))
        {
            if (m_inventoryItems.inventoryStep != 0)
                return;

            RaycastHit hit;
            Ray ray = m_uiCam.ScreenPointToRay(Input.mousePosition);
            // The ray reaches only 10 units. On no hit the collider stays null, which
            // SetInvenActive treats as a click outside the menu.
            Physics.Raycast(ray.origin, ray.direction, out hit, 10);
            SetInvenActive(hit.collider);
        }
    }

    public void Refresh()
    {
        m_inventoryItems.Refresh(null);
    }

    /// <summary>
    /// Opening activates this object and the list, slides the list in and selects the weapon tab;
    /// closing cancels sell mode and turns slow motion off. In both cases the list's object is
    /// switched and its table repositioned last.
    /// </summary>
    public void SetActiveInventory(bool bActive)
    {
        m_bActive = bActive;
        gameObject.SetActive(m_bActive);

        if (bActive)
        {
            UI_Menu.PlayTweenPosition(m_tweenPosition, START_POS, END_POS, delegate()
            {
                m_tweenPosition.transform.localPosition = Vector3.zero;
                // This runs once the slide ends: the position is snapped to zero, and on floor 2
                // before any rebirth, with the first tutorial present at floor step 1, that
                // tutorial step is completed.
                if (PlayerManager.instance.playerInfoList[0].m_CurFloor == 2 && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0 
                    && TutorialManager.instance.m_tutorial_1 != null && TutorialManager.instance.m_FoorStepInStep == 1)
                {
                    TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);
                }
            }, m_tweenPosition.duration);

            m_inventoryItems.InitTabWeapon();
        }
        else
        {
            InitSellMode();
            InGameManager.instance.SlowTimeScale(false);
        }

        m_inventoryItems.gameObject.SetActive(m_bActive);
        m_inventoryItems.SetTablePosition();
    }

    public bool GetActiveInventory()
    {
        return m_bActive;
    }

    /// <summary>
    /// 아이템 팝업 닫기...
    /// </summary>
    public void  CloseItemPopup()
    {
        if (m_ItemPopup != null)
        {
            m_ItemPopup.ClickClose();
        }
    }

    /// <summary>
    /// Invoke calls ClosePopup by name after the delay, so renaming that method breaks this. Until
    /// then inventoryStep stays 1, so the click that dismissed the popup cannot also close the
    /// inventory.
    /// </summary>
    public void ClickPopupClose()
    {
        Invoke("ClosePopup", InGameManager.instance.GetInvenCloseDelayTime());
    }

    public void InitSellMode()
    {
        m_inventoryItems.ClickCancelSell();
    }

    /// <summary>
    /// 장착된 아이템 팝업
    /// </summary>
    /// <param name="itemData"></param>
    private void ClickEquipedItem(ItemData itemData)
    {
        m_ItemPopup = (UI_ItemPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ItemPopup);

        UI_Inventory_ItemPopup.eBUTTON[] btns = new UI_Inventory_ItemPopup.eBUTTON[]
        {
            UI_Inventory_ItemPopup.eBUTTON.SELL_BLOCK,
            UI_Inventory_ItemPopup.eBUTTON.UPGRADE,
            UI_Inventory_ItemPopup.eBUTTON.UNEQUIP,
        };
        m_ItemPopup.Init(itemData, btns, UI_Inventory_ItemPopup.eCOMPARE.OFF);
    }
    /// <summary>
    /// 아이템 클릭시 팝업
    /// </summary>
    /// <param name="itemData"></param>
    private void ClickInvenItem(ItemData itemData)
    {
        // The mode is read from InventoryManager, so the same click opens a popup in NORMAL mode
        // and toggles the selection in SELLING mode; any other mode does nothing.
        switch (InventoryManager.instance.m_InvenMode)
        {
                // 상용모드일때
            case InventoryManager.eINVEN_MODE.NORMAL:

                //팝업 선택시 뉴 마크 삭제
                if(itemData.itemIsNew)
                    itemData.itemIsNew = false;

                if (itemData.ItemKind == ItemData.eITEM_KIND.JEWEL)
                {
                    //팝업 띄우지말자
                }
                else if (itemData == UserManager.instance.m_CurPlayingCharInfo.playerInfo.curEquipItems.m_dicItems[itemData.ItemSubKind])
                {
                    ClickEquipedItem(itemData);
                }
                else
                {
                    m_ItemPopup = (UI_ItemPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ItemPopup);
                    UI_Inventory_ItemPopup.eBUTTON[] btns = null;
                    // Locked items get SELL_BLOCK instead of SELL; both popups offer EQUIP and
                    // open with comparison on.
                    if (itemData.itemIsLock)
                    {
                        btns = new UI_Inventory_ItemPopup.eBUTTON[]
                        {
                            UI_Inventory_ItemPopup.eBUTTON.SELL_BLOCK,
                            UI_Inventory_ItemPopup.eBUTTON.EQUIP,
                        };
                    }
                    else
                    {
                        btns = new UI_Inventory_ItemPopup.eBUTTON[]
                        {
                            UI_Inventory_ItemPopup.eBUTTON.SELL,
                            UI_Inventory_ItemPopup.eBUTTON.EQUIP,
                        };
                    }
                    // Setting inventoryStep to 1 stops Update and SetInvenActive from closing the
                    // inventory while the popup is open.
                    m_inventoryItems.inventoryStep = 1;
                    m_ItemPopup.Init(itemData, btns, UI_Inventory_ItemPopup.eCOMPARE.ON);
                   

                }



                break;
                // 판매 선택 모드
            case InventoryManager.eINVEN_MODE.SELLING:

                // Only items in the Normal state can be picked for sale, and locked ones are
                // refused with a popup and return before the selection changes.
                if (itemData.m_eState == blame_messages.ItemStatus.Normal) //일반아이템일 경우만 판매가 가능하다
                {
                    if (itemData.itemIsLock) //잠금된 아이템은 판매 불가능
                    {
                        m_inventoryItems.inventoryStep = 1;
                        PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["cantLockItemSell_msg"], CDataManager.m_LocalText["ok"], 
                            delegate()
                            {
                                ClickPopupClose();
                            }
                        ,false);

                        return;
                    }
                    
                    // The selection toggles, so a second click removes the item again, and the
                    // matching content's checkbox is flipped to match.
                    if (InventoryManager.instance.m_selectedItems.Contains(itemData))
                    {
                        InventoryManager.instance.m_selectedItems.Remove(itemData);
                    }
                    else
                    {
                        InventoryManager.instance.m_selectedItems.Add(itemData);
                    }
                    for (int i = 0; i < m_inventoryItems.contents.Count; i++)
                    {
                        UI_Inventory_Content content = m_inventoryItems.contents[i];
                        if (content.item == itemData)
                        {
                            if (content.GetCheck())
                            {
                                content.SetCheck(false);
                            }
                            else
                            {
                                content.SetCheck(true);
                            }
                        }
                    }
                }
                else
                {
                    m_inventoryItems.inventoryStep = 1;
                    PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["cantsell_msg"], CDataManager.m_LocalText["ok"], 
                        delegate()
                        {
                            ClickPopupClose();
                        }
                    ,false);
            
                }
                break;
        }
    }
    private void ClosePopup()
    {
        m_inventoryItems.inventoryStep = 0;
    }
    /// <summary>
    /// Closes the inventory when the click hit nothing, or hit a collider tagged neither
    /// UI_IngameMenu nor TipPopup.
    /// </summary>
    void SetInvenActive(Collider hitCol)
    {
        int step = m_inventoryItems.inventoryStep;

        if (step != 0)
            return;

        if (hitCol == null || (!hitCol.CompareTag("UI_IngameMenu") && !hitCol.CompareTag("TipPopup")))
        {
            // On floor 2 before any rebirth, while the tutorial is unfinished, an outside click is
            // ignored during tutorial step 0 up to floor step 5, and a UIBUTTON step is completed
            // before the close.
            if (!TutorialManager.instance.m_CompleteTutoria && PlayerManager.instance.playerInfoList[0].m_CurFloor == 2 && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0)
            {
                if (TutorialManager.instance.m_TutoriaStep == 0 && TutorialManager.instance.m_FoorStepInStep < 6)
                    return;
				if(TutorialManager.instance.m_TutorialStepType == eTUTORIAL_STEP.UIBUTTON)
                TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);
            }

            ClickInvenClose();
            
        }
    }
    /// <summary>
    /// Outside the fight, the object is destroyed and the scene goes back; in the fight, the panel
    /// is closed first, then the network is paused and the inventory sent.
    /// </summary>
    public void ClickInvenClose()
    {
        // Outside the fight, closing saves the inventory and leaves its screen, as its back button does.
        if (MainManager.instance.currentFlow != eMAIN_FLOW.eINGAME)
        {
            NetworkManager.instance.networkSender.SendPutInInventory();
            Destroy(gameObject);
            SceneManager.instance.GoPrevScene();
            return;
        }

        SetInventoryClose();

        InGameManager.instance.NetworkPause(true);
        NetworkManager.instance.networkSender.SendPutInInventory();
    }


    private void SetInventoryClose()
    {

        //무조건 아이템 획득 했으면 나갈때 아이템 신규 뉴 마크 삭제
        for (int i = 0; i < InventoryManager.instance.inventoryItems.Count; ++i)
        {
            if (InventoryManager.instance.inventoryItems[i].itemIsNew)
            {
                InventoryManager.instance.inventoryItems[i].itemIsNew = false;
            }
        }

        m_inventoryItems.Refresh(null);
        InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Inven(false);

        //판매 모드를 취소 시킨다.
        InitSellMode();
        SetActiveInventory(false);

        InGameManager.instance.SetHideUI(true);
    }
}
