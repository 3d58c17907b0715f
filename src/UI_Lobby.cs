/*
 * Runs the lobby screen. Awake wires six side buttons and four building buttons to their handlers,
 * shows the front player's name and level, and starts a loop that pulses each building in turn.
 * Each Update finds the first building button held down, highlights it, dims the others, and stops
 * the pulse loop through UI_LobbyBuilding.SetState. Once nothing is held, every building returns
 * to its idle outline and the loop starts again. The order of m_lobbyBuilding sets the pulse
 * order. Several handlers only log or show a one-button popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_Lobby : BaseScene
{
    private List<UI_LobbyBuilding> m_lobbyBuilding = new List<UI_LobbyBuilding>();
    private bool m_bCheckTweenScaleProcess = true;
    /// <summary>
    /// Pulse peak as a factor of the initial scale: 1.0 grows to 1.05.
    /// </summary>
    private readonly float m_fTweenScaleSize = 1.05f;
    private Vector3 m_ButtonInitSize = Vector3.one;
    private readonly float m_fTweenDuration = 1.0f;

    void Awake()
    {
        //좌측버튼
        UIButton button = transform.Find("UI_Buttons/Bt_Skill").GetComponent<UIButton>();
        // EventDelegate.Set replaces the list of onClick delegates, so each button ends up with
        // exactly this handler.
        EventDelegate.Set(button.onClick, ClickSkill);

        button = transform.Find("UI_Buttons/Bt_Inventory").GetComponent<UIButton>();
        EventDelegate.Set(button.onClick, ClickInventory);

        button = transform.Find("UI_Buttons/Bt_WorldMap").GetComponent<UIButton>();
        EventDelegate.Set(button.onClick, ClickWorldMap);

        button = transform.Find("UI_Buttons/Bt_Quest").GetComponent<UIButton>();
        EventDelegate.Set(button.onClick, ClickQuest);

        button = transform.Find("UI_Buttons/Bt_Achievement").GetComponent<UIButton>();
        EventDelegate.Set(button.onClick, ClickAchievement);

        button = transform.Find("UI_Buttons/Bt_Friend").GetComponent<UIButton>();
        EventDelegate.Set(button.onClick, ClickFriend);

        //UI_Building
        UI_LobbyBuilding UI_LobbyBuildingSmithy = transform.Find("UI_Building/Bt_Smithy").gameObject.AddComponent<UI_LobbyBuilding>();
        UI_LobbyBuildingSmithy.Init(ClickSmithy);
        m_lobbyBuilding.Add(UI_LobbyBuildingSmithy);

        UI_LobbyBuilding UI_LobbyBuildingPub = transform.Find("UI_Building/Bt_Pub").gameObject.AddComponent<UI_LobbyBuilding>();
        UI_LobbyBuildingPub.Init(ClickPub);
        m_lobbyBuilding.Add(UI_LobbyBuildingPub);

        UI_LobbyBuilding UI_LobbyBuildingStore = transform.Find("UI_Building/Bt_Store").gameObject.AddComponent<UI_LobbyBuilding>();
        UI_LobbyBuildingStore.Init(ClickStore);
        m_lobbyBuilding.Add(UI_LobbyBuildingStore);

        UI_LobbyBuilding UI_LobbyBuildingJewely = transform.Find("UI_Building/Bt_Jewely").gameObject.AddComponent<UI_LobbyBuilding>();
        UI_LobbyBuildingJewely.Init(ClickJewely);
        m_lobbyBuilding.Add(UI_LobbyBuildingJewely);

        //UITopInfo활성화
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);

        // The first pulse waits 5 seconds.
        StartCoroutineButtonTweenScale();

        //caharctorInfo
        UILabel name = transform.Find("UI_CharacterInfo/Sp_Frame/Lb_Name").GetComponent<UILabel>();
        // Both labels read the entry at index 0 of PlayerManager's list, once, in Awake.
        name.text = PlayerManager.instance.m_PlayerInfo[0].strName;

        UILabel level = transform.Find("UI_CharacterInfo/Sp_Frame/Lb_Level").GetComponent<UILabel>();
        level.text = PlayerManager.instance.m_PlayerInfo[0].level.ToString();
    }

    void Update()
    {
        UI_LobbyBuilding lobbyBuilding = null;
        lobbyBuilding = IsCheckPressedButton(m_lobbyBuilding);

        if (lobbyBuilding != null)
        {
            // Records that the pulse loop was stopped, so it can be restarted once on release.
            m_bCheckTweenScaleProcess = false;

            for (int i = 0; i < m_lobbyBuilding.Count; i++)
            {
                if (m_lobbyBuilding[i] == lobbyBuilding)
                {
                    // SetState ignores a repeated state, so calling it every frame acts only on
                    // changes; StopAllCoroutines runs once per new press.
                    m_lobbyBuilding[i].SetState(this, UI_LobbyBuilding.eSTATE.PRESSED);
                }
                else if (m_lobbyBuilding[i] != lobbyBuilding)
                {
                    m_lobbyBuilding[i].SetState(this, UI_LobbyBuilding.eSTATE.UNPRESSED);
                }
            }
        }
        else if (lobbyBuilding == null)
        {
            for (int i = 0; i < m_lobbyBuilding.Count; i++)
            {
                m_lobbyBuilding[i].SetState(this, UI_LobbyBuilding.eSTATE.NONE);
            }

            // Runs only on the first frame after a release, which keeps more than one pulse loop
            // from running.
            if (m_bCheckTweenScaleProcess == false)
            {
                StartCoroutineButtonTweenScale();
                m_bCheckTweenScaleProcess = true;
            }
        }
    }

    private void StartCoroutineButtonTweenScale()
    {
        //버튼 트윈 애니메이션 첫 시작 5s대기
        StartCoroutine(ButtonTweenScale(null, 5.0f));
    }

    private IEnumerator ButtonTweenScale(UIButton bt, float fTime)
    {
        int nIndex = 0;

        // Per building: wait fTime, grow over 1 s, wait 1 s, then shrink over 1 s while the next
        // wait begins. This gives about 6 s per building, or 24 s for all four.
        while (true)
        {
            // Read before the wait; m_lobbyBuilding must not be empty, or index 0 throws.
            TweenScale btTweenScale = m_lobbyBuilding[nIndex].TWEENSCALE;

            yield return new WaitForSeconds(fTime);

            //트윈스케일 적용
            btTweenScale.from = m_ButtonInitSize;
            btTweenScale.to = m_ButtonInitSize * m_fTweenScaleSize;
            btTweenScale.duration = m_fTweenDuration;
            btTweenScale.style = UITweener.Style.Once;

            btTweenScale.ResetToBeginning();
            btTweenScale.PlayForward();

            yield return new WaitForSeconds(1.0f);

            //트윈스케일 원상복귀
            btTweenScale.from = m_ButtonInitSize * m_fTweenScaleSize;
            btTweenScale.to = m_ButtonInitSize;
            btTweenScale.duration = m_fTweenDuration;
            btTweenScale.style = UITweener.Style.Once;

            btTweenScale.ResetToBeginning();
            btTweenScale.PlayForward();

            //Incrase UI_LobbyBuilding index.
            nIndex++;

            // Wraps the index: with 4 buildings, 4 becomes 0.
            if (m_lobbyBuilding.Count <= nIndex)
            {
                nIndex -= m_lobbyBuilding.Count;
            }
        }
    }

    /// <summary>
    /// Returns the first pressed button in list order, or null when none is held.
    /// </summary>
    private UI_LobbyBuilding IsCheckPressedButton(List<UI_LobbyBuilding> lobbyBuilding)
    {
        for (int i = 0, count = lobbyBuilding.Count; i < count; ++i)
        {
            if (lobbyBuilding[i].BUTTON.state == UIButtonColor.State.Pressed)
            {
                return lobbyBuilding[i];
            }
        }

        return null;
    }

    ////좌측버튼
    //Spell
    private void ClickSkill()
    {
    }

    //인벤토리
    private void ClickInventory()
    {
    }

    //월드맵
    private void ClickWorldMap()
    {
    }

    //퀘스트(영혼석)
    private void ClickQuest()
    {
        Debug.Log("ClickQuest");
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.SoulStoneManagement);
    }

    //업적 & 우편함
    private void ClickAchievement()
    {
        Debug.Log("ClickAchievement");
        // Shows a one-button popup whose button text is the "ok" entry of
        // CDataManager.m_LocalText, with no callback.
        PopupManager.instance.ShowPopupOneButton("준비중입니다.", CDataManager.m_LocalText["ok"], null);
    }

    //친구
    private void ClickFriend()
    {
        Debug.Log("ClickFriend");
        // Same popup as ClickAchievement.
        PopupManager.instance.ShowPopupOneButton("준비중입니다.", CDataManager.m_LocalText["ok"], null);
    }

    ////UIBuilding
    private void ClickSmithy()
    {
        Debug.Log("ClickSmithy");
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.BlacksmithShop);
    }

    private void ClickPub()
    {
        // Only logs; no scene change or popup.
        Debug.Log("ClickPub");
    }

    private void ClickStore()
    {
        Debug.Log("ClickStore");

        PopupManager.instance.ShowPopupOneButton("준비중입니다.", CDataManager.m_LocalText["ok"], null);
    }

    private void ClickJewely()
    {
        PopupManager.instance.ShowPopupOneButton("준비중입니다.", CDataManager.m_LocalText["ok"], null);
    }
}
