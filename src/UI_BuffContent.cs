/*
 * Shows one buff icon slot with a cooldown fill and an optional tooltip. Awake caches the sprites
 * and hides the slot. SetData shows or hides the slot for the given buff and reloads images only
 * when the BuffData object changes. NGUI's press event shows the tooltip while the slot is held.
 */
using UnityEngine;

public class UI_BuffContent : MonoBehaviour
{
    private UISprite m_sprite = null;
    private BuffData m_buffData = null;
    public UISprite m_CoolTimeSprite = null;

    
    private GameObject m_goToolTip = null;

    void Awake()
    {
        m_sprite = GetComponent<UISprite>();
        gameObject.SetActive(false);

        m_CoolTimeSprite = transform.Find("Sp_CoolTime").gameObject.GetComponent<UISprite>();

        var toolTip = transform.Find("Sp_ToolTip");

        if (toolTip != null)
        {
            m_goToolTip = toolTip.gameObject;
            m_goToolTip.SetActive(false);
        }
    }

    public void SetData(BuffData buffData)
    {
        // Null data, or a non-eBUFF entry whose life time has reached 0 or below, hides the slot
        // and forgets the data.
        if (buffData == null || (buffData.m_fLifeTime <= 0 && buffData.m_iType != eBuffType.eBUFF))
        {
            gameObject.SetActive(false);
            m_buffData = null;
        }
        else
        {
            if (gameObject.activeSelf == false)
            {
                gameObject.SetActive(true);
            }

            // Compared by reference, so the same buff updated in place keeps its current fill
            // instead of resetting to 1.
            if (m_buffData != buffData)
            {
                m_buffData = buffData;

                m_sprite.atlas = ResourceManager.instance.GetAtlas(buffData.m_strAtlas);
                m_sprite.spriteName = buffData.m_strSprite;

                m_CoolTimeSprite.spriteName = buffData.m_strSprite;
                m_CoolTimeSprite.fillAmount = 1.0f;

                if (m_goToolTip != null)
                {
                    UILabel uiLabel = m_goToolTip.transform.Find("Lb_Info").GetComponent<UILabel>();
                    uiLabel.text = buffData.m_strSkillAffect;
                }
            }
        }
    }

    void OnPress(bool bFlag)
    {
        if (m_goToolTip != null)
        {
            m_goToolTip.SetActive(bFlag);
        }
    }
}
