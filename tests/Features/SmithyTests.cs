using System.Linq;
using blame_messages;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	// The lobby's smithy (Bt_Smithy): its tabs take an item from the grid through the item popup's
	// register buttons; the server's forge answers from the tables.
	[Collection("Engine")]
	public class SmithyTests
	{
		const string Cell = ItemTests.Cell;

		static FeatureGame Smithy(string tab, long gold, params ItemInfo[] items)
		{
			FeatureGame game = ItemTests.Game(items);
			game.Hero.Info.gold = gold;
			PlayerManager.instance.m_PlayerInfo[0].gold = gold;
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Smithy");
			FeatureGame.Click("UIRoot/UI_BlacksmithShop/UI_Tab/" + tab);
			return game;
		}

		// Toughen: one level for its price (10 x 1^1.5); an item at its top level with a next grade
		// (CHANGE_GRADE) advances to it.
		[Fact]
		public void AWeaponIsToughenedAndAdvanced()
		{
			using var game = Smithy("UI_Toughen", 100, ItemTests.Item(900, 106001), ItemTests.Item(901, 206001, 20));
			FeatureGame.Click(Cell + "0/Bt_Background");
			FeatureGame.Click("UIRoot/UI_ItemPopup/UI_Buttons/Bt_RegistToughen");
			FeatureGame.Click("UIRoot/UI_Toughen/Bt_Toughen");
			FeatureGame.Until(() => game.Hero.Info.items[0].level == 1);
			FeatureGame.Until(() => PlayerManager.instance.m_PlayerInfo[0].gold == 90);
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_Toughen/UI_Result") != null);
			Assert.Equal("+1", GameObject.Find("UIRoot/UI_Toughen/UI_Result/Lb_Level").GetComponent<UILabel>().text);
			FeatureGame.Click("UIRoot/UI_Toughen/UI_Result/Bt_Ok");

			FeatureGame.Click("UIRoot/UI_Toughen/UI_Item/Bt_Icon");
			FeatureGame.Click(Cell + "1/Bt_Background");
			FeatureGame.Click("UIRoot/UI_ItemPopup/UI_Buttons/Bt_RegistToughen");
			FeatureGame.Click("UIRoot/UI_Toughen/Bt_Toughen");
			FeatureGame.Until(() => game.Hero.Info.items[1].id == 206002);
			FeatureGame.Until(() => InventoryManager.instance.inventoryItems.Any(i => i.m_lServerUniqueId == 901 && i.ItemCode == 206002));
			Assert.Equal("Wizard fine weapon", GameObject.Find("UIRoot/UI_Toughen/UI_Item/Sp_Name/Label").GetComponent<UILabel>().text);
		}

		// A worn one-socket weapon advanced to its two-socket grade keeps its garnet in its socket, and
		// the lobby's inventory then shows both sockets on the worn weapon.
		[Fact]
		public void AWornWeaponAdvancedShowsBothSocketsInTheInventory()
		{
			ItemInfo weapon = ItemTests.Item(900, 106001, 20, blame_messages.ItemStatus.Worn);
			weapon.jewels.Add(new JewelInfo { socket = 0, id = 11001, option = new StatInfo { type = 2, value = 7 } });
			using var game = Smithy("UI_Toughen", 0, weapon);
			FeatureGame.Click(Cell + "0/Bt_Background");
			FeatureGame.Click("UIRoot/UI_ItemPopup/UI_Buttons/Bt_RegistToughen");
			FeatureGame.Click("UIRoot/UI_Toughen/Bt_Toughen");
			FeatureGame.Until(() => PlayerManager.instance.m_PlayerInfo[0].curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_RIGHT].ItemCode == 106002);
			FeatureGame.Click("UIRoot/UI_BackButton/Bt_Back");
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Inventory");

			const string jewels = "UIRoot/UI_MyCharacterInfo/Character/UI_Slot/Sp_Slot6/Bt_Item/UI_Jewels/";
			Assert.NotNull(GameObject.Find(jewels + "UI_Slot0/Sp_Jewel"));
			Assert.NotNull(GameObject.Find(jewels + "UI_Slot1/Sp_Socket"));
			Assert.Null(GameObject.Find(jewels + "UI_Slot1/Sp_Jewel"));
		}

		// The advanced weapon is at once what the server keeps, as a new sign-in reads it: the attack
		// of its kept ratios in the smithy's list, and its sockets' jewel kinds.
		[Fact]
		public void AnAdvancedWeaponIsAtOnceWhatTheServerKeeps()
		{
			ItemInfo weapon = ItemTests.Item(900, 106001, 20, blame_messages.ItemStatus.Worn);
			weapon.stats.ForEach(stat => stat.value = 1.2);
			weapon.socketProps.RemoveAt(1);
			using var game = Smithy("UI_Toughen", 0, weapon);
			FeatureGame.Click(Cell + "0/Bt_Background");
			FeatureGame.Click("UIRoot/UI_ItemPopup/UI_Buttons/Bt_RegistToughen");
			FeatureGame.Click("UIRoot/UI_Toughen/Bt_Toughen");
			FeatureGame.Until(() => InventoryManager.instance.inventoryItems.Single().ItemCode == 106002);

			ItemData kept = NetworkManager.instance.ParseItemInfo(game.Hero.Info.items.Single());
			Assert.Equal("Att. " + kept.unItemAttack, GameObject.Find(Cell + "0/UI_ItemInfo/Lb_Stat").GetComponent<UILabel>().text);
			Assert.Equal(kept.SocketProp.Select(p => p.grade), InventoryManager.instance.inventoryItems.Single().SocketProp.Select(p => p.grade));
		}

		// Dismantle: the item's DIS_PRICE in gold, its DISMANTLE_ID's material (iron ore) to the stock.
		[Fact]
		public void AHelmetIsDismantledIntoIronOre()
		{
			using var game = Smithy("UI_Decomposition", 10, ItemTests.Item(900, 101001));
			FeatureGame.Click("UIRoot/UI_InventoryItems/UI_Tab/UI_Defence");
			FeatureGame.Click(Cell + "0/Bt_Background");
			FeatureGame.Click("UIRoot/UI_ItemPopup/UI_Buttons/Bt_RegistDecomposition");
			FeatureGame.Click("UIRoot/UI_Decomposition/Bt_Decomposition");
			FeatureGame.Click("UIRoot/UI_PopupTwoButton/Bt_Right");
			FeatureGame.Until(() => InventoryManager.instance.inventoryItems.Any(i => i.ItemCode == 900001));

			Assert.Empty(game.Hero.Info.items);
			Assert.Equal(1, game.Hero.Info.materials.Single(m => m.material_index == 900001).remain);
			Assert.Equal(0, PlayerManager.instance.m_PlayerInfo[0].gold);
		}

		// Compose: two weapons at their top level make the next grade of the first.
		[Fact]
		public void TwoTopLevelWeaponsAreComposedIntoTheNextGrade()
		{
			using var game = Smithy("UI_Composition", 0, ItemTests.Item(900, 106001, 20), ItemTests.Item(901, 106001, 20));
			FeatureGame.Click(Cell + "0/Bt_Background");
			FeatureGame.Click("UIRoot/UI_ItemPopup/UI_Buttons/Bt_RegistComposition");
			FeatureGame.Click(Cell + "1/Bt_Background");
			FeatureGame.Click("UIRoot/UI_ItemPopup/UI_Buttons/Bt_RegistComposition");
			FeatureGame.Click("UIRoot/UI_Composition/Bt_Compose");
			FeatureGame.Click("UIRoot/UI_PopupTwoButton/Bt_Right");
			FeatureGame.Until(() => InventoryManager.instance.inventoryItems.Any(i => i.ItemCode == 106002));

			Assert.Equal(106002, game.Hero.Info.items.Single().id);
		}

		// Two garnets at their top level make a fine garnet, which joins the inventory at once.
		[Fact]
		public void TwoTopLevelGarnetsAreComposedIntoAFineGarnet()
		{
			ItemInfo[] garnets = { ItemTests.Item(900, 11001, 5), ItemTests.Item(901, 11001, 5) };
			foreach (ItemInfo garnet in garnets)
				garnet.options.Add(new StatInfo { type = 2, value = 7 });
			using var game = Smithy("UI_Composition", 0, garnets);
			FeatureGame.Click("UIRoot/UI_InventoryItems/UI_Tab/UI_Jewel");
			FeatureGame.Click(Cell + "0/Bt_Background");
			FeatureGame.Click("UIRoot/UI_JewelPopup/UI_Buttons/Bt_RegistComposition");
			FeatureGame.Click(Cell + "1/Bt_Background");
			FeatureGame.Click("UIRoot/UI_JewelPopup/UI_Buttons/Bt_RegistComposition");
			FeatureGame.Click("UIRoot/UI_Composition/Bt_Compose");
			FeatureGame.Click("UIRoot/UI_PopupTwoButton/Bt_Right");
			FeatureGame.Until(() => InventoryManager.instance.inventoryItems.Any(i => i.ItemCode == 11002));

			Assert.DoesNotContain(InventoryManager.instance.inventoryItems, i => i.ItemCode == 11001);
			Assert.Equal(11002u, game.Hero.Info.items.Single().id);
		}

		// A jewel of the socket's kind (a garnet) is set into the weapon from its popup's socket.
		[Fact]
		public void AGarnetIsSetIntoTheWeaponsSocket()
		{
			ItemInfo garnet = ItemTests.Item(901, 11001);
			garnet.options.Add(new StatInfo { type = 2, value = 7 });
			using var game = Smithy("UI_Toughen", 0, ItemTests.Item(900, 106001), garnet);
			FeatureGame.Click(Cell + "0/Bt_Background");
			FeatureGame.Click("UIRoot/UI_ItemPopup/Sp_Jewels/UI_Socket0/UI_UnEquiped/Bt");
			FeatureGame.Click("UIRoot/UI_EquipJewelPopup/UI_Button/Bt_Ok");
			FeatureGame.Until(() => InventoryManager.instance.inventoryItems.Single(i => i.m_lServerUniqueId == 900).m_jewels[0] != null);

			Assert.Equal(11001u, game.Hero.Info.items.Single().jewels.Single().id);
		}
	}
}
