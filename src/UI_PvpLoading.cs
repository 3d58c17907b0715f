/*
 * Fills the PvP loading screen with the local player and the opponent, then counts down three
 * seconds before switching the game into PvP mode. Awake caches the child widgets by path and
 * hides the count sprite and the opponent's icon, name and score, so they stay empty until
 * SetPlayer fills them. SetPlayer walks the raid party list. The entry whose name matches the
 * local player fills the left side from the local PlayerInfo, and any other named entry fills the
 * right side from that party entry's own data. Each side spawns a UI character model under its
 * position anchor, and filling the opponent's side starts the StartPvp countdown coroutine.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class UI_PvpLoading : BaseUIComponent 
{
	// ** Public Variables
	public float m_fTime = 0.5f;
    public float m_LoadApplyTime = 5f;

	// ** Private Variables
    private UISprite m_spCount;
	private UISprite m_spMyUserIcon;
	private UILabel m_lbMyLevelUserName;
	private UILabel m_lbMyAccumulateScore;
    private GameObject m_gobjMyCharacterPosition;

	private UISprite m_spOtherUserIcon;
	private UILabel m_lbOtherLevelUserName;
	private UILabel m_lbOtherAccumulateScore;
    private GameObject m_gobjOtherCharacterPosition;

	private Transform myInfoObj;
	private Transform otherInfoObj;

    private int m_nCount= 0;
    private bool m_bOtherPlayerFind = false;

	// ** MonoBehaviour Functions
	void Awake()
	{
        // Child paths are fixed strings. If a named child is missing, FindChild returns null and
        // the following GetComponent call throws, so renaming objects in the prefab breaks this
        // Awake.
        m_spCount = transform.FindChild ("Sp_Count").GetComponent<UISprite> ();
        m_spCount.gameObject.SetActive (false);

		myInfoObj = transform.FindChild ("UI_MyInfo");
        m_spMyUserIcon = myInfoObj.FindChild("Sp_MyUserIconBackground/Sp_MyUserIcon").GetComponent<UISprite>();
		m_lbMyLevelUserName = myInfoObj.FindChild ("Lb_MyLevelName").GetComponent<UILabel> ();
		m_lbMyAccumulateScore = myInfoObj.FindChild("Lb_MyScore/Lb_MyAccumulateScore").GetComponent<UILabel>();

		otherInfoObj = transform.FindChild ("UI_OtherInfo");
        m_spOtherUserIcon = otherInfoObj.FindChild("Sp_OtherUserIconBackground/Sp_OtherUserIcon").GetComponent<UISprite>();
        // The opponent's icon, name and score stay hidden until SetPlayer reaches a party entry
        // other than the local player, so until then only the local side is visible.
        m_spOtherUserIcon.gameObject.SetActive(false);

		m_lbOtherLevelUserName = otherInfoObj.FindChild ("Lb_OtherLevelName").GetComponent<UILabel> ();
        m_lbOtherLevelUserName.gameObject.SetActive(false);

        m_lbOtherAccumulateScore = otherInfoObj.FindChild("Lb_OtherScore/Lb_OtherAccumulateScore").GetComponent<UILabel>();
        m_lbOtherAccumulateScore.gameObject.SetActive(false);
		
        m_gobjMyCharacterPosition = transform.FindChild("UI_Characters/MyCharacterPosition").gameObject;
        m_gobjOtherCharacterPosition = transform.FindChild("UI_Characters/OtherCharacterPosition").gameObject;
        // Sets m_bStartCheckLoadTime on InGameManager as soon as the loading screen wakes, before
        // any player data is filled in.
        InGameManager.instance.m_bStartCheckLoadTime = true;
	}

	// ** Public Functions
    public void SetPlayer() 
    {
        // Matching is by name. Entries with a null name are skipped, and the entry equal to
        // m_PlayerInfo[0].strName goes to the left side; that name must not be null or Equals
        // throws. Every other named entry goes to the right side. Call this after Awake, because
        // it writes to the cached labels and anchors.
        for (int i = 0; i < RaidManager.instance.m_PartyMemberList.Length; ++i)
        {
            if (RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName != null)
            {
                if (PlayerManager.instance.m_PlayerInfo[0].strName.Equals(RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName))
                {
                    PlayerInfo myInfo = PlayerManager.instance.m_PlayerInfo[0];

                    m_lbMyLevelUserName.text = myInfo.strName;

                    UILabel mylevel = myInfoObj.FindChild("Lb_MyLevel").GetComponent<UILabel>();
                    UILabel myStatusAtk = myInfoObj.FindChild("Lb_Atk").GetComponent<UILabel>();
                    UILabel myStatusAtkNum = myStatusAtk.transform.FindChild("Lb_Value").GetComponent<UILabel>();
                    UILabel myStatusDef = myInfoObj.FindChild("Lb_Def").GetComponent<UILabel>();
                    UILabel myStatusDefNum = myStatusDef.transform.FindChild("Lb_Value").GetComponent<UILabel>();
                    UILabel myStatusHp = myInfoObj.FindChild("Lb_HP").GetComponent<UILabel>();
                    UILabel myStatusHpNum = myStatusHp.transform.FindChild("Lb_Value").GetComponent<UILabel>();
                    UILabel myScore = myInfoObj.FindChild("Lb_MyScore").GetComponent<UILabel>();
                    UILabel myScoreNum = myScore.transform.FindChild("Lb_MyAccumulateScore").GetComponent<UILabel>();
                    UILabel myRank = myInfoObj.FindChild("Lb_MyRank").GetComponent<UILabel>();
                    UILabel myRankNum = myRank.transform.FindChild("Lb_rank").GetComponent<UILabel>();

                    // The localized short label is joined into the format string ahead of the
                    // number, e.g. a label "Lv" with level 12 gives "Lv 12". A brace inside the
                    // localized text would therefore be read as a format item.
                    mylevel.text = string.Format(CDataManager.m_LocalText["level_short"] + " {0}", myInfo.level);
                    myStatusAtk.text = CDataManager.m_LocalText["status_attack"];
                    // The local player's attack is the level attack plus the item attack, added
                    // before ToString, e.g. 120 and 35 show "155".
                    myStatusAtkNum.text = (myInfo.playerCharBase.damageCalculationData.nLV_ATTACK + myInfo.playerCharBase.damageCalculationData.fITEM_ATTACK).ToString();
                    myStatusDef.text = CDataManager.m_LocalText["status_defense"];
                    myStatusDefNum.text = (myInfo.playerCharBase.damageCalculationData.fTOTAL_DEFENSE).ToString();
                    myStatusHp.text = CDataManager.m_LocalText["status_hp"];
                    myStatusHpNum.text = myInfo.playerCharBase.damageCalculationData.fMAX_HIT_POINT.ToString();

                    myScore.text = CDataManager.m_LocalText["pvp_score"];
                    myScoreNum.text = myInfo.m_PvpInfo.stackedPoint.ToString();

                    myRank.text = CDataManager.m_LocalText["rank_index"];
                    myRankNum.text =  myInfo.m_PvpInfo.myRank.ToString();


                    // The rank labels get their text but are hidden at once, so this side shows
                    // only level, attack, defense, HP and score.
                    myRank.gameObject.SetActive(false);
                    myRankNum.gameObject.SetActive(false);

                    // CreateCharacter receives a dictionary instead of null for equipedItems. The
                    // opponent branch repeats the same guard.
                    if (null == RaidManager.instance.m_PartyMemberList[i].rMemInfo.equipedItems)
                    {
                        RaidManager.instance.m_PartyMemberList[i].rMemInfo.equipedItems = new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();
                    }

                    // The model is parented first and then given local values, so position,
                    // rotation and scale are relative to the anchor: 7 units along its local Z,
                    // turned 180 degrees about Y, at unit scale.
                    GameObject objPlayer = CharacterFactory.CreateCharacter(RaidManager.instance.m_PartyMemberList[i].rMemInfo, SceneManager.eMAP_CREATE_TYPE.UI);
                    objPlayer.transform.parent = m_gobjMyCharacterPosition.transform;
                    objPlayer.transform.localPosition = new Vector3(0f, 0f, 7f);
                    objPlayer.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    objPlayer.transform.localScale = Vector3.one;

                    m_spMyUserIcon.spriteName = GetClassIconName(RaidManager.instance.m_PartyMemberList[i].rMemInfo.jobType);
                }
                else
                {
                    PlayerInfo otherInfo = PlayerManager.instance.m_PlayerInfo[1];
                    // The opponent's base stats come from the factor table, keyed by job type
                    // (cast to byte) and level, rather than from a PlayerInfo.
                    FactorListInfo otherFactorInfo = PlayerManager.instance.GetFactorInfo((byte)RaidManager.instance.m_PartyMemberList[i].rMemInfo.jobType, (int)RaidManager.instance.m_PartyMemberList[i].rMemInfo.level);
                    
                    m_lbOtherLevelUserName.text = RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName;
                    m_lbOtherLevelUserName.gameObject.SetActive(true);

                    UILabel otherlevel = otherInfoObj.FindChild("Lb_OtherLevel").GetComponent<UILabel>();
                    UILabel otherStatusAtk = otherInfoObj.FindChild("Lb_Atk").GetComponent<UILabel>();
                    UILabel otherStatusAtkNum = otherStatusAtk.transform.FindChild("Lb_Value").GetComponent<UILabel>();
                    UILabel otherStatusDef = otherInfoObj.FindChild("Lb_Def").GetComponent<UILabel>();
                    UILabel otherStatusDefNum = otherStatusDef.transform.FindChild("Lb_Value").GetComponent<UILabel>();
                    UILabel otherStatusHp = otherInfoObj.FindChild("Lb_HP").GetComponent<UILabel>();
                    UILabel otherStatusHpNum = otherStatusHp.transform.FindChild("Lb_Value").GetComponent<UILabel>();
                    UILabel otherScore = otherInfoObj.FindChild("Lb_OtherScore").GetComponent<UILabel>();
                    UILabel otherScoreNum = otherScore.transform.FindChild("Lb_OtherAccumulateScore").GetComponent<UILabel>();
                    UILabel otherRank = otherInfoObj.FindChild("Lb_OtherRank").GetComponent<UILabel>();
                    UILabel otherRankNum = otherRank.transform.FindChild("Lb_rank").GetComponent<UILabel>();

                    otherRank.gameObject.SetActive(false);
                    otherRankNum.gameObject.SetActive(false);

                    // The defense factor is truncated to int before item defense is added, e.g.
                    // 45.8 becomes 45.
                    int nLV_ATTACK = otherFactorInfo.m_nLV_ATTACK;
                    int nLV_DEFENSE = (int)otherFactorInfo.m_fLV_DEFENSE;
                    float nITEM_ATTACK = 0f;
                    float fITEM_MAX_HIT_POINT = 0f;
                    float fITEM_DEFENCE = 0f;
                    // Item bonuses are summed over every non-null slot in the opponent's current
                    // equipment. Each item's sub kind, level, base value and grade are passed
                    // through InGameItemManager's level-up formulas. Empty slots add nothing, so
                    // an opponent with no equipment shows only the factor-table stats.
                    foreach (var item in RaidManager.instance.m_PartyMemberList[i].rMemInfo.curEquipItems.m_dicItems)
                    {
                        if (item.Value != null)
                        {
                            nITEM_ATTACK += InGameItemManager.instance.GetLevelUp_WeaponAttack(item.Value.ItemSubKind, item.Value.m_lLevel, item.Value.baseItemAttack, item.Value.Grade);
                            fITEM_MAX_HIT_POINT += InGameItemManager.instance.GetLevelUp_HP(item.Value.ItemSubKind, item.Value.m_lLevel, item.Value.baseItemMaxHP, item.Value.Grade);
                            fITEM_DEFENCE += InGameItemManager.instance.GetLevelUp_Defense(item.Value.ItemSubKind, item.Value.m_lLevel, item.Value.baseItemDefense, item.Value.Grade);
                        }
                    }

                    // Attack and defense are cast to uint, which drops fractions: level attack 120
                    // plus item attack 35.7 shows "155". HP below keeps the float sum, so it can
                    // show a decimal.
                    uint otherAtk = (uint)(nLV_ATTACK + nITEM_ATTACK);
                    uint otherDef = (uint)(nLV_DEFENSE + fITEM_DEFENCE);

                    otherlevel.text = string.Format(CDataManager.m_LocalText["level_short"] + " {0}", (RaidManager.instance.m_PartyMemberList[i].rMemInfo.level));

                    otherStatusAtk.text = CDataManager.m_LocalText["status_attack"];
                    otherStatusAtkNum.text = otherAtk.ToString();
                    otherStatusDef.text = CDataManager.m_LocalText["status_defense"];
                    otherStatusDefNum.text = otherDef.ToString();
                    otherStatusHp.text = CDataManager.m_LocalText["status_hp"];
                    // The opponent's HP is the level HP plus the item HP total.
                    otherStatusHpNum.text = (otherFactorInfo.m_nLV_MAX_HP + fITEM_MAX_HIT_POINT).ToString();

                    otherScore.text = CDataManager.m_LocalText["pvp_score"];
                    // Score and rank come from the party entry itself (pvpScore, pvpRank), not
                    // from PlayerInfo. The rank text is set even though its labels were hidden
                    // above.
                    otherScoreNum.text = RaidManager.instance.m_PartyMemberList[i].pvpScore.ToString();
                    
                    otherRank.text = CDataManager.m_LocalText["rank_index"];
                    otherRankNum.text = RaidManager.instance.m_PartyMemberList[i].pvpRank.ToString();

                    if (null == RaidManager.instance.m_PartyMemberList[i].rMemInfo.equipedItems)
                    {
                        RaidManager.instance.m_PartyMemberList[i].rMemInfo.equipedItems = new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();
                    }

                    // Other players' items are loaded through InGameManager before the opponent's
                    // model is created from its member info.
                    InGameManager.instance.LoadAllOtherPlayerItems();

                    GameObject objPlayer = CharacterFactory.CreateCharacter(RaidManager.instance.m_PartyMemberList[i].rMemInfo, SceneManager.eMAP_CREATE_TYPE.UI);
                    objPlayer.transform.parent = m_gobjOtherCharacterPosition.transform;
                    objPlayer.transform.localPosition = new Vector3(0f, 0f, 7f);
                    objPlayer.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    objPlayer.transform.localScale = Vector3.one;

                    m_spOtherUserIcon.spriteName = GetClassIconName(RaidManager.instance.m_PartyMemberList[i].rMemInfo.jobType);
                    m_spOtherUserIcon.gameObject.SetActive(true);

                    // Only the opponent branch sets this flag.
                    m_bOtherPlayerFind = true;

                    // Loading에서 시작해야 되는 사항들
                    InGameManager.instance.m_bFinishFloor = true;
                    // The floor is marked finished and event triggers are cleared while the
                    // loading screen is still up, before the countdown begins.
                    EventTriggerManager.instance.CleanEventTrigger();

					Debug.Log("UI_PvpLoading 결투시작 !!!!!!!!");

                    // The coroutine is started by its name as a string, so renaming StartPvp
                    // breaks this call without a compile error. A new countdown starts each time
                    // the opponent branch runs.
                    StartCoroutine("StartPvp");
                }
            }
        }
    }

    /// <summary>
    /// Shows the count sprite as 3, 2 and 1 for one second each, then calls SetPvpMode, about three
    /// seconds in all. WaitForSeconds runs on scaled time, so a changed Time.timeScale stretches or
    /// shortens the count. Deactivating this object stops the coroutine before SetPvpMode is
    /// reached.
    /// </summary>
    IEnumerator StartPvp()
    {
        m_spCount.spriteName = "img_text_3";
        m_spCount.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);

        m_spCount.spriteName = "img_text_2";
        yield return new WaitForSeconds(1f);

        m_spCount.spriteName = "img_text_1";
        yield return new WaitForSeconds(1f);

        //화면 연출.
        InGameManager.instance.SetPvpMode();
    }

    /// <summary>
    /// Warriors get warrior_icon, wizards and archers share mage_icon, and any other job value
    /// returns string.Empty.
    /// </summary>
    private string GetClassIconName(eCharacter p_eCharacterType)
    {
        string strSubject = string.Empty;
        switch (p_eCharacterType)
        {
            case eCharacter.eWarrior:
                {
                    strSubject = "warrior_icon";
                    break;
                }
            case eCharacter.eWizard:
            case eCharacter.eArcher:
                {
                    strSubject = "mage_icon";
                    break;
                }
        }

        return strSubject;
    }
}
