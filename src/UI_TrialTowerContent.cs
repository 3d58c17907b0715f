/*
 * Sets up one floor entry in the trial tower list. It stores the stage number, labels the floor,
 * toggles the current, cleared and locked marks, and binds the click callback.
 */
using UnityEngine;

public class UI_TrialTowerContent : MonoBehaviour
{
    public int Stage { get; private set; }

    private GameObject m_goCheck;

    public void Init(int nStage, bool bCurrentStage, bool bCleard, EventDelegate.Callback callBack)
    {
        Stage = nStage;
        UILabel lbFloor = transform.Find("UI_Current/Lb_Floor").GetComponent<UILabel>();
        lbFloor.text = nStage + "층";

        m_goCheck = transform.Find("Sp_Check").gameObject;
		m_goCheck.SetActive(bCurrentStage);
        
        GameObject goCheck = transform.Find("UI_Current").gameObject;
        goCheck.SetActive(bCurrentStage);
        
        GameObject goClear = transform.Find("Sp_Clear").gameObject;
        goClear.SetActive(bCleard);
        
        GameObject goLock = transform.Find("Sp_Lock").gameObject;
        // The lock shows only when the floor is neither current nor cleared.
        goLock.SetActive(bCurrentStage == false && bCleard == false);

        UIButton bt = GetComponent<UIButton>();
        EventDelegate.Set(bt.onClick, callBack);
    }
}
