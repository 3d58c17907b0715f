/*
 * Offers the player a paid revive with a countdown. Awake formats the message with the survival
 * cash cost from the restriction table and wires the OK and NO buttons. Update counts down the
 * shared InGameManager.m_RisenTimer and treats reaching zero as NO. Both answers remove the popup
 * before acting.
 */
using UnityEngine;

public class UI_RisenPopup : BaseUIComponent
{
	public float m_RisenWaitTimer;

	private UILabel m_lbCount;

	private void Awake()
	{
		this.m_lbCount = base.transform.FindChild("Panel/Lb_Count").GetComponent<UILabel>();
		UILabel component = base.transform.FindChild("Panel/Lb_Message").GetComponent<UILabel>();
		component.text = string.Format(CDataManager.m_LocalText["risen_popup"], CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetSURVIVAL_CASH(0));
		UIButton component2 = base.transform.FindChild("Panel/Bt_OK").GetComponent<UIButton>();
		UILabel component3 = component2.transform.FindChild("Lb_OK").GetComponent<UILabel>();
		component3.text = CDataManager.m_LocalText["ok"];
		EventDelegate.Set(component2.onClick, delegate
		{
			this.ClickOK();
		});
		UIButton component4 = base.transform.FindChild("Panel/Bt_NO").GetComponent<UIButton>();
		UILabel component5 = component4.transform.FindChild("Lb_NO").GetComponent<UILabel>();
		component5.text = CDataManager.m_LocalText["no"];
		EventDelegate.Set(component4.onClick, delegate
		{
			this.ClickNO();
		});
	}

	private void Update()
	{
		this.m_RisenWaitTimer += Time.deltaTime;
		// The countdown starts only after 0.5 seconds of accumulated wait time.
		if (this.m_RisenWaitTimer > 0.5f)
		{
			if (InGameManager.instance.m_RisenTimer > 0f)
			{
				// The timer is cast to int, so 9.7 seconds shows as 9.
				UtilManager.instance.DisPlayTimerJustSecond((int)InGameManager.instance.m_RisenTimer, ref this.m_lbCount);
			}
			InGameManager.instance.m_RisenTimer -= Time.deltaTime;
			if (InGameManager.instance.m_RisenTimer <= 0f)
			{
				// Timing out takes the same path as pressing NO.
				this.ClickNO();
			}
		}
	}

	private void ClickOK()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.RisenPopup);
		PlayerManager.instance.m_PlayerInfo[0].playerCharBase.SendRisenPkt();
	}

	private void ClickNO()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.RisenPopup);
		PlayerManager.instance.m_PlayerInfo[0].playerCharBase.GoToPrevScene();
	}
}
