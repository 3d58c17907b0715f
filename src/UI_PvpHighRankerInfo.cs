/*
 * Fills one row of the high-ranker list. Awake caches the portrait, labels, rank flag and three
 * pet slots by child path. Init fills them from a PvpUserLobbyInfo: the rank picks a flag sprite
 * tier, the job type picks a face sprite, and each non-null pet entry shows its summon icon,
 * looked up by pet index in NpcManager's summon list.
 */
using UnityEngine;
using ObteVex;
using blame_messages;
using LitJson;

public class UI_PvpHighRankerInfo : MonoBehaviour 
{
	private UISprite m_SpPcPic;
	private UILabel m_LbName;
	private UILabel m_LbAtkPower;
	private UILabel m_LbMaxFloor;
    private UISprite m_SpFlag;
	private UILabel m_LbRank;
	/// <summary>
	/// One sprite per child Sp_PetSlot0 to Sp_PetSlot2; the pet slots are hidden in Awake.
	/// </summary>
	private UISprite[] m_SpPetPics = new UISprite[3];

	void Awake()
	{
		m_SpPcPic = transform.FindChild("Sp_PcSlot/Sp_PcPic").GetComponent<UISprite>();
		m_LbName = transform.FindChild("UI_Info/Lb_PcName").GetComponent<UILabel>();
		m_LbAtkPower = transform.FindChild("UI_Info/Lb_AtkPower").GetComponent<UILabel>();
		m_LbMaxFloor = transform.FindChild("UI_Info/Lb_MaxFloor").GetComponent<UILabel>();
		m_SpFlag = transform.FindChild("UI_Flag/Sp_Flag").GetComponent<UISprite>();
		m_LbRank = transform.FindChild("UI_Flag/Sp_Flag/Lb_Rank").GetComponent<UILabel>();
		for (int i = 0; i < m_SpPetPics.Length; i++)
		{
			m_SpPetPics[i] = transform.FindChild("Sp_PetSlot" + i + "/Sp_PetPic").GetComponent<UISprite>();
			m_SpPetPics[i].gameObject.SetActive(false);
		}
	}
	
	public void Init(PvpUserLobbyInfo userInfo, int _Index)
 	{
 		m_SpFlag.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
 		// Rank tiers: 1 gives rank_1, 2 to 5 rank_2, 6 to 10 rank_3, 11 to 50 rank_4, 51 to 100
 		// rank_5; e.g. rank 7 gets rank_3.
 		if(userInfo.rank == 1)
 		{
 			m_SpFlag.spriteName = "rank_1";
 		}
 		else if(userInfo.rank > 1 && userInfo.rank <= 5)
 		{
 			m_SpFlag.spriteName = "rank_2";
 		}
 		else if(userInfo.rank > 5 && userInfo.rank <= 10)
 		{
 			m_SpFlag.spriteName = "rank_3";
 		}
 		else if(userInfo.rank > 10 && userInfo.rank <= 50)
 		{
 			m_SpFlag.spriteName = "rank_4";
 		}
 		else if(userInfo.rank > 50 && userInfo.rank <= 100)
 		{
 			m_SpFlag.spriteName = "rank_5";
 		}
 
 		m_LbRank.text = userInfo.rank.ToString();
 		m_LbName.text = userInfo.name;
 		m_LbAtkPower.text = string.Format(CDataManager.m_LocalText["pvp_attackpower"] + " {0}", userInfo.attack_power);
 		// Joins the localized top-floor text, the floor number and the localized floor suffix.
 		m_LbMaxFloor.text = string.Format(CDataManager.m_LocalText["top_floor"] + " {0}" + CDataManager.m_LocalText["floor"], userInfo.max_floor);
 
 		// 캐릭터이미지, 펫 이미지 셋팅 
 		m_SpPcPic.atlas = ResourceManager.instance.GetAtlas("UI_INGAME_MENU_A");
 		if(userInfo.job_type == CharacterClass.MALE)
 		{
 			m_SpPcPic.spriteName = "r_m_face";
 		}
 		else if(userInfo.job_type == CharacterClass.FEMALE)
 		{
 			m_SpPcPic.spriteName = "r_f_face";
 		}
 
 		// Every slot is hidden first so that a reused row does not keep pets from the previous
 		// user.
 		for (int i = 0; i < m_SpPetPics.Length; i++)
 			m_SpPetPics[i].gameObject.SetActive(false);
 		// Assumes at most three pets, one for each pet slot. Null entries leave their slot
 		// hidden.
 		for (int i = 0; i < userInfo.pet_info.Count; i++ )
 		{
			if ( userInfo.pet_info[i] != null )
			{
				m_SpPetPics[i].atlas = ResourceManager.instance.GetAtlas( "UI_IGSummonIcon_A" );
				m_SpPetPics[i].spriteName = NpcManager.instance.m_PlayerSummonList[(int)userInfo.pet_info[i].index].m_PlayerSummonIconName;
				m_SpPetPics[i].gameObject.SetActive( true );
			} 
 		}
 	}
}
