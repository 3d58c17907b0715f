/*
 * Builds and drives the lobby where the account's characters stand. Initialize turns on the main
 * camera and starts two coroutines: one creates a hidden lobby model for every character, and one
 * creates the played character in front. Each Process frame, while the scene state is MyLobby, a
 * released click on a character not in front requests a character switch. Forty seconds without a
 * press hides the lobby menu until the next press. LoadMyLobby prepares floor and theme, then
 * loads the Blank scene and, once m_async is done, either starts PVP or enters the dungeon. Every
 * model created here goes into m_Models, which Destroy clears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ObteVex;

public class MyLobbyManager : BaseManager
{
    public bool m_bReload;
    public GameObject m_MainCam;
    public int m_OtherPlayerIdx;
    public bool m_bChangeChar;
    public AsyncOperation m_async;
    public Colorful.HueSaturationValue m_HSV;
    private long myLevel;
    public float prevTouchedTime;

    private bool m_bDisapr;
    // The characters' models this lobby built, removed when the lobby is left or built again.
    private List<GameObject> m_Models = new List<GameObject>();

    private static MyLobbyManager m_Instance;
    /// <summary>
    /// Creates the manager lazily on first read; when MainManager.instance exists it is added as a
    /// component on the object CreateManager returns.
    /// </summary>
    public static MyLobbyManager instance
    {
        get
        {
            if (m_Instance == null)
            {
                if (MainManager.instance != null)
                {
                    m_Instance = BaseManager.CreateManager(typeof(MyLobbyManager).Name).AddComponent<MyLobbyManager>();
                }
                else
                {
                    m_Instance = new MyLobbyManager();
                }
            }
            return m_Instance;
        }
    }

    public override void Initialize()
    {
        m_bDisapr = false;
        // The scene's main camera: character selection turns it off for its own camera, and a
        // change of character comes back here, where the lobby turns it on again.
        if (m_MainCam == null) m_MainCam = Camera.main.gameObject;
        m_MainCam.SetActive(true);
        // The lobby shows the account's characters, the one played in front.
        StartCoroutine(LoadAllCharacter(null));
        // StartCoroutine runs each body up to its first yield at once, so all hidden lobby models
        // exist before the front character is created.
        StartCoroutine(LoadCharacter(null));
    }
    public override void Process()
    {
        // ChangeCurrentCharacter checks the MyLobby state itself, so it is safe to call outside
        // the lobby.
        ChangeCurrentCharacter();

        if (SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.MyLobby)
        {
            SetActiveMenu();
        }
    }
    public override void Destroy()
    {
        for (int i = 0; i < m_Models.Count; i++)
            Destroy(m_Models[i]);
        m_Models.Clear();
    }
    public void LoadMyLobby()
    {
        // Started on MainManager, so the load keeps running on that object's coroutine host.
        MainManager.instance.StartCoroutine(StartLoadBlank());

        NpcManager.instance.m_bLoadNpcPrefab = true;
        SpawnDataManager.instance.HeroSpawnerDataList.Clear();
        // A floor of 0 is raised to 1 before the floor is used below.
        if (PlayerManager.instance.playerInfoList[0].m_CurFloor == 0)
        {
            PlayerManager.instance.playerInfoList[0].m_CurFloor = 1;
        }

        MainManager.instance.CheckAskedSimulation();

        if (RaidManager.instance.m_SelectedMode == RaidManager.SelectedMode.Alone)
        {
            int floor = InGameManager.instance.GetModefiedCurrentFloor();
            // Example: a modified current floor of 3 gives a next stage index of 10003.
            MapManager.instance.m_NextStageIndex = 10000 + floor;

            // A previous theme of 0 counts as unset and is filled from the last played map.
            if (InGameManager.instance.m_PreThemeIdx == 0)
            {
                InGameManager.instance.m_PreThemeIdx = MapManager.instance.LastPlayMapData.ThemeIndex;
            }
            InGameManager.instance.m_CurTheme = MapManager.instance.LastPlayMapData.ThemeIndex;
        }
    }
    public void LoadGameModeOpenData()
    {
    }

    public void SetReload(bool sw)
    {
        m_bReload = sw;
    }

    public void SetChangeCurCharacter()
    {
        // Only job types are compared, so two characters of the same job are never reordered here.
        if (PlayerManager.instance.m_PlayerInfo.Count > 1)
        {
            if (PlayerManager.instance.m_PlayerInfo[0].jobType != UserManager.instance.m_CharacterInfos[UserManager.instance.m_CurPlayingCharIdx].playerInfo.jobType)
            {
                PlayerManager.instance.InsertPlayerInfo(PlayerManager.instance.m_PlayerInfo[0], 1, 0);
                PlayerManager.instance.InsertPlayerInfo(UserManager.instance.m_CharacterInfos[UserManager.instance.m_CurPlayingCharIdx].playerInfo, 0, 0);
            }
        }

        PlayerInfo info = PlayerManager.instance.m_PlayerInfo[0];
        // Created with the IN_GAME type, unlike the LOBBY models, and tracked in m_Models so
        // Destroy removes it.
        info.playerObj = CharacterFactory.CreateCharacter(UserManager.instance.m_CharacterInfos[UserManager.instance.m_CurPlayingCharIdx].playerInfo, SceneManager.eMAP_CREATE_TYPE.IN_GAME);
        m_Models.Add(info.playerObj);
        info.playerCharBase = info.playerObj.GetComponent<CharacterBase>();
        // Marking it front makes the raycast in ChangeCurrentCharacter ignore clicks on it.
        info.playerCharBase.m_bFront = true;

        info.playerObj.transform.position = new Vector3(0.0f, 0.0f, 0.9f);

        info.playerObj.SetActive(true);
    }

    public IEnumerator StartLoadBlank()
    {
        yield return MainManager.instance.StartCoroutine(LoadScene());
    }

    private IEnumerator StartLoadMyLobby()
    {
        yield return true;
    }

    private IEnumerator LoadScene()
    {
        // The loading UI is set only when none exists, so repeated loads do not add it twice.
        if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Loading) == null)
        {
            SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Loading);
        }

        yield return StartCoroutine(AssetBundleManager.instance.LoadLevelSceneAssetbundle("Blank", SceneManager.instance.GetCurGameMode()));

        // m_async must be assigned by the time the bundle load returns; the loop then yields once
        // per frame until the operation reports done.
        while (!m_async.isDone)
        {
            yield return true;
        }
        if (m_async.isDone)
        {
            // After the scene switch, a collection followed by UnloadUnusedAssets frees what the
            // previous scene left behind.
            System.GC.Collect();

            yield return Resources.UnloadUnusedAssets();

            if (RaidManager.instance.m_SelectedMode == RaidManager.SelectedMode.PVP)
            {
                // In PVP, only the player whose name matches the first party member sends the
                // multiplayer start.
                if (PlayerManager.instance.m_PlayerInfo[0].strName == RaidManager.instance.m_PartyMemberList[0].rMemInfo.strName)
                {
                    NetworkManager.instance.networkSender.SendStartMulti();
                }
            }
            else
            {
                InGameItemManager.instance.EnterDungeon();
            }
        }
        // Cleared so a later load waits on a new operation.
        m_async = null;
    }

    private IEnumerator LoadCharacter(UI_Loading loading)
    {
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);

        SetChangeCurCharacter();

        yield return new WaitForSeconds(0.1f);
    }

    private IEnumerator LoadAllCharacter(UI_Loading loading)
    {
        for (int i = 0; i < UserManager.instance.m_CharacterInfos.Count; i++)
        {
            // Each model is built with the LOBBY type, then hidden and marked not front, so it can
            // later be hit by the switch raycast.
            UserManager.instance.m_CharacterInfos[i].playerInfo.playerObj = CharacterFactory.CreateCharacter(UserManager.instance.m_CharacterInfos[i].playerInfo, SceneManager.eMAP_CREATE_TYPE.LOBBY);	//보여지는 캐릭터 프리팹
            m_Models.Add(UserManager.instance.m_CharacterInfos[i].playerInfo.playerObj);
            UserManager.instance.m_CharacterInfos[i].playerInfo.playerCharBase = UserManager.instance.m_CharacterInfos[i].playerInfo.playerObj.GetComponent<CharacterBase>();

            UserManager.instance.m_CharacterInfos[i].playerInfo.playerObj.SetActive(false);
            UserManager.instance.m_CharacterInfos[i].playerInfo.playerCharBase.m_bFront = false;
        }

        yield return new WaitForSeconds(0.1f);
    }

    void ChangeCurrentCharacter()
    {
        if (SceneManager.instance.GetCurSceneState() != SceneManager.eSCENE_STATE.MyLobby)
        {
            return;
        }

        // Acts on release, not on press; every hit with a non-front CharacterBase calls
        // QuickChangeCharacter, so overlapping hits call it more than once.
        if (Input.GetMouseButtonUp(0))
        {
            if (Camera.main == null)
            {
                return;
            }

            RaycastHit[] hits;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            hits = Physics.RaycastAll(ray.origin, ray.direction);

            for (int i = 0; i < hits.Length; i++)
            {
                CharacterBase htBody = hits[i].transform.GetComponent<CharacterBase>();

                if (htBody != null && !htBody.m_bFront)
                {
                    QuickChangeCharacter();
                }
            }
        }
    }

    private void QuickChangeCharacter()
    {
        // The target is m_OtherPlayerIdx, not the character that was hit; the local index is set
        // before the server request is sent.
        instance.m_bChangeChar = true;
        UserManager.instance.SetCharacterIndex(UserManager.instance.m_CharacterInfos[instance.m_OtherPlayerIdx].UniqueIndex);
        NetworkManager.instance.networkSender.SendSelectCharacterReq(UserManager.instance.m_CharacterInfos[instance.m_OtherPlayerIdx].UniqueIndex);
    }

    void SetActiveMenu()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A press restarts the idle timer and shows the menu again.
            prevTouchedTime = Time.time;
            // This is a direct cast, so it throws InvalidCastException if the current scene is not
            // a UI_MyLobby.
            UI_MyLobby myLobby = (UI_MyLobby)SceneManager.instance.GetCurrentScene();
            if (myLobby != null)
            {
                myLobby.SetActiveLobby(true);
            }

            m_bDisapr = false;
        }

        // Example: with a last press at 10 s, the menu hides on the first frame after 50 s.
        // m_bDisapr limits the hide call to once per idle period.
        if (Time.time - prevTouchedTime > 40.0f)
        {
            if (!m_bDisapr)
            {
                UI_MyLobby myLobby = (UI_MyLobby)SceneManager.instance.GetCurrentScene();
                if (myLobby != null)
                {
                    myLobby.SetActiveLobby(false);
                }

                m_bDisapr = true;
            }
        }
    }

    #region Mode_Lock_Data

    /// <summary>
    /// Maps each game mode to the level at which it opens.
    /// </summary>
    public Dictionary<eGAMEMODE, GameModeOpenData> m_gModeOpenDataDic;

    public class GameModeOpenData
    {
        public eGAMEMODE mode_Type;
        public uint open_Level;
    }

    #endregion Mode_Lock_Data

    public CharacterLobbyInfo m_FriendInfo;
}
