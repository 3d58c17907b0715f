/*
 * Handles the first reward panel's two buttons: OK moves the owning reward scene to its PHASE4
 * state, and the one-more button only opens a one-button popup with a fixed message and the
 * localized ok label. Init must be called before OK is pressed, because ClickOk uses the scene it
 * stores.
 */
using UnityEngine;

public class UI_BattleReward_Phase1 : MonoBehaviour
{
    /// <summary>
    /// 결정 버튼.
    /// </summary>
    UIButton        m_btOk              = null;
    /// <summary>
    /// 한번 더 == 광고 버튼.
    /// </summary>
    UIButton        m_btOneMore         = null;
    UI_BattleReward m_scene             = null;

	// Use this for initialization
    void Awake()
    {
        m_btOk = transform.FindChild("UI_ButtonGroup/Bt_OK").GetComponent<UIButton>();
        m_btOneMore = transform.FindChild("UI_ButtonGroup/Bt_OneMoreTime").GetComponent<UIButton>();

        EventDelegate.Set(m_btOk.onClick, ClickOk);
        EventDelegate.Set(m_btOneMore.onClick, ClickOneMore);
	}

    public void Init(UI_BattleReward scene)
    {
        m_scene = scene;
    }

    private void ClickOk()
    {
        m_scene.SetState(UI_BattleReward.eSTATE.PHASE4);
    }

    private void ClickOneMore()
    {
        PopupManager.instance.ShowPopupOneButton("준비중입니다.", CDataManager.m_LocalText["ok"], null, false);
    }
}
