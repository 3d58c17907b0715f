/*
 * First reward phase: three face-down slots from which the player picks one. UI_BattleReward
 * activates this phase and calls SetData with the reward pool, which fills the slots from its
 * first three items. StartAni hides each slot's contents and keeps input off for 3.05 s. A click
 * disables every slot and sends the reward request. When UI_BattleReward.SetSeletedItem passes in
 * the awarded item, SetLastEvent shows it in the clicked slot, fills the other two with random
 * unused pool items, and moves the scene to PHASE1.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_BattleReward_Phase0 : MonoBehaviour
{
    /// <summary>
    /// Holds one reward button's icon, texts, rank and value sprites, select frame and selected
    /// effect, all found by fixed child names; the constructor hides the frame and the effect.
    /// </summary>
    public class Slot
    {
        public UIButton m_bt;
        public UISprite m_spIcon;
        public GameObject m_goSelectedEffect;
        public GameObject m_goSelect;
        public UILabel m_lbName;
        public UILabel m_lbValue;
        public UISprite m_spRank;
        public UISprite m_spValue;

        public Slot(Transform trButton)
        {
            m_bt = trButton.GetComponent<UIButton>();
            m_spIcon = trButton.FindChild("Sp_Icon").GetComponent<UISprite>();
            m_goSelectedEffect = trButton.FindChild("FX_UI_REWARD_02").gameObject;
            m_goSelectedEffect.SetActive(false);
            m_goSelect = trButton.FindChild("Sp_Select").gameObject;
            m_goSelect.gameObject.SetActive(false);
            // sharedMaterial edits the material shared by every renderer that uses it, so this
            // queue value reaches beyond this slot.
            m_goSelectedEffect.GetComponent<Renderer>().sharedMaterial.renderQueue = 3200;
            // GetComponentsInChildren skips inactive objects by default, so the selected effect
            // hidden above keeps 3200 and its meshes are not raised to 3300.
            MeshFilter[] meshes = trButton.GetComponentsInChildren<MeshFilter>();
            for (int i = 0; i < meshes.Length; ++i)
            {
                meshes[i].GetComponent<Renderer>().sharedMaterial.renderQueue = 3300;
            }
            m_lbName = trButton.FindChild("Lb_Name").GetComponent<UILabel>();
            m_lbValue = trButton.FindChild("Lb_Value").GetComponent<UILabel>();
            m_spRank = trButton.FindChild("Sp_Rank").GetComponent<UISprite>();
            m_spValue = trButton.FindChild("Sp_Value").GetComponent<UISprite>();
        }
    }

    private List<Slot> m_slots;
    private UI_BattleReward m_scene;
    private Slot m_selectedSlot;
    private List<ItemData> m_rewardItems;
	private GameObject m_goTouchGuide;

    void Awake()
    {
        m_slots = new List<Slot>();

        // Exactly three slots, matching the three items SetData reads; i picks GameObject0 to 2
        // and Bt_Slot0 to 2 in the path.
        for (int i = 0; i < 3; ++i)
        {
            Slot slot = new Slot(transform.FindChild("UI_RewardGroup/GameObject" + i + "/Bt_Slot" + i));
            // slot is declared inside the loop, so each click lambda passes its own slot.
            EventDelegate.Set(slot.m_bt.onClick, () => { ClickButton(slot); });
            m_slots.Add(slot);
        }

        m_goTouchGuide = transform.FindChild("UI_Deco/Lb_TouchGuide").gameObject;
    }

    void Start()
    {
        StartCoroutine(StartAni());
    }

    public void SetData(List<ItemData> items, UI_BattleReward scene)
    {
        m_scene = scene;
        m_rewardItems = items;

        // Reads items[i] by slot index, so the list needs at least three entries.
        for (int i = 0; i < m_slots.Count; ++i)
        {
            m_slots[i].m_spIcon.atlas = ResourceManager.instance.GetAtlas(items[i].AtlasName);
            m_slots[i].m_spIcon.spriteName = items[i].SpriteName;
            m_slots[i].m_lbName.text = items[i].ItemNameId;
            if (items[i].ItemKind == ItemData.eITEM_KIND.EQUIP)
            {
                m_slots[i].m_lbValue.text = InventoryManager.instance.GetItemStatValue(items[i], items[i].m_lLevel);
            }
            else
            {
                // Items other than equipment show their stack count with the suffix 개, so 5
                // becomes 5개.
                m_slots[i].m_lbValue.text = items[i].m_nCurrentStackCount + "개";
            }
            switch (items[i].Grade)
            {
                case ItemData.eGRADE.MYTH: break;
                case ItemData.eGRADE.LEGEND: break;
                case ItemData.eGRADE.ANCIENT: break;
                case ItemData.eGRADE.HERO: break;
                case ItemData.eGRADE.RARE: break;
                case ItemData.eGRADE.PREMIUM: break;
                case ItemData.eGRADE.NORMAL: break;
            }
            // The value text is filled in but kept hidden; StartAni and SetLastEvent also leave it
            // hidden.
            m_slots[i].m_lbValue.gameObject.SetActive(false);
            m_slots[i].m_spValue.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 3개의 선택 아이템 -> 1개의 선택 아이템 -> 5개의 안보이는 아이템으로 변경
    /// </summary>
    public void SetSelectedItem(ItemData item)
    {
        // Uses the slot stored by ClickButton, so this has to run after a click; before one,
        // m_selectedSlot is null.
        StartCoroutine(SetLastEvent(m_selectedSlot, item));
    }

    private void ClickButton(Slot selectedSlot)
    {
        // Turning off every collider blocks a second pick while the reward request is pending.
        for (int i = 0; i < m_slots.Count; ++i)
        {
            m_slots[i].m_bt.GetComponent<Collider>().enabled = false;
        }

        m_selectedSlot = selectedSlot;

		// 서버로 선택한 보상 요청
		NetworkManager.instance.networkSender.SendRewardDungeonReq(1);
    }

    private System.Collections.IEnumerator SetLastEvent(Slot selectedSlot, ItemData item)
    {
        // White Out
        m_scene.ShowWhiteOut();
        yield return new WaitForSeconds(0.04f);

        // Removes only the first pool entry whose ItemCode matches the awarded item, so the decoys
        // do not repeat it; a second entry with the same code would stay.
        for (int i = 0; i < m_rewardItems.Count; ++i)
        {
            if (item.ItemCode == m_rewardItems[i].ItemCode)
            {
                m_rewardItems.RemoveAt(i);
                break;
            }
        }

        for (int i = 0; i < m_slots.Count; ++i)
        {
            if (m_slots[i] == selectedSlot)
            {
                m_slots[i].m_spIcon.atlas = ResourceManager.instance.GetAtlas(item.AtlasName);
                m_slots[i].m_spIcon.spriteName = item.SpriteName;
                m_slots[i].m_spIcon.gameObject.SetActive(true);
                m_slots[i].m_bt.transform.localRotation = Quaternion.Euler(Vector3.zero);
                m_slots[i].m_goSelect.SetActive(true);
                m_slots[i].m_lbName.text = item.ItemNameId;
                if (item.ItemKind == ItemData.eITEM_KIND.EQUIP)
                {
                    // Weapons in either hand show the attack range with the upgrade bonus added to
                    // both ends and truncated, so min 10.7, max 15.2 and bonus 3 give 13 ~ 18;
                    // other equipment shows max HP plus the bonus, unformatted.
                    float nUpgradeValue = ItemManager.instance.GetUpgradedValue(item, item.m_lLevel);
                    switch (item.ItemSubKind)
                    {
                        case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
                        case ItemData.eITEM_SUB_KIND.HAND_LEFT:
                            m_slots[i].m_lbValue.text = string.Format("{0} ~ {1}", (int)(item.fITEM_FIX_ATTACK_MIN + nUpgradeValue),
                                                               (int)(item.fITEM_FIX_ATTACK_MAX + nUpgradeValue));
                            break;
                        default:
                            m_slots[i].m_lbValue.text = string.Format("{0}", item.fITEM_FIX_MAX_HP + nUpgradeValue);
                            break;
                    }
                }
                else
                {
                    m_slots[i].m_lbValue.text = item.m_nCurrentStackCount + "개";
                }
                switch (item.Grade)
                {
                    case ItemData.eGRADE.MYTH: break;
                    case ItemData.eGRADE.LEGEND: break;
                    case ItemData.eGRADE.ANCIENT: break;
                    case ItemData.eGRADE.HERO: break;
                    case ItemData.eGRADE.RARE: break;
                    case ItemData.eGRADE.PREMIUM: break;
                    case ItemData.eGRADE.NORMAL: break;
                }
            }
            else
            {
                // Each decoy is drawn at random from the remaining pool and then removed, so the
                // two other slots never share an entry; the int Range excludes Count, and an empty
                // pool here would make the index fail.
                int nRandomIndex = Random.Range(0, m_rewardItems.Count);
                m_slots[i].m_spIcon.atlas = ResourceManager.instance.GetAtlas(m_rewardItems[nRandomIndex].AtlasName);
                m_slots[i].m_spIcon.spriteName = m_rewardItems[nRandomIndex].SpriteName;
                m_slots[i].m_lbName.text = m_rewardItems[nRandomIndex].ItemNameId;
                if (m_rewardItems[nRandomIndex].ItemKind == ItemData.eITEM_KIND.EQUIP)
                {
                    float nUpgradeValue = ItemManager.instance.GetUpgradedValue(m_rewardItems[nRandomIndex], m_rewardItems[nRandomIndex].m_lLevel);
                    switch (m_rewardItems[nRandomIndex].ItemSubKind)
                    {
                        case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
                        case ItemData.eITEM_SUB_KIND.HAND_LEFT:
                            m_slots[i].m_lbValue.text = string.Format("{0} ~ {1}", (int)(m_rewardItems[nRandomIndex].fITEM_FIX_ATTACK_MIN + nUpgradeValue),
                                                               (int)(m_rewardItems[nRandomIndex].fITEM_FIX_ATTACK_MAX + nUpgradeValue));
                            break;
                        default:
                            m_slots[i].m_lbValue.text = string.Format("{0}", m_rewardItems[nRandomIndex].fITEM_FIX_MAX_HP + nUpgradeValue);
                            break;
                    }
                }
                else
                {
                    m_slots[i].m_lbValue.text = m_rewardItems[nRandomIndex].m_nCurrentStackCount + "개";
                }
                switch (m_rewardItems[nRandomIndex].Grade)
                {
                    case ItemData.eGRADE.MYTH: break;
                    case ItemData.eGRADE.LEGEND: break;
                    case ItemData.eGRADE.ANCIENT: break;
                    case ItemData.eGRADE.HERO: break;
                    case ItemData.eGRADE.RARE: break;
                    case ItemData.eGRADE.PREMIUM: break;
                    case ItemData.eGRADE.NORMAL: break;
                }
                m_rewardItems.RemoveAt(nRandomIndex);
                m_slots[i].m_spIcon.gameObject.SetActive(true);
                m_slots[i].m_bt.transform.localRotation = Quaternion.Euler(Vector3.zero);
                m_slots[i].m_goSelect.SetActive(false);
            }
            // After the reveal, every slot shows its name and rank, while the value text and value
            // sprite stay hidden.
            m_slots[i].m_lbName.gameObject.SetActive(true);
            m_slots[i].m_lbValue.gameObject.SetActive(false);
            m_slots[i].m_spRank.gameObject.SetActive(true);
            m_slots[i].m_spValue.gameObject.SetActive(false);
        }

		m_goTouchGuide.SetActive(false);
        // Only the clicked slot gets the selected effect; then the parent scene activates and
        // initialises PHASE1.
        selectedSlot.m_goSelectedEffect.SetActive(true);
        m_scene.SetState(UI_BattleReward.eSTATE.PHASE1);
    }

    private System.Collections.IEnumerator StartAni()
    {
        for (int i = 0; i < m_slots.Count; ++i)
        {
            m_slots[i].m_bt.GetComponent<Collider>().enabled = false;
        }
        // The colliders stay off for the whole intro, 1.55 s and then 1.5 s more, which is 3.05 s
        // before a pick is possible.
        yield return new WaitForSeconds(1.55f);
        for (int i = 0; i < m_slots.Count; ++i)
        {
            // Hides the icon, texts and sprites that SetData filled in, leaving the slots
            // face-down until SetLastEvent shows them again.
            m_slots[i].m_spIcon.gameObject.SetActive(false);
            m_slots[i].m_lbValue.gameObject.SetActive(false);
            m_slots[i].m_lbName.gameObject.SetActive(false);
            m_slots[i].m_spRank.gameObject.SetActive(false);
            m_slots[i].m_spValue.gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(1.5f);
        for (int i = 0; i < m_slots.Count; ++i)
        {
            m_slots[i].m_bt.GetComponent<Collider>().enabled = true;
        }
    }
}
