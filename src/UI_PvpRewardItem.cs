/*
 * Holds one reward row's labels: Awake looks up the children Lb_Limit and Lb_Reward, and the two
 * properties let other code read or replace them.
 */
using UnityEngine;

public class UI_PvpRewardItem : MonoBehaviour 
{
	private UILabel m_lbLimit;
	private UILabel m_lbReward;

	#region " 프로퍼티 "

	public UILabel lbLimit
	{
		get{ return m_lbLimit; }
		set{ m_lbLimit = value; }
	}

	public UILabel lbReward
	{
		get{ return m_lbReward; }
		set{ m_lbReward = value; }
	}
	#endregion
	
	void Awake()
	{
		m_lbLimit = transform.FindChild ("Lb_Limit").GetComponent<UILabel> ();
		m_lbReward = transform.FindChild ("Lb_Reward").GetComponent<UILabel> ();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
