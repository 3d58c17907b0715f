/*
 * Shows a free-gift button after a random real-time wait of 240 to 420 seconds. ResetTimer starts
 * a new wait only when none is running or the last one has run out, and otherwise resumes the time
 * that is left. WaitForShow then waits until no popup is up, the menu is active and warp-in has
 * finished. The button appears after an effect tween, but only when ads can be shown and the
 * gold-shop button is not showing. A click restarts the timer and sends the gift request, and the
 * gift popup restarts it on either of its close paths.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SOLVITIX;

public class UI_FreeGiftButton : BaseUIComponent
{
    /// <summary>
    /// Set when the effect starts and cleared whenever the timer is reset or a new wait begins.
    /// </summary>
    public bool IsShowing { get; private set; }

	const int DATA_INDEX = 10000;
	const float SHOW_DELAY_SEC_MIN = 240;
	const float SHOW_DELAY_SEC_MAX = 420;

	private TweenPosition m_TweenPositionButton = null;
	private TweenScale m_TweenScaleEffect = null;

	private float m_fDelay = 0;
	private float m_fDelayStart = 0;

	private List<NpcInfo.NpcDropData> m_DropDatas = new List<NpcInfo.NpcDropData>();
	
	void Awake()
	{
        IsShowing = false;

		var tsfRoot = transform.FindChild ( "Panel" );
		m_DropDatas = CDataManager.m_NpcDropDataDic[DATA_INDEX];

		UIButton uiButton = tsfRoot.FindChild ( "Button" ).GetComponent<UIButton>();
		EventDelegate.Set ( uiButton.onClick, ClickButton );
        
		m_TweenPositionButton = UI_Menu.GetTweener<TweenPosition> ( uiButton.transform );
		m_TweenPositionButton.gameObject.SetActive( false );
		m_TweenScaleEffect = UI_Menu.GetTweener<TweenScale> ( tsfRoot.FindChild( "Sp_effect" ) );
		m_TweenScaleEffect.gameObject.SetActive( false );

		ResetTimer ();
	}

	void ResetTimer()
	{
		float fDelay = UnityEngine.Random.Range ( SHOW_DELAY_SEC_MIN, SHOW_DELAY_SEC_MAX );
		// Example: with a 300 second wait started 100 seconds ago, a call keeps m_fDelay and waits
		// the remaining 200 seconds; once 300 seconds have passed, a fresh random wait begins.
		if ( m_fDelayStart <= 0 || Time.realtimeSinceStartup - m_fDelayStart >= m_fDelay ) {
			m_fDelay = fDelay;
			m_fDelayStart = Time.realtimeSinceStartup;		
		} else {
			fDelay = m_fDelay - ( Time.realtimeSinceStartup - m_fDelayStart );
		}
        IsShowing = false;
		// Stops any earlier WaitForShow so that only one wait runs at a time.
		StopAllCoroutines();
		StartCoroutine ( WaitForShow( fDelay ) );
	}

    IEnumerator WaitForShow(float _delay)
    {
		IsShowing = false;
		m_TweenPositionButton.gameObject.SetActive(false);
		m_TweenScaleEffect.gameObject.SetActive(false);
        // Realtime waits keep counting even while Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(_delay);
        while (InGameManager.instance.m_bRisenPopup || !UI_Menu.IsActive || !InGameManager.instance.m_WarpInFinish)
        {
            yield return new WaitForSecondsRealtime(0.1f);
        }

		if (SOLVITIX.AdsMgr.Instance.IsEnableViewAds) {
			if (InGameManager.instance.m_uiGoldShopButton.IsShowing) {
				// While the gold-shop button is up, the gift button gives way and schedules itself
				// again through ResetTimer.
				ResetTimer ();
			} else {
				IsShowing = true;
				m_TweenScaleEffect.gameObject.SetActive ( true );
				UI_Menu.PlayTweener ( m_TweenScaleEffect, delegate {
					m_TweenScaleEffect.gameObject.SetActive(false);
					m_TweenPositionButton.gameObject.SetActive(true);
					UI_Menu.PlayTweener ( m_TweenPositionButton );
				});			
			}
		}
    }

	void ClickButton() 
	{
		ResetTimer ();
		NetworkManager.instance.networkSender.SendFreeGiftReq();
	}

	public void SetFreeGiftPopup( UI_FreeGiftPopup.eTYPE popup_type, eDROP_TYPE dropType, double value )
	{
		InGameManager.instance.m_uiFreeGiftPopup.Show( popup_type, dropType, value, AdsMgr.eTYPE.FREE_GIFT, ResetTimer, ResetTimer );
	}

	double GetRewardValue( NpcInfo.NpcDropData _data )
	{
		double value = UnityEngine.Random.Range( _data.ValueCnt_Min, _data.ValueCnt_Max );
		if ( _data.DropRewardGroupID != 0 )
		{
			switch ( _data.DropType )
			{
			case eDROP_TYPE.GOLD:
				// Gold rewards are a percentage of the highest upgrade price, so a value of 20
				// with a top price of 5000 gives 1000.
				value = value * UI_Menu.GetEquipUpgradePriceMax() / 100;
				break;
			case eDROP_TYPE.GOLD_AD:
				value = value * UI_Menu.GetEquipUpgradePriceMax() / 100;
				break;
			case eDROP_TYPE.COIN:
			case eDROP_TYPE.COIN_AD:
				// Coin rewards scale by the lowest stat item price over 250, so a value of 50 with
				// a price of 1000 gives 200.
				value = value * UI_Menu.GetUserShopDataPriceMinStatItem() / 250;
				break;
			case eDROP_TYPE.CASH:
			case eDROP_TYPE.CASH_AD:
				break;
			case eDROP_TYPE.POTION_HEAL:
				break;
			}
			// Only grouped rewards are raised to a minimum of 1.
			if ( value <= 0 )
			{
				value = 1;
			}
		}
		return value;
	}
 
	public void Hide() {
		m_TweenPositionButton.gameObject.SetActive(false);
		m_TweenScaleEffect.gameObject.SetActive(false);
	}

	public void SetActive(bool bActive) {
		// Cancels any pending wait; the remaining time is worked out again from m_fDelayStart
		// below.
		StopAllCoroutines ();
		Hide();

		if (bActive) {
			if (IsShowing) {
				m_TweenScaleEffect.gameObject.SetActive(false);
				m_TweenPositionButton.gameObject.SetActive(true);
				m_TweenPositionButton.enabled = true;
			} else {
				// A wait that ran out while the screens were off shows the button at once.
				StartCoroutine ( WaitForShow( Mathf.Max( 0, m_fDelay - ( Time.realtimeSinceStartup - m_fDelayStart ) ) ) );
			}
		}
	}
}
