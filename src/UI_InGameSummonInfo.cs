/*
 * Shows up to three equipped summons as slots, each with an icon, a level label, HP and EXP
 * sliders and a panel whose alpha marks the slot as filled or dimmed. Awake looks up the three
 * slot transforms and their widgets into seven parallel lists that share one index, then blanks
 * every slot. GameStartSummonSlot walks the equipped pets and fills one slot per pet through
 * SetSummonSlot. The whole widget is hidden when no pet is equipped, and dimming a slot also hides
 * it once the equipped count drops to zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_InGameSummonInfo : BaseUIComponent
{
    #region _Variable

    /// <summary>
    /// These seven parallel lists are filled in InitSummonSlot, and index i of each refers to the
    /// same Summon_slot_i, so every setter's slot index must be 0, 1 or 2.
    /// </summary>
    List<Transform> m_TrSummonSlot;
    List<GameObject> m_SummonSlot;
    List<UISprite> m_SpSummonIco;
    List<UILabel> m_LbSummonLevel;
    List<UISlider> m_SlSummonHp;
    List<UISlider> m_SlSummonExp;
    List<UIPanel> m_PlSummonInfo;

    #endregion _Variable

    #region _Property

    public List<Transform> TrSummonSlot
    {
        get
        {
            return m_TrSummonSlot;
        }
    }
    public List<GameObject> SummonSlot
    {
        get
        {
            return m_SummonSlot;
        }
    }
    public List<UISprite> SpSummonIco
    {
        get
        {
            return m_SpSummonIco;
        }
    }
    public List<UILabel> LbSummonLevel
    {
        get
        {
            return m_LbSummonLevel;
        }
    }
    public List<UISlider> SlSummonHp
    {
        get
        {
            return m_SlSummonHp;
        }
    }
    List<UISlider> SlSummonExp
    {
        get
        {
            return m_SlSummonExp;
        }
    }
    List<UIPanel> PlSummonInfo
    {
        get
        {
            return m_PlSummonInfo;
        }
    }

    #endregion _Property

    #region _Method

    private void Awake()
    {
        m_TrSummonSlot = new List<Transform>();
        m_PlSummonInfo = new List<UIPanel>();
        m_SummonSlot = new List<GameObject>();
        m_SpSummonIco = new List<UISprite>();
        m_LbSummonLevel = new List<UILabel>();
        m_SlSummonHp = new List<UISlider>();
        m_SlSummonExp = new List<UISlider>();

        InitSummonSlot();
    }

    void InitSummonSlot()
    {
        for (int i = 0; i < 3; ++i)
        {
            // Find takes a path relative to this object and the names are built from the loop
            // index, so Summon_slot_0 to Summon_slot_2 must exist, each with Sp_SummonIcon,
            // Sp_Level/Lb_Level and Sp_gage children.
            m_TrSummonSlot.Add(transform.Find("SummonSlot/Summon_slot_" + i).transform);
            m_PlSummonInfo.Add(m_TrSummonSlot[i].GetComponent<UIPanel>());
            m_SummonSlot.Add(transform.Find("SummonSlot/Summon_slot_" + i).gameObject);
            m_SpSummonIco.Add(m_TrSummonSlot[i].Find("Sp_SummonIcon").GetComponent<UISprite>());
            m_LbSummonLevel.Add(m_TrSummonSlot[i].Find("Sp_Level/Lb_Level").GetComponent<UILabel>());
            m_SlSummonHp.Add(m_TrSummonSlot[i].Find("Sp_gage/Sl_Hp").GetComponent<UISlider>());
            m_SlSummonExp.Add(m_TrSummonSlot[i].Find("Sp_gage/Sl_Exp").GetComponent<UISlider>());
            
            // Blanking a slot ends in Set_PlSummonSlot(false), which can hide this whole object
            // during Awake when PetManager reports no equipped summon.
            SummonSlotInit(i);
        }
    }

    public void SummonSlotInit(int SlotIndex)
    {
        Set_SpSummonIcon(SlotIndex, null);
        Set_LbSummonLevel(SlotIndex, 0);
        Set_HPBar(SlotIndex, 0, 0, true);
        Set_ExpBar(SlotIndex, 0, 0, true);
        Set_PlSummonSlot(SlotIndex, false);
    }
      
    public void GameStartSummonSlot()
    { 
        // This is set by the first equipped pet; when the dictionary is empty, the widget is
        // hidden below.
        bool m_bIsExist = false;

        Dictionary<int, Pet> cSummons = PetManager.Instance.EquipPets;

        foreach (KeyValuePair<int, Pet> item in cSummons)
        {
            Pet pet = item.Value;

            NpcInfo.NpcProp kProp = pet.KNpcProp;
            m_bIsExist = true;
            // The pet's slot comes from its prop's Summon_EquipIndex, not from the dictionary key.
            SetSummonSlot(kProp);
        }

        if (!m_bIsExist)
        { SetActive(false); }

    }
        

    public void SetActive(bool _active)
    {
        if (gameObject.activeSelf != _active)
        {
            gameObject.SetActive(_active);
        }
    }

     public bool CheckEquipSummon()
     {
         int SummonCount = PetManager.Instance.SummonEquipCount();
         
         if (SummonCount <= 0)
         {
             return false;
         }

         return true;
     }

   /// <summary>
   /// Active gives the panel full alpha. Inactive dims it to 0.3 and, if no summon is equipped at
   /// all, hides the whole widget, so emptying the last slot also removes the bar.
   /// </summary>
   public void Set_PlSummonSlot(int Slotindex, bool Active)
   {
       if (Active)
       {
           m_PlSummonInfo[Slotindex].alpha = 1.0f;
       }
       else
       {
           m_PlSummonInfo[Slotindex].alpha = 0.3f;

           if (!CheckEquipSummon())
           {
               SetActive(false);
           }
       }
   }


    void Set_SpSummonIcon(int Slotindex, string SpriteName)
    {
        if(SpriteName == null)
            m_SpSummonIco[Slotindex].spriteName = string.Empty;
        else
        m_SpSummonIco[Slotindex].spriteName = SpriteName;
    }

    /// <summary>
    /// Levels of zero or below show an empty label; level 7 shows "7".
    /// </summary>
    public void Set_LbSummonLevel(int Slotindex, int Level)
    {
        if (Level <= 0)
            m_LbSummonLevel[Slotindex].text = string.Empty;
        else
            m_LbSummonLevel[Slotindex].text = string.Format("{0}", Level);
    }
    

    /// <summary>
    /// With Init set, the bar empties and the HP values are ignored; otherwise it shows the ratio,
    /// so 50 of 200 HP gives 0.25.
    /// </summary>
    public void Set_HPBar(int Slotindex, double MaxHp, double CurrentHp, bool Init)
    {
        if (Init)
        {
            m_SlSummonHp[Slotindex].value = 0.0f;
        }
        else
        {
            m_SlSummonHp[Slotindex].value = (float)(CurrentHp / MaxHp);
        }
    }

    /// <summary>
    /// This works the same as Set_HPBar for experience: 300 of 1200 EXP gives 0.25, and Init forces
    /// 0.
    /// </summary>
    public void Set_ExpBar(int Slotindex, double MaxExp, double Exp, bool Init)
    {
        if (Init)
        {
            m_SlSummonExp[Slotindex].value = 0.0f;
        }
        else
        {
            m_SlSummonExp[Slotindex].value = (float)(Exp / MaxExp);
        }
    }

    /// <summary>
    /// Fills the slot named by Summon_EquipIndex, using the live summon object that
    /// Summon_EquipObjIndex picks from NpcManager. HP comes from that object's damage data, and
    /// level and EXP come from the prop. The widget is shown before the setters run, and the panel
    /// is raised to full alpha last.
    /// </summary>
    public void SetSummonSlot(NpcInfo.NpcProp SummonProp)
    {
        CharacterBase m_ObjSummon = NpcManager.instance.m_PlayerSummonObjs[SummonProp.Summon_EquipObjIndex];
        DamageCalculationData m_pDamageCalData = m_ObjSummon.damageCalculationData;

        int EquipIndex = SummonProp.Summon_EquipIndex;
        SetActive(true);

        Set_SpSummonIcon(EquipIndex, SummonProp.Summon_IconPathName);

        Set_LbSummonLevel(EquipIndex, (int)(SummonProp.SummonExpLevel));

        Set_HPBar(EquipIndex, m_pDamageCalData.fMAX_HIT_POINT, m_pDamageCalData.fCURRENT_HIT_POINT, false);

        Set_ExpBar(EquipIndex, SummonProp.SummonLevelMaxExp, SummonProp.SummonExp, false);

        Set_PlSummonSlot(EquipIndex, true);

    }

    public void SetGameObj_Active(GameObject go, bool Active)
    {
        if (go.activeSelf != Active)
        {
            go.SetActive(Active);
        }
    }
    #endregion _Method
}
