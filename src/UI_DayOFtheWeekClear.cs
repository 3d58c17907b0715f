/*
 * Shows the result screen after a day-of-the-week dungeon is cleared. Init fills in the player
 * name, level, elapsed time and material reward, wires up the two buttons, and swaps the stage
 * music for the win music. Each button stops the win music and returns to the main flow, either
 * for another run or for the lobby.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_DayOftheWeekClear : BaseUIComponent
{
    public UI_DayOftheWeekClear()
    {
    }

    public void Init(int nTime, ItemData material, long lMaterialNumber)
    {
        UILabel lbName = transform.Find("Sp_Info/Sp_Name/Lb_Value").GetComponent<UILabel>();

        PlayerInfo pInfo = PlayerManager.instance.playerInfoList[0];
        string strName = pInfo.strName;
        long nLevel = pInfo.level;

        // NGUI color markup tints only the level part, so level 12 shows a colored "Lv 12", then
        // two spaces and the name.
        lbName.text = string.Format("[FFB350]Lv {0}[-]  {1}", nLevel, strName);

        UILabel lbTime = transform.Find("Sp_Info/Sp_Time/Lb_Value").GetComponent<UILabel>();

        // TimeSpan formats as hh:mm:ss and the first three characters are cut, so 125 seconds
        // becomes "00:02:05" and then "02:05". The hour field is not shown.
        lbTime.text = System.TimeSpan.FromSeconds(nTime).ToString().Substring(3);

        UIButton btnLobby = transform.Find("Bt_GoLobby").GetComponent<UIButton>();
        EventDelegate.Set(btnLobby.onClick, () =>
        {
            ClickGoVillage();
        });

        UIButton btnRetry = transform.Find("Bt_Retry").GetComponent<UIButton>();
        EventDelegate.Set(btnRetry.onClick, () =>
        {
            ClickRetry();
        });

        UILabel m_lbName = transform.FindChild("Sp_Info/Sp_Reward/Lb_Name").GetComponent<UILabel>();
        // For a count of 3 this shows the ItemNameId value followed directly by "X3".
        m_lbName.text = material.ItemNameId + "X" + lMaterialNumber;

        UISprite m_spImage = transform.FindChild("Sp_Info/Sp_Reward/Sp_Value").GetComponent<UISprite>();
        m_spImage.atlas = ResourceManager.instance.GetAtlas(material.AtlasName);
        m_spImage.spriteName = material.SpriteName;

		SoundManager.instance.Stop ("Chapter_1", 0.4f);
		SoundManager.instance.PlayMusic ("Result_win");
    }

    void ClickRetry()
    {
		SoundManager.instance.Stop ("Result_win", 0.4f);
        // Pushed bottom to top, so DayOfTheWeekDungeon is on top, with WorldMap and MyLobby
        // beneath it.
        Stack<SceneManager.eSCENE_STATE> g = new Stack<SceneManager.eSCENE_STATE>();
        g.Push(SceneManager.eSCENE_STATE.MyLobby);
        g.Push(SceneManager.eSCENE_STATE.WorldMap);
        g.Push(SceneManager.eSCENE_STATE.DayOfTheWeekDungeon);
        SceneManager.instance.ResetSceneStack(g);

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    void ClickGoVillage()
    {
		SoundManager.instance.Stop ("Result_win", 0.4f);
        SceneManager.instance.GoDirectToMyLobby();
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }
}
