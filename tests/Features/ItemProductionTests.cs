/*
 * Makes one item at the smithy through its screens and checks that the client and the server agree
 * on its cost. The setup callback stocks the hero before the game starts. The clicks open the
 * smithy, pick the first recipe row and produce, and the test waits for the made item in the
 * client inventory.
 */
using System.Linq;
using blame_messages;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	[Collection("Engine")]
	public class ItemProductionTests
	{
		// The smithy's recipe (ITEM_MAKE_DATA): the warrior's fine weapon for 500 gold, four iron ore and a magic stone.
		[Fact]
		public void MakingAnItemSpendsTheRecipeAndFillsTheInventory()
		{
			// 800 gold, 5 of one material and 1 of the other: after the recipe 800 - 500 = 300
			// gold, 5 - 4 = 1 ore left and the single stone used up.
			using var game = new FeatureGame(hero =>
			{
				hero.Info.gold = 800;
				hero.Info.materials.Add(new MaterialInfo { material_index = 900001, remain = 5 });
				hero.Info.materials.Add(new MaterialInfo { material_index = 900002, remain = 1 });
			});
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Smithy");
			FeatureGame.Click("UIRoot/UI_ItemProduction/UI_Right/UI_ScrollViews/UI_Total/Tb_Total/Row/UI_Inventory_Content0/Bt_Background");
			FeatureGame.Click("UIRoot/UI_ItemProduction/UI_Left/Bt_Production");
			FeatureGame.Until(() => InventoryManager.instance.inventoryItems.Any(i => i.ItemCode == 106002));

			Assert.Equal(300, PlayerManager.instance.m_PlayerInfo[0].gold);
			Assert.Equal(1, InventoryManager.instance.inventoryItems.Where(i => i.ItemCode == 900001).Sum(i => i.m_nCurrentStackCount));
			Assert.DoesNotContain(InventoryManager.instance.inventoryItems, i => i.ItemCode == 900002);
			Assert.Contains(game.Hero.Info.items, i => i.id == 106002);
		}
	}
}
