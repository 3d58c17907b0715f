/*
 * Fills one list row that holds two raid entries, the normal one under UI_Content0 and the heroic
 * one under UI_Content1. It hides both selection markers, gives each entry its own open sprite and
 * both the same closed sprite, and wires each background button to the callback the caller
 * supplies.
 */
using UnityEngine;

public class UI_PopupRaidDungeonInfoContents : MonoBehaviour
{
    public enum eSTATE
    {
        SELECT,
        NONSELECT,
        ADD_SLOT,
        CREATE_CHARACTER,
    }

    MapData m_NormalMapData;
    MapData m_HeoricMapData;

    public void Init(MapData normalMap, MapData hericMap, string normalMapSprite, string heroicMapSprite, string closeMapSprite, EventDelegate.Callback callbackClick, EventDelegate.Callback callbackClick2)
    {
        m_NormalMapData = normalMap;
        m_HeoricMapData = hericMap;

        GameObject normalDescBtn = transform.Find("UI_Content0/UI_Close").gameObject;
        GameObject heroicDescBtn = transform.Find("UI_Content1/UI_Close").gameObject;
        GameObject normalDescBtn_Open = transform.Find("UI_Content0/UI_Open").gameObject;
        GameObject heroicDescBtn_Open = transform.Find("UI_Content1/UI_Open").gameObject;

        // Both markers start hidden, so any selection shown by the caller must come after this
        // call.
        transform.Find("UI_Content0/Sp_Select").gameObject.SetActive(false);
        transform.Find("UI_Content1/Sp_Select").gameObject.SetActive(false);

        transform.Find("UI_Content0/UI_Open/Sp_Back").GetComponent<UISprite>().spriteName = normalMapSprite;
        transform.Find("UI_Content1/UI_Open/Sp_Back").GetComponent<UISprite>().spriteName = heroicMapSprite;

        transform.Find("UI_Content0/UI_Close/Sp_Back").GetComponent<UISprite>().spriteName = closeMapSprite;
        transform.Find("UI_Content1/UI_Close/Sp_Back").GetComponent<UISprite>().spriteName = closeMapSprite;

        UIButton _button = transform.Find("UI_Content0/Bt_Background").GetComponent<UIButton>();

        // The callback is wrapped and invoked only when the button is clicked, so a null callback
        // fails at click time, not during Init.
        EventDelegate.Set(_button.onClick, delegate
        {
            callbackClick.Invoke();
        });

        UIButton _button2 = transform.Find("UI_Content1/Bt_Background").GetComponent<UIButton>();

        EventDelegate.Set(_button2.onClick, delegate
        {
            callbackClick2.Invoke();
        });
    }
}
