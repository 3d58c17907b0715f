/*
 * Drives one summon slot, used both in the summon list and on the equip-slot screen.
 * InitComponents finds the child widgets once, with a flag choosing the list-only or equip-only
 * parts, and must run before Init. Init copies a summon's stats, name and icon into the slot and
 * sets its stars, level label and click handler. A null summon empties the slot instead. The
 * Update_ and Set methods later refresh single parts, such as stars, level, grade-up notice, death
 * overlay or new-acquire marks, without a full Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Summon_Contents : MonoBehaviour {
    public int m_nContentIndex;

    //----< Comaon >----//
    public UISprite m_spSummonSlot;
    public UISprite m_spSummonIcon;

    public UISprite m_spSummonAcquire;
    public UISprite m_spSummonAcquireFx;
    public UISprite m_spSummonBackAcquireOff; //획득안된상태
    public UISprite m_spSummonDieBackOff; //사망상태.
    public UISprite m_spGradeUpNoti; //승급시 알림

    /// <summary>
    /// InitComponents fills this with the five stars in order, so index i is star number i+1.
    /// </summary>
    public List<UISprite> m_spGradeStar;
    public UILabel m_lbExpLevel;

    //---<UI_Summon_EquipList Only>---//
    public UILabel m_lbGoldLevel;
    public GameObject m_goEquip_Mark;

    //-----< UI_Summon_Popup only >-----//
    public UILabel m_lbSummonName_Popup;

    //-----< Manu Common>-----//
    public UIButton m_btSummonSlot;
    public float m_Npc_Att_Max; 	    //소환몹 공격력 
    public float m_Npc_Def;         //소환몹 방어력 
    public float    m_NpcMax_Hp;        //소환몹 체력 

    public float   m_GradeUp_Npc_Att_Max; //승급시 추가 공격력 
    public float    m_GradeUp_Npc_Def;     // 승급시 추가 방어력 
    public float    m_GradeUp_NpcMax_Hp;   //승급시 추가 체력 

    public string m_Npc_SkillIconName; //몹이 가지고 있는 스킬 아이콘 이름 
    public int m_NextGrade_PieceCount; //다음 승급 단계에 필요한 조각 카운트 
    public string m_lbSummonName; //이름 

    

    void Awake()
    {
        m_spGradeStar = new List<UISprite>();
    }
    public void InitComponents(bool EquipSlot)
    {
        //part of Common
        m_spSummonSlot = transform.Find("Bt_Background").GetComponent<UISprite>();
        m_spSummonIcon = transform.Find("Sp_SlotIcon").GetComponent<UISprite>();
        
        // The children must be named "Sp_Star (0)" to "Sp_Star (4)" under TopIcoStar.
        for(int i=0;i<5;i++)
        {
            m_spGradeStar.Add(transform.Find("TopIcoStar/Sp_Star ("+i+")").GetComponent<UISprite>());
        }
        m_lbExpLevel = transform.Find("Lb_ExpLevel").GetComponent<UILabel>();

        m_btSummonSlot = transform.Find("Bt_Background").GetComponent<UIButton>();

        // Only one branch runs, so each mode leaves the other mode's widgets null; SetDie and
        // is_NewAcquire check for null before using them.
        if(EquipSlot == false)
        {
            //소환몹 리스트 화면에서만 쓰는 컴포넌트들 
            m_spSummonAcquire = transform.Find("Sp_Acquire").GetComponent<UISprite>();
            m_spSummonAcquire.gameObject.SetActive(false);

            m_spSummonAcquireFx = transform.Find("box_fx").GetComponent<UISprite>();            
            m_spSummonBackAcquireOff = transform.Find("Sp_BackOffAcquire").GetComponent<UISprite>();

            m_goEquip_Mark = transform.Find("Sp_Equip").gameObject;
            m_goEquip_Mark.SetActive(false);

            m_spGradeUpNoti = transform.Find("Sp_UpGradeNoti").GetComponent<UISprite>();
            m_spGradeUpNoti.gameObject.SetActive(false);
        }
        else if (EquipSlot == true)
        {
            //장착 슬롯 화면에서만 쓰는 컴포넌트들 
            m_spSummonDieBackOff = transform.Find("Sp_DieBackOff").GetComponent<UISprite>();

        }

		gameObject.tag = "UI_SummonInfo";



    }

    public void Init(NpcInfo.NpcProp tmpProp ,bool EquipSlot,EventDelegate.Callback callBack=null)
    {
		if (tmpProp != null)
		{
           m_Npc_Att_Max = tmpProp.Npc_AttackValue;
			m_Npc_Def = tmpProp.Npc_DefenseValue;
			m_NpcMax_Hp = tmpProp.Npc_HPValue;
			m_Npc_SkillIconName = tmpProp.Summon_SkillIconName;

            // A name holding a literal backslash followed by n is shown on one line, so
            // Fire\nDragon becomes "Fire Dragon"; only the first two parts are joined.
            if(tmpProp.Npc_NameID.Contains("\\n"))
            {
                string temp = tmpProp.Npc_NameID.Replace("\\n","\n");
                string[] TempArray = temp.Split('\n');
                m_lbSummonName = TempArray[0]+" "+TempArray[1];
            }
            else
            {
                m_lbSummonName = tmpProp.Npc_NameID;
            }
            
			m_spSummonIcon.spriteName = tmpProp.Summon_IconPathName;

            if(m_spSummonIcon.gameObject.activeSelf==false)
            {
                m_spSummonIcon.gameObject.SetActive(true);
            }
			// In list mode an acquired summon hides the lock overlay and shows the acquire mark
			// only when Summon_Check_isAcquire is also set; an unacquired summon shows the lock
			// overlay and no mark.
			if (!EquipSlot) {
				//소환몹 리스트에 올리기 위한 Init
				if (tmpProp.Summon_Check_Acquire) {

					if (tmpProp.Summon_Check_isAcquire) {
						m_spSummonAcquire.gameObject.SetActive (true);
					} else {
						m_spSummonAcquire.gameObject.SetActive (false);
					}	
                    m_spSummonBackAcquireOff.gameObject.SetActive(false);
						
				} else {
					m_spSummonAcquire.gameObject.SetActive (false);
					m_spSummonBackAcquireOff.gameObject.SetActive (true); //잠겨 있는 아이콘.

				}
			} else {
				// Equip mode keeps the content index and shows the death overlay when the summon
				// is dead.
				m_nContentIndex = tmpProp.Summon_nContentIndex;
                SetDie(tmpProp.Summon_Check_Die);
			}



			SetGradeStart(tmpProp);           

			Update_SetExpLevel(tmpProp);
		
            //리스너 지우는 부분..
            EventDelegate.Set(m_btSummonSlot.onClick,callBack);

		} else 
		{
			m_lbExpLevel.text = string.Empty; 			
			m_spSummonIcon.gameObject.SetActive(false);
            m_nContentIndex = -1;
            
			for (int i=0;i<5;i++) {
                m_spGradeStar[i].gameObject.SetActive(false);
            }
		}	
    }
	

    //소환몹 슬롯에서 사용할 수 있게.
    public void Update_NextGradePiceCount(NpcInfo.NpcProp tmpProp)
    {
        // Stores the piece count that NpcManager reports for the summon's next grade; Init does
        // not set this value.
        m_NextGrade_PieceCount = NpcManager.instance.NextGradePieceCount(tmpProp);
    }

    public void Update_SetGradeStart(NpcInfo.NpcProp tmpProp)
    {
        // Lights only the star for the current grade, so Grade 3 turns on index 2; the other stars
        // keep their state, and Grade must be 1 to 5.
        m_spGradeStar[tmpProp.Grade-1].gameObject.SetActive(true);
    }
    /// <summary>
    /// Lights the first Grade stars when the summon is acquired and none otherwise; for example,
    /// Grade 2 shows stars 0 and 1 and hides stars 2 to 4.
    /// </summary>
    void SetGradeStart(NpcInfo.NpcProp tmpProp)
    {
        for (int i=0;i<5;i++) 
        {
			if (tmpProp.Summon_Check_Acquire)
			{			
            	if (i < tmpProp.Grade) 
            	{
					SetActiveObj(m_spGradeStar[i].gameObject,true);
            	}
            	else 
            	{
					SetActiveObj(m_spGradeStar[i].gameObject,false);
            	}
                }
			else
			{
				SetActiveObj(m_spGradeStar[i].gameObject,false);
			}

		}		
    }

    void SetActiveObj(GameObject go,bool Active)
    {
        if(go.activeSelf != Active)
        {
            go.SetActive(Active);
        }
    }
	/// <summary>
	/// The label reads the localized "level_short" text followed by the level number, and stays
	/// empty for an unacquired summon; attack, defense and HP are also recopied from the same data.
	/// </summary>
	public void Update_SetExpLevel(NpcInfo.NpcProp tmpProp)
	{
		if (tmpProp.Summon_Check_Acquire) {
        	m_lbExpLevel.text = CDataManager.m_LocalText["level_short"]+tmpProp.SummonExpLevel.ToString();
		} else {
			m_lbExpLevel.text = string.Empty;
		}

		m_Npc_Att_Max = tmpProp.Npc_AttackValue  ;
		m_Npc_Def = tmpProp.Npc_DefenseValue ;
		
		m_NpcMax_Hp = tmpProp.Npc_HPValue  ;
	}
    
    public void SetGradeUpNoti(bool Active)
    {
        // Uses m_spGradeUpNoti, which InitComponents finds only in list mode.
        SetActiveObj(m_spGradeUpNoti.gameObject, Active);
    }

    public void SetDie(bool Die)
    {
        if (m_spSummonDieBackOff != null)
        {
            m_spSummonDieBackOff.gameObject.SetActive(Die);
        }
    }

    /// <summary>
    /// Shows or hides the acquire mark and its effect together; in equip mode the mark is null and
    /// nothing happens.
    /// </summary>
    public void is_NewAcquire(bool NewAcquire)
    {
        if (m_spSummonAcquire != null)
        {
            m_spSummonAcquire.gameObject.SetActive(NewAcquire);
            m_spSummonAcquireFx.gameObject.SetActive(NewAcquire);
        }
    }
}
