/*
 * Shows the local player's item attack, defense and HP totals, read from
 * PlayerManager.m_PlayerInfo[0].m_ItemStatus, in three value labels. Awake finds the labels and
 * fills them once. DisPlayItemStat is public so the labels can be refreshed after items change.
 */
using UnityEngine;

public class UI_InGameLevelUpItems : BaseUIComponent {

    private UIButton m_BtWeapon;
    private UIButton m_BtWeaponSub;
    private UIButton m_BtHelmet;
    private UIButton m_BtChest;
    private UIButton m_BtGlove;
    private UIButton m_BtPants;
    private UIButton m_BtShoes;

    private UILabel m_LbWeapon;
    private UILabel m_LbWeaponSub;
    private UILabel m_LbHelmet;
    private UILabel m_LbChest;
    private UILabel m_LbGlove;
    private UILabel m_LbPants;
    private UILabel m_LbShoes;

    private UILabel m_LbLvWeapon;
    private UILabel m_LbLvWeaponSub;
    private UILabel m_LbLvHelmet;
    private UILabel m_LbLvChest;
    private UILabel m_LbLvGlove;
    private UILabel m_LbLvPants;
    private UILabel m_LbLvShoes;

    private UILabel m_LbPriceWeapon;
    private UILabel m_LbPriceWeaponSub;
    private UILabel m_LbPriceHelmet;
    private UILabel m_LbPriceChest;
    private UILabel m_LbPriceGlove;
    private UILabel m_LbPricePants;
    private UILabel m_LbPriceShoes;

	//NGUI에 표시될 아이템 stat표시
	private UILabel m_lbAtk;
	private UILabel m_lbDef;
	private UILabel m_lbHp;
	void Awake () 
	{
		// Each value label is a child named Lb_Value under its stat's label, so the lookups must
		// succeed before DisPlayItemStat runs.
		m_lbAtk = transform.FindChild( "Lb_Attack/Lb_Value").GetComponent<UILabel>();
		m_lbDef = transform.FindChild( "Lb_Defense/Lb_Value").GetComponent<UILabel>();
		m_lbHp  = transform.FindChild( "Lb_hp/Lb_Value").GetComponent<UILabel>();

		//아이템 셋팅값..			
		DisPlayItemStat();		
	}
	public void DisPlayItemStat()
	{
		// Each value is shown with the default ToString formatting of its field.
		m_lbAtk.text = PlayerManager.instance.m_PlayerInfo[0].m_ItemStatus.attack.ToString();
		m_lbDef.text = PlayerManager.instance.m_PlayerInfo[0].m_ItemStatus.fTOTAL_ITEM_DEFENSE.ToString();
		m_lbHp.text  = PlayerManager.instance.m_PlayerInfo[0].m_ItemStatus.hp.ToString();
	}
}
