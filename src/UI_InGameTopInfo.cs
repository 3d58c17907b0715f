/*
 * Shows the player's gold, coin, cash and rebirth-stone totals in the top bar, each formatted by
 * UI_Menu.NumToUnitStr. Awake finds the four labels, so Refresh works only after it has run, and
 * RefleshAll updates all four.
 */
using UnityEngine;
using blame_messages;

public class UI_InGameTopInfo : BaseUIComponent
{
    private UILabel m_lbCurFloor = null; //현재 층수
    private UILabel m_lbCurGold = null;  //금화
    private UILabel m_lbCurCoin = null;  //신석
    private UILabel m_lbCurCash = null;  //다이아

	private UILabel m_kRebirthStoneLabel = null;

    private void Awake()
    {
        m_lbCurGold = transform.FindChild("Bt_Gold/Label").GetComponent<UILabel>();
        m_lbCurCoin = transform.FindChild("Bt_Coin/Label").GetComponent<UILabel>();
        m_lbCurCash = transform.FindChild("Bt_Cash/Label").GetComponent<UILabel>();

		m_kRebirthStoneLabel = transform.FindChild("Bt_RBStone/Label").GetComponent<UILabel>();
    }

    public void RefleshAll()
    {
        Refresh(RewardType.REWARD_MONEY);
        Refresh(RewardType.REWARD_NEWMONEY);
        Refresh(RewardType.REWARD_GEM);
		Refresh(RewardType.REWARD_REBIRTHSTONE);
    }

    /// <summary>
    /// Only the label matching the reward type is updated; any other type leaves every label
    /// untouched. Gold, coin and rebirth stones come from the first PlayerInfo entry, and cash
    /// comes from UserManager.
    /// </summary>
    public void Refresh(RewardType type)
    {
        switch (type)
        {
            case RewardType.REWARD_MONEY:
                m_lbCurGold.text = UI_Menu.NumToUnitStr(PlayerManager.instance.m_PlayerInfo[0].gold);
                break;

            case RewardType.REWARD_NEWMONEY:
                m_lbCurCoin.text = UI_Menu.NumToUnitStr(PlayerManager.instance.m_PlayerInfo[0].coin);
                break;

            case RewardType.REWARD_GEM:
                m_lbCurCash.text = UI_Menu.NumToUnitStr(UserManager.instance.cash);
                break;

		case RewardType.REWARD_REBIRTHSTONE:
			m_kRebirthStoneLabel.text = UI_Menu.NumToUnitStr(PlayerManager.instance.m_PlayerInfo[0].RebirthStone);
			break;
        }
    }
}
