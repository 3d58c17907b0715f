/*
 * Runs the three potion buttons (heal, attack, speed) on the in-game HUD. A click spends a stored
 * potion, or, when none is left and the ad checks pass, offers a free one through a popup; the
 * button then follows that buff's cooldown. Cooldowns are polled by method name through
 * InvokeRepeating every 0.5 seconds, and each poll redraws the button and either re-applies the
 * buff or clears it. The heal slot has no cooldown; its auto toggle starts a 0.5-second poll that
 * drinks a potion whenever HP is at or below half. Once attack or speed stock is empty, the button
 * listens to AdsMgr.OnUpdateCoolTime to show the server ad cooldown.
 */
using SOLVITIX;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static SOLVITIX.AdsMgr;

public class UI_PotionButtons : BaseUIComponent
{
    /// <summary>
    /// These strings must match the method names exactly, because InvokeRepeating, IsInvoking and
    /// CancelInvoke find the polling methods by name; renaming a method without its string quietly
    /// stops its loop.
    /// </summary>
    private readonly string UPDATE_COOLTIME_ATTACK_METHOD = "UpdateCoolTimeAttack";
    private readonly string UPDATE_COOLTIME_SPEED_METHOD = "UpdateCoolTimeSpeed";
    private readonly string UPDATE_HPPOTION_METHOD = "UpdateHPPotion";

    /// <summary>
    /// Slot indices shared by every per-button array below and by the child objects Button0,
    /// Button1 and Button2.
    /// </summary>
    const int HP = 0;
    const int ATTACKPOWER = 1;
    const int SPEEDUP = 2;

    /// <summary>
    /// Set by SetActive and Refresh so the next active attack poll replays the power-potion sound
    /// and effect once; SetAttackPowerEff and the expired branch of UpdateCoolTimeAttack clear it.
    /// </summary>
    public bool m_AttackPotion_Flag = false;
    public bool m_coroutine_is_running = false;

    public UIButton[] m_uiButtons = new UIButton[3];
    
    GameObject[] m_goOnIcons = new GameObject[3];
    UISprite[] m_spCooltimeBgs = new UISprite[3];
    UILabel[] m_lbCooltimes = new UILabel[3];
    /// <summary>
    /// For heal this animation is shown for one second by a coroutine; for attack and speed it
    /// stays on while a cooldown runs.
    /// </summary>
    public UISpriteAnimation[] m_ActiveEffectAnims = new UISpriteAnimation[3];
    UILabel[] m_lbHaveCnts = new UILabel[3];
    GameObject[] m_goAdsIcons = new GameObject[3];

    /// <summary>
    /// Holds only attack (0) and speed (1): whether their polls were running when the app paused.
    /// </summary>
    bool[] m_isCoolTimeProcess = new bool[2];
    /// <summary>
    /// Realtime start (Time.realtimeSinceStartup) of a free potion granted through the ad popup,
    /// per slot; 0 means none. UpdateCoolTime adds this cooldown to the stored one and resets it to
    /// 0 once elapsed.
    /// </summary>
    float[] m_fStartTimes = new float[3];

    /// <summary>
    /// Each toggle is hidden whenever its potion count is 0, and a hidden toggle makes
    /// Click_SetAutoPotion do nothing.
    /// </summary>
    public UIToggle[] m_tgAutoPotion = new UIToggle[3];

    void Awake()
    {
        Transform tr = transform.FindChild("Panel");

        for (int n = 0; n < 3; ++n)
        {
            // Children are looked up by fixed names, so renaming Button0 to Button2 or their child
            // objects in the prefab breaks these lookups.
            Transform ui = tr.FindChild("Button" + n);
            m_uiButtons[n] = ui.GetComponent<UIButton>();

            m_goOnIcons[n] = ui.FindChild("on").gameObject;
            m_spCooltimeBgs[n] = ui.FindChild("progress").GetComponent<UISprite>();

            m_lbCooltimes[n] = ui.FindChild("Label").GetComponent<UILabel>();
            m_ActiveEffectAnims[n] = ui.FindChild("SpriteAnimation").GetComponent<UISpriteAnimation>();
            m_ActiveEffectAnims[n].gameObject.SetActive(false);

            m_lbHaveCnts[n] = ui.FindChild("HaveCnt/Label").GetComponent<UILabel>();
            SetHaveCnt(n, GetPotionData(n).PotionCount);

            m_goAdsIcons[n] = ui.FindChild("Sp_icon_ads").gameObject;

            m_tgAutoPotion[n] = ui.FindChild("UI_Toggle").GetComponent<UIToggle>();
            // Copies the loop counter because the lambda captures a variable, and a for-loop
            // counter is one variable shared by all iterations; without the copy every toggle
            // would see index 3.
            int nPotionIndex = n;
            EventDelegate.Add(m_tgAutoPotion[nPotionIndex].onChange, () =>
            {
                Click_SetAutoPotion(nPotionIndex);
            });
        }

        // EventDelegate.Set replaces any existing click handlers, while the toggles above use Add.
        EventDelegate.Set(m_uiButtons[HP].onClick, ClickHp);
        EventDelegate.Set(m_uiButtons[ATTACKPOWER].onClick, ClickAttack);
        EventDelegate.Set(m_uiButtons[SPEEDUP].onClick, ClickSpeed);
    }

    void OnApplicationPause(bool _pause)
    {
        if (_pause == true)
        {
            // On pause every polling loop stops, so no potion is drunk and no buff tick runs in
            // the background; the attack and speed states are noted before cancelling.
            CancelHp_Invoke();
            m_isCoolTimeProcess[0] = IsInvoking(UPDATE_COOLTIME_ATTACK_METHOD);
            CancelInvoke(UPDATE_COOLTIME_ATTACK_METHOD);
            m_isCoolTimeProcess[1] = IsInvoking(UPDATE_COOLTIME_SPEED_METHOD);
            CancelInvoke(UPDATE_COOLTIME_SPEED_METHOD);
        }
        else
        {
            // Resuming restarts the auto-heal loop only when its toggle is still on.
            Click_SetAutoPotion(HP);
            // Both cooldowns are recomputed from stored start times on resume; each call restarts
            // its poll only if time remains.
            UpdateCoolTimeAttack();
            UpdateCoolTimeSpeed();
        }
    }

    public void PotionButtonActive(Boolean bActive)
    {
        if(bActive)
        {
            // Auto-save is switched off while the buttons are shown and back on when they are
            // hidden.
            InGameManager.instance.SetAutoSave(false);
            gameObject.SetActive(true);
        }
        else
        {
            InGameManager.instance.SetAutoSave(true);
            StopAllCoroutines();
            gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        // Removes both ad-cooldown listeners so AdsMgr does not call into a disabled panel;
        // UpdateCoolTimeAttack and UpdateCoolTimeSpeed add them again when a slot is empty.
        AdsMgr.OnUpdateCoolTime -= OnUpdateCoolTimeAttackAds;
        AdsMgr.OnUpdateCoolTime -= OnUpdateCoolTimeSpeedAds;
    }

    void OnDestroy()
    {
        StopAllCoroutines();
        CancelHp_Invoke();
    }

//  자동물약 기능
    public void AutoHpPotion()
    {
        CharacterBase pCharacterState   = PlayerManager.instance.m_PlayerInfo[0].playerCharBase;
        DamageCalculationData pDamageCalculation = pCharacterState.damageCalculationData;

      // The guard keeps a single heal poll: first check after 0.01 seconds, then every 0.5
      // seconds, until CancelHp_Invoke stops it.
      if(!IsInvoking(UPDATE_HPPOTION_METHOD))
        InvokeRepeating(UPDATE_HPPOTION_METHOD,0.01f, 0.5f);
    }

    public bool Hp_Check()
    {        
        DamageCalculationData pDamageCalculation = UI_Menu.GetCurrPlayerInfo().playerCharBase.damageCalculationData;
        double fHealthRate = 0;

        // Ratio of current to maximum HP; for example 40 of 100 gives 0.4, so auto-heal fires,
        // while 60 of 100 gives 0.6 and it does not.
        fHealthRate = (pDamageCalculation.fCURRENT_HIT_POINT) / pDamageCalculation.fMAX_HIT_POINT;

        if (fHealthRate <= 0.5)
            return true;

        return false;            
    }

    void ClickHp()
    {
        if (InGameManager.instance.CanAccessState() == false)
            return;

        PotionData pPotionData = GetPotionData(HP);
        // With no heal potion left, the click opens the shop's magic item page instead.
        if (pPotionData.PotionCount <= 0)
        {
            InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.MAGIC_ITEM);
            return;
        }

        DamageCalculationData pDamageCalculation = UI_Menu.GetCurrPlayerInfo().playerCharBase.damageCalculationData;
        // A dead player (HP 0 or less) or one at full HP is not healed, so the auto loop spends
        // nothing in those states.
        if (pDamageCalculation.fCURRENT_HIT_POINT <= 0 || pDamageCalculation.fCURRENT_HIT_POINT >= pDamageCalculation.fMAX_HIT_POINT)
            return;
        // Lowers the stored count by one and stamps the start in DateTime ticks.
        UsePotion(HP, pPotionData.PotionCount - 1, System.DateTime.Now.Ticks);

        // Stops a heal effect still playing from an earlier use, so the new one starts from its
        // first frame.
        StopAllCoroutines();
        RefreshPotionHP();
        // StartCoroutine cannot run on an inactive GameObject, so the effect is skipped while the
        // panel is hidden.
        if (gameObject.activeSelf == false)
            return;
        StartCoroutine(PlayActiveEffectHp());
    }

    IEnumerator PlayActiveEffectHp()
    {
        m_ActiveEffectAnims[0].gameObject.SetActive(true);
        m_ActiveEffectAnims[0].ResetToBeginning();
        m_ActiveEffectAnims[0].Play();
        // A realtime wait, so Time.timeScale does not stretch or shorten the one-second effect.
        yield return new WaitForSecondsRealtime(1f);
        m_ActiveEffectAnims[0].gameObject.SetActive(false);
    }

    public void SetAutoPotionActive()
    {
        for (int i = 0; i < m_tgAutoPotion.Length; ++i)
        {
            PotionData pPotionData = GetPotionData(i);
            if (pPotionData.PotionCount > 0)
            {
                AutoPotionActive(m_tgAutoPotion[i], i, true);
            }
            else
            {
                AutoPotionActive(m_tgAutoPotion[i], i, false);
            }
        }

        
        InGameManager.instance.SetAutoSave(false);
    }

    void AutoPotionActive(UIToggle TgPotion, int toggleIndex, Boolean Active)
    {
        // Only a change of visibility resets the toggle to off, so a toggle that stays shown keeps
        // the player's choice.
        if (Active != TgPotion.gameObject.activeSelf)
        {
            TgPotion.gameObject.SetActive(Active);
            TgPotion.value = false;
        }
    }

    void Click_SetAutoPotion(int potionIndex)
    {
        if (AutoPotion_ActiveCheck(m_tgAutoPotion[potionIndex])== false)
            return;
        if(m_tgAutoPotion[potionIndex].value)
        {
            // Turning heal on starts the HP poll. Turning attack or speed on uses one potion at
            // once if no cooldown runs; further reuse happens when a cooldown ends in
            // UpdateCoolTimeAttack or UpdateCoolTimeSpeed.
            if(potionIndex == 0)
            {
                AutoHpPotion();
            }
            else
            {
                ClickPotion(potionIndex);
            }
        }
        else
        {
            // Turning a toggle off only stops the heal poll; a running attack or speed buff lasts
            // until its cooldown ends.
            if (potionIndex == 0)
            {
                CancelHp_Invoke();
            }    
        }
    }
  
    Boolean AutoPotion_ActiveCheck(UIToggle TgPotion)
    {
        return TgPotion.gameObject.activeSelf;
    }
    void ClickAttack()
    {
        if (InGameManager.instance.CanAccessState() == false)
            return;
        ClickPotion(ATTACKPOWER);
    }     

    void ClickSpeed()
    {
        if (InGameManager.instance.CanAccessState() == false)
            return;
        ClickPotion(SPEEDUP);
    }

    void ClickPotion(int _idx)
    {
        // Called here only with ATTACKPOWER or SPEEDUP; the popup below maps any index other than
        // ATTACKPOWER to the speed kind.
        PotionData pPotionData = GetPotionData(_idx);

        long lRemainSec = 0;
        long lCoolSec = 0;
        GetCoolTimeInfo(_idx, out lRemainSec, out lCoolSec);
        // A running shop or stored-potion cooldown blocks another use.
        if (lRemainSec > 0)
            return;

        if (pPotionData.PotionCount <= 0)
        {
            // 서버 광고 쿨타임 체크
            if (SOLVITIX.AdsMgr.Instance.RemainCoolTime > 0)			// 서버 광고 쿨타임이 존재하면 광고 없이 사용 불가
                return;

            if (UI_Menu.CheckEnoughAdsView() == false)
                return;

            // free
            InGameManager.instance.m_uiFreePotionPopup.Show((_idx == ATTACKPOWER) ? PotionData.ePOTION_KIND.ATTACK : PotionData.ePOTION_KIND.GAME_SPEED, 
                () =>
                {
                // Runs when the popup grants the free potion: its cooldown is tracked in realtime
                // through m_fStartTimes, and the stored count and start time are left unchanged.
                m_fStartTimes[_idx] = Time.realtimeSinceStartup;

                if (_idx == ATTACKPOWER)
                    UpdateCoolTimeAttack();
                else if (_idx == SPEEDUP)
                    UpdateCoolTimeSpeed();
                },
                null);
                
        }
        else
        {
            UsePotion(_idx, pPotionData.PotionCount - 1, System.DateTime.Now.Ticks);

            if (_idx == ATTACKPOWER)
                UpdateCoolTimeAttack();
            else if (_idx == SPEEDUP)
                UpdateCoolTimeSpeed();

            // During the tutorial, on floor 9 with no rebirths, using an attack or speed potion at
            // step 1 or 3 completes that tutorial step.
            if(TutorialManager.instance.m_CompleteTutoria == false &&
               PlayerManager.instance.playerInfoList[0].m_CurFloor == 9 &&
               PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0 )
            {
                if(TutorialManager.instance.m_FoorStepInStep == 1 ||
                   TutorialManager.instance.m_FoorStepInStep == 3)
                   TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);
            }
        }
    }

    PotionData GetPotionData(int _idx)
    {
        // Maps a slot index to the user's potion record of that kind; any other index returns
        // null.
        if (_idx == 0)
            return UI_Menu.GetUserPotionData((int)(UI_Menu.GetPotionID(PotionData.ePOTION_KIND.HEAL)));
        else if (_idx == 1)
            return UI_Menu.GetUserPotionData((int)(UI_Menu.GetPotionID(PotionData.ePOTION_KIND.ATTACK)));
        else if (_idx == 2)
            return UI_Menu.GetUserPotionData((int)(UI_Menu.GetPotionID(PotionData.ePOTION_KIND.GAME_SPEED)));

        return null;
    }

    bool GetCoolTimeInfo(int _idx, out long _remain, out long _cool)
    {
        _remain = 0;
        _cool = 0;

        // A shop-side cooldown for attack or speed comes first; only when it reports none is the
        // potion's own start time used. HP asks the shop for nothing.
        if (_idx == ATTACKPOWER)
            UI_Menu.GetShopDataCoolTimeInfo(ShopData.eNITEM_TYPE.POTION_ATTACK, out _remain, out _cool);
        else if (_idx == SPEEDUP)
            UI_Menu.GetShopDataCoolTimeInfo(ShopData.eNITEM_TYPE.POTION_SPEED, out _remain, out _cool);
        if(_remain > 0)
        { }
        else
        { 
            PotionData pPotionData = GetPotionData(_idx);

            long lCoolTime = (long)pPotionData.PotionCoolTime;
            long lCurrentTick = System.DateTime.Now.Ticks;

            if (pPotionData.StartTime > 0)
            {
                // Example: a 300-second cooldown started 120 seconds ago gives _remain 180 and
                // _cool 300; once 300 seconds have passed, both stay 0.
                long lElapsedSec = UI_Menu.TicksToSec(lCurrentTick - pPotionData.StartTime);

                if (lElapsedSec < lCoolTime)
                {
                    _remain += lCoolTime - lElapsedSec;
                    _cool += lCoolTime;
                }
            }
        }

        // True only when both values are positive; callers in this class read only the out values.
        if (_remain <= 0 || _cool <= 0)
            return false;

        return true;
    }

    void RefreshPotionHP()
    {
        PotionData pPotionData = GetPotionData(0);
        int nPortionCount = Mathf.Min((int)pPotionData.PotionCount,999);

        // Every part of the HP button is reset first, then the count holder and the state for the
        // current count are shown.
        SetButtonEnable(0, true);
        m_goOnIcons[0].SetActive(false);
        m_spCooltimeBgs[0].gameObject.SetActive(false);
        m_lbCooltimes[0].gameObject.SetActive(false);        
        m_ActiveEffectAnims[0].gameObject.SetActive(false);
        m_lbHaveCnts[0].transform.parent.gameObject.SetActive(false);
        m_goAdsIcons[0].SetActive(false);

        m_lbHaveCnts[0].transform.parent.gameObject.SetActive(true);
        
        if (nPortionCount <= 0)
        {
            // "+" marks an empty heal slot, and clicking it opens the shop; the auto toggle is
            // hidden and the heal poll stopped.
            m_lbHaveCnts[0].text = "+";
            AutoPotionActive(m_tgAutoPotion[0], 0, false);

            if (pPotionData.PotionCount <= 0)
            {
                AutoPotionActive(m_tgAutoPotion[0], 0, false);
                CancelHp_Invoke();
            }
        }
        else
        {   
            m_goOnIcons[0].SetActive(true);
            m_lbHaveCnts[0].text = nPortionCount.ToString();
            AutoPotionActive(m_tgAutoPotion[0], 0, true);
            // Restarts the heal poll if the toggle is on, so auto-heal resumes after a refill or
            // refresh.
            Click_SetAutoPotion(0);
        }
    }

    void UsePotion(int _idx, uint _cnt, long _start)
    {
        PotionData pPotionData = GetPotionData(_idx);

        // Writes back the new count and start ticks, then PlayerManager applies the potion by its
        // code.
        pPotionData.PotionCount = _cnt;
        pPotionData.StartTime = _start;
        UI_Menu.SetUserPotionData((int)pPotionData.PotionCode, pPotionData);
        PlayerManager.instance.UseMyPotion((int)pPotionData.PotionCode);
        SetHaveCnt(_idx, _cnt);

        switch (_idx)
        {
            case 0:
                SoundManager.instance.PlayFx("Button_HP_Potion", new Vector3(0, 0, 0));
                PositionEffect(EPostionEffectCode.FX_HEALING_POSION);
                // Only the heal potion also triggers a pet ability; speed plays a sound but no
                // character effect.
                PetManager.Instance.UseAbility((int)pPotionData.PotionCode);
                break;
            case 1:
                SoundManager.instance.PlayFx("Button_Power_Potion", new Vector3(0, 0, 0));
                PositionEffect(EPostionEffectCode.FX_POWER_POTION);
                break;
            case 2:
                SoundManager.instance.PlayFx("Button_Speed_Potion", new Vector3(0, 0, 0));
                break;
        }
    }
    
    /// <summary>
    /// Plays the power sound and effect once each time m_AttackPotion_Flag is armed.
    /// </summary>
    void SetAttackPowerEff()
    {
        if (m_AttackPotion_Flag == true)
        {
            SoundManager.instance.PlayFx("Button_Power_Potion", new Vector3(0, 0, 0));
            PositionEffect(EPostionEffectCode.FX_POWER_POTION);
            m_AttackPotion_Flag = false;
        }
    }
    void PositionEffect(EPostionEffectCode eEffectCode, bool fxPowerPotionStart = true)
    {
        SkillDataInfo.EffectResInfo effectResInfo =  SkillDataManager.instance.GetEffectResInfoByEffID((int)eEffectCode);

        const int iPlayer = 0;
        PlayerInfo player = PlayerManager.instance.m_PlayerInfo[iPlayer];

        CharacterBase pCharacterState = player.playerCharBase;
        EffectSkillManager a_kEffectSkillManager;
        a_kEffectSkillManager = pCharacterState.m_EffectSkillManager;

        // When true, the buff effect on player 0's character starts unless the same effect is
        // already playing, so repeated polls do not stack it; when false, it is stopped.
        if (fxPowerPotionStart == true)
        {
            if(isEffectPlay(a_kEffectSkillManager, (int)effectResInfo.unEffectID) == false)
                a_kEffectSkillManager.FX_BUFF(pCharacterState, effectResInfo);         
        }
        else
        {
            a_kEffectSkillManager.StopPlayingEffect((int)effectResInfo.unEffectID);
        }
    }

    bool isEffectPlay(EffectSkillManager a_kEffectSkillManager, int effIdx)
    {
       return a_kEffectSkillManager.IsPlayingSameEffect(effIdx);
    }

    bool UpdateCoolTime(int _idx)
    {
        // During a character change this reports no cooldown, so both callers stop polling and
        // treat the buff as ended.
        if(MyLobbyManager.instance.m_bChangeChar)
        {
            return false;
        }

        long lRemainSec = 0;
        long lCoolSec = 0;
        GetCoolTimeInfo(_idx, out lRemainSec, out lCoolSec);

        // A free potion's realtime cooldown is added to the stored one. Example: a 300-second
        // potion whose free use started at realtime 100, read at realtime 250, adds 150 remaining
        // and 300 total.
        float fStartTime = m_fStartTimes[_idx];
        if (fStartTime > 0)
        {
            long lTime = (long)GetPotionData(_idx).PotionCoolTime;
            long lElapsedSec = (long)(Time.realtimeSinceStartup - fStartTime);

            if (lElapsedSec < lTime)
            {
                lRemainSec += lTime - lElapsedSec;
                lCoolSec += lTime;
            }
            else
                m_fStartTimes[_idx] = 0;
        }

        if (lRemainSec > 0)
        {
            // While time remains, every 0.5-second poll re-applies the buff through ActivateValue.
            ActivateValue(_idx);

            m_goAdsIcons[_idx].SetActive(false);
            m_goOnIcons[_idx].SetActive(true);
            m_ActiveEffectAnims[_idx].gameObject.SetActive(true);
            SetButtonEnable(_idx, false);
            ShowCoolTime(_idx, lRemainSec, lCoolSec);
            return true;
        }

        uint nPortionCount = GetPotionData(_idx).PotionCount;

        // Expired: the buff value is cleared and the cooldown display hidden.
        DeactivateValue(_idx);
        m_goOnIcons[_idx].SetActive(false);
        SetButtonEnable(_idx, true);
        m_spCooltimeBgs[_idx].gameObject.SetActive(false);
        m_lbCooltimes[_idx].gameObject.SetActive(false);
        m_ActiveEffectAnims[_idx].gameObject.SetActive(false);

        // start ads cooltime
        if (nPortionCount <= 0 && SOLVITIX.AdsMgr.Instance.RemainCoolTime > 0)
        {
            m_goAdsIcons[_idx].SetActive(true);
            SetButtonEnable(_idx, false);
            ShowCoolTime(_idx, (long)SOLVITIX.AdsMgr.Instance.RemainCoolTime, 300f);
        }
        else
        {
            // Otherwise the ad icon marks an empty slot and the on icon a stocked one.
            bool bIsHavePortion = nPortionCount != 0;
            m_goAdsIcons[_idx].SetActive(!bIsHavePortion);
            m_goOnIcons[_idx].SetActive(bIsHavePortion);
            SetHaveCnt(_idx, nPortionCount);
        }

        return false;
    }

    void UpdateHPPotion()
    {
        // Each tick at or below half HP drinks one potion through ClickHp, which also checks the
        // count and the dead or full cases.
        if (Hp_Check())
            ClickHp();
    }
    void CancelHp_Invoke()
    {
        if(IsInvoking(UPDATE_HPPOTION_METHOD) == true)
            CancelInvoke(UPDATE_HPPOTION_METHOD);
    }
    void CancelAttack_Invoke()
    {
        if (IsInvoking(UPDATE_COOLTIME_ATTACK_METHOD) == true)
            CancelInvoke(UPDATE_COOLTIME_ATTACK_METHOD);
    }
    void CancelSpeed_Invoke()
    {
        if (IsInvoking(UPDATE_COOLTIME_SPEED_METHOD) == true)
            CancelInvoke(UPDATE_COOLTIME_SPEED_METHOD);
    }
    void UpdateCoolTimeAttack()
    {
        if (UpdateCoolTime(ATTACKPOWER)) // 쿨타임이 남아있으면 계속 체크
        {
            // This guard keeps a single poll whether the method is called directly or by the poll
            // itself.
            if (!IsInvoking(UPDATE_COOLTIME_ATTACK_METHOD))
              InvokeRepeating(UPDATE_COOLTIME_ATTACK_METHOD, 0.01f, 0.5f);
            // No ad listener is needed while the buff runs.
            AdsMgr.OnUpdateCoolTime -= OnUpdateCoolTimeAttackAds;
            SetAttackPowerEff();
        }
        else
        {
            CancelInvoke(UPDATE_COOLTIME_ATTACK_METHOD);

            if (GetPotionData(ATTACKPOWER).PotionCount <= 0)
            {
                // Removing before adding keeps a single subscription however often this branch
                // runs.
                AdsMgr.OnUpdateCoolTime -= OnUpdateCoolTimeAttackAds;
                AdsMgr.OnUpdateCoolTime += OnUpdateCoolTimeAttackAds;
                AutoPotionActive(m_tgAutoPotion[ATTACKPOWER], ATTACKPOWER, false);
                PositionEffect(EPostionEffectCode.FX_POWER_POTION,false);
            }
            else
            {
                PositionEffect(EPostionEffectCode.FX_POWER_POTION,false);
                // Uses another potion right away when the auto toggle is on, so buffs chain while
                // stock lasts.
                Click_SetAutoPotion(ATTACKPOWER);
            }

            m_AttackPotion_Flag = false;
        }
    }

    /// <summary>
    /// Starts both cooldown polls; each stops itself in its own else branch once no time remains.
    /// </summary>
    public void StartCoolTime()
    {
        if (!IsInvoking(UPDATE_COOLTIME_ATTACK_METHOD))
            InvokeRepeating(UPDATE_COOLTIME_ATTACK_METHOD, 0.01f, 0.5f);

        if (!IsInvoking(UPDATE_COOLTIME_SPEED_METHOD))
            InvokeRepeating(UPDATE_COOLTIME_SPEED_METHOD, 0.01f, 0.5f);
    }

    void UpdateCoolTimeSpeed()
    {
        if (UpdateCoolTime(SPEEDUP))
        {
            if (!IsInvoking(UPDATE_COOLTIME_SPEED_METHOD))
              InvokeRepeating(UPDATE_COOLTIME_SPEED_METHOD, 0.01f, 0.5f);
            AdsMgr.OnUpdateCoolTime -= OnUpdateCoolTimeSpeedAds;
        }
        else
        {
            CancelInvoke(UPDATE_COOLTIME_SPEED_METHOD);

            if (GetPotionData(SPEEDUP).PotionCount <= 0)
            {
                AdsMgr.OnUpdateCoolTime -= OnUpdateCoolTimeSpeedAds;
                AdsMgr.OnUpdateCoolTime += OnUpdateCoolTimeSpeedAds;
                AutoPotionActive(m_tgAutoPotion[SPEEDUP], SPEEDUP, false);
            }
            else
                Click_SetAutoPotion(SPEEDUP);            
        }
    }

    /// <summary>
    /// Returns true while the ad cooldown runs; on false the ad icon is hidden so the caller can
    /// return to the normal state.
    /// </summary>
    bool UpdateCoolTimeAds(int _idx, float _remain, float _cool)
    {
        if (_remain > 0)
        {
            SetButtonEnable(_idx, false);

            m_goAdsIcons[_idx].SetActive(true);
            m_goOnIcons[_idx].SetActive(false);
            ShowCoolTime(_idx, (long)_remain, (long)_cool);
            return true;
        }

        m_goAdsIcons[_idx].SetActive(false);
        return false;
    }

    void OnUpdateCoolTimeAttackAds(float _remain, float _cool)
    {
        if (UpdateCoolTimeAds(ATTACKPOWER, _remain, _cool) == false)
        {
            // Unsubscribes before UpdateCoolTimeAttack recomputes the state; that call subscribes
            // again if the slot is still empty.
            AdsMgr.OnUpdateCoolTime -= OnUpdateCoolTimeAttackAds;
            UpdateCoolTimeAttack();
        }
    }

    void OnUpdateCoolTimeSpeedAds(float _remain, float _cool)
    {
        if (UpdateCoolTimeAds(SPEEDUP, _remain, _cool) == false)
        {
            AdsMgr.OnUpdateCoolTime -= OnUpdateCoolTimeSpeedAds;
            UpdateCoolTimeSpeed();
        }
    }

    void ShowCoolTime(int _idx, float _remain, float _cool)
    {
        m_spCooltimeBgs[_idx].gameObject.SetActive(true);
        // Fill is remaining over total; for example 180 of 300 gives 0.6.
        m_spCooltimeBgs[_idx].fillAmount = _remain / _cool;

        m_lbCooltimes[_idx].gameObject.SetActive(true);
        m_lbCooltimes[_idx].text = UI_Menu.SecToStrTimeClock((int)_remain);

        // The font shrinks as the clock text grows: 30 under a minute, 24 under an hour, otherwise
        // 18. Under 10 seconds the text turns red.
        if (_remain < 60f)
            m_lbCooltimes[_idx].fontSize = 30;
        else if (_remain < 3600f)
            m_lbCooltimes[_idx].fontSize = 24;
        else
            m_lbCooltimes[_idx].fontSize = 18;

        m_lbCooltimes[_idx].color = Color.white;
        if (_remain < 10f)
            m_lbCooltimes[_idx].color = Color.red;
    }

    void SetHaveCnt(int _idx, uint _a)
    {
        // The count is unsigned, so the later checks for _a <= 0 match only 0.
        if (_a > 999)
            _a = 999;

        m_lbHaveCnts[_idx].transform.parent.gameObject.SetActive(true);

        if (_idx == HP)	// HP
        {
            // An empty heal slot keeps its holder visible with "+", while an empty attack or speed
            // slot hides its count holder.
            if (_a <= 0)
                m_lbHaveCnts[_idx].text = "+";
            else
                m_lbHaveCnts[_idx].text = _a.ToString();
        }
        else			// AtkPower, Speed
        {
            m_lbHaveCnts[_idx].text = _a.ToString();

            if (_a <= 0)
                m_lbHaveCnts[_idx].transform.parent.gameObject.SetActive(false);
        }
    }

    void ActivateValue(int _idx)
    {
        // Applies the slot's buff through PlayerManager, using the potion ID of its kind.
        if (_idx == HP)
            PlayerManager.instance.UseMyPotion((int)(UI_Menu.GetPotionID(PotionData.ePOTION_KIND.HEAL)));
        else if (_idx == ATTACKPOWER)
            PlayerManager.instance.UseMyPotion((int)(UI_Menu.GetPotionID(PotionData.ePOTION_KIND.ATTACK)));
        else if (_idx == SPEEDUP)
            PlayerManager.instance.UseMyPotion((int)(UI_Menu.GetPotionID(PotionData.ePOTION_KIND.GAME_SPEED)));
    }

    void DeactivateValue(int _idx)
    {
        // Without a character there is no damage data to reset.
        if (UI_Menu.GetCurrPlayerInfo().playerCharBase == null)
            return;

        // Heal has nothing to undo; the attack buff ends by setting the physical attack multiplier
        // to 0.
        if (_idx == ATTACKPOWER)
            UI_Menu.GetCurrPlayerInfo().playerCharBase.damageCalculationData.fPHYSICAL_ATTACK_MULTI = 0.0f;
        else if (_idx == SPEEDUP)
        {

            // Otherwise the speed buff ends by resetting Time.timeScale to 1; this is also skipped
            // during the last attack event.
            if( InGameManager.instance.m_lastAtkEvent || SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Talk) != null)
			{} //대화창 중이면 냅둔다.
			else
			{
				Time.timeScale = 1.0f;
			}
        }
    }

    void SetButtonEnable(int _idx, bool _b)
    {
        if (m_uiButtons[_idx] != null)
        {
            // The enable state changes only on a button whose own GameObject is active.
            if(m_uiButtons[_idx].gameObject.activeSelf)
            m_uiButtons[_idx].isEnabled = _b;
        }
        
    }

    public void SetActive(bool _active)
    {
        gameObject.SetActive(_active);

        if (_active == true)
        {   // 최초 활성화. Start와 같이 진행한다.
            if (SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_PVP)
            {
                // Outside PVP, the HP state, the attack effect flag and both cooldowns are rebuilt
                // from stored data.
                RefreshPotionHP();
                m_AttackPotion_Flag = true;
                UpdateCoolTimeAttack();
                UpdateCoolTimeSpeed();
            }
        }
        else            // 비활성화 처리
        {
            // Hiding stops every coroutine and all three polling loops.
            StopAllCoroutines();
            CancelHp_Invoke();
            CancelAttack_Invoke();
            CancelSpeed_Invoke();
        }

        // In PVP the refresh above is skipped, and both buff values are cleared whether the panel
        // is shown or hidden.
        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP)
        {
            // PVP때 종료시
            DeactivateValue(ATTACKPOWER);
            DeactivateValue(SPEEDUP);
        }
    }

    public void Refresh(PotionData.ePOTION_KIND _etype)
    {
        // Run when one kind's stock changes: it redraws that slot's count and re-runs its state so
        // the toggle, icons and cooldown match the new stock.
        switch (_etype)
        {
            case PotionData.ePOTION_KIND.HEAL:
                SetHaveCnt(HP, GetPotionData(0).PotionCount);
                RefreshPotionHP();
                break;
            case PotionData.ePOTION_KIND.ATTACK:
                SetHaveCnt(ATTACKPOWER, GetPotionData(ATTACKPOWER).PotionCount);
                m_AttackPotion_Flag = true;
                UpdateCoolTimeAttack();
                break;
            case PotionData.ePOTION_KIND.GAME_SPEED:
                SetHaveCnt(SPEEDUP, GetPotionData(SPEEDUP).PotionCount);
                UpdateCoolTimeSpeed();
                break;
        }
    }
}
