/*
 * Drives the stage selection screen: Awake starts at the theme of MapManager.LastPlayMapData,
 * wires the previous and next buttons and shows that chapter through SetStage. SetStage swaps in a
 * UI_NChapter prefab chosen by the chapter's position within its group of five and fills it with
 * the chapter's map data. Choosing a stage in that prefab calls ClickStage, which stores the map
 * as LastPlayMapData and switches to the StageNewLobby scene, where it is read back.
 */
using System.Collections.Generic;

/// <summary>
/// 스테이지 선택창 UI 처리입니다.
/// </summary>
public class UI_StageSelect : BaseScene
{
    private int m_nCurrentChapter;
    private UIButton m_btNext;
    private UIButton m_btPrev;

    private UI_NChapter m_chapter;

    private void Awake()
    {
        // Read before Refresh, so the starting chapter is the one last played.
        m_nCurrentChapter = MapManager.instance.LastPlayMapData.ThemeIndex;
        MapManager.instance.Refresh();

        // UI 초기화
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);

        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.StageMission);

        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

        // 다음 버튼
        m_btNext = transform.Find("Bt_NextStage").GetComponent<UIButton>();
        // The lambdas read m_nCurrentChapter at click time, so each press steps from the chapter
        // currently shown.
        EventDelegate.Set(m_btNext.onClick, () =>
        {
            SetStage(m_nCurrentChapter + 1);
        });

        // 이전 버튼
        m_btPrev = transform.Find("Bt_PrevStage").GetComponent<UIButton>();
        EventDelegate.Set(m_btPrev.onClick, () =>
        {
            SetStage(m_nCurrentChapter - 1);
        });

        SetStage(m_nCurrentChapter);
    }

    private void SetStage(int nChapterIndex)
    {
        int curMax = 0;

        bool bLock = true;
        
        // Out-of-range requests return before any state changes, so a press past either end does
        // nothing.
        if(MapManager.instance.LastChapterIndex < nChapterIndex)
        {
            return;
        }

        if(nChapterIndex < MapManager.instance.FirstChapterIndex)
        {
            return;
        }

        m_nCurrentChapter = nChapterIndex;

        // Chapter 7 gives 2 and chapter 10 gives 5, which selects the NChapter_2 or NChapter_5
        // prefab.
        if (nChapterIndex % 5 != 0)
            curMax = nChapterIndex % 5;
        else
            curMax = 5;

        TweenPosition nextTween = m_btNext.GetComponent<TweenPosition>();
        TweenPosition previousTween = m_btPrev.GetComponent<TweenPosition>();

        // Both button tweens restart on every chapter change.
        nextTween.ResetToBeginning();
        previousTween.ResetToBeginning();

        if (nChapterIndex == MapManager.instance.FirstChapterIndex)
        {
            m_btPrev.gameObject.SetActive(false);

            // bLock is always true here, so Next is hidden only on the last chapter.
            if (bLock)
            {
                m_btNext.gameObject.SetActive(true);
            }
            else
            {
                m_btNext.gameObject.SetActive(false);
            }
        }
        else if(nChapterIndex == MapManager.instance.LastChapterIndex)
        {
            m_btPrev.gameObject.SetActive(true);
            m_btNext.gameObject.SetActive(false);
        }
        else
        {
            m_btPrev.gameObject.SetActive(true);

            if (bLock)
            {
                m_btNext.gameObject.SetActive(true);
            }
            else
            {
                m_btNext.gameObject.SetActive(false);
            }
        }

        if (m_chapter != null)
        {
            // The previous chapter prefab is destroyed before the new one is created.
            UnityEngine.Object.Destroy(m_chapter.gameObject);
        }

        // Enum.Parse throws if no eCOMPONENT value has the built name.
        SceneManager.eCOMPONENT ePrefab = (SceneManager.eCOMPONENT)System.Enum.Parse(typeof(SceneManager.eCOMPONENT), "NChapter_" + curMax);
        m_chapter = (UI_NChapter)SceneManager.instance.SetUIComponent(ePrefab);

        List<MapData> stageList = MapManager.instance.GetMapDataByChapter(nChapterIndex);

        // The chapter name comes from the first map, so the chapter needs at least one map.
        string chapterName = stageList[0].StageName;

        m_chapter.Init(chapterName, stageList, ClickStage);
    }

    private void ClickWorldMap()
    {
        UnityEngine.Debug.Log("ClickWorldMap");

        PopupManager.instance.ShowPopupOneButton("준비중입니다.", CDataManager.m_LocalText["ok"]);
    }

    private void ClickStage(MapData mapData)
    {
        // StageNewLobby's Awake reads LastPlayMapData, so it must be set before the scene change.
        MapManager.instance.LastPlayMapData = mapData;
        NpcManager.instance.m_bLoadNpcPrefab = true;
        InGameManager.instance.m_CurTheme = MapManager.instance.LastPlayMapData.ThemeIndex;

        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.StageNewLobby);
    }

    private string GetChapterName(int nChapter)
    {
        // Fixed names for chapters 1 to 8; any other number gets an empty string.
        switch (nChapter)
        {
            case 1:
                return "1. 미지의 키린숲";
            case 2:
                return "2. 지워진 무덤";
            case 3:
                return "3. 하임스버그 유적";
            case 4:
                return "4. 바빌러스 사막";
            case 5:
                return "5. 심연의 호수";
            case 6:
                return "6. 만펠하임 설원";
            case 7:
                return "7. 비알리 폐허";
            case 8:
                return "8. 쿠르네이트 화산";
            default:
                return string.Empty;
        }
    }
}
