using System.Linq;
using blame_messages;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	// Items at the lobby's inventory: the grid (two cells a row), the item popup's buttons, sell mode.
	[Collection("Engine")]
	public class ItemTests
	{
		public const string Cell = "UIRoot/UI_InventoryItems/UI_Table/Row/UI_Inventory_Content";

		// A character with the starting inventory's slots and these items.
		internal static FeatureGame Game(params ItemInfo[] items) => new FeatureGame(hero =>
		{
			hero.Info.extendinventorySlotCount = 20;
			hero.Info.items.AddRange(items);
		});

		// An item as the server makes one: its stat ratios, its sockets (SOCKET_COUNT, at most 2) taking garnets.
		public static ItemInfo Item(long uid, uint code, long level = 0, blame_messages.ItemStatus status = blame_messages.ItemStatus.Normal) =>
			new ItemInfo
			{
				uid = uid, id = code, level = level, status = status,
				stats = { new StatInfo { type = (long)StatType.STAT_DAMAGE_MIN, value = 1 }, new StatInfo { type = (long)StatType.STAT_DAMAGE_MAX, value = 1 } },
				socketProps = { new SocketProp { grade = 11 }, new SocketProp { grade = 11 } },
			};

		static ItemData Client(long uid) => InventoryManager.instance.inventoryItems.Single(i => i.m_lServerUniqueId == uid);

		static ItemStatus Status => PlayerManager.instance.m_PlayerInfo[0].m_ItemStatus;

		// The first stage's drops (NPC_DROP_DATA: the goblins' and the chief's random boxes) reach the
		// fight's inventory and the character kept on the server.
		[Fact]
		public void TheFirstStageDropsItemsIntoTheInventory()
		{
			using var game = new FeatureGame(FeatureGame.Warrior);
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Advanture");
			FeatureGame.Click("UIRoot/UI_NChapter_1/UI_Stage00/Sp_StageOn0");
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
			UnityEngine.Random.InitState(5);
			FeatureGame.Click("UIRoot/UI_InGameButtons/Bt_AutoSkill");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_StageClear") != null, 60);
			FeatureGame.Until(() => game.Hero.Info.items.Count > 0 && InventoryManager.instance.inventoryItems.Count == game.Hero.Info.items.Count, 10);

			Assert.All(game.Hero.Info.items, i => Assert.Contains(InventoryManager.instance.inventoryItems, c => c.m_lServerUniqueId == i.uid && c.ItemCode == i.id));
		}

		// Equip from the grid's popup puts the weapon on (the status counts its attack), the worn
		// weapon's popup takes it off again.
		[Fact]
		public void AWeaponIsEquippedAndTakenOffFromItsPopup()
		{
			using var game = Game(Item(900, 106002, 2), Item(901, 101001, 0, blame_messages.ItemStatus.Worn));
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Inventory");
			Assert.Equal(0f, Status.attack);

			FeatureGame.Click(Cell + "0/Bt_Background");
			Assert.Equal("인벤토리", GameObject.Find("UIRoot/UI_ItemPopup/Sp_Item/Lb_Position").GetComponent<UILabel>().text);
			FeatureGame.Click("UIRoot/UI_ItemPopup/UI_Buttons/Bt_Equip");
			FeatureGame.Until(() => Client(900).m_eState == blame_messages.ItemStatus.Worn);
			Assert.Equal(blame_messages.ItemStatus.Worn, game.Hero.Info.items[0].status);
			Assert.Same(Client(900), PlayerManager.instance.m_PlayerInfo[0].curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_RIGHT]);
			Assert.True(Status.attack > 0);

			FeatureGame.Click(Cell + "0/Bt_Background");
			FeatureGame.Click("UIRoot/UI_ItemPopup/UI_Buttons/Bt_Unequip");
			FeatureGame.Until(() => Client(900).m_eState == blame_messages.ItemStatus.Normal);
			Assert.Equal(blame_messages.ItemStatus.Normal, game.Hero.Info.items[0].status);
			Assert.Null(PlayerManager.instance.m_PlayerInfo[0].curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_RIGHT]);
			Assert.Equal(0f, Status.attack);
		}

		// A cell's own Equip button puts the weapon on, no item popup opened before; its refresh
		// closes no popup that was never opened, so nothing throws.
		[Fact]
		public void ACellsEquipButtonWearsTheWeapon()
		{
			using var game = Game(Item(900, 106002, 2));
			var exceptions = new System.Collections.Generic.List<string>();
			Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Exception) exceptions.Add(text + "\n" + stack); };
			Application.logMessageReceived += onLog;
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Inventory");
			FeatureGame.Click(Cell + "0/UI_ItemInfo/Bt_Equip");
			FeatureGame.Until(() => Client(900).m_eState == blame_messages.ItemStatus.Worn);
			EngineHost.RunFor(1);
			Application.logMessageReceived -= onLog;
			Assert.Equal(blame_messages.ItemStatus.Worn, game.Hero.Info.items[0].status);
			Assert.Empty(exceptions);
		}

		// The inventory's tabs are one group (as the prefab makes them): after an Equip on the Defence tab
		// the grid lists the defence items again, not the Weapon tab's.
		[Fact]
		public void AnEquipOnTheDefenceTabKeepsTheDefenceItemsListed()
		{
			using var game = Game(Item(900, 106002, 2), Item(901, 101001));
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Inventory");
			FeatureGame.Click("UIRoot/UI_InventoryItems/UI_Tab/UI_Defence");
			FeatureGame.Click(Cell + "0/UI_ItemInfo/Bt_Equip");
			FeatureGame.Until(() => Client(901).m_eState == blame_messages.ItemStatus.Worn);
			EngineHost.RunFor(1);
			Assert.Equal("Warrior helmet", GameObject.Find(Cell + "0/Lb_Name").GetComponent<UILabel>().text);
		}

		// The lobby's inventory opens with the character panel counted from the worn weapon.
		[Fact]
		public void TheLobbysInventoryShowsTheWornWeaponsAttack()
		{
			using var game = Game(Item(900, 106002, 2, blame_messages.ItemStatus.Worn));
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Inventory");
			Transform row = FeatureGame.Row("UIRoot/UI_MyCharacterInfo/DetailInfo/UI_ScrollView/UI_Info/Tb_Info/ScrollView/Grid", "Lb_Left", "Weapon attack");
			Assert.True(Status.attack > 0);
			Assert.Equal(UI_Menu.NumToUnitStr(Status.attack), row.Find("Lb_Right").GetComponent<UILabel>().text);
		}

		// Sell mode: the chosen helmet goes for its level's price (ITEM_LV_UP_FACTOR: 10 x 3^1.5 x 0.5),
		// in gold; selling with nothing chosen only says so.
		[Fact]
		public void AHelmetIsSoldForItsPriceInGold()
		{
			using var game = Game(Item(900, 101001, 3));
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Inventory");
			FeatureGame.Click("UIRoot/UI_InventoryItems/UI_Tab/UI_Defence");
			FeatureGame.Click("UIRoot/UI_InventoryItems/Bt_Sell");
			FeatureGame.Click("UIRoot/UI_InventoryItems/Bt_DetSell");
			Assert.Equal("Selec Item msg", GameObject.Find("UIRoot/UI_PopupOneButton/Lb_Message").GetComponent<UILabel>().text);
			FeatureGame.Click("UIRoot/UI_PopupOneButton/Bt_OK");

			FeatureGame.Click(Cell + "0/Bt_Background");
			FeatureGame.Click("UIRoot/UI_InventoryItems/Bt_DetSell");
			FeatureGame.Until(() => PlayerManager.instance.m_PlayerInfo[0].gold > 0);
			Assert.Equal(25, PlayerManager.instance.m_PlayerInfo[0].gold);
			Assert.Equal(25, game.Hero.Info.gold);
			Assert.Empty(game.Hero.Info.items);
			Assert.DoesNotContain(InventoryManager.instance.inventoryItems, i => i.m_lServerUniqueId == 900);
		}

		// An upgrade from the worn weapon's popup in the lobby counts in the character panel and reaches the
		// server as the inventory is left.
		[Fact]
		public void TheLobbysUpgradeIsSavedAsTheInventoryIsLeft()
		{
			using var game = new FeatureGame(hero =>
			{
				hero.Info.extendinventorySlotCount = 20;
				hero.Info.gold = 1000;
				hero.Info.items.Add(Item(900, 106002, 0, blame_messages.ItemStatus.Worn));
			});
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Inventory");
			FeatureGame.Click(Cell + "0/Bt_Background");
			FeatureGame.Click("UIRoot/UI_ItemPopup/UI_Buttons/Bt_Upgrade");
			Assert.Equal(1, Client(900).m_lLevel);
			Transform row = FeatureGame.Row("UIRoot/UI_MyCharacterInfo/DetailInfo/UI_ScrollView/UI_Info/Tb_Info/ScrollView/Grid", "Lb_Left", "Weapon attack");
			Assert.Equal(UI_Menu.NumToUnitStr(Status.attack), row.Find("Lb_Right").GetComponent<UILabel>().text);
			FeatureGame.Click("UIRoot/UI_BackButton/Bt_Back");
			FeatureGame.Until(() => game.Hero.Info.items.Exists(i => i.uid == 900 && i.level == 1));
		}

		// A garnet set in the lobby keeps its socket and option on the server through the save as the
		// inventory is left (the save's jewels carry neither).
		[Fact]
		public void AGarnetSetInTheLobbyKeepsItsOptionThroughTheSave()
		{
			ItemInfo garnet = Item(901, 11001);
			garnet.options.Add(new StatInfo { type = 2, value = 7 });
			using var game = Game(Item(900, 106001), garnet);
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Inventory");
			FeatureGame.Click(Cell + "0/Bt_Background");
			FeatureGame.Click("UIRoot/UI_ItemPopup/Sp_Jewels/UI_Socket0/UI_UnEquiped/Bt");
			FeatureGame.Click("UIRoot/UI_EquipJewelPopup/UI_Button/Bt_Ok");
			FeatureGame.Until(() => Client(900).m_jewels[0] != null);
			ItemInfo socketed = game.Hero.Info.items.Single();
			FeatureGame.Click("UIRoot/UI_BackButton/Bt_Back");
			FeatureGame.Until(() => game.Hero.Info.items.FirstOrDefault() is ItemInfo saved && saved != socketed);

			JewelInfo jewel = game.Hero.Info.items.Single().jewels.Single();
			Assert.Equal(0, jewel.socket);
			Assert.Equal(2, jewel.option.type);
			Assert.Equal(7, jewel.option.value);
		}

		// The cell's lock button locks the item on the server.
		[Fact]
		public void TheCellsLockButtonLocksTheItem()
		{
			using var game = Game(Item(900, 106001));
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Inventory");
			// The items against the slots.
			Assert.Equal("1 / 20", GameObject.Find("UIRoot/UI_InventoryItems/UI_Extend/Sprite/Lb_Number").GetComponent<UILabel>().text);
			FeatureGame.Click(Cell + "0/UI_ItemInfo/Bt_Lock");
			FeatureGame.Until(() => Client(900).itemIsLock);
			Assert.True(game.Hero.Info.items[0].islock);
			Assert.True(GameObject.Find(Cell + "0/UI_ItemInfo/Sp_Locked").activeInHierarchy);
		}

		// Materials are listed in the Etc tab with their stack.
		[Fact]
		public void MaterialsAreListedInTheEtcTab()
		{
			using var game = new FeatureGame(hero =>
			{
				hero.Info.extendinventorySlotCount = 20;
				hero.Info.materials.Add(new MaterialInfo { material_index = 900001, remain = 4 });
			});
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Inventory");
			FeatureGame.Click("UIRoot/UI_InventoryItems/UI_Tab/UI_Etc");
			Assert.Equal("Iron ore", GameObject.Find(Cell + "0/Lb_Name").GetComponent<UILabel>().text);
			Assert.Equal("4", GameObject.Find(Cell + "0/UI_MaterialInfo/Lb_Number").GetComponent<UILabel>().text);
		}

		// Leaving the lobby's inventory: its back button goes back to the lobby.
		[Fact]
		public void TheLobbysInventoryIsLeftByItsBackButton()
		{
			using var game = Game(Item(900, 106001));
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Inventory");
			FeatureGame.Click("UIRoot/UI_BackButton/Bt_Back");
			Assert.Equal(SceneManager.eSCENE_STATE.MyLobby, SceneManager.instance.GetCurSceneState());
			Assert.Null(GameObject.Find("UIRoot/UI_Inventory"));
			Assert.NotNull(GameObject.Find("UIRoot/UI_MyLobby"));
		}

		// A tap outside leaves the lobby's inventory holding a material loaded at sign-in, saving it.
		[Fact]
		public void TheLobbysInventoryHoldingAMaterialIsLeftByATapOutside()
		{
			using var game = new FeatureGame(hero => hero.Info.materials.Add(new MaterialInfo { material_index = 900001, remain = 2 }));
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Inventory");
			EngineHost.PressKey(KeyCode.Mouse0);
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_MyLobby") != null);
			Assert.Null(GameObject.Find("UIRoot/UI_Inventory"));
		}
	}
}
