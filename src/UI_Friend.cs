/*
 * Sets up the friend scene. It configures the back button, the top info and the AP ticket display,
 * and marks the friend list as needing a request. It then attaches the game-friend, application
 * and search controllers to their child objects at runtime and sets the new marks on tabs 0 and 2.
 * RefleshNewMark recomputes those two marks from the same checks later.
 */
using UnityEngine;
using blame_messages;
using LitJson;

public class UI_Friend : BaseScene
{
    public UI_Friend_GameFriend GameFriend
    {
        get; private set;
    }

    public UI_Friend_Application Application
    {
        get; private set;
    }

    public UI_Friend_Search SearchFriend
    {
        get; private set;
    }

    private GameObject newObj_GameFriend;
    private GameObject newObj_Application;

    private void Awake()
    {
        // SceneManager Set
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

        // The screen opened anew asks for the friend list: a request sent from here may have been
        // accepted since.
        UI_Friend_GameFriend.m_bCanSendList = true;

        // The controllers are added at runtime and exposed through the properties with private
        // setters.
        GameFriend = transform.Find("Sp_GameFriend").gameObject.AddComponent<UI_Friend_GameFriend>();
        Application = transform.Find("Sp_FriendApplication").gameObject.AddComponent<UI_Friend_Application>();
        SearchFriend = transform.Find("Sp_SearchFriend").gameObject.AddComponent<UI_Friend_Search>();

        newObj_GameFriend = transform.FindChild("UI_Tab/Tg_Tab0/Sp_New").gameObject;
        // Only tabs 0 and 2 carry a new mark. The search tab has none.
        newObj_GameFriend.SetActive(CheckGameFriendNew());

        newObj_Application = transform.FindChild("UI_Tab/Tg_Tab2/Sp_New").gameObject;
        newObj_Application.SetActive(CheckFriendApplicationNew());

        // The scene root is placed at z 2000 on its parent.
        Vector3 origin = new Vector3(0f, 0f, 2000f);
        transform.localPosition = origin;
    }

    private bool CheckGameFriendNew()
    {
        bool isNew = false;

        if(UtilManager.instance.CheckNewGameFriend() == true)
        {
            return true;
        }

        return isNew;
    }

    private bool CheckFriendApplicationNew()
    {
        bool isNew = false;

        // Any pending friend mail for the current character turns on the application mark.
        if(UserManager.instance.m_CurPlayingCharInfo.friendsMail.Count > 0)
        {
            isNew = true;
        }

        return isNew;
    }

    public void RefleshNewMark()
    {
        newObj_GameFriend.SetActive(CheckGameFriendNew());

        newObj_Application.SetActive(CheckFriendApplicationNew());
    }
}
