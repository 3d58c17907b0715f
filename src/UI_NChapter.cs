/*
 * Chapter screen with ten stage slots: nine normal stages and a boss in the tenth. Init first
 * finds each slot's widgets, hides them and keeps them in m_stageInfos. It then walks up to ten
 * MapData entries, labelling each slot, showing its button, giving it a looping pulse tween, and
 * binding its buttons to the caller's callback with that stage's MapData. The first uncleared
 * stage from GetNextPlayableStageIdx gets the going marker and cleared ones the gone marker. Star
 * counts come from the current character's stage rank table.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UI_NChapter : BaseUIComponent
{
    /// <summary>
    /// Callback type Init takes; it receives the MapData of the clicked stage.
    /// </summary>
    public delegate void ClickStage(MapData mapData);
    /// <summary>
    /// Keys at times 0, 0.5 and 1 with values 0, 1 and 0, so a looping tween driven by it goes from
    /// its from value to its to value and back within each cycle, e.g. 0.8 to 1 to 0.8 for normal
    /// stages.
    /// </summary>
    AnimationCurve scaleCurve = new AnimationCurve(new Keyframe(0, 0f, 0, 0), new Keyframe(0.5f, 1f, 0f, 0), new Keyframe(1f, 0f, 0f, 0));

    UIButton m_btInven;
    UIButton m_btSkill;


    /// <summary>
    /// Widgets of one stage slot. Normal slots fill the stage sprite, back sprite and gone-stage
    /// buttons; the boss slot fills only m_bt, m_tScale, the stars, the label and the markers.
    /// </summary>
    class StageInfo
    {
        public UIButton m_bt;
        public UISprite m_btBack;
        public UISprite m_spStage;
        public UISprite m_spStar;
        public UILabel m_lbStarCnt;

        public GameObject m_uiGoingObj;
        public GameObject m_uiGoneObj;
        public UILabel m_lbStage;
        /// <summary>
        /// Three variants, one per icon index; only the one at m_IconIdx is shown and bound.
        /// </summary>
        public UIButton[] m_spGoneStage;

        public TweenScale m_tScale;
    }

    List<StageInfo> m_stageInfos = new List<StageInfo>();
    int m_NextStageIdx = 0; // 클리어 해야할 스테이지의 idx
    /// <summary>
    /// Icon set chosen from the chapter's theme index; the same for every slot within one Init
    /// call.
    /// </summary>
    int m_IconIdx;

    public void Init(string strTitle, List<MapData> mapDatas, ClickStage clickStageCallback)
    {
        // The first map's ThemeIndex stands for the whole chapter, so mapDatas must hold at least
        // one entry.
        int idx = mapDatas[0].ThemeIndex;
        m_NextStageIdx = GetNextPlayableStageIdx(mapDatas);

        UILabel title = transform.Find("Sp_TitleBar/Lb_Value").GetComponent<UILabel>();
        title.text = string.Format("챕터 {0}. {1}", mapDatas[0].ThemeIndex, strTitle);

        m_btInven = transform.Find("Bt_Inventory").GetComponent<UIButton>();
        EventDelegate.Set(m_btInven.onClick, delegate () { ClickInventory(); });

        m_btSkill = transform.Find("Bt_Skill").GetComponent<UIButton>();
        EventDelegate.Set(m_btSkill.onClick, delegate () { ClickSkill(); });
        
        // Slots are found by the names UI_Stage00 to UI_Stage09; "UI_Stage0" + i gives UI_Stage09
        // for the boss slot at i = 9.
        for (int i = 0; i < 10; ++i)
        {
            StageInfo stageInfo = new StageInfo();
            stageInfo.m_spGoneStage = new UIButton[3];

            m_IconIdx = 0;
            // Themes 1 to 5 use icon 0, themes 6 to 10 icon 1, and themes 11 to 15 icon 2. For
            // example, theme 7 gives 7 / 5 = 1; theme 10 gives 2, and 10 % 5 == 0 brings it back
            // to 1.
            if (idx > 5)
            {
                m_IconIdx = idx / 5;
                if (idx % 5 == 0)
                    m_IconIdx--;
            }

            if (i < 9)
            {
                // All three icon variants and their gone-stage buttons are hidden first, so only
                // the chosen one shows later.
                for (int j = 0; j < 3; ++j)
                {
                    transform.Find("UI_Stage0" + i + "/Sp_Stage" + j).gameObject.SetActive(false);
                    transform.Find("UI_Stage0" + i + "/Sp_StageOn" + j).gameObject.SetActive(false);
                    stageInfo.m_spGoneStage[j] = transform.Find("UI_Stage0" + i + "/UI_Gone/Sp_Stage" + j).GetComponent<UIButton>();
                    stageInfo.m_spGoneStage[j].gameObject.SetActive(false);
                }
                
                stageInfo.m_spStage = transform.Find("UI_Stage0" + i + "/Sp_Stage" + m_IconIdx).GetComponent<UISprite>();
                stageInfo.m_spStage.gameObject.SetActive(true);
                stageInfo.m_bt = transform.Find("UI_Stage0" + i + "/Sp_StageOn" + m_IconIdx).GetComponent<UIButton>();
                stageInfo.m_btBack = stageInfo.m_bt.transform.Find("Sp_Back").GetComponent<UISprite>();
                // The pulse tween goes on the button's back sprite, not on the button, and a new
                // TweenScale is added on each Init.
                stageInfo.m_tScale = stageInfo.m_btBack.gameObject.AddComponent<TweenScale>();
                // The button stays hidden until the second loop shows it for a stage that has
                // data.
                stageInfo.m_bt.gameObject.SetActive(false);
            }
            else
            {
                stageInfo.m_bt = transform.Find("UI_Stage0" + i + "/Sp_Stage").GetComponent<UIButton>();
                stageInfo.m_tScale = stageInfo.m_bt.gameObject.AddComponent<TweenScale>();
            }

            stageInfo.m_spStar = transform.Find("UI_Stage0" + i + "/Sp_Star").GetComponent<UISprite>();
            stageInfo.m_lbStarCnt = transform.Find("UI_Stage0" + i + "/Sp_Star/Lb_Value").GetComponent<UILabel>();
            stageInfo.m_spStar.gameObject.SetActive(false);
            stageInfo.m_lbStarCnt.gameObject.SetActive(false);

            stageInfo.m_lbStage = transform.Find("UI_Stage0" + i + "/Lb_Stage").GetComponent<UILabel>();

            stageInfo.m_uiGoingObj = transform.Find("UI_Stage0" + i + "/UI_Going").gameObject;
            stageInfo.m_uiGoingObj.SetActive(false);

            stageInfo.m_uiGoneObj = transform.Find("UI_Stage0" + i + "/UI_Gone").gameObject;
            stageInfo.m_uiGoneObj.SetActive(false);

            m_stageInfos.Add(stageInfo);
        }

        for (int i = 0; i < mapDatas.Count; ++i)
        {
            // Only the first ten maps get a slot; any further entries are ignored.
            if(i > 9) break;

            // mapData is declared inside the loop, so each click delegate below captures its own
            // stage rather than the last one.
            MapData mapData = mapDatas[i];
            // Normal slots read "theme-n" with n counted from 1, e.g. theme 3 at slot 0 gives
            // "3-1"; the tenth slot reads BOSS.
            if (i < 9)
            {
                m_stageInfos[i].m_lbStage.text = mapData.ThemeIndex + "-" + (i + 1);
            }else
            {
                m_stageInfos[i].m_lbStage.text = "BOSS";
            }
            Debug.Log(i + "th map.IsClear = " + mapDatas[i].IsClear);
            mapData.IsOpen = true;
            if (mapData.IsOpen == true)
            {
                if (m_stageInfos[i].m_spGoneStage != null && i < 9)
                {
                    m_stageInfos[i].m_spGoneStage[m_IconIdx].gameObject.SetActive(true);
                    EventDelegate.Set(m_stageInfos[i].m_spGoneStage[m_IconIdx].onClick, delegate () { clickStageCallback(mapData); });
                }

                m_stageInfos[i].m_bt.gameObject.SetActive(true);
                if(i < 9)
                {
                    // Normal stages pulse between 0.8 and 1 in x and y on the shared scaleCurve;
                    // SmoothTangents(1, 0) smooths the tangents at the middle key.
                    m_stageInfos[i].m_tScale.from = new Vector3(0.8f, 0.8f, 1f);
                    m_stageInfos[i].m_tScale.to = new Vector3(1f, 1f, 1f);
                    scaleCurve.SmoothTangents(1, 0);
                    m_stageInfos[i].m_tScale.animationCurve = scaleCurve;
                    m_stageInfos[i].m_tScale.style = UITweener.Style.Loop;
                    m_stageInfos[i].m_tScale.ignoreTimeScale = false;
                    m_stageInfos[i].m_tScale.enabled = true;
                }else
                {
                    // The boss pulses between 1.05 and 1 only until it is cleared.
                    if(!mapData.IsClear)
                    {
                        m_stageInfos[i].m_tScale.from = new Vector3(1.05f, 1.05f, 1.05f);
                        m_stageInfos[i].m_tScale.to = new Vector3(1f, 1f, 1f);
                        scaleCurve.SmoothTangents(1, 0);
                        m_stageInfos[i].m_tScale.animationCurve = scaleCurve;
                        m_stageInfos[i].m_tScale.style = UITweener.Style.Loop;
                        m_stageInfos[i].m_tScale.ignoreTimeScale = false;
                        m_stageInfos[i].m_tScale.enabled = true;
                    }
                }

                EventDelegate.Set(m_stageInfos[i].m_bt.onClick, delegate () { clickStageCallback(mapData); });

                // The next stage gets the going marker even when cleared. When every stage is
                // cleared, GetNextPlayableStageIdx returns 0, so slot 0 shows going rather than
                // gone.
                if(i == m_NextStageIdx)
                {
                    if (m_stageInfos[i].m_uiGoingObj != null)
                        m_stageInfos[i].m_uiGoingObj.SetActive(true);
                }
                else if(mapData.IsClear == true)
                {
                    m_stageInfos[i].m_uiGoneObj.SetActive(true);

                    // A cleared normal stage hides its pulsing button and keeps the gone-stage
                    // button bound above as its click target; the boss keeps its button.
                    if (i < 9)
                        m_stageInfos[i].m_bt.gameObject.SetActive(false);
                }

                // Stars equal the stored rank, counted only for cleared stages. Rank 3 on a
                // cleared stage shows "x3"; an uncleared stage counts 0 and shows nothing. Stages
                // with no entry in m_StageRankDic keep their stars hidden.
                int starCnt = 0;
                if (UserManager.instance.m_CurPlayingCharInfo.m_StageRankDic.ContainsKey(mapData.StageIndex) == true)
                {
                    for (int j = 0; j < UserManager.instance.m_CurPlayingCharInfo.m_StageRankDic[mapData.StageIndex].rank; ++j)
                    {
                        if (mapData.IsClear == true)
                            starCnt++;
                    }
                     
                    if(starCnt > 0)
                    {
                        m_stageInfos[i].m_lbStarCnt.text = "x"+starCnt;
                        m_stageInfos[i].m_spStar.gameObject.SetActive(true);
                        m_stageInfos[i].m_lbStarCnt.gameObject.SetActive(true);
                    }
                    Debug.Log("## Rank Point = " + UserManager.instance.m_CurPlayingCharInfo.StarRankPoint);
                }
            }            
        }
    }

    /// <summary>
    /// Index of the first uncleared map; 0 when all are cleared or the list is empty.
    /// </summary>
    int GetNextPlayableStageIdx(List<MapData> mapDatas)
    {
        for(int i = 0; i < mapDatas.Count; ++i)
        {
            if (mapDatas[i].IsClear == false)
                return i;
        }

        return 0;
    }

    void ClickInventory()
    {
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Inventory);
    }

    void ClickSkill()
    {

    }

    void ClickSelectStage(int i)
    {
        Debug.Log("Stage Selected stage Index = " + i);
    }

}


/// <summary>
/// Empty subclasses, one per chapter, that take all their behaviour from UI_NChapter.
/// </summary>
public class UI_NChapter_1 : UI_NChapter
{

}
public class UI_NChapter_2 : UI_NChapter
{

}
public class UI_NChapter_3 : UI_NChapter
{

}
public class UI_NChapter_4 : UI_NChapter
{

}

public class UI_NChapter_5 : UI_NChapter
{

}
