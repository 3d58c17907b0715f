using UnityEngine;
using System.Collections.Generic;

public class UI_BattleReward : BaseUIComponent
{
	public enum eSTATE
	{
		PHASE0 = 0,
		PHASE1,
		PHASE2,
		PHASE3,
		PHASE4
	}

	/// <summary>
	/// 3개 중 1개 선택 시작
	/// </summary>
	public UI_BattleReward_Phase0 m_phase0;

	/// <summary>
	/// 3개 중 1개 선택 하고 나서 다른것들 회전하고 숨어있던 숨겨진 1~ 6까지 보여주기
	/// </summary>
	public UI_BattleReward_Phase1 m_phase1;

	/// <summary>
	/// 숨겨진 1~ 6까지 럭키 확인
	/// </summary>
	public UI_BattleReward_Phase2 m_phase2;

	/// <summary>
	/// 럭키 보상 더보여 주기
	/// </summary>
	public UI_BattleReward_Phase3 m_phase3;

	/// <summary>
	/// 던전에서 획득한 아이템
	/// </summary>
	public UI_BattleReward_Phase4 m_phase4;

	/// <summary>
	/// 숨겨진 선택 가능한 아이템들의 데이터들
	/// </summary>
	private List<ItemData> m_rewardItems;

	/// <summary>
	/// 3개중 Show할때 선택했던 아이템
	/// </summary>
	private ItemData m_selectedItem;

	/// <summary>
	/// 현재 얻고있 는 아이템들
	/// </summary>
	private List<ItemData> m_getItemsIngame;

	/// <summary>
	/// RewardScene을 넘어갈때 화이트 아웃 연출
	/// </summary>
	private GameObject m_goWhiteOut;

	void Awake()
	{
		// The phase components are added here at runtime, not set in the prefab; all phases start
		// hidden.
		m_phase0 = transform.FindChild("UI_RewardPhase0").gameObject.AddComponent<UI_BattleReward_Phase0>();
		m_phase1 = transform.FindChild("UI_RewardPhase1").gameObject.AddComponent<UI_BattleReward_Phase1>();
		m_phase2 = transform.FindChild("UI_RewardPhase2").gameObject.AddComponent<UI_BattleReward_Phase2>();
		m_phase3 = transform.FindChild("UI_RewardPhase3").gameObject.AddComponent<UI_BattleReward_Phase3>();
		m_phase4 = transform.FindChild("UI_RewardPhase4").gameObject.AddComponent<UI_BattleReward_Phase4>();

		m_phase0.gameObject.SetActive(false);
		m_phase1.gameObject.SetActive(false);
		m_phase2.gameObject.SetActive(false);
		m_phase3.gameObject.SetActive(false);
		m_phase4.gameObject.SetActive(false);

		m_goWhiteOut = transform.FindChild("FX_UI_REWARD_WHITEOUT_01").gameObject;
		// Queue 4000 keeps the white-out above the reward cards, which use 3200 and 3300.
		m_goWhiteOut.GetComponent<Renderer>().sharedMaterial.renderQueue = 4000;
		m_goWhiteOut.SetActive(false);
	}

	void Start()
	{
		// Start runs after Awake, so SetData must be called before the first frame or phase 0
		// receives a null item list.
		SetState(UI_BattleReward.eSTATE.PHASE0);
	}

	public void SetData(List<ItemData> rewardItems, List<ItemData> getItemsIngame)
	{
		m_rewardItems = rewardItems;
		m_getItemsIngame = getItemsIngame;
	}

	/// <summary>
	/// Called with the item the server confirmed; it starts the reveal animation in phase 0.
	/// </summary>
	public void SetSeletedItem(ItemData selectedItem)
	{
		m_selectedItem = selectedItem;
		m_phase0.SetSelectedItem(m_selectedItem);
	}

	public void ShowWhiteOut()
	{
		m_goWhiteOut.SetActive(true);
	}

	public void SetState(UI_BattleReward.eSTATE eState)
	{
		switch (eState)
		{
			case eSTATE.PHASE0:
				m_phase0.gameObject.SetActive(true);
				m_phase0.SetData(m_rewardItems, this);
				break;
			case eSTATE.PHASE1:
				m_phase1.gameObject.SetActive(true);
				m_phase1.Init(this);
				break;
			case eSTATE.PHASE2:
				m_phase2.gameObject.SetActive(true);
				break;
			case eSTATE.PHASE3:
				m_phase3.gameObject.SetActive(true);
				break;
			case eSTATE.PHASE4:
				// Phase 4 hides phases 0 and 1 but leaves 2 and 3 as they are.
				m_phase0.gameObject.SetActive(false);
				m_phase1.gameObject.SetActive(false);
				m_phase4.gameObject.SetActive(true);
				m_phase4.SetData(m_getItemsIngame, m_selectedItem);
				break;
		}
	}
}
