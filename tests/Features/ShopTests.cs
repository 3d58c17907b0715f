using UnityEngine;
using Xunit;

namespace Tests.Features
{
	// The in-game shop of the first stage, against the game server stand-in.
	[Collection("Engine")]
	public class ShopTests
	{
		const string Tables = "UIRoot/UI_Shop/Panel/UI_ScrollView/";

		static string Label(string path) => GameObject.Find(path).GetComponent<UILabel>().text;

		static void Buy(string tab, string row)
		{
			FeatureGame.Click("UIRoot/UI_Shop/Panel/UI_Tab/" + tab);
			FeatureGame.Click(Tables + row + "/Bt_Buy");
		}

		[Fact]
		public void TheShopSellsForGoldGemsAndCoinsAndNotForMoney()
		{
			using var game = new FeatureGame(hero =>
			{
				hero.Info.gold = 1000;
				hero.Info.coin = 10;
				hero.Account.Cash = 100;
			});
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Advanture");
			FeatureGame.Click("UIRoot/UI_NChapter_1/UI_Stage00/Sp_StageOn0");
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
			FeatureGame.Click("UIRoot/UI_InGameMenu/UI_ButtonGroup/Bt_Shop");

			// SHOP_DATA 101: the first level of the book of attack for gold.
			Buy("Tg_Tab0", "Table0/ScrollView/UIGrid/ShopContents0");
			FeatureGame.Until(() => PlayerManager.instance.m_PlayerInfo[0].gold == 900);
			Assert.Equal(1, game.Hero.MyShop[0].level);

			// 205: a healing potion for 5 coins.
			Buy("Tg_Tab1", "Table1/ScrollView/UIGrid/ShopContents4");
			FeatureGame.Until(() => PlayerManager.instance.m_PlayerInfo[0].coin == 5);
			Assert.Contains(game.Hero.Potions, p => p.code == 1 && p.count == 1);

			// 2: the high summon for 50 gems.
			Buy("Tg_Tab4", "Table4/ScrollView/UIGrid/GachaContents1");
			FeatureGame.Until(() => UserManager.instance.cash == 50);
			Assert.Single(game.Hero.Pets);

			// The gems for real money show their price; the first-purchase offer is its own row; a
			// purchase is refused (no store receipt).
			Buy("Tg_Tab3", "Table3/ScrollView/UIGrid/ShopContents0");
			Assert.Equal("30 TWD", Label(Tables + "Table3/ScrollView/UIGrid/ShopContents0/Bt_Buy/Cost/Lb_Value"));
			Assert.Equal("First gems", Label(Tables + "Table3/EventFirstPurchase/Lb_name"));
			FeatureGame.Until(() => UI_Shop.PurchaseState == UI_Shop.ePURCHASE_STATE.NONE);
			Assert.Equal(50, game.Hero.Account.Cash);
		}

		// The lobby's shop (no fight's top bar, buttons or menu): a book of attack, its gold on the
		// lobby's top bar.
		[Fact]
		public void TheLobbysShopSellsABook()
		{
			using var game = new FeatureGame(hero => hero.Info.gold = 1000);
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Shop");
			// Its opening's check of free gems leaves the lobby's time running.
			EngineHost.RunFor(1);
			Assert.Equal(1f, Time.timeScale);
			Buy("Tg_Tab0", "Table0/ScrollView/UIGrid/ShopContents0");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_PopupOneButton") != null);
			Assert.Equal(CDataManager.m_LocalText["purchase_complete"], Label("UIRoot/UI_PopupOneButton/Lb_Message"));
			FeatureGame.Until(() => Label("UIRoot/UI_TopInfo/Bt_Gold/Label") == "900");
		}

		// The lobby's inventory, more slots: bought with the gems held, the confirmation's OK closes its popup and a
		// tap outside leaves the inventory; short of gems, "Not enough gem"'s OK opens the lobby's shop on the gems'
		// tab, the lobby's time running.
		[Fact]
		public void TheLobbysInventoryBuysSlotsThenShortOfGemsOpensTheShopsGems()
		{
			using var game = new FeatureGame(hero => hero.Account.Cash = 50);
			ExtendTheLobbysInventory();
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_PopupOneButton") != null);
			Assert.Equal(CDataManager.m_LocalText["inventorySlotPurchaseConfirm"], Label("UIRoot/UI_PopupOneButton/Lb_Message"));
			FeatureGame.Click("UIRoot/UI_PopupOneButton/Bt_OK");
			EngineHost.RunFor(1);
			EngineHost.PressKey(KeyCode.Mouse0);
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_MyLobby") != null);

			ExtendTheLobbysInventory();
			Assert.Equal(CDataManager.m_LocalText["not_enough_gem"], Label("UIRoot/UI_PopupOneButton/Lb_Message"));
			FeatureGame.Click("UIRoot/UI_PopupOneButton/Bt_OK");
			Assert.NotNull(GameObject.Find("UIRoot/UI_Shop/Panel/UI_Tab/Tg_Tab3/On"));
			Assert.Equal(1f, Time.timeScale);
		}

		static void ExtendTheLobbysInventory()
		{
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Inventory");
			FeatureGame.Click("UIRoot/UI_InventoryItems/UI_Extend/Bt_PurchaseInventorySlot");
			FeatureGame.Click("UIRoot/UI_InventoryItems/UI_PurchaseInventorySlotPopup/Buttons/Bt_Right");
		}

		// The lobby's high summon: its card shown, its gems charged on the top bar.
		[Fact]
		public void TheLobbysShopSummons()
		{
			using var game = new FeatureGame(hero => hero.Account.Cash = 100);
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Shop");
			Buy("Tg_Tab4", "Table4/ScrollView/UIGrid/GachaContents1");
			const string Card = Tables + "Table4/UI_GACHA/SummonCards/SummonCard/Text_GainCardCount";
			FeatureGame.Until(() => GameObject.Find(Card) != null);
			Assert.Equal("+1", Label(Card));
			FeatureGame.Until(() => Label("UIRoot/UI_TopInfo/Bt_Cash/Label") == "50");
			// Its summon button closes the result, back to the shop: the lobby has no summon menu.
			const string Menu = Tables + "Table4/UI_GACHA/Btn_summonConfirm";
			FeatureGame.Until(() => GameObject.Find(Menu) != null);
			FeatureGame.Click(Menu);
			Assert.Null(GameObject.Find(Card));
			Assert.True(InGameManager.instance.m_uiShop.gameObject.activeSelf);
		}

		[Fact]
		public void StatBooksInARowCostTheShownPriceOnBothSides()
		{
			using var game = new FeatureGame(hero => hero.Info.gold = 100000);
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Advanture");
			FeatureGame.Click("UIRoot/UI_NChapter_1/UI_Stage00/Sp_StageOn0");
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
			FeatureGame.Click("UIRoot/UI_InGameMenu/UI_ButtonGroup/Bt_Shop");

			// The book of attack, each level dearer than the last.
			PlayerInfo player = PlayerManager.instance.m_PlayerInfo[0];
			for (int level = 1; level <= 4; level++)
			{
				double gold = player.gold;
				Buy("Tg_Tab0", "Table0/ScrollView/UIGrid/ShopContents0");
				FeatureGame.Until(() => player.gold != gold);
				Assert.Equal(level, game.Hero.MyShop[0].level);
				Assert.Equal(game.Hero.Info.gold, player.gold);
			}
		}
	}
}
