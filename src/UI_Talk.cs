/*
 * Plays a dialogue scene. Init keeps only the talk entries for the local player's job type, finds
 * the widgets, wires the touch and skip buttons and shows the first entry. Each touch either
 * finishes the typewriter effect on the current line or moves to the next entry. Touching past the
 * last entry, or pressing skip, ends the scene by clearing the scenario new mark and calling the
 * callback given to Init.
 */
using UnityEngine;
using System.Collections.Generic;
using ObteVex;


public class UI_Talk : BaseUIComponent {

    private UISprite m_spLeftImage;
    private UISprite m_spRightImage;
    private UIButton m_btTouch;
    private UILabel m_lbText;
    /// <summary>
    /// Holds only the entries that match the player's job type, in their original order.
    /// </summary>
    private List<TalkEventData> m_talkEventDatas;
    private TypewriterEffect m_typeWriter;
    /// <summary>
    /// Index into m_talkEventDatas of the entry on screen.
    /// </summary>
    private int m_nCurrentTextIndex;
    private UILabel m_lbName;
    private UISprite m_spBackground;
    private EventDelegate.Callback m_callback;
    private string m_strMyCharacterName = string.Empty;
    void OnEnable()
    {
        MoveCamera();
    }
    private void MoveCamera()
    {
        Transform ui_camera = GameObject.FindGameObjectWithTag("UICamera").transform;
    }
    void OnDisable()
    {
        GameObject camGo = GameObject.FindGameObjectWithTag("UICamera");
        Transform ui_camera = null;
        if(camGo != null)
        {
            ui_camera = camGo.transform;
        }
    }

    public void Init(List<TalkEventData> talkEventDatas, EventDelegate.Callback callback)
    {
        m_callback = callback;
        // The filtered list must hold at least one entry, because its first entry is shown at the
        // end of Init.
        m_talkEventDatas = GetMyCharacterTalkEventDatas(talkEventDatas, PlayerManager.instance.GetPlayerInfo(0).jobType);
        m_strMyCharacterName = PlayerManager.instance.GetPlayerInfo(0).strName;
        m_spLeftImage = transform.Find("CharacterA").GetComponent<UISprite>();
        m_spRightImage = transform.Find("CharacterB").GetComponent<UISprite>();

        m_btTouch = transform.Find("Bt_Touch").GetComponent<UIButton>();
        EventDelegate.Set(m_btTouch.onClick, delegate()
        {
            ClickNext();
        });
        m_lbText = transform.Find("Lb_Text").GetComponent<UILabel>();
        m_typeWriter = m_lbText.GetComponent<TypewriterEffect>();
        m_lbName = transform.Find("Lb_Name").GetComponent<UILabel>();

        m_spBackground = transform.Find("Sp_BackGround").GetComponent<UISprite>();

        // The backdrop is hidden during the in-game flow and shown everywhere else.
        if(MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME)
        {
            m_spBackground.gameObject.SetActive(false);
        }
        else
        {
            m_spBackground.gameObject.SetActive(true);
        }

        UIButton btSkip = transform.Find("Lb_Skip").GetComponent<UIButton>();
        EventDelegate.Set(btSkip.onClick, delegate()
        {
            SetTalkFinish();
        });

        m_nCurrentTextIndex = 0;
        DoText(m_talkEventDatas[m_nCurrentTextIndex]);
    }

    void ClickNext()
    {
        // A touch while the text is still typing completes it, and only a later touch advances.
        // With three entries, touches move from entry 0 to 1 to 2, and the next touch ends the
        // talk.
        if(m_typeWriter.isActive)
        {
            m_typeWriter.Finish();
        }
        else if(!m_typeWriter.isActive)
        {
            if(m_nCurrentTextIndex < m_talkEventDatas.Count - 1)
            {
                DoText(m_talkEventDatas[++m_nCurrentTextIndex]);
            }
            else
            {
                SetTalkFinish();
            }
        }
    }

    private void DoText(TalkEventData talkEventData)
    {
        // Restarts the typewriter so each line types out from its beginning.
        m_typeWriter.ResetToBeginning();
        string strMyCharacterName = m_strMyCharacterName;
        // Every "(NAME)" marker in the text becomes the player's name.
        string strTalkText = talkEventData.TalkText.Replace("(NAME)", strMyCharacterName);
        m_lbText.text = strTalkText;
        // Both portraits update on every line; only the side named by ActiveTalk plays its tween
        // forward.
        SetImage(m_spLeftImage, talkEventData.LeftImage, talkEventData.ActiveTalk == TalkEventData.eIMAGE_POSITION.LEFT);
        SetImage(m_spRightImage, talkEventData.RightImage, talkEventData.ActiveTalk == TalkEventData.eIMAGE_POSITION.RIGTH);

        SetName(m_lbName, talkEventData.TalkName);
    }

    private void SetName(UILabel lbName, string strName)
    {
        // Only a speaker name that is exactly "(NAME)" is swapped for the player's name.
        if(strName == "(NAME)")
        {
            lbName.text = m_strMyCharacterName;
        }
        else
        {
            lbName.text = strName;
        }
    }

    private void SetImage(UISprite spImage, string strImage, bool bActive)
    {
        // The image field must contain a backtick; the part after the first backtick is either
        // "0", which hides the portrait, or an atlas name and sprite name separated by a comma.
        string[] strSplitImage = strImage.Split('`');
        string strAtlas = strSplitImage[1];
        TweenScale tsImage = spImage.GetComponent<TweenScale>();
        if(strAtlas != "0")
        {
            spImage.gameObject.SetActive(true);
            string[] strItemInfo = strAtlas.Split(',');
            UIAtlas uiAtlas = ResourceManager.instance.GetAtlas(strItemInfo[0]);
            string strSprite = strItemInfo[1];
            spImage.atlas = uiAtlas;
            spImage.spriteName = strSprite;
            if(bActive)
            {
                // The speaking portrait is reset to white and scaled forward; the other portrait
                // scales in reverse and keeps its color.
                spImage.color = new Color(1f, 1f, 1f);
                tsImage.PlayForward();
            }
            else
            {
                tsImage.PlayReverse();
            }
        }
        else
        {
            spImage.gameObject.SetActive(false);
        }


    }

    private List<TalkEventData> GetMyCharacterTalkEventDatas(List<TalkEventData> talkEventDatas, eCharacter eMyCharacter)
    {
        var data = new List<TalkEventData>();
        // 목록에서 내 캐릭터의 대화만 추출합니다.
        for (int i = 0; i < talkEventDatas.Count; i++)
        {
            if (talkEventDatas[i].CharacterType == eMyCharacter)
                data.Add(talkEventDatas[i]);
        }
        return data;
    }

    private void SetTalkFinish()
    {
        // Clears the scenario new mark before handing control back through m_callback, which Init
        // must have set.
        QuestManager.instance.SetScenarioNewMark(false);
        m_callback();
    }


}
