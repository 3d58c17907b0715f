/*
 * In-game gold dungeon panel: wraps three tower child objects in UI_GoldTower components and, each
 * frame, passes GoldDungeonManager's in-game gold to the pause UI whenever it changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_GoldDungeonInfo : BaseUIComponent
{
    private List<UI_GoldTower> m_GoldTowerList;
    private UI_InGamePause m_ingamePause;
    /// <summary>
    /// Starts at -1 so the first Update always differs from the manager's unsigned gold and pushes
    /// it to the pause UI.
    /// </summary>
    private int m_nGold = -1;

    // Use this for initialization
    void Awake()
    {
        m_GoldTowerList = new List<UI_GoldTower>();
        for (int i = 0; i < 3; i++)
        {
            m_GoldTowerList.Add(transform.FindChild("UI_Tower" + i).gameObject.AddComponent<UI_GoldTower>());
        }

        m_ingamePause = (UI_InGamePause)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGamePause);
    }

    // Update is called once per frame
    void Update()
    {
        if(m_nGold != GoldDungeonManager.instance.nGold)
        {
            m_nGold = (int)GoldDungeonManager.instance.nGold;
            m_ingamePause.SetGold((uint)m_nGold);
        }
    }

    // 타워 세팅
    public void TowerSetting(int p_nIndex, CharacterBase p_Tower)
    {
        m_GoldTowerList[p_nIndex].Setting(p_Tower);
    }
}
