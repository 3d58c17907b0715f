using System;
using System.Collections.Generic;
using UnityEngine;
using ObteVex;
using blame_messages;

/// <summary>
/// One card of the gacha show: a pet the box gave, laid under the show's SummonCards at its place.
/// It stays hidden until Advent, when it appears and plays its card animation; at the end of the
/// animation the show is told through the callback given. Premium and royal boxes use the rare card.
/// </summary>
public class SummonCard
{
	private GameObject m_kCardObject = null;
	private bool m_bRare = false;
	private bool m_bAdvent = false;
	private Action m_kAnimationComplete = null;

	public SummonCard(KeyValuePair<SummonData, PetInfo> kPair, int nItemCount, Transform kParent, ERandomBoxTier eTier, Action kAnimationComplete, Vector3 v3Position)
	{
		SummonData kData = kPair.Key;
		m_bRare = eTier == ERandomBoxTier.PREMIUM || eTier == ERandomBoxTier.ROYAL;
		m_kAnimationComplete = kAnimationComplete;

		m_kCardObject = KSResource.AssetBundleInstantiate<GameObject>(m_bRare ? GachaPrefabs.SUMMONCARD_R : GachaPrefabs.SUMMONCARD, false);
		Transform kTran = m_kCardObject.transform;
		kTran.SetParent(kParent, false);
		kTran.localPosition = v3Position;
		kTran.localScale = Vector3.one;

		Transform kPortrait = kTran.FindChild(GachaObjects.SUMMONCARD_PORTRAIT);
		kPortrait.FindChild(GachaObjects.SUMMONCARD_FACE).GetComponent<UISprite>().spriteName = kData.m_PlayerSummonIconName;

		// nItemCount is what the whole purchase gave of this pet; nCount already holds it.
		kTran.FindChild(GachaObjects.SUMMONCARD_GAINCOUNT).GetComponent<UILabel>().text = "+" + nItemCount;
		kTran.FindChild(GachaObjects.SUMMONCARD_CURRENTCOUNT).GetComponent<UILabel>().text = kData.nCount.ToString();

		NpcInfo.NpcProp kProp = NpcManager.instance.m_PlayerSummonProp.Find(p => p.Summon_nContentIndex == kData.nContentIndex);
		kTran.FindChild(GachaObjects.SUMMONCARD_NEXTGRADECOUNT).GetComponent<UILabel>().text = NpcManager.instance.NextGradePieceCount(kProp).ToString();

		m_kCardObject.SetActive(false);
	}

	public GameObject SummonCardObject
	{
		get { return m_kCardObject; }
	}

	/// <summary>
	/// The card appears and plays its animation; the first call only.
	/// </summary>
	public void Advent()
	{
		if (m_bAdvent)
		{
			return;
		}
		m_bAdvent = true;

		m_kCardObject.SetActive(true);

		GameObject kAnimation = KSResource.AssetBundleInstantiate<GameObject>(m_bRare ? GachaPrefabs.SUMMONCARD_ANI_RARE : GachaPrefabs.SUMMONCARD_ANI_NORMAL, false);
		kAnimation.transform.SetParent(m_kCardObject.transform, false);

		ActionFinished kFinish = kAnimation.GetComponent<ActionFinished>();
		if (kFinish == null)
		{
			kFinish = kAnimation.AddComponent<ActionFinished>();
		}
		kFinish.FuncEvent += OnAnimationFinished;
	}

	public void Close()
	{
		m_kCardObject.SetActive(false);
	}

	private void OnAnimationFinished()
	{
		if (m_kAnimationComplete != null)
		{
			Action kComplete = m_kAnimationComplete;
			m_kAnimationComplete = null;
			kComplete();
		}
	}
}
