/*
 * Builds the client's requests to the game server and sends them. Most Send methods create one
 * message object and fill it from their arguments or from the singleton managers' current state.
 * They then pass it, with its matching Fun.MessageType, to
 * NetworkManager.instance.SendMessageToNetwork. Many of them first switch the scene UI to the
 * Indicator component. The class keeps no state of its own beyond CLIENT_VERSION, and the Get
 * helpers turn one local record into its wire form for the bulk save requests. Login is gated by
 * NetworkManager's m_bNetTouch flag, and SendRewardMissionReq sends a full character save ahead of
 * its own request.
 */
using UnityEngine;

using System.Collections.Generic;
using blame_messages;

public class NetworkSender
{
	/// <summary>
	/// Copied into the login request as client_version. It is a public instance field rather than a
	/// constant, so code holding this sender can change it before SendLogin reads it.
	/// </summary>
	public string CLIENT_VERSION = "50";

	/// <summary>
	/// Needs no setup because every request reads what it needs from the singleton managers at the
	/// moment it is built. One instance can therefore serve every send.
	/// </summary>
	public NetworkSender()
	{
	}


	#region==================================================================== !<Login>

			/// <summary>
			/// why: ID를 받아 로그인 요청
			/// when: VERYFY 요청
			/// who: NetworkSender, VERYFY
			/// </summary>
			/// <param name="ID">platfrom ID</param>
			/// <param name="changedID">GameIDManager.instance.GetIDForUser()</param>
			public void SendLogin ( string ID, string changedID )
			{
				// Acts only while NetworkManager's m_bNetTouch is false, and sets it to true at
				// once. A second tap while the first login is pending therefore sends nothing.
				// This method never clears the flag, so a later login attempt needs it reset
				// first.
				if (!NetworkManager.instance.m_bNetTouch) 
				{
					NetworkManager.instance.m_bNetTouch = true;
					SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

					LoginReq kMessage = new LoginReq();

					// The user_mail field depends on this read and on the stored user_mail
					// preference. A non-null value is saved under that key, and a null one becomes
					// the literal NONE.
					string _UserMail = SOLVITIX.CGPGS.USER_EMAIL;
					if( _UserMail == null ) {
						_UserMail = "NONE";
					} else {
						PlayerPrefs.SetString("user_mail", _UserMail);
					}

					kMessage.id = ID;
					kMessage.changed_id = changedID;
					// A crash report names the player who logs in.
					if (CrashReporter.instance != null)
						CrashReporter.instance.m_strId = ID;
					kMessage.client_version = CLIENT_VERSION;
					// The stored preference wins whenever it exists, so a mail saved on an earlier
					// run is still sent when the current read is null. For example, a null read
					// with a stored address sends that address, while a null read with nothing
					// stored sends NONE.
					if( PlayerPrefs.HasKey("user_mail") )
						kMessage.user_mail = PlayerPrefs.GetString("user_mail");
					else
						kMessage.user_mail = _UserMail;

					// Reached only inside the m_bNetTouch guard, so the indicator and the login
					// message both belong to the first accepted call. The message carries the
					// platform ID, the changed ID passed by the caller, the client version and the
					// chosen mail.
					NetworkManager.instance.SendMessageToNetwork( kMessage, Fun.MessageType.LoginReq );
				}
			}

	#endregion=============================================================== !<Login>
	
	#region==================================================================== !<LogOff>
	
			public void SendLogOut ()
			{
				// Shows the Indicator and then sends a logout request with no fields.
				SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
				
				LogOutReq kMessage = new LogOutReq();

				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.LogOutReq);
			}

	#endregion=============================================================== !<LogOff>
	
	#region==================================================================== !<Create,Delete, Select Character>
	
			/// <summary>
			/// Sends the chosen class and name exactly as given. No length or content checks are
			/// made on this side.
			/// </summary>
			public void SendCreateCharacter(CharacterClass eClass, string strName)
			{
				CreateCharacterReq kMessage = new CreateCharacterReq();
				kMessage.attrclass = eClass;
				kMessage.name = strName;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.CreateCharacterReq);
			}
			
			/// <summary>
			/// Delete and select both identify the character only by the long unique index passed
			/// in. Neither of them shows the indicator.
			/// </summary>
			public void SendDeleteCharacter(long nUniqueIndex)
			{
				DeleteCharacterReq kMessage = new DeleteCharacterReq();
				kMessage.character_uid = nUniqueIndex;
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.DeleteCharacterReq);
			}
			
			public void SendSelectCharacterReq(long nUniqueIndex)
			{
				SelectCharacterReq kMessage = new SelectCharacterReq();
				kMessage.character_uid = nUniqueIndex;
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.SelectCharacterReq);
			}
			
	#endregion=============================================================== !<Create,Delete, Select Character>
	
	#region==================================================================== !<PutInInventory>

			/// <summary>
			/// Converts the inventory item at position idx into its wire record. It copies code,
			/// level, server unique id and equip state, then the random options, the occupied
			/// sockets, the fitted jewels and four stat ratios. idx must be a valid index into
			/// InventoryManager.instance.inventoryItems, and SendPutInInventory calls it once for
			/// every index in order.
			/// </summary>
			ClintItemDBInfo GetItemInfoFromInventory(int idx)
			{
				ClintItemDBInfo item = new ClintItemDBInfo();
				item.code = InventoryManager.instance.inventoryItems[idx].ItemCode;
				item.level = InventoryManager.instance.inventoryItems[idx].m_lLevel;
				item.uids = (long)InventoryManager.instance.inventoryItems[idx].m_lServerUniqueId;
				item.equipState = InventoryManager.instance.inventoryItems[idx].m_eState;
				// Random options go across one for one, in list order, with the affect code
				// widened to long and the value to double.
				for (int i = 0; i < InventoryManager.instance.inventoryItems[idx].m_randomOptions.Count; i++)
				{
					ItemRandomOption option = new ItemRandomOption();
                    option.affect = (long)InventoryManager.instance.inventoryItems[idx].m_randomOptions[i].affectCode;
                    option.value = (double)InventoryManager.instance.inventoryItems[idx].m_randomOptions[i].value;
					item.rand_option.Add(option);
				}
				// Each socket keeps its position i as socketIdx, but sockets with grade 0 are
				// skipped. Grades [2, 0, 5] therefore give the entries (0, 2) and (2, 5), so the
				// receiver sees a gap rather than a shifted list.
				for (int i = 0; i < InventoryManager.instance.inventoryItems[idx].SocketProp.Count; i++)
				{
					ItemSocketProperty prop = new ItemSocketProperty();
					prop.socketIdx = (long)i;
					prop.jewel_kind = (long)InventoryManager.instance.inventoryItems[idx].SocketProp[i].grade;
					
					if (prop.jewel_kind != 0)
					{
						item.socket_prop.Add(prop);
					}
				}
				// Null jewel slots are skipped. Each fitted jewel is sent with socket 0, a zeroed
				// option (type 0 meaning jewel) and input time 0, so only its item code carries
				// information here, not the slot it occupies.
				for (int i =0; i < InventoryManager.instance.inventoryItems[idx].m_jewels.Length; i++)
				{
					if (InventoryManager.instance.inventoryItems[idx].m_jewels[i] != null)
					{
						JewelInfo jewel = new JewelInfo();
						jewel.socket = 0;
						jewel.id = InventoryManager.instance.inventoryItems[idx].m_jewels[i].ItemCode;
						jewel.option = new StatInfo();
						jewel.option.type = 0; // 0은 jewel
						jewel.option.value = 0;
						jewel.inputTime = 0;
						
						item.jewels.Add(jewel);
					}
				}
				
				// Exactly four ratio entries are appended, in type order 1, 2, 4, 3 (attack min,
				// attack max, hp max, defense). A reader that relies on position rather than on
				// the type field must expect this order.
				StatInfo info = null;
				
				info = new StatInfo();
				info.type = 1; // 1 == attack min
				info.value = InventoryManager.instance.inventoryItems[idx].itemAttackMinRatio;
				item.statInfo.Add(info);

				info = new StatInfo();
				info.type = 2; // 2 == attack max
				info.value = InventoryManager.instance.inventoryItems[idx].itemAttackMaxRatio;
				item.statInfo.Add(info);

				info = new StatInfo();
				info.type = 4; // 4 == hpMax
				info.value = InventoryManager.instance.inventoryItems[idx].itemMaxHPRatio;
				item.statInfo.Add(info);
			
				info = new StatInfo();
				info.type = 3; // 3 == defense
				info.value = InventoryManager.instance.inventoryItems[idx].itemDefenseRatio;
				item.statInfo.Add(info);
				
				return item;
			}

			/// <summary>
			/// Builds the save-time mission record from LocalDBManager's mission list at idx.
			/// is_reward is always false, so this save path sends every mission as not rewarded.
			/// </summary>
			public MissionInfo GetMissionInfoForPutIn ( int idx )
			{
				return new MissionInfo()
				{
					index = LocalDBManager.instance.m_DbDataInfo_Mission[idx].Index,
					count = LocalDBManager.instance.m_DbDataInfo_Mission[idx].Count,
					is_reward = false
				};
			}

			/// <summary>
			/// Fills only the mission index. Count and reward flag keep their defaults, so the
			/// daily sync says which missions are present but sends no progress for them.
			/// </summary>
			public MissionInfo GetMissionInfoForSyncDailyMission ( MissionData mission )
			{
				MissionInfo info = new MissionInfo();
				info.index = mission.mission_Index;

				return info;
			}

		/// <summary>
		/// Reads code and count of the potion at idx in LocalDBManager's potion list. idx must be
		/// in range.
		/// </summary>
		public PotionInfo GetPotionInfoForSending ( int idx )
			{
				return new PotionInfo()
				{
					code = LocalDBManager.instance.m_DbDataInfo_Potion[idx].Code,
					count = LocalDBManager.instance.m_DbDataInfo_Potion[idx].Count
				};
			}

			/// <summary>
			/// Reads code and level of the entry at idx in LocalDBManager's MyShop list, in the
			/// same shape as the potion helper.
			/// </summary>
			public MyShopInfo GetMyShopInfoForSending ( int idx )
			{
				return new MyShopInfo()
				{
					code = LocalDBManager.instance.m_DbDataInfo_MyShop[idx].Code,
					level = LocalDBManager.instance.m_DbDataInfo_MyShop[idx].Level
				};
			}

			/// <summary>
			/// Copies the summon at idx in NpcManager's player summon list into a PetInfo. index is
			/// set to the content index rather than to idx, so the record names the pet by content
			/// and not by list position.
			/// </summary>
			public PetInfo GetMyPetInfoForSending ( int idx )
			{
				PetInfo info = new PetInfo();
				info.grade = NpcManager.instance.m_PlayerSummonList[idx].Grade;
				info.exp_level = NpcManager.instance.m_PlayerSummonList[idx].ExpLevel;
				info.exp = NpcManager.instance.m_PlayerSummonList[idx].Exp;
				info.is_equip = NpcManager.instance.m_PlayerSummonList[idx].Equip;
				info.equip_index = NpcManager.instance.m_PlayerSummonList[idx].EquipIdx;
				info.acquire = NpcManager.instance.m_PlayerSummonList[idx].Acquire;
				info.is_acquire = NpcManager.instance.m_PlayerSummonList[idx].isAcquire;
				info.is_die = NpcManager.instance.m_PlayerSummonList[idx].Die;
				info.count = NpcManager.instance.m_PlayerSummonList[idx].nCount;
				info.cont_index = NpcManager.instance.m_PlayerSummonList[idx].nContentIndex;
				info.index = info.cont_index;

				return info;
			}

			/// <summary>
			/// Carries the same fields as GetMyPetInfoForSending, but index is idx itself and exp
			/// is cast to long. For a summon at list position 3 whose content index is 12, this
			/// sends index 3 where the other helper sends 12; cont_index is 12 in both.
			/// </summary>
			public PetInfo GetMyPetInfoLevelUpForSending ( int idx )
			{
				return new PetInfo(){
					index = idx,
					exp_level = NpcManager.instance.m_PlayerSummonList[idx].ExpLevel,
					exp = (long)NpcManager.instance.m_PlayerSummonList[idx].Exp,
					grade = NpcManager.instance.m_PlayerSummonList[idx].Grade,
					is_equip = NpcManager.instance.m_PlayerSummonList[idx].Equip,
					equip_index = NpcManager.instance.m_PlayerSummonList[idx].EquipIdx,
					acquire = NpcManager.instance.m_PlayerSummonList[idx].Acquire,
					is_acquire = NpcManager.instance.m_PlayerSummonList[idx].isAcquire,
					is_die = NpcManager.instance.m_PlayerSummonList[idx].Die,
					count = NpcManager.instance.m_PlayerSummonList[idx].nCount,
					cont_index = NpcManager.instance.m_PlayerSummonList[idx].nContentIndex,
				};
			}

			/// <summary>
			/// Sends the full character save. It includes level, experience, stage choice, rebirth
			/// count, skill points and play statistics, PvP attack power and gold. It also includes
			/// every owned skill, every mission and potion in the local DB, and the tutorial state.
			/// SendRewardMissionReq calls it with the current floor as stageSelect.
			/// </summary>
			public void SendPutInCharacterInfoReq(int stageSelect)
			{
				SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
				
				PutInCharacterInfoReq kMessage = new PutInCharacterInfoReq();

				Debug.Log("SendPutInCharacterInfoReq ===================  message = " + stageSelect);
				// Player slot 0 of PlayerManager is read as the local player throughout, so
				// m_PlayerInfo must hold at least one entry.
				PlayerInfo player = PlayerManager.instance.m_PlayerInfo[0];
				
				kMessage.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;
				
				kMessage.character_level = player.level;
				kMessage.character_exp = player.exp;
				kMessage.stageSelectNum	= stageSelect;
				kMessage.rebirthtimes = player.RebirthTimes;
				kMessage.skillpoint_1 = player.MySkillPoint;
				// The second skill point slot is always sent as 0.
				kMessage.skillpoint_2 = 0;

				kMessage.pi_max_floor = player.m_MaxFloor;
				kMessage.pi_max_rebirthtimes = player.m_MaxRebirthTimes;
				kMessage.pi_playtime = player.m_PlayTime;
				kMessage.pi_total_playtime = player.m_TotalPlayTime;
				kMessage.pi_killmonster = player.m_KillMonsterCount;
				kMessage.pi_total_killmonster = player.m_MaxKillMonsterCount;
				kMessage.pi_gaingold = player.m_GainGold;
				kMessage.pi_max_gaingold = player.m_MaxGainGold;

				// SetPlayerAttackPower runs before m_PvpAttackPower is read, so the message
				// carries the value as that call leaves it. Reading the field before this call
				// would send whatever was stored earlier.
				PlayerManager.instance.SetPlayerAttackPower();
				kMessage.pvp_attack_power = player.m_PvpAttackPower;
				kMessage.gold = PlayerManager.instance.m_PlayerInfo[0].gold;

				// Only the values of MySkills are added, in the dictionary's enumeration order;
				// the keys themselves are not sent.
				foreach (int nSkillIndex in SkillDataManager.instance.MySkills.Keys)
				{
					kMessage.skills.Add(SkillDataManager.instance.MySkills[nSkillIndex]);
				}

				//mission_index, mission_count
				LocalDBManager.instance.PutMissionLocalDB();
				// PutMissionLocalDB runs just before this loop, so the loop reads
				// m_DbDataInfo_Mission as that call leaves it. Each entry goes out through
				// GetMissionInfoForPutIn.
				for (int i = 0; i < LocalDBManager.instance.m_DbDataInfo_Mission.Count; i++)
				{
					MissionInfo MSinfo = GetMissionInfoForPutIn(i);
					kMessage.missions.Add(MSinfo);
				}
				//potion_code, potion_count
				for (int i = 0; i < LocalDBManager.instance.m_DbDataInfo_Potion.Count; i++)
				{
					PotionInfo POinfo = GetPotionInfoForSending(i);
					kMessage.potions.Add(POinfo);
				}

				// Tutorial type is sent as its integer value, alongside step and completion flag.
				// The saved version is read from player slot 0 right before the send.
				kMessage.tutorial_type = (int)TutorialManager.instance.m_TutorialType;
				kMessage.tutorial_step = TutorialManager.instance.m_TutoriaStep;
				kMessage.tutorial_is_complete = TutorialManager.instance.m_CompleteTutoria;
				kMessage.savedversion = PlayerManager.instance.m_PlayerInfo[0].m_SavedVersion;
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.PutInCharacterInfoReq);
			}
			
			/// <summary>
			/// Sends every inventory item in list order, each built by GetItemInfoFromInventory,
			/// together with the gold total of player slot 0. An empty inventory sends an empty
			/// item list plus the gold.
			/// </summary>
			public void SendPutInInventory()
			{
				PutInInventoryReq kMessage = new PutInInventoryReq();
				
				kMessage.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;

				for (int i = 0; i < InventoryManager.instance.inventoryItems.Count; i++)
				{
					ClintItemDBInfo info = GetItemInfoFromInventory(i);
					kMessage.citeminfo.Add(info);
				}

				kMessage.total_gold = PlayerManager.instance.m_PlayerInfo[0].gold;
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.PutInInventoryReq);
			}

			public void SendPutInPet()
			{
				PutInPetReq kMessage = new PutInPetReq();
				// Pauses the in-game flow for the network before the message is built. This method
				// does not resume it.
				InGameManager.instance.NetworkPause( true );

				kMessage.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;

				// Only the keys of m_PutSummonGoldLvUp are used. Each key is an index into
				// NpcManager's summon list and the paired int value is ignored, so a key outside
				// that list's range throws before anything is sent.
				foreach ( KeyValuePair<int,int> kGold in InGameManager.instance.m_uiSummon.m_SummonInfo.m_PutSummonGoldLvUp ) {
					PetInfo info = GetMyPetInfoForSending(kGold.Key);
					kMessage.mypets.Add(info);
				}
				
				kMessage.total_gold = PlayerManager.instance.m_PlayerInfo[0].gold;
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.PutInPetReq);
			}
			
			/// <summary>
			/// Passes drop type, reward group id and boss flag as given. The dropped items
			/// themselves are not chosen in this call.
			/// </summary>
			public void SendDropItem(DropType dropType, int dropGrpID, bool isBoss)
			{
				DropItemReq kMessage = new DropItemReq();

				kMessage.drop_type = dropType;
				kMessage.drop_reward_group_id = dropGrpID;
				kMessage.is_boss = isBoss;
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.DropItemReq );
			}
			
			/// <summary>
			/// Sends only the character id and the experience gained, as a float. No level is
			/// computed here.
			/// </summary>
			public void SendPlayerLevelUp(float gainExp)
			{
				PlayerLevelUpReq kMessage = new PlayerLevelUpReq();
				PlayerInfo player = PlayerManager.instance.m_PlayerInfo[0];
				
				kMessage.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;
				kMessage.gain_exp = gainExp;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.PlayerLevelUpReq );
			}
			
			/// <summary>
			/// A lighter save than SendPutInCharacterInfoReq. It carries level, experience, skill
			/// points, play statistics, gold and one record per equipped pet, but no skills,
			/// missions, potions or tutorial state.
			/// </summary>
			public void SendSimpleCharacterInfoReq()
			{
				SimpleCharacterInfoReq kMessage = new SimpleCharacterInfoReq();
				PlayerInfo player = PlayerManager.instance.m_PlayerInfo[0];
				
				kMessage.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;
				kMessage.character_level = player.level;
				kMessage.character_exp = player.exp;
				kMessage.skillpoint_1 = player.MySkillPoint;
				
				kMessage.pi_playtime = player.m_PlayTime;
				kMessage.pi_total_playtime = player.m_TotalPlayTime;
				kMessage.pi_killmonster = player.m_KillMonsterCount;
				kMessage.pi_total_killmonster = player.m_MaxKillMonsterCount;
				kMessage.pi_gaingold = player.m_GainGold;
				kMessage.pi_max_gaingold = player.m_MaxGainGold;

				kMessage.total_gold = player.gold;

				// Each equipped pet is looked up by its key and reduced through
				// GetPetExpLevelUpInfo. Only exp level, exp and content index are sent for it.
				foreach( KeyValuePair< int, Pet > kEquipPetInfo in PetManager.Instance.EquipPets )
				{
					PetInfo kpetInfo = GetPetExpLevelUpInfo( PetManager.Instance.EquipPets[ kEquipPetInfo.Key ] );
					kMessage.petinfo.Add( kpetInfo );
				}

				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.SimpleCharacterInfoReq );
			}
			
			/// <summary>
			/// Shows the indicator and sends only the current character id.
			/// </summary>
			public void SendRebirthReward()
			{
				SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
				RebirthRewardReq kMessage = new RebirthRewardReq();
				
				kMessage.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.RebirthRewardReq );
			}
			
			/// <summary>
			/// Shows the indicator, then sends the values of MySkills and the remaining skill
			/// points of player slot 0. Unlike the save requests, it attaches no character id.
			/// </summary>
			public void SendUpdateSkillReq()
			{
				SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
				UpdateSkillReq kMessage = new UpdateSkillReq();

				foreach (int nSkillIndex in SkillDataManager.instance.MySkills.Keys)
				{
					kMessage.skills.Add(SkillDataManager.instance.MySkills[nSkillIndex]);
				}
				kMessage.skillpoint = PlayerManager.instance.m_PlayerInfo[0].MySkillPoint;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.UpdateSkillReq );
			}
			
			/// <summary>
			/// Forwards the caller's PetInfo unchanged as mypets. Which fields it holds depends on
			/// the helper the caller used to build it.
			/// </summary>
			public void SendPetLevelUpReq(PetInfo petInfo)
			{
				SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
				PetLevelUpReq kMessage = new PetLevelUpReq();
				
				kMessage.mypets = petInfo;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.PetLevelUpReq );
			}

			/// <summary>
			/// Reduces a pet to exp level, exp and content index read from its KNpcProp. Every
			/// other PetInfo field keeps its default.
			/// </summary>
			PetInfo GetPetExpLevelUpInfo( Pet pet )
			{
				return new PetInfo()
				{
					exp_level			= pet.KNpcProp.SummonExpLevel,
					exp					= pet.KNpcProp.SummonExp,
					index				= pet.KNpcProp.Summon_nContentIndex
				};
			}

			/// <summary>
			/// Adds one exp record per pet in PetManager's LevelUpPets, in list order. An empty
			/// list sends a request with no pets.
			/// </summary>
			public void SendPetExpLevelUpReq()
			{
				SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
				PetExpLevelUpReq kMessage = new PetExpLevelUpReq();

				kMessage.mypets.Clear();

				for( int i = 0; i < PetManager.Instance.LevelUpPets.Count; ++i )
				{
					PetInfo petInfo = GetPetExpLevelUpInfo( PetManager.Instance.LevelUpPets[ i ] );
					kMessage.mypets.Add( petInfo );
				}
				
				NetworkManager.instance.SendMessageToNetwork( kMessage, Fun.MessageType.PetExpLevelUpReq );
			}

			/// <summary>
			/// Sends the pet index together with the gold total of player slot 0.
			/// </summary>
			public void SendPetEnchantLevelUpReq ( long petIndex )
			{
				SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
				PetEnchantLevelReq kMessage = new PetEnchantLevelReq();

				kMessage.pet_index = petIndex;

				kMessage.total_gold = PlayerManager.instance.m_PlayerInfo[0].gold;
				
				NetworkManager.instance.SendMessageToNetwork( kMessage, Fun.MessageType.PetEnchantLevelReq );
			}
			
			public void SendPetGradeUpReq(PetInfo petInfo)
			{
				SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
				PetGradeUpReq kMessage = new PetGradeUpReq();
				
				kMessage.petinfo = petInfo;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.PetGradeUpReq );
			}
			
			/// <summary>
			/// Sends a cost type and amount as given. It shows no indicator and changes no local
			/// gold here.
			/// </summary>
			public void SendUseGoodsReq(CostType costType, double value)
			{
				UseGoodsReq kMessage = new UseGoodsReq();
				
				kMessage.cost_type = costType;
				kMessage.value = value;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.UseGoodsReq );
			}
			
			/// <summary>
			/// Sends the shop code with the client's gold total. The coin box request below carries
			/// no fields.
			/// </summary>
			public void SendPurchaseGoldBox(long shopIndex)
			{
				SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
				PurchaseGoldBoxReq kMessage = new PurchaseGoldBoxReq();
				
				kMessage.shop_code = shopIndex;
				kMessage.total_gold = PlayerManager.instance.m_PlayerInfo[0].gold;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.PurchaseGoldBoxReq );
			}
			
			public void SendPurchaseCoinBox()
			{
				SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
				PurchaseCoinBoxReq kMessage = new PurchaseCoinBoxReq();
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.PurchaseCoinBoxReq );
			}
			
			/// <summary>
			/// Both free gift requests go out without the indicator. The take request carries the
			/// FreeGiftInfo supplied by the caller.
			/// </summary>
			public void SendFreeGiftReq()
			{
				FreeGiftReq kMessage = new FreeGiftReq();
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.FreeGiftReq );
			}
			
			public void SendTakeFreeGiftReq(long adsType, FreeGiftInfo info)
			{
				TakeFreeGiftReq kMessage = new TakeFreeGiftReq();
				
				kMessage.gift_info = info;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.TakeFreeGiftReq );
			}
			
			/// <summary>
			/// Sends the flag as given, so false is also sent as an explicit answer.
			/// </summary>
			public void SendSkipTutorial(bool isSkip)
			{
				SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
				SkipTutorialReq kMessage = new SkipTutorialReq();
				kMessage.is_skip = isSkip;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.SkipTutorialReq );
			}
			
			/// <summary>
			/// Equip names both the pet and the target slot, while unequip names only the pet. Both
			/// show the indicator first.
			/// </summary>
			public void SendEquipPet(int petIndex, int slotIndex)
			{
				SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
				EquipPetReq kMessage = new EquipPetReq();
				
				kMessage.pet_index = petIndex;
				kMessage.slot_index = slotIndex;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.EquipPetReq );
			}
			
			public void SendUnEquipPet(int petIndex)
			{
				SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
				UnEquipPetReq kMessage = new UnEquipPetReq();
				
				kMessage.pet_index = petIndex;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.UnEquipPetReq );
			}
			
			/// <summary>
			/// Pauses the game for the network and shows the indicator before asking for the
			/// current character's stage ranking.
			/// </summary>
			public void SendStageRanking()
			{
				InGameManager.instance.NetworkPause( true );
				
				SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
				
				StageRankingListReq kMessage = new StageRankingListReq();
				
				kMessage.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.StageRankingListReq );
			}
			
			/// <summary>
			/// Adds one index-only record per daily mission in MissionManager's list, in order,
			/// under the current character id.
			/// </summary>
			public void SendSyncDailyMissionsReq()
			{
				SyncDailyMissionsReq kMessage = new SyncDailyMissionsReq();
				
				kMessage.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;

				for ( int i = 0; i < MissionManager.instance.m_DailyMission.missionData.Count; i++)
				{
					MissionInfo info = GetMissionInfoForSyncDailyMission( MissionManager.instance.m_DailyMission.missionData[i] );
					kMessage.missions.Add(info);
				}


				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.SyncDailyMissionsReq );
			}

	#endregion=============================================================== !<PutInInventory>
	
	#region==================================================================== !<ItemUpgrad, Reset Skill ,UpgradeSkill Req>
			
			/// <summary>
			/// Copies each offered item id into offeritem_uids in list order, with the wallet
			/// value. An empty list sends none, and a null list throws on Count before any send.
			/// </summary>
			public void SendUpgradeItem(long p_nItemUniqueID, List<int> p_nOfferItemUniqueIDList, int p_nWallet)
			{
				UpgradeItemReq kMessage = new UpgradeItemReq();
				
				kMessage.item_uid = p_nItemUniqueID;
				for (int i = 0; i < p_nOfferItemUniqueIDList.Count; i++)
				{
					kMessage.offeritem_uids.Add(p_nOfferItemUniqueIDList[i]);
				}
				
				kMessage.wallet = p_nWallet;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.UpgradeItemReq );
			}
			
			
			
			/// <summary>
			/// The reset request names only the stance, while the upgrade request names a skill
			/// code and a slot.
			/// </summary>
			public void SendResetSkillReq(StanceType eStance)
			{
				ResetSkillReq kMessage = new ResetSkillReq();
				
				kMessage.stancetype = eStance;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.ResetSkillReq );
			}
			
			public void SendUpgradeSkillReq(long lSkillCode, long lSlot)
			{
				UpgradeSkillReq kMessage = new UpgradeSkillReq();
				
				kMessage.skill_code = lSkillCode;
				kMessage.slot = lSlot;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.UpgradeSkillReq );
			}
			
	#endregion=============================================================== !<ItemUpgrad, Reset Skill ,UpgradeSkill Req>
	
	#region==================================================================== !<Equip Req>
			
			/// <summary>
			/// Keeps the request object in InventoryManager.m_equipSendMessage as it goes out. The
			/// item id and wanted status stay readable there after the send.
			/// </summary>
			public void SendEquipItem(long nUniqueID, blame_messages.ItemStatus itemStatus)
			{
				SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
				EquipItemReq kMessage = new EquipItemReq();
				
				kMessage.item_uid = nUniqueID;
				kMessage.want_status = itemStatus;
				InventoryManager.instance.m_equipSendMessage = kMessage;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.EquipItemReq );
			}

			public void SendItemLock(long nUniqueID, bool bLock)
			{
				SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
				// The flag picks one of two message types. true sends a lock request and false an
				// unlock request, each with the same item id.
				if (bLock)
				{
					LockItemReq kMessage = new LockItemReq();
				
					kMessage.item_uid = nUniqueID;

					NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.LockItemReq);
				}
				else if (!bLock)
				{
					UnLockItemReq kMessage = new UnLockItemReq();

					kMessage.item_uid = nUniqueID;

					NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.UnLockItemReq);
				}
			}
			
	#endregion=============================================================== !<Equip Req>
	
	#region==================================================================== !<Advance, Business, Make Item Req>
	
			/// <summary>
			/// Only the item id is placed in the advance request.
			/// </summary>
			public void SendAdvanceItem(long p_nUniqueID, long nMeterialUid)
			{
				AdvanceItemReq kMessage = new AdvanceItemReq();
				kMessage.item_uid = p_nUniqueID;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.AdvanceItemReq );
			}

			/// <summary>
			/// Dismantle and make both pass a wallet value. Make names the item by code in
			/// item_index rather than by unique id.
			/// </summary>
			public void SendDismatleItem(long p_nUniqueID, int p_nWallet )
			{
				DismantleItemReq kMessage = new DismantleItemReq();
				
				kMessage.item_uid = p_nUniqueID;
				kMessage.wallet = p_nWallet;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.DismantleItemReq );
			}
			
			public void SendMakeItem(int p_nItemCode, int p_nWallet )
			{
				MakeItemReq kMessage = new MakeItemReq();
				
				kMessage.item_index = p_nItemCode;
				kMessage.wallet = p_nWallet;

				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.MakeItemReq );
			}
	
	#endregion=============================================================== !<Advance, Business, Make Item Req>
	
	#region==================================================================== !<Jewel Req>
	
			/// <summary>
			/// Item, jewel and slot are sent as given; no check is made here that the slot is free
			/// or in range.
			/// </summary>
			public void SendEquipJewel(long nItemUid, long nJewelUid, int nSlot)
			{
				EquipJewelReq kMessage = new EquipJewelReq();
				
				kMessage.item_uid = nItemUid;
				kMessage.jewel_uid = nJewelUid;
				kMessage.slot = nSlot;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.EquipJewelReq );
			}
			
			/// <summary>
			/// Also records the public choice in RaidManager.m_bPublicRaid, so the local flag
			/// matches the visibility requested when the room is made.
			/// </summary>
			public void SendCreateMulti(int dungeon_UId, MultiMode mode, bool bCheckOpen)
			{
				CreateMultiReq kMessage = new CreateMultiReq();
				kMessage.dungeon_uid = dungeon_UId;
				kMessage.is_public = bCheckOpen;
				RaidManager.instance.m_bPublicRaid = bCheckOpen;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.CreateMultiReq );
			}
			
			/// <summary>
			/// Start, exit and complete-load requests carry no fields.
			/// </summary>
			public void SendStartMulti()
			{
				StartMultiReq kMessage = new StartMultiReq();
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.StartMultiReq );
			}
			
			/// <summary>
			/// Join sends both the dungeon id and the mode.
			/// </summary>
			public void SendJoinMulti(int dungeon_UId, MultiMode mode)
			{
				JoinMultiReq kMessage = new JoinMultiReq();
				
				kMessage.dungeon_uid = dungeon_UId;
				kMessage.mode = mode;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.JoinMultiReq );
			}

			public void SendExitRaid()
			{
				ExitMultiReq kMessage = new ExitMultiReq();

				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.ExitMultiReq);
			}

			/// <summary>
			/// Sends only the new public flag.
			/// </summary>
			public void SendChangePublic ( bool p_bPublic )
			{
				ChangePublicReq kMessage = new ChangePublicReq();

				kMessage.is_public = p_bPublic;

				NetworkManager.instance.SendMessageToNetwork( kMessage, Fun.MessageType.ChangePublicReq );
			}
	
			/// <summary>
			/// Unequip identifies the jewel by item and slot, not by jewel id.
			/// </summary>
			public void SendUnEquipJewel(long nItemUid, int nSlot)
			{
				UnEquipJewelReq kMessage = new UnEquipJewelReq();
				
				kMessage.item_uid = nItemUid;
				kMessage.slot = nSlot;
				
				NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.UnEquipJewelReq );
			}
	
	#endregion=============================================================== !<Jewel Req>
	
	#region==================================================================== !<PC Action Req>
	
			/// <summary>
			/// Sends nothing while MapManager reports the village map; anywhere else each call
			/// sends exactly one move request.
			/// </summary>
			public void SendPcMoveReq(long nObject_id, Vector3 current_pos, Vector3 end_pos, float fSpeed, int nType)
			{
				if (!MapManager.instance.m_bVillage)
				{
					PcMoveReq kMessage = new PcMoveReq();
					
					kMessage.object_id = nObject_id;
					kMessage.end_pos = new blame_messages.Vec3();
					kMessage.current_pos = new blame_messages.Vec3();
					kMessage.direction = new blame_messages.Vec3();
					
					kMessage.end_pos.x = end_pos.x;
					kMessage.end_pos.y = end_pos.y;
					kMessage.end_pos.z = end_pos.z;
					
					kMessage.current_pos.x = current_pos.x;
					kMessage.current_pos.y = current_pos.y;
					kMessage.current_pos.z = current_pos.z;
					
					// Type 0 uses a different layout. direction carries the current position,
					// current_pos is replaced by the end position, and the send time is stored in
					// NetworkManager.m_fPingTime.
					if (nType == 0)
					{
						kMessage.direction.x = current_pos.x;
						kMessage.direction.y = current_pos.y;
						kMessage.direction.z = current_pos.z;
						kMessage.current_pos = kMessage.end_pos;
						
						NetworkManager.instance.m_fPingTime = Time.time;
					}
					else
					{
						// Other types send the unit vector from current to end. From (0,0,0) to
						// (3,0,4) this gives (0.6, 0, 0.8). Equal points give the zero vector,
						// because Unity's normalized returns zero for a vector too short to
						// normalize.
						Vector3 vDirection = (end_pos - current_pos).normalized;
						kMessage.direction.x = vDirection.x;
						kMessage.direction.y = vDirection.y;
						kMessage.direction.z = vDirection.z;
					}
					
					kMessage.speed = fSpeed;
					kMessage.type = nType;

					NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.PcMoveReq );
				}
			}
		
		/// <summary>
		/// Sends a basic attack: the attacker's position and end position, the skill code, a packed
		/// attack type, the hit count and one record per target hit.
		/// </summary>
		public void SendPcAttackReq(long nObject_id, int nSkillIndex, bool bStart, Vector3 current_pos, Vector3 end_pos, 
			List<CharacterBase> Targets, int nHitCnt, int nSpecialType)
		{
			PcAttackReq kMessage = new PcAttackReq();

			kMessage.object_id = nObject_id;
			kMessage.pos = new blame_messages.Vec3();
			kMessage.new_pos = new blame_messages.Vec3();
			kMessage.pos.x = current_pos.x;
			kMessage.pos.y = current_pos.y;
			kMessage.pos.z = current_pos.z;
			
			kMessage.new_pos.x = end_pos.x;
			kMessage.new_pos.y = end_pos.y;
			kMessage.new_pos.z = end_pos.z;
			
			kMessage.skill_code = nSkillIndex;
			// special_attack_type packs two values. Bit 0 is 0 when bStart is true and 1
			// otherwise, and nSpecialType is shifted above it. bStart false with nSpecialType 3
			// gives 1 + 6 = 7, and bStart true with the same type gives 6.
			if (bStart)
				kMessage.special_attack_type = 0;
			else
				kMessage.special_attack_type = 1;
			
			kMessage.special_attack_type += nSpecialType << 1;
			
			// normal_attack_type carries the hit count passed in.
			kMessage.normal_attack_type = nHitCnt;
			
			// A null target list sends an attack with no targets, and null entries inside the list
			// are skipped without a record.
			if (Targets != null)
			{
				for (int i = 0; i < Targets.Count; i++)
				{
					if (Targets[i] == null)
						continue;
					
					AffectedTargetInfo info = new AffectedTargetInfo();
					info.object_id = Targets[i].m_IngameObjectID;
					info.current_pos = new blame_messages.Vec3();
					info.new_pos = new blame_messages.Vec3();
					// current_pos is the target's world position, while new_pos carries its
					// forward facing vector rather than a destination.
					info.current_pos.x = Targets[i].m_MyObj.transform.position.x;
					info.current_pos.y = Targets[i].m_MyObj.transform.position.y;
					info.current_pos.z = Targets[i].m_MyObj.transform.position.z;
					info.new_pos.x = Targets[i].m_MyObj.transform.forward.x;
					info.new_pos.y = Targets[i].m_MyObj.transform.forward.y;
					info.new_pos.z = Targets[i].m_MyObj.transform.forward.z;
					
					// Damage, reaction status and buff list are taken from the target's
					// m_HitSkillNetData, so that data must be filled before this call.
					info.damage = Targets[i].m_HitSkillNetData.m_iDamage;     
					info.status = Targets[i].m_HitSkillNetData.m_iReactionStatus;
					info.buff_list.AddRange(Targets[i].m_HitSkillNetData.m_iApplyBuffListSend);
					
					kMessage.targets.Add(info);
				}
			}
			
			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.PcAttackReq );
		}
		
		/// <summary>
		/// Active skill variant of SendPcAttackReq. It adds an area point and sends bStart as
		/// isdamage, where a start sends false and other calls send true. It also stamps the
		/// optional extra affect values onto every target.
		/// </summary>
		public void SendPcActiveSkillReq(long nObject_id, int nSkillIndex, bool bStart, Vector3 current_pos, Vector3 end_pos,  Vector3 area_pos,
			List<CharacterBase> Targets, int nHitCnt,
			int p_ExtraAffectCode = 0, int p_ExtraAffectValue = 0, float p_ExtraAffectValue2 = 0 )
		{
			PcActiveSkillReq kMessage = new PcActiveSkillReq();

			kMessage.object_id = nObject_id;
			kMessage.pos = new blame_messages.Vec3();
			kMessage.new_pos = new blame_messages.Vec3();
			kMessage.area = new blame_messages.Vec3();
			
			kMessage.pos.x = current_pos.x;
			kMessage.pos.y = current_pos.y;
			kMessage.pos.z = current_pos.z;
			
			kMessage.new_pos.x = end_pos.x;
			kMessage.new_pos.y = end_pos.y;
			kMessage.new_pos.z = end_pos.z;

			kMessage.area.x = area_pos.x;
			kMessage.area.y = area_pos.y;
			kMessage.area.z = area_pos.z;
			
			kMessage.skill_code = nSkillIndex;
			if (bStart)
				kMessage.isdamage = false;
			else
				kMessage.isdamage = true;
			
			kMessage.normal_attack_type = nHitCnt;
			
			if (Targets != null)
			{
				for (int i = 0; i < Targets.Count; i++)
				{
					if (Targets[i] == null)
						continue;
					
					AffectedTargetInfo info = new AffectedTargetInfo();
					info.object_id = Targets[i].m_IngameObjectID;
					info.current_pos = new blame_messages.Vec3();
					info.new_pos = new blame_messages.Vec3();
					info.current_pos.x = Targets[i].m_MyObj.transform.position.x;
					info.current_pos.y = Targets[i].m_MyObj.transform.position.y;
					info.current_pos.z = Targets[i].m_MyObj.transform.position.z;
					info.new_pos.x = Targets[i].m_MyObj.transform.forward.x;
					info.new_pos.y = Targets[i].m_MyObj.transform.forward.y;
					info.new_pos.z = Targets[i].m_MyObj.transform.forward.z;
					
					info.damage = nSkillIndex == 0 ? 0 : Targets[i].m_HitSkillNetData.m_iDamage;	// 스킬코드 0으로 오면 데미지 수치 0
					info.status = Targets[i].m_HitSkillNetData.m_iReactionStatus;
					info.buff_list.AddRange( Targets[i].m_HitSkillNetData.m_iApplyBuffListSend );
					
					// The same three extra affect values go to every target; left at their
					// defaults they are all 0.
					info.extra_affected_code = p_ExtraAffectCode;
					info.extra_affected_value = p_ExtraAffectValue;
					info.extra_affected_value2 = p_ExtraAffectValue2;

					kMessage.affected_targets.Add(info);
				}
			}

			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.PcActiveSkillReq );
	
		}

		public void SendNpcUpdateReq( CharacterBase p_NPC )
		{
		}

		public void SendNpcFuryReq( )
		{
		}



	#endregion=============================================================== !<PC Action Req>

	#region==================================================================== !<Jewel Compose Req>
	
		/// <summary>
		/// Both jewels are named by unique id, and argument order decides which is sent as first
		/// and which as second.
		/// </summary>
		public void SendComposeJewelReq(long nJewel0UniqueId, long nJewel1UniqueId)
		{
			ComposeJewelReq kMessage = new ComposeJewelReq();
	        
			kMessage.first_jewel_uid = nJewel0UniqueId;
			kMessage.second_jewel_uid = nJewel1UniqueId;
			
			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.ComposeJewelReq );
		}
	
		public void SendComposeItemReq(long lItemUid0, long lItemUid1)
		{
			ComposeItemReq kMessage = new ComposeItemReq();
			
			kMessage.first_item_uid = lItemUid0;
			kMessage.second_item_uid = lItemUid1;
			
			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.ComposeItemReq );
		}
		
		/// <summary>
		/// Reads the main shop mode's mini shop choices. Entries 0 to 2 of bMiniShopBuy become
		/// buff_1 to buff_3 and entry 3 becomes is_auto, while buff_wallet is the total price for
		/// that mode and dungeon. bMiniShopBuy needs at least four entries, and mShopInfos must
		/// hold the mode name.
		/// </summary>
		public void SendEnterDungeon(int nDungeonId)
		{
			EnterDungeonReq kMessage = new EnterDungeonReq();
			CharacterLobbyInfo kInfo = UserManager.instance.m_CurPlayingCharInfo;
			string _ModeName = kInfo.gModeName[( int )CommonValue.eSHOPINFOMODE.MAIN_SHOP];

			kMessage.dungeon_id	= nDungeonId;
			kMessage.buff_1		= kInfo.mShopInfos[_ModeName].bMiniShopBuy[0];
			kMessage.buff_2		= kInfo.mShopInfos[_ModeName].bMiniShopBuy[1];
			kMessage.buff_3		= kInfo.mShopInfos[_ModeName].bMiniShopBuy[2];
			kMessage.is_auto	= kInfo.mShopInfos[_ModeName].bMiniShopBuy[3];
			kMessage.buff_wallet= kInfo.GetMiniShopTotalPrice( _ModeName, nDungeonId );

			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.EnterDungeonReq );
		}

		/// <summary>
		/// Sends base skill, item id and seal slot as given; unlike the soul page calls, no index
		/// is shifted.
		/// </summary>
		public void SendWorkSeal(int p_nBaseSkill, int p_nItemUniqueID, int p_nSealSlot)
		{

			WorkSealReq kMessage = new WorkSealReq();
			kMessage.base_skill_index = p_nBaseSkill;
			kMessage.item_uid = p_nItemUniqueID;
			kMessage.seal_slot = p_nSealSlot;

			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.WorkSealReq);
		}

		/// <summary>
		/// The current page arrives zero-based and is sent one-based, so page 0 goes out as
		/// base_soulpage 1.
		/// </summary>
		public void SendWorkSoulStone(int p_nCurrentPage, long p_nItemUniqueID, int p_nSoulstoneSlot)
		{
			WorkSoulstoneReq kMessage = new WorkSoulstoneReq();
			kMessage.base_soulpage = p_nCurrentPage + 1;
			kMessage.item_uid = p_nItemUniqueID;
			kMessage.slot = p_nSoulstoneSlot;

			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.WorkSoulstoneReq);

		}

		/// <summary>
		/// Only the wallet value is sent to extend the soul pages.
		/// </summary>
		public void SendExtendSoulPage(int p_nWallet)
		{
			ExtendSoulPageReq kMessage = new ExtendSoulPageReq();

			kMessage.wallet = p_nWallet;

			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.ExtendSoulPageReq);
		}

		/// <summary>
		/// The zero-based selection becomes one-based, so the second page, index 1, goes out as 2.
		/// </summary>
		public void SendSelectSoulPage(int p_nSelectPage)
		{
			SelectSoulPageReq kMessage = new SelectSoulPageReq();

			kMessage.soulpage = p_nSelectPage + 1;

			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.SelectSoulPageReq);
		}

		public void SendRenameSoulPage(int p_nSelectPage, string p_strName)
		{
			ReNameSoulPageReq kMessage = new ReNameSoulPageReq();

			// Converts the zero-based page to one-based, as in the other soul page requests.
			kMessage.soulpage = p_nSelectPage + 1;
			kMessage.rename = p_strName;

			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.ReNameSoulPageReq);
		}

		/// <summary>
		/// The page is shifted to one-based like the other soul page calls, and the slot is sent
		/// unchanged.
		/// </summary>
		public void SendRemoveSoulStone(int p_nSelectPage, int p_nSlot)
		{
			RemoveSoulStoneReq kMessage = new RemoveSoulStoneReq();

			kMessage.soulpage = p_nSelectPage + 1;
			kMessage.slot = p_nSlot;

			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.RemoveSoulStoneReq);
		}

	#endregion=============================================================== !<Jewel Compose Req>

	#region==================================================================== !<Dungeon Req>

		/// <summary>
		/// Reports a kill by NPC index only.
		/// </summary>
		public void SendKillMonsterReq(int nNpcIndex)
		{
			KillMonsterReq kMessage = new KillMonsterReq();
			
			kMessage.monster_index = nNpcIndex;
			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.KillMonsterReq );
		}
		
		/// <summary>
		/// Sends the clear time as the integer the caller passes.
		/// </summary>
		public void SendClearDungeonReq(int nClearTime)
		{
			ClearDungeonReq kMessage = new ClearDungeonReq();
			kMessage.clear_time = nClearTime;
			
			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.ClearDungeonReq );
		}

		/// <summary>
		/// Sends only the reward count.
		/// </summary>
		public void SendRewardDungeonReq(int nCount)
		{
			RewardDungeonReq kMessage = new RewardDungeonReq();
			kMessage.count = nCount;
			
			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.RewardDungeonReq );
		}

	#endregion=============================================================== !<Dungeon Req>

	#region==================================================================== !<Multi Play Load Req>

		/// <summary>
		/// Sent with no fields once loading for multi play has finished.
		/// </summary>
		public void SendCompleteMultiLoadReq()
		{
			CompleteMultiLoadReq kMessage = new CompleteMultiLoadReq();

			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.CompleteMultiLoadReq );
		}

		/// <summary>
		/// Asks for a ranking list of the given type. The PvP rank reward claim below carries no
		/// fields.
		/// </summary>
		public void SendRankingList ( RankType p_RankType )
		{
			RankingListReq kMessage = new RankingListReq();
			kMessage.rank_type = p_RankType;

			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.RankingListReq );
		}
		
		public void SendPvpRankReward()
		{
			PvpRankRewardReq kMessage = new PvpRankRewardReq();
			
			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.PvpRankRewardReq );
		}
		
		

	#endregion=============================================================== !<Multi Play Load Req>

	#region==================================================================== !<Fream Quest Req>

		/// <summary>
		/// Sends the quest index as scenario_id in an open scenario request.
		/// </summary>
		public void SendOpenQuestReq (int nQuestIndex)
		{
			OpenScenarioReq kMessage = new OpenScenarioReq();
	
			kMessage.scenario_id = nQuestIndex;
			
			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.OpenScenarioReq );
		}
		
	#endregion=============================================================== !<Fream Quest Req>

	#region==================================================================== !<Pvp Info Req>

		/// <summary>
		/// The PvP info request has no fields, while the user info request looks up a user by name.
		/// </summary>
		public void SendPvpInfo()
		{
			PvpInfoReq kMessage = new PvpInfoReq();
			
			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.PvpInfoReq );
		}

		public void SendGetUserInfoReq(string strUserName)
		{
			GetUserInfoReq kMessage = new GetUserInfoReq();
			
			kMessage.name = strUserName;
			
			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.GetUserInfoReq );
		}

	#endregion=============================================================== !<Pvp Info Req>

	#region==================================================================== !<FreeFight Info Req>

		/// <summary>
		/// Sent with no fields.
		/// </summary>
		public void SendFreeFightInfo()
		{
			FreeFightInfoReq kMessage = new FreeFightInfoReq();
			
			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.FreeFightInfoReq );
		}
		
	#endregion=============================================================== !<FreeFight Info Req>

	#region==================================================================== !<CompleteScenario Req>

		/// <summary>
		/// Sends the scenario id to mark as complete.
		/// </summary>
		public void SendCompleteScenarioReq (int nScenarioIndex)
		{
			CompleteScenarioReq kMessage = new CompleteScenarioReq();
			kMessage.scenario_id = nScenarioIndex;
			
			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.CompleteScenarioReq );
		}

	#endregion=============================================================== !<CompleteScenario Req>

	/// <summary>
	/// The object id is read from the local player's character base at send time, so
	/// GetMyPlayerInfo must return a player whose playerCharBase is set. is_cash passes the
	/// caller's choice.
	/// </summary>
	public void SendPcRevive( bool p_bCash )
	{
		PcReviveReq kMessage = new PcReviveReq();
		
		kMessage.object_id = PlayerManager.instance.GetMyPlayerInfo().playerCharBase.m_IngameObjectID;
		kMessage.is_cash = p_bCash;
		
		NetworkManager.instance.SendMessageToNetwork( kMessage, Fun.MessageType.PcReviveReq );
	}

	/// <summary>
	/// Shows the indicator, then adds each item's server unique id in list order. An empty list
	/// still sends a request.
	/// </summary>
	public void SendSellItemReq(List<ItemData> nItems)
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
		
		SellItemReq kMessage = new SellItemReq();
		
		for (int i = 0; i < nItems.Count; i++)
		{
			kMessage.offeritem_uids.Add(nItems[i].m_lServerUniqueId);
		}

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.SellItemReq );
	}
	
	#region==================================================================== !<InvitePvp Req>
	
		/// <summary>
		/// Host and guest are both object ids; the result request further down adds the accept
		/// flag.
		/// </summary>
		public void SendInvitePvpReq(long nGuestObjID, long nHostObjID)
		{
			InvitePvpReq kMessage = new InvitePvpReq();
			
			kMessage.guest_object_id = nGuestObjID;
			kMessage.host_object_id = nHostObjID;
			
			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.InvitePvpReq );
		}
		
		public void SendCancelInvitePvpReq()
		{
			// Local PvP mode is reset to NONE before the cancel goes out, so the client leaves its
			// invite mode without waiting for a reply.
			RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.NONE;
			
			CancelInvitePvpReq kMessage = new CancelInvitePvpReq();

			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.CancelInvitePvpReq );
		}
		
		public void SendInviteResultPvpReq(long nGuestObjID, long nHostObjID, bool bResult)
		{
			InviteResultPvpReq kMessage = new InviteResultPvpReq();
			
			kMessage.guest_object_id = nGuestObjID;
			kMessage.host_object_id = nHostObjID;
			kMessage.result = bResult;
			
			NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.InviteResultPvpReq );
		}
		
	#endregion=============================================================== !<InvitePvpPeq Req>

	#region==================================================================== !<RaidManager Req>

	/// <summary>
	/// Uses the same mini shop packing as SendEnterDungeon but reads the day dungeon shop mode. day
	/// and level pick the dungeon in the message, and dungeonIdx only keys the price.
	/// </summary>
	public void SendEnterDayDungeon ( blame_messages.DayoftheWeek p_eDayOfTheWeek, blame_messages.DungeonLevel p_eDungeonLevel, int dungeonIdx)
	{
		EnterDayDungeonReq kMessage = new EnterDayDungeonReq();
		CharacterLobbyInfo kInfo = UserManager.instance.m_CurPlayingCharInfo;
		string _ModeName = kInfo.gModeName[( int )CommonValue.eSHOPINFOMODE.DAY_DUNGEON];

		kMessage.day					= p_eDayOfTheWeek;
		kMessage.level					= p_eDungeonLevel;
		kMessage.buff_1					= kInfo.mShopInfos[_ModeName].bMiniShopBuy[0];
		kMessage.buff_2					= kInfo.mShopInfos[_ModeName].bMiniShopBuy[1];
		kMessage.buff_3					= kInfo.mShopInfos[_ModeName].bMiniShopBuy[2];
		kMessage.is_auto				= kInfo.mShopInfos[_ModeName].bMiniShopBuy[3];
		kMessage.buff_wallet			= kInfo.GetMiniShopTotalPrice( _ModeName, dungeonIdx );
		
		NetworkManager.instance.SendMessageToNetwork( kMessage, Fun.MessageType.EnterDayDungeonReq );
	}

	/// <summary>
	/// Sent with no fields.
	/// </summary>
	public void SendClearDayDungeon()
	{
		ClearDayDungeonReq kMessage = new ClearDayDungeonReq();

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.ClearDayDungeonReq );
	}

	/// <summary>
	/// Gold dungeon entry using the gold dungeon shop mode. The dungeon id serves as both the
	/// message field and the price key.
	/// </summary>
	public void SendEnterGoldDungeon ( int p_nDungeonID)
	{
		EnterGoldDungeonReq kMessage = new EnterGoldDungeonReq();
		CharacterLobbyInfo kInfo = UserManager.instance.m_CurPlayingCharInfo;
		string _ModeName = kInfo.gModeName[( int )CommonValue.eSHOPINFOMODE.GOLD_DUNGEON];
		
		kMessage.dungeon_id				= p_nDungeonID;
		kMessage.buff_1					= kInfo.mShopInfos[_ModeName].bMiniShopBuy[0];
		kMessage.buff_2					= kInfo.mShopInfos[_ModeName].bMiniShopBuy[1];
		kMessage.buff_3					= kInfo.mShopInfos[_ModeName].bMiniShopBuy[2];
		kMessage.is_auto				= kInfo.mShopInfos[_ModeName].bMiniShopBuy[3];
		kMessage.buff_wallet			= kInfo.GetMiniShopTotalPrice( _ModeName, p_nDungeonID );
		
		NetworkManager.instance.SendMessageToNetwork( kMessage, Fun.MessageType.EnterGoldDungeonReq );
	}

	/// <summary>
	/// Sends the clear flag and the reward gold as an unsigned value.
	/// </summary>
	public void SendClearGoldDungeon(bool p_bClear, int p_nKillMonsterCount, uint p_nRewardGold)
	{
		ClearGoldDungeonReq kMessage = new ClearGoldDungeonReq();

		kMessage.is_clear = p_bClear;
		kMessage.reward_gold = p_nRewardGold;

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.ClearGoldDungeonReq);
	}
	
	/// <summary>
	/// Trial dungeon entry using the trial dungeon shop mode, with the same buff and wallet packing
	/// as the other entries.
	/// </summary>
	public void SendEnterTrialDungeonReq ( int p_nDungeonID )
	{
		EnterTrialDungeonReq kMessage = new EnterTrialDungeonReq();
		CharacterLobbyInfo kInfo = UserManager.instance.m_CurPlayingCharInfo;
		string _ModeName = kInfo.gModeName[( int )CommonValue.eSHOPINFOMODE.TRIAL_DUNGEON];
		
		kMessage.dungeon_id = p_nDungeonID;
		kMessage.buff_1					= kInfo.mShopInfos[_ModeName].bMiniShopBuy[0];
		kMessage.buff_2					= kInfo.mShopInfos[_ModeName].bMiniShopBuy[1];
		kMessage.buff_3					= kInfo.mShopInfos[_ModeName].bMiniShopBuy[2];
		kMessage.is_auto				= kInfo.mShopInfos[_ModeName].bMiniShopBuy[3];
		kMessage.buff_wallet			= kInfo.GetMiniShopTotalPrice( _ModeName, p_nDungeonID );
		
		NetworkManager.instance.SendMessageToNetwork( kMessage, Fun.MessageType.EnterTrialDungeonReq );
	}
	
	/// <summary>
	/// Sends only the clear flag.
	/// </summary>
	public void SendClearTrialDungeonReq( bool p_bClear )
	{
		ClearTrialDungeonReq kMessage = new ClearTrialDungeonReq();

		kMessage.is_clear = p_bClear;

		NetworkManager.instance.SendMessageToNetwork( kMessage, Fun.MessageType.ClearTrialDungeonReq );
	}
	
	#endregion=============================================================== !<RaidManager Req>

	/// <summary>
	/// Claims a reward by scenario id.
	/// </summary>
	public void SendRewardScenarioReq(int nScenarioId)
	{
		RewardScenarioReq kMessage = new RewardScenarioReq();
		kMessage.scenario_id = nScenarioId;

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.RewardScenarioReq );
	}

	/// <summary>
	/// Sends the first three entries of InGameManager.m_MailBoxTapNew, one per mailbox tab. The
	/// array needs at least three entries.
	/// </summary>
	public void SendMailBoxNewReq()
	{
		MailBoxNewReq kMessage = new MailBoxNewReq();
		kMessage.mailbox_tap_new_0 = InGameManager.instance.m_MailBoxTapNew[0];
		kMessage.mailbox_tap_new_1 = InGameManager.instance.m_MailBoxTapNew[1];
		kMessage.mailbox_tap_new_2 = InGameManager.instance.m_MailBoxTapNew[2];

		NetworkManager.instance.SendMessageToNetwork( kMessage, Fun.MessageType.MailBoxNewReq );
	}

	public void SendMailListReq()
	{
		MailListReq kMessage = new MailListReq();

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.MailListReq );
	}

	/// <summary>
	/// Sends target character, reward type, sender name, reason and value exactly as given.
	/// </summary>
	public void SendCheatMailReq(int nCharacterUid, RewardType eRewardType, string strSendName, string strReason, int nValue)
	{
		CheatMailReq kMessage = new CheatMailReq();
		kMessage.character_uid = nCharacterUid;
		kMessage.rewardtype = eRewardType;
		kMessage.send_name = strSendName;
		kMessage.reason = strReason;
		kMessage.value = nValue;
	
		NetworkManager.instance.SendMessageToNetwork( kMessage, Fun.MessageType.CheatMailReq );
	}

	/// <summary>
	/// Copies each mail id in list order; an empty list sends a request with none.
	/// </summary>
	public void SendReceiveMailReq(List<long> lMailIds)
	{
		ReceiveMailReq kMessage = new ReceiveMailReq();
		for (int i = 0; i < lMailIds.Count; i++)
		{
			kMessage.mailuids.Add(lMailIds[i]);
		}

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.ReceiveMailReq);
	}


	#region==================================================================== !<Friend Req>
	
	// 친구 추가 , Show friend information
	public void SendFindFriendReq ( string strFriendName )
	{
		// Looks up a friend by character name.
		FindFriendReq kMessage = new FindFriendReq();
		
		kMessage.cname = strFriendName;

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.FindFriendReq);
	}

	// 우정포인트 보내기
	public void SendSendFriendMailReq ( string strName )
	{
		// Names the recipient by character name rather than by uid.
		SendFriendMailReq kMessage = new SendFriendMailReq();

		kMessage.cname = strName;

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.SendFriendMailReq);
	}



	/// <summary>
	/// why: 친구 리스트에 있는 우정포인트 정보를 서버 쪽에 요청한다.
	/// when: 친구리스트 (우정포인트) 요청 (FriendPage_Friend.cs _SendItemInfomation())
	/// who: FriendPage_Friend
	/// </summary>
	public void SendFriendMailListreq ( )
	{
		// Sent with no fields.
		FriendMailListreq kMessage = new FriendMailListreq();

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.FriendMailListreq);
	}

	/// <summary>
	/// why: 우정포인트
	/// when: 수락 버튼 Press (FriendPage_FriendShipItem)
	/// </summary>
	public void SendAcceptFriendMailReq ( long lUid, bool bAccept )
	{
		// Accepts or declines the friend mail identified by lUid, depending on bAccept.
		AcceptFriendMailReq kMessage = new AcceptFriendMailReq();

		kMessage.friendmailuid = lUid;
		kMessage.is_accept = bAccept;

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.AcceptFriendMailReq);
	}

	// 친구정보 변경이 발생하거나 추가되기 전에 친구정보 리스트를 요청한다
	public void SendFriendListReq ( )
	{
		// Sent with no fields.
		FriendListReq kMessage = new FriendListReq();

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.FriendListReq);
	}


	/// <summary>
	/// why: 친구 리스트에서 DeletePage 표시 후 - 삭제
	/// when: Click( FriendListItem.cs )
	/// who: None
	/// </summary>
	/// <param name="lFriendUId">l friend U identifier.</param>
	public void SendDeleteFriendReq ( long lFriendUId )
	{
		// Deletes the friend identified by uid.
		DeleteFriendReq kMessage = new DeleteFriendReq();

		kMessage.frienduid = lFriendUId;

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.DeleteFriendReq);
	}
	
	// 우정포인트 선물!
	public void SendSendFriendShipMailReq ( List<long> lFriendUIds )
	{
		// Adds each friend uid in list order, so one request covers every listed friend.
		SendFriendShipMailReq kMessage = new SendFriendShipMailReq();
		
		for ( int i = 0; i < lFriendUIds.Count; i++ )
		{
			kMessage.frienduids.Add( lFriendUIds[i] );
		}
		
		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.SendFriendShipMailReq);
	}
	
	#endregion=============================================================== !<Friend Req>

	public void SendRewardMissionReq(long missionIdx)
	{
		// The server counts the missions from the character's save: the counts shown go first.
		SendPutInCharacterInfoReq(PlayerManager.instance.m_PlayerInfo[0].m_CurFloor);
		// The indicator is shown after the save request has been handed to the network and before
		// the reward request. The two requests go out in that order.
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
		RewardMissionReq kMessage = new RewardMissionReq();
		
		kMessage.missionIndex = missionIdx;

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.RewardMissionReq );

	}

	/// <summary>
	/// Sends the shop index of the box, without the indicator.
	/// </summary>
	public void SendUsePetRandomBox ( long shopIndex )
	{
		UsePetRandomBoxReq kMessage = new UsePetRandomBoxReq();

		kMessage.shop_index = shopIndex;

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.UsePetRandomBoxReq );
	}




	/// <summary>
	/// Logs the transaction id and product id, then copies market type, shop index and both sets of
	/// store fields exactly as given. Whichever set the caller leaves empty still travels with the
	/// message.
	/// </summary>
	public void SendPurchaseShopItemReq(string marketType, long shopIndex, string gl_productID, string gl_productTocken, string os_xid, string os_signData, string os_pID)
	{
		Debug.Log("@@ SendPurchaseShopItemReq TXID = " + os_xid + " / P_ID = " + os_pID);

		PurchaseShopItemReq kMessage = new PurchaseShopItemReq();
		
		kMessage.market_type = marketType;
		kMessage.shopindex = shopIndex;
		//:::Google
		kMessage.p_id = gl_productID;
		kMessage.p_tocken = gl_productTocken;
		//:::Ostore
		kMessage.os_txid = os_xid;
		kMessage.os_signdata = os_signData;
		kMessage.os_product = os_pID;
		
		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.PurchaseShopItemReq );
	}
	
	/// <summary>
	/// Sends the object id whose intro is skipped.
	/// </summary>
	public void SendPcIntroSkipReq ( long p_lObjectID )
	{
		PcIntroSkipReq kMessage = new PcIntroSkipReq();
		
		kMessage.object_id = p_lObjectID;

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.PcIntroSkipReq );
	}

	/// <summary>
	/// Invites a player by name; the confirm request below answers an invitation by its key.
	/// </summary>
	public void SendInviteRaidReq ( string p_invitee_name )
	{
		InviteRaidReq kMessage = new InviteRaidReq();

		kMessage.invitee_name = p_invitee_name;

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.InviteRaidReq);
	}

	public void SendConfirmRaidMessageReq ( string p_invitation_key )
	{
		ConfirmRaidMessageReq kMessage = new ConfirmRaidMessageReq();

		kMessage.invitation_key = p_invitation_key;

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.ConfirmRaidMessageReq);
	}
	
	/// <summary>
	/// Marks a live packet as outstanding and records Time.time in UserManager before the send, so
	/// both values are already set when any reply arrives.
	/// </summary>
	public void SendHeartBeatReq ( )
	{
		HeartBeatReq kMessage = new HeartBeatReq();

		UserManager.instance.bSendLivePkt = true;
		UserManager.instance.time_SendLivePkt = Time.time;
		
		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.HeartBeatReq);
	}
	
	/// <summary>
	/// The attendance check and attendance reward requests carry no fields.
	/// </summary>
	public void SendCheckAttendanceReq ( )
	{
		CheckAttendanceReq kMessage = new CheckAttendanceReq();

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.CheckAttendanceReq);
	}
	
	public void SendAttendanceRewardReq ( )
	{
		AttendanceRewardReq kMessage = new AttendanceRewardReq();

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.AttendanceRewardReq);
	}

	/// <summary>
	/// Shows the indicator and then sends a slot extension request with no fields.
	/// </summary>
	public void SendExtendInvenSlotReq()
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
		ExtendInvenSlotReq kMessage = new ExtendInvenSlotReq();

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.ExtendInvenSlotReq);
	}

	/// <summary>
	/// Claims the weekly reward for the given rank type.
	/// </summary>
	public void SendReceiveWeekRewardReq(RankType eType)
	{
		ReceiveWeekRewardReq kMessage = new ReceiveWeekRewardReq();

		kMessage.rtype = eType;

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.ReceiveWeekRewardReq);
	}

	/// <summary>
	/// Sends the two skill codes whose slots are swapped or changed.
	/// </summary>
	public void SendChangeSkillSlotReq(long lSkill1, long lSkill2)
	{
		ChangeSkillSlotReq kMessage = new ChangeSkillSlotReq();

		kMessage.skill_code1 = lSkill1;
		kMessage.skill_code2 = lSkill2;

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.ChangeSkillSlotReq);
	}

	/// <summary>
	/// Sends the stance to switch to.
	/// </summary>
	public void SendChangeStanceReq(StanceType eStanceType)
	{
		ChangeStanceReq kMessage = new ChangeStanceReq();

		kMessage.stancetype = eStanceType;

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.ChangeStanceReq);
	}

	/// <summary>
	/// Claims the daily multi reward for the given mode.
	/// </summary>
	public void SendMultiDayRewardReq(MultiMode mode)
	{
		blame_messages.ReceiveMultiDayRewardReq kMessage = new blame_messages.ReceiveMultiDayRewardReq();

		kMessage.multimode = mode;
		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.ReceiveMultiDayRewardReq);
	}

	/// <summary>
	/// Claims the reward for the given chapter id.
	/// </summary>
	public void SendReceiveChapterRewardReq(long lChapterId)
	{
		blame_messages.ReceiveChapterRewardReq kMessage = new blame_messages.ReceiveChapterRewardReq();

		kMessage.chapter_id = lChapterId;
		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.ReceiveChapterRewardReq);
	}

	/// <summary>
	/// Sends the number of skill points to buy.
	/// </summary>
	public void SendPurchaseSkillPointReq(long skillPointNum)
	{
		blame_messages.PurchaseSkillPointReq kMessage = new blame_messages.PurchaseSkillPointReq();

		kMessage.skillPoint_num = skillPointNum;
		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.PurchaseSkillPointReq);
	}

	/// <summary>
	/// Asks for a friend's info by character name.
	/// </summary>
	public void SendShowFriendInfoReq(string friendName)
	{
		blame_messages.ShowFriendInfoReq kMessage = new blame_messages.ShowFriendInfoReq();

		kMessage.cname = friendName;
		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.ShowFriendInfoReq);
	}

	/// <summary>
	/// Clears the new mark of the item with this uid.
	/// </summary>
	public void SendRemoveItemNewMarkReq(long itemUid)
	{
		blame_messages.RemoveItemNewMarkReq kMessage = new RemoveItemNewMarkReq();

		kMessage.item_uid = itemUid;
		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.RemoveItemNewMarkReq);
	}

	/// <summary>
	/// Buys a multi ticket for the given mode.
	/// </summary>
	public void SendPurchaseMultiTicket(MultiMode mode)
	{
		blame_messages.PurchaseMultiTicketReq kMessage = new PurchaseMultiTicketReq();

		kMessage.mode = mode;
		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.PurchaseMultiTicketReq);
	}

	/// <summary>
	/// Sends the chosen risen mode.
	/// </summary>
	public void SendRisenReq(RisenMode mode)
	{
		blame_messages.RisenReq kMessage = new blame_messages.RisenReq();

		kMessage.mode = mode;

		NetworkManager.instance.SendMessageToNetwork(kMessage, Fun.MessageType.RisenReq);

	}
}
