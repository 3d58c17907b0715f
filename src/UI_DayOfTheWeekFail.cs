/*
 * Shows the failure screen for a day-of-the-week dungeon run. Init removes the in-game HUD
 * components, fills in the player name, level and elapsed time, wires five buttons, and swaps the
 * stage music for the lose music. Each button stops the lose music, sets a scene stack or goes
 * straight to the lobby, and then switches the main flow to contents.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_DayOfTheWeekFail : BaseUIComponent
{
    public UI_DayOfTheWeekFail()
    {
    }

    public void Init(int nTime)
    {
        // The in-game controls, character info, pad, camera switch and pause components are
        // deleted first, so they do not remain over the result screen.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameButtons);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameCharacterInfo);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.DPad);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.CameraViewChange);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGamePause);

        UILabel lbName = transform.Find("Sp_Info/Sp_Name/Lb_Value").GetComponent<UILabel>();

        PlayerInfo pInfo = PlayerManager.instance.playerInfoList[0];
        string strName = pInfo.strName;
        long nLevel = pInfo.level;

        lbName.text = string.Format("[FFB350]Lv {0}[-]  {1}", nLevel, strName);

        UILabel lbTime = transform.Find("Sp_Info/Sp_Time/Lb_Value").GetComponent<UILabel>();

        // As on the clear screen, the "hh:" part is cut, so 125 seconds shows as "02:05".
        lbTime.text = System.TimeSpan.FromSeconds(nTime).ToString().Substring(3);

        UIButton btnLobby = transform.Find("Bt_GoLobby").GetComponent<UIButton>();
        EventDelegate.Set(btnLobby.onClick, () =>
        {
            ClickGoLobby();
        });

        UIButton btnRetry = transform.Find("Bt_Retry").GetComponent<UIButton>();
        EventDelegate.Set(btnRetry.onClick, () =>
        {
            ClickRetry();
        });

        UIButton btnBuyEquip = transform.Find("Sp_Info/Bt_Equip").GetComponent<UIButton>();
        EventDelegate.Set(btnBuyEquip.onClick, () =>
        {
            ClickBuyEquip();
        });

        UIButton btnToughen = transform.Find("Sp_Info/Bt_Toughen").GetComponent<UIButton>();
        EventDelegate.Set(btnToughen.onClick, () =>
        {
            ClickToughen();
        });

        UIButton btnSkill = transform.Find("Sp_Info/Bt_Skill").GetComponent<UIButton>();
        EventDelegate.Set(btnSkill.onClick, () =>
        {
            ClickSkill();
        });

		SoundManager.instance.Stop ("Chapter_1", 0.4f);
		SoundManager.instance.PlayMusic ("Result_lose");
    }

    void ClickRetry()
    {
        // The in-game fail flag is cleared only on the retry and lobby paths.
        InGameManager.instance.m_bIngameFail = false;
		SoundManager.instance.Stop ("Result_lose", 0.4f);
        // Pushed bottom to top, so DayOfTheWeekDungeon ends on top of WorldMap and MyLobby.
        Stack<SceneManager.eSCENE_STATE> g = new Stack<SceneManager.eSCENE_STATE>();
        g.Push(SceneManager.eSCENE_STATE.MyLobby);
        g.Push(SceneManager.eSCENE_STATE.WorldMap);
        g.Push(SceneManager.eSCENE_STATE.DayOfTheWeekDungeon);
        SceneManager.instance.ResetSceneStack(g);

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    void ClickGoLobby()
    {
        InGameManager.instance.m_bIngameFail = false;
		SoundManager.instance.Stop ("Result_lose", 0.4f);
        SceneManager.instance.GoDirectToMyLobby();
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    void ClickBuyEquip()
    {
		SoundManager.instance.Stop ("Result_lose", 0.4f);
        // Shop ends on top of MyLobby.
        Stack<SceneManager.eSCENE_STATE> g = new Stack<SceneManager.eSCENE_STATE>();
        g.Push(SceneManager.eSCENE_STATE.MyLobby);
        g.Push(SceneManager.eSCENE_STATE.Shop);
        SceneManager.instance.ResetSceneStack(g);

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    void ClickToughen()
    {
		SoundManager.instance.Stop ("Result_lose", 0.4f);
        Stack<SceneManager.eSCENE_STATE> g = new Stack<SceneManager.eSCENE_STATE>();
        g.Push(SceneManager.eSCENE_STATE.MyLobby);
        g.Push(SceneManager.eSCENE_STATE.BlacksmithShop);
        SceneManager.instance.ResetSceneStack(g);
        // The blacksmith screen is given its starting state of TOUGHEN, with no item, before the
        // flow change that loads it.
        UI_BlacksmithShop.SetStartData(UI_BlacksmithShop.eSTATE.TOUGHEN, null);

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    void ClickSkill()
    {
		SoundManager.instance.Stop ("Result_lose", 0.4f);
        // Only MyLobby is pushed.
        Stack<SceneManager.eSCENE_STATE> g = new Stack<SceneManager.eSCENE_STATE>();
        g.Push(SceneManager.eSCENE_STATE.MyLobby);
        SceneManager.instance.ResetSceneStack(g);

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }
}
