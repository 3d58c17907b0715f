/*
 * Fills an item detail popup from one ItemData: name, icon, rank and grade sprites picked by grade
 * name, sell price, enhance level, exp bar and stat text. The usable-character label and the three
 * jewel equip marks are hidden, and the close button removes the popup.
 */
using UnityEngine;


public class UI_VillagePCInfoPopup : BaseUIComponent
{
    public void Init(ItemData itemData)
    {
		UIButton	btn = transform.Find("Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(btn.onClick, () => { SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.VillagePCInfoPopup); } );
		
        // 아이템 이름
        UILabel lbName = transform.Find("UI_Name/Lb_Name").GetComponent<UILabel>();
        lbName.text = itemData.ItemNameId;

        // 아이템 아이콘
        UISprite sp = transform.Find("UI_Item/Sp_Item").GetComponent<UISprite>();
        sp.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
        sp.spriteName = itemData.SpriteName;

        // 랭크 이미지
        UISprite spRank = transform.Find("UI_Item/Sp_Rank").GetComponent<UISprite>();
        // Sprite names are built from the lowercased grade name; the rank background name takes a
        // trailing 2.
        spRank.spriteName = "inven_bg_rank_" + itemData.Grade.ToString().ToLower() + "2";

        // 등급
        UISprite spGrade = transform.Find("UI_Grade/Sp_Background").GetComponent<UISprite>();
        spGrade.spriteName = "inven_bar_rank_" + itemData.Grade.ToString().ToLower();

        // 판매가
        UILabel lb_Sell = transform.Find("UI_Info/UI_Sell/Label").GetComponent<UILabel>();
        // The n0 format adds group separators and no decimals to the sell price.
        lb_Sell.text = string.Format("판매가 :  {0}", itemData.PriceSell.ToString("n0"));

        // 강화 레벨값
        UILabel lbToughen = transform.Find("UI_Stat/Lb_Toughen").GetComponent<UILabel>();
        lbToughen.text = "강화 " + itemData.m_lLevel;

        // 강화 프로그레스바
        UISlider slider = transform.Find("UI_Stat/Progress Bar").GetComponent<UISlider>();
        uint maxExpVal = ItemManager.instance.GetExp(itemData);
        // A zero max exp shows a full bar instead of dividing by zero; otherwise 30 exp out of 120
        // gives 0.25.
        slider.value = maxExpVal == 0 ? 1 : itemData.m_fExp / maxExpVal;

        // 능력치
        UILabel lb_Value = transform.Find("UI_Stat/Label_Value").GetComponent<UILabel>();
        // The stat value is computed for the item's current enhance level.
        lb_Value.text = InventoryManager.instance.GetItemStatName(itemData) + " " + 
			InventoryManager.instance.GetItemStatValue(itemData, itemData.m_lLevel);

        // 착용가능 캐릭터
        UILabel lb_CanUse = transform.Find("UI_Info/Label").GetComponent<UILabel>();
        lb_CanUse.gameObject.SetActive(false);
		
		for (int i = 0; i < 3; i++)
		{
			transform.Find("UI_Jewels/UI_Slot" + i + "/UI_Equip").gameObject.SetActive(false);
		}
    }
}
