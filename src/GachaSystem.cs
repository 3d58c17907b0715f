/*
 * Runs the result screen of a random-box draw. Each collected summon result becomes a card, placed
 * at a slot of the chosen tier and tied to an anchor effect, and the menu, retry and close buttons
 * appear only after every card's animation completes. Awake builds the collections and finds the
 * anchors. AddSummonData must be called for every result before ON, because ON reads the list at
 * once to build the cards. Each card adds one entry to a countdown queue, and
 * SummonCardAnimationComplete removes one entry per finished card. Every button handler calls
 * ShutDown, which destroys the cards and then this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ObteVex;
using blame_messages;
using UnityEngine;


public class GachaSystem : KSMono
{
	public delegate void Closedelegate();
	public event Closedelegate OnFinished;
	public event Closedelegate OnSummonMenu;

    /// <summary>
    /// Card positions per tier, one per slot; index i here pairs with index i of m_dicFXPotisions,
    /// so both lists for a tier must keep the same length and order. NORMAL has 3 slots, HIGH 5,
    /// and PREMIUM and ROYAL 10 each, which caps how many results a draw of that tier can show.
    /// </summary>
    private static Dictionary<ERandomBoxTier, List<Vector3>> m_dicCradPotisions = new Dictionary<ERandomBoxTier, List<Vector3>>()
    {
        {
            ERandomBoxTier.NORMAL,
            new List<Vector3>
            {
                new Vector3(0, 182, 0),
                new Vector3(229, -27, 0),
                new Vector3(-163, -81, 0),
            }
        },
        {
            ERandomBoxTier.HIGH,
            new List<Vector3>
            {
                new Vector3(0, 182, 0),
                new Vector3(229, 116, 0),
                new Vector3(163, -103, 0),
                new Vector3(-127, -103, 0),
                new Vector3(-221.8f, 116, 0),
            }
        },
        {
            ERandomBoxTier.PREMIUM,
            new List<Vector3>
            {
                new Vector3(120, 182, 0),
                new Vector3(265, 125, 0),
                new Vector3(406, 13, 0),
                new Vector3(265, -80, 0),
                new Vector3(120, -156, 0),
                new Vector3(-120, -182, 0),
                new Vector3(-256, 125, 0),
                new Vector3(-406, 13, 0),
                new Vector3(-265, -80, 0),
                new Vector3(-120, 182, 0),
            }
        },
        {
            ERandomBoxTier.ROYAL,
            new List<Vector3>
            {
                new Vector3(120, 182, 0),
                new Vector3(265, 125, 0),
                new Vector3(406, 13, 0),
                new Vector3(265, -80, 0),
                new Vector3(120, -156, 0),
                new Vector3(-120, -182, 0),
                new Vector3(-256, 125, 0),
                new Vector3(-406, 13, 0),
                new Vector3(-265, -80, 0),
                new Vector3(-120, 182, 0),
            }
        }
    };

    /// <summary>
    /// Positions given to the anchor objects for each slot, in the same slot order as the card
    /// table above; the ROYAL count of 10 also sets how many anchors Init looks up.
    /// </summary>
    private static Dictionary<ERandomBoxTier, List<Vector3>> m_dicFXPotisions = new Dictionary<ERandomBoxTier, List<Vector3>>()
    {
        {
            ERandomBoxTier.NORMAL,
            new List<Vector3>
            {
                new Vector3(-8, 366, 1269),
                new Vector3(460, -61, 1269),
                new Vector3(-342, -173, 1269),
            }
        },
        {
            ERandomBoxTier.HIGH,
            new List<Vector3>
            {
                new Vector3(-8, 366, 1269),
                new Vector3(461, 234, 1269),
                new Vector3(326, -219, 1269),
                new Vector3(-266, -219, 1269),
                new Vector3(-462, 232, 1269),
            }
        },
        {
            ERandomBoxTier.PREMIUM,
            new List<Vector3>
            {
                new Vector3(237, 367, 1269),
                new Vector3(535, 251, 1269),
                new Vector3(825, 20, 1269),
                new Vector3(534, -171, 1269),
                new Vector3(239, -324, 1269),
                new Vector3(-252, -379, 1269),
                new Vector3(-552, -172, 1269),
                new Vector3(-840, 18, 1269),
                new Vector3(-535, 252, 1269),
                new Vector3(-256, 367, 1269),
            }
        },
        {
            ERandomBoxTier.ROYAL,
            new List<Vector3>
            {
                new Vector3(237, 367, 1269),
                new Vector3(535, 251, 1269),
                new Vector3(825, 20, 1269),
                new Vector3(534, -171, 1269),
                new Vector3(239, -324, 1269),
                new Vector3(-252, -379, 1269),
                new Vector3(-552, -172, 1269),
                new Vector3(-840, 18, 1269),
                new Vector3(-535, 252, 1269),
                new Vector3(-256, 367, 1269),
            }
        }
    };

    private GachaRenderSetting m_kRenderSetting = null;
    private Transform m_kSummonCardsTran = null;
    private ShopData m_kPurchaseData = null;
    /// <summary>
    /// Draw results paired with their pet info. AddSummonData fills it, MakeSummonCard reads it
    /// once during ON, and ShutDown clears it.
    /// </summary>
    public List<KeyValuePair<SummonData, PetInfo>> m_listSummonData = null;
    private ERandomBoxTier m_eSelectedRandomBox = ERandomBoxTier.NORMAL;
    private Queue<SummonCard> m_listCards = null;
    private SummonCard m_kCurrCard = null;
    private GameObject m_kUiCashObject = null;
    private UILabel m_kCashLabel = null;
    private GameObject m_kOpenButtonObject = null;
    private GameObject m_kSummonMenuObject = null;
    private GameObject m_kRetryObject = null;
    private GameObject m_kCloseObject = null;
    private UILabel m_kCostTitle = null;
    private UISprite m_kCostIcon = null;
    private UILabel m_kCostText = null;
    private Transform m_kUiGachaTran = null;

    /// <summary>
    /// Its length must be at least the slot count of the selected tier, since MakeSummonCard
    /// indexes it by slot.
    /// </summary>
    [SerializeField]
    private GameObject[] m_arrayAnchors;

    /// <summary>
    /// Card GameObjects, kept only so ShutDown can destroy them.
    /// </summary>
    private Queue<GameObject> m_queueChildObject = null;
    /// <summary>
    /// Holds one entry per created card and works as a countdown of cards whose animation has not
    /// finished yet.
    /// </summary>
    private Queue<Action> m_queueSummonCardAnimationComplete = null;

    /// <summary>
    /// Write-only; ON overwrites the same field from its own argument, so a value set here before
    /// ON does not survive it.
    /// </summary>
    public ShopData PurchaseData
    {
        set { m_kPurchaseData = value; }
    }

    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Runs from Awake, so the collections exist before AddSummonData or ON add to them.
    /// </summary>
    private void Init()
    {
        m_queueSummonCardAnimationComplete = new Queue<Action>();
        m_listSummonData = new List<KeyValuePair<SummonData, PetInfo>>();
        m_listCards = new Queue<SummonCard>();
        m_queueChildObject = new Queue<GameObject>();
        m_kRenderSetting = GetComponent<GachaRenderSetting>();
        // The prefab's hidden card anchors, one a card place; blank art holds none, so they are its named children.
        if (m_arrayAnchors == null || m_arrayAnchors.Length == 0)
        {
            // Each child from Anchor0 to Anchor9 must exist, or reading gameObject from a null
            // Find result throws; every anchor starts inactive until MakeSummonCard assigns it a
            // card.
            m_arrayAnchors = new GameObject[m_dicFXPotisions[ERandomBoxTier.ROYAL].Count];
            for (int i = 0; i < m_arrayAnchors.Length; ++i)
                (m_arrayAnchors[i] = transform.Find("Anchor" + i).gameObject).SetActive(false);
        }
        SoundManager.instance.PlayFx("FX_Gacha_Rolling", Vector3.zero);
    }

    /// <summary>
    /// Finds the button named for the text key under the gacha UI root, returns it through kObject,
    /// binds callback to its click list and sets its active state.
    /// </summary>
    private void SetButton(ref GameObject kObject, EGachaLocalTextKey eTextKey, EventDelegate.Callback callback, bool bActive)
    {
        Transform kTran = null;
        UIButton kButton = null;
        UILabel kText = null;
        string sName = GachaLocalTextKey.GetObjectName(eTextKey);
        kTran = m_kUiGachaTran.FindChild(sName);
        kObject = kTran.gameObject;
        kButton = kTran.GetComponent<UIButton>();
        EventDelegate.Set(kButton.onClick, callback);
        kObject.SetActive(bActive);

        kTran = m_kUiGachaTran.FindChild("Text");

        // Without a Text child the label is left as it was.
        if (kTran == null)
            return;

        kText = kTran.GetComponent<UILabel>();
        kText.text = GachaLocalTextKey.GetLocalText(eTextKey);
    }

    public void AddSummonData(SummonData kSummonData, PetInfo kPetInfo)
    {
        m_listSummonData.Add(new KeyValuePair<SummonData, PetInfo>(kSummonData, kPetInfo));
    }

    public void ON(Transform a_kUiGachaTran, ShopData kPuchaseData)
    {
        Transform kTran = null;
        m_kUiGachaTran = a_kUiGachaTran;
        m_kSummonCardsTran = m_kUiGachaTran.FindChild("SummonCards");
        m_kPurchaseData = kPuchaseData;
        // The shop entry's Index is cast straight to the tier, so it must match an ERandomBoxTier
        // value; a value missing from the position tables makes the lookups in MakeSummonCard
        // throw once there is a result to place.
        m_eSelectedRandomBox = (ERandomBoxTier)m_kPurchaseData.Index;
        // Needs m_kSummonCardsTran and the tier set above, and the results already added.
        MakeSummonCard();

        kTran = a_kUiGachaTran.FindChild("UI_Cash");
        m_kUiCashObject = kTran.gameObject;
        kTran = kTran.FindChild("Lb_Value");
        m_kCashLabel = kTran.GetComponent<UILabel>();
        // Hidden until all cards finish; the label is still filled now.
        SetActiveUICash(false);

        SetButton(ref m_kSummonMenuObject, EGachaLocalTextKey.summonConfirm, OnSummonMenuButton, false);
        SetButton(ref m_kRetryObject, EGachaLocalTextKey.retry, OnRetryButton, false);

        // The cost labels and icon live under the retry button, so they are found after that
        // button has been bound.
        Transform kButtonTran = m_kRetryObject.transform;
        kTran = kButtonTran.FindChild("Cost_Title");
        m_kCostTitle = kTran.GetComponent<UILabel>();
        kTran = kButtonTran.FindChild("Cost_Icon");
        m_kCostIcon = kTran.GetComponent<UISprite>();
        kTran = kButtonTran.FindChild("Cost_Text");
        m_kCostText = kTran.GetComponent<UILabel>();
        m_kRetryObject.SetActive(false);

        SetButton(ref m_kCloseObject, EGachaLocalTextKey.close, OnCloseButton, false);
    }

    private void MakeSummonCard()
    {
        SummonCard kSummonCard = null;
        SummonData kData = null;
        PetInfo kPetInfo = null;
        ActionFinished kFinish = null;
        Transform kTran = null;

        int nAnchorIndex = 0;
        bool bFind = false;
        int nCount = 0;
        int nItemCount = 0;

        // Totals PetInfo.count per nContentIndex, so results for the same content share one
        // number: entries with index 7 and counts 1 and 2 both get 3.
        Dictionary<int, int> dicIndex = new Dictionary<int, int>();
        foreach (KeyValuePair<SummonData, PetInfo> kPair in m_listSummonData)
        {
            kData = kPair.Key;
            nCount = kData.nContentIndex;
            kPetInfo = kPair.Value;
            bFind = dicIndex.ContainsKey(nCount);

            if (bFind)
            {
                dicIndex[ nCount ] += (int)kPetInfo.count;
            }
            else
            {
                dicIndex.Add(nCount, (int)kPetInfo.count);
            }
        }

        foreach (KeyValuePair<SummonData, PetInfo> kPair in m_listSummonData)
        {
            // Result k takes slot k, so more results than the tier has slots (3 for NORMAL) run
            // past the position list and throw.
            kTran = m_arrayAnchors[nAnchorIndex].transform;
            kTran.position = m_dicFXPotisions[m_eSelectedRandomBox][nAnchorIndex];

            nItemCount = dicIndex[ kPair.Key.nContentIndex ];

            kSummonCard = new SummonCard(kPair, nItemCount, m_kSummonCardsTran, m_eSelectedRandomBox, () =>
            {
                SummonCardAnimationComplete();
            },
                m_dicCradPotisions[m_eSelectedRandomBox][nAnchorIndex]
            );

            kFinish = m_arrayAnchors[nAnchorIndex].GetComponent<ActionFinished>();
            // Advent is subscribed before the anchor is activated, so the subscription is already
            // in place when the anchor comes alive.
            kFinish.FuncEvent += kSummonCard.Advent;
            m_arrayAnchors[nAnchorIndex].SetActive(true);
            ++nAnchorIndex;

            m_listCards.Enqueue(kSummonCard);
            m_queueChildObject.Enqueue(kSummonCard.SummonCardObject);

            // One countdown entry per card; SummonCardAnimationComplete dequeues them.
            m_queueSummonCardAnimationComplete.Enqueue(() =>
            {
                kSummonCard.Close();
            });
        }
    }

    void OnSummonMenuButton()
    {
        ShutDown();
        OnSummonMenu();
    }

    /// <summary>
    /// Starts a new purchase of the same shop entry, then tears this screen down.
    /// </summary>
    void OnRetryButton()
    {
        InGameManager.instance.m_uiShop.GachaRetryBuy(m_kPurchaseData);
        ShutDown();
    }

    void OnCloseButton()
    {
        ShutDown();
        OnFinished();
    }

    private void SetActiveUICash(bool bActive)
    {
        // Reads the user's current cash on every call, so showing the panel later reflects any
        // spending since ON.
        m_kCashLabel.text = UI_Menu.NumToUnitStr(UserManager.instance.cash);
        m_kUiCashObject.SetActive(bActive);
    }

    private void RetryButtonSetting()
    {
        // FREE hides the icon and shows only the text; CASH, GOLD and COIN pick their sprite; any
        // other type leaves icon and text unchanged.
        if(m_kPurchaseData.CostType == ShopData.eNCOST_TYPE.FREE)
        {
            m_kCostIcon.gameObject.SetActive(false);
            m_kCostText.text = "\\ " + UI_Shop.GetShopDataCostStr(m_kPurchaseData);
        }
        else if(m_kPurchaseData.CostType == ShopData.eNCOST_TYPE.CASH)
        {
            m_kCostIcon.spriteName = "icon_cash";
            m_kCostText.text = UI_Shop.GetShopDataCostStr(m_kPurchaseData);
        }
        else if(m_kPurchaseData.CostType == ShopData.eNCOST_TYPE.GOLD)
        {
            m_kCostIcon.spriteName = "icon_gold";
            m_kCostText.text = UI_Shop.GetShopDataCostStr(m_kPurchaseData);
        }
        else if(m_kPurchaseData.CostType == ShopData.eNCOST_TYPE.COIN)
        {
            m_kCostIcon.spriteName = "icon_coin";
            m_kCostText.text = UI_Shop.GetShopDataCostStr(m_kPurchaseData);
        }
    }

    /// <summary>
    /// Reached through each card's completion callback. One entry is dequeued per call; when the
    /// queue empties, for example on the third call of a three-card NORMAL draw, the buttons
    /// appear. A call made when the queue is already empty throws InvalidOperationException.
    /// </summary>
    public void SummonCardAnimationComplete()
    {
        Action action = m_queueSummonCardAnimationComplete.Dequeue();

        if(m_queueSummonCardAnimationComplete.Count <= 0)
        {
            SetActiveUICash(true);
            m_kSummonMenuObject.SetActive(true);
            RetryButtonSetting();

            // Retry is shown only when the user's cash is at least the entry's CostValue.
            bool bActive = UserManager.instance.cash >= (long)m_kPurchaseData.CostValue;
            m_kRetryObject.SetActive(bActive);
            m_kCloseObject.SetActive(true);
        }
    }

    /// <summary>
    /// Undoes the render setting first, then destroys each card object before clearing the queue
    /// that is the only list of them here. It finally destroys this GameObject immediately, so
    /// callers may raise events afterwards but must not touch its scene objects.
    /// </summary>
    public void ShutDown()
    {
        m_kRenderSetting.Restore();
        SafeClear(m_listSummonData);
        SafeClear(m_listCards);
        
        foreach(GameObject kElement in m_queueChildObject)
        {
            DestroyImmediate(kElement);
        }
        SafeClear(m_queueChildObject);
        SafeClear(m_queueSummonCardAnimationComplete);

        m_kSummonMenuObject.SetActive(false);
        m_kRetryObject.SetActive(false);
        m_kCloseObject.SetActive(false);

        DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Drops every held reference, then unloads unused assets and forces a garbage collection so
    /// the released card objects and art can be reclaimed.
    /// </summary>
    protected override void Destroy()
    {
        SafeRelease(m_kRenderSetting);
        SafeRelease(m_kSummonCardsTran);
        SafeRelease(m_kPurchaseData);
        SafeRelease(m_listSummonData);
        SafeRelease(m_listCards);
        SafeRelease(m_kCurrCard);
        SafeRelease(m_kOpenButtonObject);
        SafeRelease(m_kSummonMenuObject);
        SafeRelease(m_kRetryObject);
        SafeRelease(m_kCloseObject);
        SafeRelease(m_kCostTitle);
        SafeRelease(m_kCostIcon);
        SafeRelease(m_kCostText);
        SafeRelease(m_kUiGachaTran);
        SafeRelease(m_arrayAnchors);
        SafeRelease(m_queueChildObject);
        SafeRelease(m_queueSummonCardAnimationComplete);

        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
}
