/*
 * Battle result summary with a three-star reveal. Awake finds the result labels, hides the stars
 * and their effects, and makes each star's rotation tween show its effect when it ends. SetData
 * fills in the player's name, level and experience bar, plus the time, experience and gold earned.
 * Start plays the star sequence and then deactivates the whole panel.
 */
using UnityEngine;
using System.Collections;

public class UI_BattleResult_Alpha : BaseUIComponent
{
	UILabel		m_lbGold;
	UILabel		m_lbExp;
	UILabel		m_lbTime;

	GameObject[]	m_goStars	= new GameObject[3];

	public void SetData(int nTime, int nExp, int nGold)
	{
		PlayerInfo instPlayer = PlayerManager.instance.playerInfoList[0];

		// 캐릭터 정보
		UILabel lbName = transform.Find("UI_ResultInfo/UI_CharacterInfo/Lb_Name").GetComponent<UILabel>();
		string vStrName = instPlayer.strName;
		long vValue = instPlayer.level;
		lbName.text = string.Format("[FFAA17]Lv.{0}[-]  [FFFFFF]{1}[-]", vValue, vStrName);

		UISlider pbExp = transform.Find("UI_ResultInfo/UI_CharacterInfo/Pb_Exp").GetComponent<UISlider>();
		long vNowExp = instPlayer.exp;
		// The bar fill is current exp divided by the next-level requirement from the table indexed
		// by level, so 300 of 1200 gives 0.25; the float cast keeps the division from truncating
		// to zero.
		int vMaxExp = PlayerManager.instance.m_playerLevelupData[(int)instPlayer.level].m_nNextExp;
		pbExp.value = (float)vNowExp / vMaxExp;

		// 획득 정보
		m_lbExp.text = nExp.ToString();
		m_lbGold.text = nGold.ToString();
		// TimeSpan prints hh:mm:ss for spans under a day, and Substring(3) drops the hours, so 125
		// seconds becomes 00:02:05 and then 02:05.
		m_lbTime.text = System.TimeSpan.FromSeconds(nTime).ToString().Substring(3);
	}

	void Awake()
	{
		for (int i = 0; i < 3; i++)
		{
			m_goStars[i] = transform.Find("UI_StarRank/Sp_Star" + i).gameObject;
			m_goStars[i].SetActive(false);

			GameObject goEffect = transform.Find("UI_StarRank/FX_UI_REWARD_STAR_" + i).gameObject;
			UtilManager.instance.SetEffectRenderQueue(goEffect, 3500);
			// goEffect is declared inside the loop, so each lambda captures its own star's effect
			// and not the last one.
			EventDelegate.Set
				(m_goStars[i].GetComponent<TweenRotation>().onFinished,
				() => ShowStarEffect(goEffect));
			goEffect.SetActive(false);
		}

		m_lbTime = transform.Find("UI_ResultInfo/UI_Info0/Lb_ItemValue0").GetComponent<UILabel>();
		m_lbExp = transform.Find("UI_ResultInfo/UI_Info1/Lb_ItemValue1").GetComponent<UILabel>();
		m_lbGold = transform.Find("UI_ResultInfo/UI_Info2/Lb_ItemValue2").GetComponent<UILabel>();
	}

	void Start()
	{
		StartCoroutine(ShowStar(m_goStars));
	}

	System.Collections.IEnumerator ShowStar(GameObject[] goStars)
	{
		yield return new WaitForSeconds(1.5f);
		goStars[0].SetActive(true);
		yield return new WaitForSeconds(0.2f);
		goStars[1].SetActive(true);
		yield return new WaitForSeconds(0.2f);
		goStars[2].SetActive(true);

		// 별 이펙트에 의한 딜레이
		yield return new WaitForSeconds(2.0f);

		// The time from Start to hiding is 1.5 + 0.2 + 0.2 + 2.0 + 1.0 = 4.9 seconds.
		yield return new WaitForSeconds(1.0f);
		gameObject.SetActive(false);
	}

	void ShowStarEffect(GameObject goStarEffect)
	{
		goStarEffect.SetActive(true);
	}
}
