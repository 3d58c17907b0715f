/*
 * Builds an NGUI dropdown from a base button and a content-button template found among the
 * object's children. Awake makes the base button toggle the list and creates a child panel whose
 * scale and alpha tweens open and close it. Init then fills the panel with the entries. Each
 * entry's order flag decides which callback a click runs and which arrow its button shows. A click
 * flips that flag, so the next click on the same entry runs the other callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KSPopupList : MonoBehaviour
{
    public enum eVECTOR
    {
        UP = 0,
        DOWN = 1
    }

    private UIButton m_btBaseButton;
    private GameObject m_goOriginContent;

    private TweenScale m_tweenScale;
    private TweenAlpha m_tweenAlpha;

    private bool m_bListOpened;
    private Transform m_tfPopupList;

    private KSPopupContentDataBase m_currentPopupDatabase;
    private Dictionary<KSPopupContentDataBase, GameObject> m_dicContents;

    public readonly int m_nHeight = 70;

    public KSPopupContentDataBase CurrentPopupDatabase { get { return m_currentPopupDatabase; } }

    private void Awake()
    {
        // Base Button Setting
        m_btBaseButton = transform.FindChild("Bt_Base").GetComponent<UIButton>();
        EventDelegate.Set(m_btBaseButton.onClick, delegate () { ShowList(!m_bListOpened); });

        // Content Button Setting
        m_goOriginContent = transform.FindChild("Bt_Content").gameObject;
        m_tfPopupList = CreatePopupList();

        // Animation Setting
        m_tweenScale = m_tfPopupList.gameObject.AddComponent<TweenScale>();
        // The list opens by growing from zero height while fading in over 0.2 seconds. The from
        // scale is also the closed state restored on enable and disable.
        m_tweenScale.from = new Vector3(1f, 0f, 1f);
        m_tweenScale.to = new Vector3(1f, 1f, 1f);
        m_tweenScale.duration = 0.2f;

        m_tweenAlpha = m_tfPopupList.gameObject.AddComponent<TweenAlpha>();
        m_tweenAlpha.from = 0f;
        m_tweenAlpha.to = 1f;
        m_tweenAlpha.duration = 0.2f;
    }

    private void OnDisable()
    {
        m_bListOpened = false;
        m_tfPopupList.localScale = m_tweenScale.from;
    }

    /// <summary>
    /// Stops any running tween and snaps the list to its collapsed scale, so the popup reappears
    /// closed.
    /// </summary>
    private void OnEnable()
    {
        m_tweenAlpha.enabled = false;
        m_tweenScale.enabled = false;
        m_bListOpened = false;
        m_tfPopupList.localScale = m_tweenScale.from;
    }

    /// <summary>
    /// The first entry is shown on the base button with its current order. That entry's own order
    /// is then flipped, so its list button shows the opposite arrow. The template is destroyed
    /// afterwards, so a second call has nothing to copy.
    /// </summary>
    public void Init(List<KSPopupContentDataBase> popupContentDataBases, eVECTOR eContentsDirection)
    {
        // Set Current Selected Content & Content List
        m_currentPopupDatabase = popupContentDataBases[0].Clone();
        SetButtonInfo(m_btBaseButton.gameObject, m_currentPopupDatabase);
        popupContentDataBases[0].ChangeOrder();

        m_dicContents = CreatePopupContents(m_tfPopupList, m_goOriginContent, popupContentDataBases, eContentsDirection);
        Destroy(m_goOriginContent.gameObject);
    }

    public void ShowList(bool bOpen)
    {
        if (bOpen == true)
        {
            m_tweenScale.PlayForward();
            m_tweenAlpha.PlayForward();
        }
        else
        {
            m_tweenScale.PlayReverse();
            m_tweenAlpha.PlayReverse();
        }

        m_bListOpened = bOpen;
    }

    private void SetButtonInfo(GameObject goButton, KSPopupContentDataBase database)
    {
        UILabel lbText = goButton.transform.Find("Label").GetComponent<UILabel>();
        lbText.text = database.Value;

        GameObject goVectorImage = goButton.transform.Find("Sp_Vector").gameObject;

        if (database.UseImage == false)
        {
            goVectorImage.gameObject.SetActive(false);
        }
        else
        {
            UISprite spVectorImage = goVectorImage.GetComponent<UISprite>();
            spVectorImage.spriteName = "icon_up";

            // DOWN shows the same up icon flipped vertically and tinted red; UP shows it upright
            // and green.
            if (database.Order.ToString().Equals("DOWN") == true)
            {
                spVectorImage.transform.localScale = new Vector3(1f, -1f, 1f);
                spVectorImage.color = new Color(255, 0, 0);
            }
            else
            {
                spVectorImage.transform.localScale = new Vector3(1f, 1f, 1f);
                spVectorImage.color = new Color(0, 255, 0);
            }

            goVectorImage.gameObject.SetActive(true);
        }
    }

    private Transform CreatePopupList()
    {
        Transform trPopupList = new GameObject("PopupList").transform;
        trPopupList.parent = transform;
        trPopupList.localPosition = Vector3.zero;
        trPopupList.localEulerAngles = Vector3.zero;
        trPopupList.localScale = Vector3.one;

        UIPanel panel = trPopupList.gameObject.AddComponent<UIPanel>();
        panel.depth = 7;

        return trPopupList;
    }

    private Dictionary<KSPopupContentDataBase, GameObject> CreatePopupContents(Transform trPopupList, GameObject goOriginContent, List<KSPopupContentDataBase> dataBases, eVECTOR eDirection)
    {
        Dictionary<KSPopupContentDataBase, GameObject> dicContents = new Dictionary<KSPopupContentDataBase, GameObject>();
        // Rows stack above the base button for UP and below it for DOWN. With any other value the
        // multiplier stays 0 and every row sits on the base button.
        int nMultiplier = 0;

        if (eDirection == eVECTOR.UP)
        {
            nMultiplier = 1;
        }
        else if (eDirection == eVECTOR.DOWN)
        {
            nMultiplier = -1;
        }

        for (int nContent = 0; nContent < dataBases.Count; ++nContent)
        {
            GameObject goContent = Instantiate(goOriginContent);
            goContent.transform.parent = trPopupList;
            goContent.transform.localPosition = Vector3.zero;
            goContent.transform.localEulerAngles = Vector3.zero;
            goContent.transform.localScale = Vector3.one;

            UISprite content = goContent.GetComponent<UISprite>();
            // The bottom and top offsets move by the same amount, so each row keeps the base
            // button's height and shifts one row per index. For DOWN, index 1 gets 70 × -1 × 2 =
            // -140.
            content.SetAnchor(m_btBaseButton.gameObject, 0, m_nHeight * nMultiplier * (nContent + 1), 0, m_nHeight * nMultiplier * (nContent + 1));

            UIButton button = goContent.GetComponent<UIButton>();
            // A copy of the loop index is captured so each click handler refers to its own entry.
            int nIndex = nContent;
            EventDelegate.Set(button.onClick, delegate () { ClickContent(dataBases[nIndex]); });

            SetButtonInfo(button.gameObject, dataBases[nIndex]);

            // Keys are the entry objects themselves, so the same object appearing twice in the
            // list makes Add throw.
            dicContents.Add(dataBases[nIndex], goContent);
        }
        return dicContents;
    }

    /// <summary>
    /// The callback runs for the entry's order before the flip. An entry at UP runs its up
    /// callback, and the base button shows an up arrow. The entry's own button then switches to a
    /// down arrow, and the next click on it runs the down callback. CurrentPopupDatabase is a
    /// clone, so it keeps the order from before the flip.
    /// </summary>
    private void ClickContent(KSPopupContentDataBase database)
    {
        database.RunCurrentStateCallBack();

        SetButtonInfo(m_btBaseButton.gameObject, database);

        m_currentPopupDatabase = database.Clone();
        database.ChangeOrder();
        SetButtonInfo(m_dicContents[database], database);
 
        ShowList(false);
    }
}
