/*
 * Keeps one FunapiNetwork session to the game server, routes its incoming messages to
 * NetworkReceiver methods, and converts server item and raid member data into game objects.
 * Initialize picks the host, Connect builds or reuses the network with a TCP transport and starts
 * it, and SetHandlerMessages then registers one handler per MessageType; that order matters
 * because handlers live on the current m_network. Outgoing data goes through SendMessageToNetwork.
 * Transport and session callbacks share the retry counter m_ReConnectTryCount through
 * ShowErrorMessage_ReConnect. Once retries run out it shows a popup whose button calls Initialize
 * or ReTryLogin to start the cycle again.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using LitJson;

using Fun;
using funapi.network.fun_message;
using funapi.common;
using funapi.service.multicast_message;
using funapi.service;

using blame_messages;

using UnityEngine.Advertisements;

using Facebook;

using HutongGames.PlayMaker;

using com.ootii.Cameras;

using ObteVex;

public class NetworkManager : BaseManager
{

#region MEMBERS
    /// <summary>
    /// Fallback TCP port for GetNewTransport, used when GAME_SERVER_PORT is unset or does not parse
    /// as an integer.
    /// </summary>
    const int svrPORT = 8112;

    public static float PLAYER_MOVE_DELAY = 0.3f;
    public static float HEART_BIT_DELAY = 3.0f;
    public static float NPC_MOVE_DELAY = 0.16f;

    /// <summary>
    /// Host handed to FunapiTcpTransport. Initialize overwrites it before every Connect it makes,
    /// so this initial value only reaches a transport if Connect is called without Initialize.
    /// </summary>
    public string m_strServerIp = "game-dev.example";

    /// <summary>
    /// The single session object. It is null until Connect runs and is null again after DisConnect.
    /// SetHandler, SendMessageToNetwork, OnMaintenanceMessage and ShowErrorMessage_ReConnect
    /// dereference it without a null check, so Connect must have run first.
    /// </summary>
    FunapiNetwork m_network;
    public FunapiNetwork network { get { return m_network; } }

    /// <summary>
    /// Created once with the manager and kept across reconnects, so callers can keep a reference to
    /// it.
    /// </summary>
    NetworkSender m_networkSender = new NetworkSender();
    public NetworkSender networkSender { get { return m_networkSender; } }

    /// <summary>
    /// Its methods are the handlers that SetHandlerMessages registers. The instance outlives each
    /// FunapiNetwork, but its registration has to be redone for every new one.
    /// </summary>
    NetworkReceiver m_networkReceiver = new NetworkReceiver();
    public NetworkReceiver networkReceiver { get { return m_networkReceiver; } }

    public enum eINDICATOR
    {
        NONE,
        SHOW,
        HIDE
    }

    /// <summary>
    /// In this file the state is only ever assigned HIDE, by OnTransportStarted.
    /// </summary>
    eINDICATOR m_eIndicatorState = eINDICATOR.NONE;
    GameObject m_goIndicator;

    public float m_fPingTime;
    public float m_fPing;

    /// <summary>
    /// Becomes false in OnSessionInitiated and true in OnSessionClosed.
    /// </summary>
    public bool m_bSessionClosed;
    /// <summary>
    /// When true, both SetConnectFailPopup and SetDisConnectPopup show nothing.
    /// </summary>
    public bool m_bChangeAccount;
    /// <summary>
    /// Read in OnSessionClosed: when it is true, a closed session immediately reconnects over TCP
    /// and the flag is cleared.
    /// </summary>
    public bool m_bSendLogOut;
    /// <summary>
    /// Once true, SendMessageToNetwork returns at once, so every outgoing message is dropped and no
    /// reconnect is attempted from the send path.
    /// </summary>
    public bool DUPLICATEDLOGIN = false;

    /// <summary>
    /// When the last login type is GUEST_TO_GOOGLE, GoogleLogIn sends this as the first login
    /// argument, with the new account ID as the second.
    /// </summary>
    public string m_GuestLoginID;
#endregion

#region PUBLIC PROPERTY
    public string ServerIp { get { return m_strServerIp; } }
    public bool SessionReliabilty { get { return with_session_reliability_; } }
    /// <summary>
    /// Cleared on every recovery path: a session close with logout pending, the connect-fail
    /// popup's button, and ReTryLogin.
    /// </summary>
    public bool m_bNetTouch;
#endregion

    /// <summary>
    /// Passed to the FunapiNetwork constructor. Connect also builds a fresh network whenever the
    /// existing one reports SessionReliability as false.
    /// </summary>
    private readonly bool with_session_reliability_ = true;

    public bool m_bCouponTestServer = false;

    #region INSTANCE
    static NetworkManager m_Instance;
    /// <summary>
    /// Lazily creates the singleton. When MainManager exists, the manager is added as a component
    /// on a GameObject made by BaseManager.CreateManager. Otherwise it falls back to a plain new
    /// instance with no GameObject.
    /// </summary>
    public static NetworkManager instance
    {
        get
        {
            if (m_Instance == null)
            {
                if (MainManager.instance != null)
                    m_Instance = BaseManager.CreateManager(typeof(NetworkManager).Name).AddComponent<NetworkManager>();
                else
                    m_Instance = new NetworkManager();
            }

            return m_Instance;
        }
    }
    #endregion


    public override void Process()
    {
        if (m_network != null)
        {
        }
    }

    /// <summary>
    /// Called at startup and again from the connect-fail popups and ReTryLogin, so each call must
    /// leave a started network with handlers registered.
    /// </summary>
    public override void Initialize()
    {
        // Split(':')[0] drops any port suffix from the environment value, so "host:9000" becomes
        // "host". A value with no colon passes through whole.
        m_strServerIp = (System.Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "203.0.113.10").Split(':')[0];
        m_bCouponTestServer = false;

        // This assignment comes after the environment lookup, so the LogoManager value is the host
        // Connect below receives.
        m_strServerIp = LogoManager.instance.switchedServerIP;

        // Connect must come before SetHandlerMessages, because SetHandler calls RegisterHandler on
        // m_network, which Connect may have just created.
        Connect(TransportProtocol.kTcp);

        SetHandlerMessages();
    }


    public override void Destroy()
    {
        // Stops and releases the network before the base class tears the manager down.
        DisConnect();         
        base.Destroy();
    }
    
    /// <summary>
    /// The handler is keyed by the enum member's name string, so each MessageType name must equal
    /// the message type string the server uses.
    /// </summary>
    public void SetHandler(MessageType eMessageType, FunapiNetwork.MessageEventHandler messageHandler)
    {
        m_network.RegisterHandler(eMessageType.ToString(), messageHandler);
    }



    /// <summary>
    /// Shared retry budget for every failure path. ShowErrorMessage_ReConnect increments it on each
    /// call; only SetConnectFailPopup and InitReconnectCount reset it to zero.
    /// </summary>
    int m_ReConnectTryCount = 0;
    /// <summary>
    /// Wraps the object in a FunMessage and always sends it encrypted on the default protocol. When
    /// the network is not connected or not started, the message is still handed to SendMessage only
    /// while the counter is zero, and then the retry path runs. For example, a first send while
    /// down passes the message on and moves the counter from 0 to 1; a second send while still down
    /// drops the message and takes another retry or popup step.
    /// </summary>
    public void SendMessageToNetwork(System.Object objMessage, MessageType eMessageType)
    {
        if (DUPLICATEDLOGIN == true)
            return;

        FunMessage message = FunapiMessage.CreateFunMessage(objMessage, eMessageType);

        if (m_network.Connected == false || m_network.Started == false) 
        {
            if (m_ReConnectTryCount == 0) 
            {
                m_network.SendMessage(eMessageType, message, EncryptionType.kEncryptedFakeRsaAes, TransportProtocol.kDefault, null, 0.0f, null);
            }

            ShowErrorMessage_ReConnect();
        }
        else
        {
            m_network.SendMessage(eMessageType, message, EncryptionType.kEncryptedFakeRsaAes, TransportProtocol.kDefault, null, 0.0f, null);
        }
    }

    /// <summary>
    /// The indicator is shown before the asynchronous login and removed in the callback whatever
    /// the outcome. On failure nothing else happens.
    /// </summary>
    public void GoogleLogIn()
    {
        string userId = string.Empty;
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        SOLVITIX.CGPGS.Login((_b) =>
        {
            SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.Indicator );            

            if ( _b )
            {
                // userId is declared outside the lambda and captured, so it holds the platform ID
                // only after a successful login.
                userId = SOLVITIX.CGPGS.USER_ID;

                // A guest converting to this login sends both IDs so the server can link them. Any
                // other login type sends "NONE" as the second argument. Both branches record the
                // login type as GOOGLE.
                if (MainManager.instance.m_LastLogInType == eLOGIN_TYPE.GUEST_TO_GOOGLE)
                {
                    instance.networkSender.SendLogin(m_GuestLoginID, userId);
                    SaveID(userId, eLOGIN_TYPE.GOOGLE);
                }
                else
                {
                    instance.networkSender.SendLogin(userId, "NONE");
                    SaveID(userId, eLOGIN_TYPE.GOOGLE);
                }
            }
        });
    }

    /// <summary>
    /// Persists the ID and the enum name of the login type under the PlayerPrefs keys "ID" and
    /// "LoginType", and also updates the in-memory m_LastLogInType so later logins see the new type
    /// without reloading prefs.
    /// </summary>
    public void SaveID(string loginID, eLOGIN_TYPE type)
    {
        PlayerPrefs.SetString("ID", loginID);
        PlayerPrefs.SetString("LoginType", type.ToString());
        MainManager.instance.m_LastLogInType = type;
    }

    /// <summary>
    /// Returns DateTime.Now.Ticks (local time, in 100-nanosecond units) as a decimal string. Two
    /// calls within the same tick return the same string.
    /// </summary>
    public string MakeTimeChar()
    {
        string makeTime = string.Empty;
        
        makeTime = DateTime.Now.Ticks.ToString();

        return makeTime;
    }

#region CONNECT
    /// <summary>
    /// There are two paths. With no network, or one without session reliability, a new
    /// FunapiNetwork is built with sequence validation, six session and transport callbacks, and a
    /// fresh transport; handlers from any earlier network do not carry over. Otherwise the existing
    /// network is reused: a transport is attached only if that protocol has none yet, and the
    /// protocol becomes the default. Both paths end in Start.
    /// </summary>
    public void Connect(TransportProtocol protocol)
    {
        if (m_network == null || m_network.SessionReliability == false)
        {
            m_network = new FunapiNetwork(with_session_reliability_);
            m_network.SequenceNumberValidation = true;
            m_network.OnSessionInitiated += OnSessionInitiated;
            m_network.OnSessionClosed += OnSessionClosed;
            m_network.MaintenanceCallback += OnMaintenanceMessage;
            m_network.StoppedAllTransportCallback += OnStoppedAllTransport;
            m_network.TransportConnectFailedCallback += OnTransportConnectFailed;
            m_network.TransportDisconnectedCallback += OnTransportDisconnected;

            FunapiTransport transport = GetNewTransport(protocol);
            m_network.AttachTransport(transport);
        }
        else
        {
            if (m_network.HasTransport(protocol) == false)
            {
                FunapiTransport transport = GetNewTransport(protocol);
                m_network.AttachTransport(transport);
            }
            m_network.SetDefaultProtocol(protocol);
        }

        m_network.Start();
    }

    /// <summary>
    /// Stop(true, false) runs before the field is cleared. After this, the members that dereference
    /// m_network throw until Connect runs again.
    /// </summary>
    void DisConnect()
    {
        if (m_network != null)
        {
            m_network.Stop(true, false);
            m_network = null;
        }
    }

    /// <summary>
    /// Only kTcp produces a transport. Any other protocol returns null and gets no callbacks.
    /// </summary>
    FunapiTransport GetNewTransport(TransportProtocol protocol)
    {
        FunapiTransport transport = null;

        FunEncoding encoding = FunEncoding.kProtobuf;

        if (transport == null && protocol == TransportProtocol.kTcp)
        {
            // GAME_SERVER_PORT, when set, is the game server's port in place of svrPORT.
            int nPort;
            // TryParse returns false for a null or non-numeric value. So an unset variable or
            // "abc" gives 8112, while "9000" gives 9000.
            if (int.TryParse(System.Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out nPort) == false)
                nPort = svrPORT;
            transport = new FunapiTcpTransport(m_strServerIp, nPort, encoding);
            // The transport's own reconnect is off, so reconnection is driven only by
            // ShowErrorMessage_ReConnect and its counter.
            transport.AutoReconnect = false;
            transport.SetEncryption(EncryptionType.kEncryptedFakeRsaAes);
        }


        if (transport != null)
        {
            transport.StartedCallback += OnTransportStarted;
            transport.StoppedCallback += OnTransportClosed;
            transport.FailureCallback += OnTransportFailure;
            transport.ConnectTimeoutCallback += OnConnectTimeout;
            // A connect attempt that has not completed within 10 seconds is reported through
            // ConnectTimeoutCallback, which goes to OnConnectTimeout.
            transport.ConnectTimeout = 10.0f;
        }

        return transport;
    }

    /// <summary>
    /// A started transport clears m_StopTimer, undoing the pause that ShowErrorMessage_ReConnect
    /// sets during in-game drops. The retry counter is not reset here.
    /// </summary>
    void OnTransportStarted(TransportProtocol protocol)
    {
        m_eIndicatorState = eINDICATOR.HIDE;

        InGameManager.instance.m_StopTimer = false;
    }

    void OnTransportClosed(TransportProtocol protocol)
    {
    }

    /// <summary>
    /// Only reacts on the title flow, and only when no one-button popup is already open, so
    /// repeated failures do not stack popups. The button re-runs Initialize.
    /// </summary>
    void OnTransportFailure(TransportProtocol protocol)
    {
        if (MainManager.instance.currentFlow == eMAIN_FLOW.eTITLE 
            && PopupManager.instance.m_PopupOneButton == null) 
        {
            PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["connect_fail"],
                                                     CDataManager.m_LocalText["ok"],
                                                     (() => { instance.Initialize(); }),
                                                     false);
        }
    }

    void OnSessionInitiated(string session_id)
    {
        m_bSessionClosed = false;
    }

    /// <summary>
    /// The disconnect popup is requested first and applies its own guards. When a logout was
    /// requested, a fresh TCP connect follows, and the logout and touch flags are cleared so the
    /// next close is treated as a real drop.
    /// </summary>
    void OnSessionClosed()
    {
        Debug.Log("######################  Session 끊김");
        
        m_bSessionClosed = true;

        SetDisConnectPopup();
        
        if (instance.m_bSendLogOut)
        {
            Debug.Log("######################  Call Connect kTCP / loginType = " + MainManager.instance.m_LastLogInType);
            instance.Connect(TransportProtocol.kTcp);
            instance.m_bSendLogOut = false;
            instance.m_bNetTouch = false;
        }
    }

    /// <summary>
    /// The body is decoded only when the default protocol uses protobuf. The method returns early
    /// when the encoding is kNone or when the FunMessage holds no maintenance message.
    /// </summary>
    void OnMaintenanceMessage(string msg_type, System.Object body)
    {
        FunEncoding encoding = m_network.GetEncoding(m_network.GetDefaultProtocol());
        if (encoding == FunEncoding.kNone)
            return;

        else if (encoding == FunEncoding.kProtobuf)
        {
            FunMessage msg = body as FunMessage;

            System.Object message = null;
            message = FunapiMessage.GetMessage(msg, MessageType.kMaintenanceMessage);

            if (message == null)
                return;

            funapi.management.maintenance_message.MaintenanceMessage maintenance_msg
             = message as funapi.management.maintenance_message.MaintenanceMessage;
        }
    }

    void OnStoppedAllTransport()
    {
        Debug.Log("OnStoppedAllTransport called.");
    }

    /// <summary>
    /// A failed connect and a disconnect both feed the same counter, so they share one retry
    /// budget.
    /// </summary>
    void OnTransportConnectFailed(TransportProtocol protocol)
    {
        Debug.Log("OnTransportConnectFailed called.");

        ShowErrorMessage_ReConnect();
    }

    void OnTransportDisconnected(TransportProtocol protocol)
    {
        Debug.Log("OnTransportDisconnected called. Server die protocol = " + protocol + " / m_network.Connected = " + m_network.Connected + " / m_network.Started = " + m_network.Started);

        ShowErrorMessage_ReConnect();
    }

    void OnConnectTimeout(TransportProtocol protocol)
    {
    }

    /// <summary>
    /// Post-increment means the value before the call is what gets compared. On the title flow, a
    /// call at count 0 reconnects and a call at count 1 or more shows the connect-fail popup. In
    /// game, calls at counts 0, 1 and 2 reconnect, and the fourth call shows the disconnect popup
    /// and forces LowEnergyMode awake. If one title attempt was used and the flow then moves to
    /// in-game without a reset, only two reconnects remain. In any other flow the counter is left
    /// unchanged.
    /// </summary>
    void ShowErrorMessage_ReConnect()
    {
        if (MainManager.instance.currentFlow == eMAIN_FLOW.eTITLE) 
        {            
            if (m_ReConnectTryCount++ < 1) 
            {
                m_network.Reconnect(TransportProtocol.kTcp);
            } 
            else 
            {
                SetConnectFailPopup();
            }
        }
        else if (MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME)
        {
            // Pauses the in-game timer while reconnecting. OnTransportStarted clears it once a
            // transport is up again.
            if(InGameManager.instance.m_StopTimer == false)
            {
                InGameManager.instance.m_StopTimer = true;
            }

            if (m_ReConnectTryCount++ < 3)
            {
                m_network.Reconnect(TransportProtocol.kTcp);
            }
            else
            {
                SetDisConnectPopup();

                LowEnergyMode mode = LowEnergyMode.Instance;
                mode.ModeAwake(EModeAwake.FORCE);
            }
        }
    }

    /// <summary>
    /// Shown only when no account change is under way and no one-button popup is open. The counter
    /// is reset only when the popup is actually shown, so the attempt started by its button gets a
    /// full retry budget.
    /// </summary>
    public void SetConnectFailPopup()
    {
        if (m_bChangeAccount == false && 
            PopupManager.instance.m_PopupOneButton == null)
        {
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
            m_ReConnectTryCount = 0;

            PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["connect_fail"],
                                                     CDataManager.m_LocalText["ok"],
                                                     (() => { instance.Initialize(); m_bNetTouch = false;}),
                                                     false);
        }
    }

    /// <summary>
    /// Same guards as SetConnectFailPopup, but the counter is not reset. Any failure after
    /// ReTryLogin lands on the title flow therefore goes straight to SetConnectFailPopup, which
    /// does reset it.
    /// </summary>
    public void SetDisConnectPopup()
    {
        if (m_bChangeAccount == false && 
            PopupManager.instance.m_PopupOneButton == null) 
        {
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

            // The result panel is only looked up first, so it is hidden only when one already
            // exists.
            if ( SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.SimulResult ) != null )
            {
                SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.SimulResult ).gameObject.SetActive( false );
            }

            // In game, everything is paused and the menu hidden so no input runs while the popup
            // waits.
            if( MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME )
            {
                InGameManager.instance.m_bPauseAll = true;
                InGameManager.instance.SetMenuUIActive( false );
            }

            PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["reconnect"],
                                                     CDataManager.m_LocalText["ok"],
                                                     (() => { ReTryLogin(); } ),
                                                     false);
        }
    }
#endregion

    /// <summary>
    /// Fades out, clears in-game data, starts a new connection through Initialize, and then asks
    /// for the title flow.
    /// </summary>
    public void ReTryLogin()
    {
        UI_Fade ui = (UI_Fade)SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.Fade );
        ui.Init(UI_Fade.eSTATE.OUT, null);

        InGameManager.instance.InitInGameDatas();
        m_bNetTouch = false;
        instance.Initialize();
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eTITLE);
    }

    /// <summary>
    /// Lets other code restore the full retry budget. Besides SetConnectFailPopup, this is the only
    /// place that zeroes the counter.
    /// </summary>
    public void InitReconnectCount()
    {
        m_ReConnectTryCount = 0;
    }

    public int GetReconnectCount()
    {
        return m_ReConnectTryCount;
    }

#region PACKET PROCCESS
    /// <summary>
    /// Registers one NetworkReceiver method for each MessageType on the current m_network. It must
    /// run again after Connect builds a new FunapiNetwork, which Initialize does.
    /// </summary>
    void SetHandlerMessages()
    {
        // mobile messages        
        SetHandler(MessageType.Login, networkReceiver.ReceiveLogin);
        SetHandler(MessageType.LogOut, networkReceiver.ReceiveLogOut);
        SetHandler(MessageType.BroadCastDuplicatedLogIn, networkReceiver.BroadCastDuplicatedLogIn);
        SetHandler(MessageType.CreateCharacter, networkReceiver.ReceiveCreateCharacter);
        SetHandler(MessageType.SelectCharacterRepl, networkReceiver.ReceiveSelectCharacterRepl);

        SetHandler(MessageType.PlayerLevelUp, networkReceiver.ReceivePlayerLevelUp);

        SetHandler(MessageType.SimpleCharacterInfoRepl, networkReceiver.ReceiveSimpleCharacterInfoRepl);

        SetHandler(MessageType.PutInCharacterInfoRepl, networkReceiver.ReceivePutInCharacterInfoRepl);

        SetHandler(MessageType.PutInInventory, networkReceiver.ReceivePutInInventory);
        SetHandler(MessageType.DropItem, networkReceiver.ReceiveDropItem);
        SetHandler(MessageType.RebirthReward, networkReceiver.ReceiveRebirthReward);

        SetHandler(MessageType.SyncDailyMissionsRepl, networkReceiver.ReceiveSyncDailyMissionsRepl);
        SetHandler(MessageType.PetLevelUp, networkReceiver.ReceivePetLevelUp);
        SetHandler(MessageType.UseGoods, networkReceiver.ReceiveUseGoods);
        SetHandler(MessageType.PurchaseShopItemRepl, networkReceiver.ReceivePurchaseShopItemRepl);

        SetHandler(MessageType.usePetRandomBox, networkReceiver.ReceiveusePetRandomBox);
        
        SetHandler(MessageType.PurchaseGoldBoxRepl, networkReceiver.ReceivePurchaseGoldBoxRepl);
        SetHandler(MessageType.PurchaseCoinBoxRepl, networkReceiver.ReceivePurchaseCoinBoxRepl);
        
        SetHandler(MessageType.FreeGiftRepl, networkReceiver.ReceiveFreeGiftRepl);
        SetHandler(MessageType.TakeFreeGift, networkReceiver.ReceiveTakeFreeGift);

        SetHandler(MessageType.EquipItem, networkReceiver.ReceiveEquipItem);
        SetHandler(MessageType.SetLockItem, networkReceiver.ReceiveLockItem);
        SetHandler(MessageType.SetLockAllItem, networkReceiver.ReceiveUnLockItem);
         SetHandler(MessageType.EquipJewel, networkReceiver.ReceiveEquipJewel);
        SetHandler(MessageType.UnEquipJewel, networkReceiver.ReceiveUnEquipJewel);

        SetHandler(MessageType.RewardMissionRepl, networkReceiver.ReceiveRewardMissionRepl);
        SetHandler(MessageType.HeartBeatRepl, networkReceiver.ReceiveHeartBeatRepl);
        SetHandler(MessageType.SkipTutorialRepl, networkReceiver.ReceiveSkipTutorialRepl);
        SetHandler(MessageType.EquipPet, networkReceiver.ReceiveEquipPet);
        SetHandler(MessageType.UnEquipPet, networkReceiver.ReceiveUnEquipPet);
        SetHandler(MessageType.StageRanking, networkReceiver.ReceiveStageRanking);
        SetHandler(MessageType.PetGradeUp, networkReceiver.ReceivePetGradeUp);

        SetHandler(MessageType.PetExpLevelUp, networkReceiver.ReceivePetExpLevelUp);
        SetHandler(MessageType.PutInPet, networkReceiver.ReceivePutInPet);   
        SetHandler(MessageType.PetEnchantLevelUp, networkReceiver.ReceivePetEnchantLevelUp);

        // MAIL
        SetHandler(MessageType.MailListRepl, networkReceiver.ReceiveMailListRepl);
        SetHandler(MessageType.ReceiveMailRepl, networkReceiver.ReceiveReceiveMailRepl);
        


        SetHandler(MessageType.MailBoxNewRepl, networkReceiver.ReceiveMailBoxNewRepl);




        // REST API
        SetHandler(MessageType.BroadCastRestApiGoldRepl, networkReceiver.ReceiveBroadCastRestApiGoldRepl);
        SetHandler(MessageType.BroadCastRestApiCoinRepl, networkReceiver.ReceiveBroadCastRestApiCoinRepl);
        SetHandler(MessageType.BroadCastRestApiCashRepl, networkReceiver.ReceiveBroadCastRestApiCashRepl);
        SetHandler(MessageType.BroadCastRestApiMailRepl, networkReceiver.ReceiveBroadCastRestApiMailRepl);        


        SetHandler(MessageType.DeleteCharacter, networkReceiver.ReceiveDeleteCharacter);
        SetHandler(MessageType.UpgradeItem, networkReceiver.ReceiveUpgradeItem);
        SetHandler(MessageType.UpgradeSkill, networkReceiver.ReceiveUpdateSkill);
        SetHandler(MessageType.UpgradeSkillRepl, networkReceiver.ReceiveUpgradeSkillRepl);
        SetHandler(MessageType.AdvanceItem, networkReceiver.ReceiveAdvanceItem);
        SetHandler(MessageType.DismantleItem, networkReceiver.ReceiveDismantleItem);
        SetHandler(MessageType.MakeItem, networkReceiver.ReceiveMakeItem);
        SetHandler(MessageType.ComposeJewelRepl, networkReceiver.ReceiveComposeJewelRepl);

        SetHandler(MessageType.ComposeItemRepl, networkReceiver.ReceiveComposeItemRepl);

        SetHandler(MessageType.EnterDungeon, networkReceiver.ReceiveEnterDungeon);

        SetHandler(MessageType.CreateMultiMode, networkReceiver.ReceiveCreateMultiMode);        

        SetHandler(MessageType.StartMulti, networkReceiver.ReceiveStartMulti);
        SetHandler(MessageType.JoinMulti, networkReceiver.ReceiveJoinMulti);
        SetHandler(MessageType.BroadCastUpdateMultiPartyRepl, networkReceiver.ReceiveBroadCastUpdateMultiPartyRepl);        
        SetHandler(MessageType.BroadCastPutObjectRepl, networkReceiver.ReceiveBroadCastPutObjectRepl);
        SetHandler(MessageType.ExitMultiRepl, networkReceiver.ReceiveExitMultiRepl);
        SetHandler(MessageType.ChangePublicRepl, networkReceiver.ReceiveChangePublicRepl);
        SetHandler(MessageType.BroadcastChangePublicRepl, networkReceiver.ReceiveBroadcastChangePublicRepl);
        SetHandler(MessageType.NpcControllerRepl, networkReceiver.ReceiveNpcControllerRepl);

        SetHandler(MessageType.BroadcastNpcFury, networkReceiver.ReceiveBroadcastNpcFury);

        SetHandler(MessageType.BroadcastMoveRepl, networkReceiver.ReceiveBroadcastMoveRepl);
        SetHandler(MessageType.BroadcastAttackRepl, networkReceiver.ReceiveBroadcastAttackRepl);
        SetHandler(MessageType.BroadcastActiveSkillRepl, networkReceiver.ReceiveBroadcastActiveSkillRepl);

        SetHandler(MessageType.PcMoveRepl, networkReceiver.ReceivePcMoveRepl);
        SetHandler(MessageType.PcAttackRepl, networkReceiver.ReceivePcAttackRepl);
        SetHandler(MessageType.PcActiveSkillRepl, networkReceiver.ReceivePcActiveSkillRepl);

        SetHandler(MessageType.BroadcastEndMultiRepl, networkReceiver.ReceiveBroadcastEndMultiRepl);
        SetHandler(MessageType.CompleteMultiLoadRepl, networkReceiver.ReceiveCompleteMultiLoadRepl);
        SetHandler(MessageType.BroadcastCompleteMultiLoadRepl, networkReceiver.ReceiveBroadcastCompleteMultiLoadRepl);

        SetHandler(MessageType.BroadcastPVPResultRepl, networkReceiver.ReceiveBroadcastPVPResultRepl);
        SetHandler(MessageType.RankingListRepl, networkReceiver.ReceiveRankingListRepl);
        SetHandler(MessageType.OpenScenarioRepl, networkReceiver.ReceiveOpenScenarioRepl);

        SetHandler(MessageType.PvpInfo, networkReceiver.ReceivePvpInfo);
        SetHandler(MessageType.FreeFightResultRepl, networkReceiver.ReceiveFreeFightResultRepl);
        
        SetHandler(MessageType.BroadCastFreeFightKillRepl, networkReceiver.BroadCastFreeFightKillRepl);

        SetHandler(MessageType.GetUserInfoRepl, networkReceiver.ReceiveGetUserInfoRepl);
        SetHandler(MessageType.FreeFightInfo, networkReceiver.ReceiveFreeFightInfo);
        SetHandler(MessageType.CompleteScenarioRepl, networkReceiver.ReceiveCompleteScenarioRepl);

        SetHandler(MessageType.SellItemRepl, networkReceiver.ReceiveSellItemRepl);
        SetHandler(MessageType.KillMonsterRepl, networkReceiver.ReceiveKillMonsterRepl);
        SetHandler(MessageType.ClearDungeonRepl, networkReceiver.ReceiveClearDungeonRepl);
        SetHandler(MessageType.RewardDungeonRepl, networkReceiver.ReceiveRewardDungeonRepl);

        SetHandler(MessageType.BroadCastReviveRepl, networkReceiver.BroadCastReviveRepl);
        SetHandler(MessageType.BroadcastPcIntroSkipRepl, networkReceiver.BroadcastPcIntroSkipRepl);

        // Invite PVP 
        SetHandler(MessageType.InvitePvpRepl, networkReceiver.InvitePvpRepl);
        SetHandler(MessageType.ReceiveInvitePvpRepl, networkReceiver.ReceiveInvitePvpRepl);
        SetHandler(MessageType.InviteResultPvpRepl, networkReceiver.InviteResultPvpRepl);
        SetHandler(MessageType.ReceiveInviteCancelPvpRepl, networkReceiver.ReceiveInviteCancelPvpRepl);
        SetHandler(MessageType.CancelInvitePvpRepl, networkReceiver.CancelInvitePvpRepl);

        // Invite Raid
        SetHandler(MessageType.BroadCastRaidResultRepl, networkReceiver.BroadCastRaidResultRepl);

        // CHEAT
        SetHandler(MessageType.CheatItemRepl, networkReceiver.ReceiveCheatItemRepl);
        SetHandler(MessageType.CheatEraseID, networkReceiver.ReceiveCheatEraseID);

        // ScenarioType 1 : DayDungeon
        SetHandler(MessageType.EnterDayDungeon, networkReceiver.ReceiveEnterDayDungeon);
        SetHandler(MessageType.ClearDayDungeon, networkReceiver.ReceiveClearDayDungeon);
        // ScenarioType 2 : GoldDungeon
        SetHandler(MessageType.EnterGoldDungeon, networkReceiver.ReceiveEnterGoldDungeon);
        SetHandler(MessageType.ClearGoldDungeon, networkReceiver.ReceiveClearGoldDungeon);
        // ScenarioType 3 : TrialDungeon
        SetHandler(MessageType.EnterTrialDungeon, networkReceiver.ReceiveEnterTrialDungeon);
        SetHandler(MessageType.ClearTrialDungeon, networkReceiver.ReceiveClearTrialDungeon);

        SetHandler(MessageType.RewardScenarioRepl, networkReceiver.ReceiveRewardScenarioRepl);

        SetHandler(MessageType.CheatMailRepl, networkReceiver.ReceiveCheatMailRepl);

        // Friend
        SetHandler(MessageType.FindFriendRepl, networkReceiver.ReceiveFindFriendRepl);
        SetHandler(MessageType.SendFriendMailRepl, networkReceiver.ReceiveSendFriendMailRepl);
        SetHandler(MessageType.FriendMailListRepl, networkReceiver.ReceiveFriendMailListRepl);
        SetHandler(MessageType.AcceptFriendMailRepl, networkReceiver.ReceiveAcceptFriendMailRepl);
        SetHandler(MessageType.FriendListRepl, networkReceiver.ReceiveFriendListRepl);
        SetHandler(MessageType.DeleteFriendRepl, networkReceiver.ReceiveDeleteFriendRepl);
        SetHandler(MessageType.SendFriendShipMailRepl, networkReceiver.ReceiveSendFriendShipMailRepl);

        SetHandler(MessageType.InviteRaidRepl, networkReceiver.ReceiveInviteRaidRepl);
        SetHandler(MessageType.InviteRaidMessageRepl, networkReceiver.ReceiveInviteRaidMessageRepl);
        SetHandler(MessageType.ConfirmRaidMessageRepl, networkReceiver.ReceiveConfirmRaidMessageRepl);
        SetHandler(MessageType.InviteRaidMessageResultRepl, networkReceiver.ReceiveInviteRaidMessageResultRepl);

        SetHandler(MessageType.CheatExpRepl, networkReceiver.ReceiveCheatExpRepl);

        // Event 
        SetHandler(MessageType.CheckAttendanceRepl, networkReceiver.ReceiveCheckAttendanceRepl);        
        SetHandler(MessageType.AttendanceRewardRepl, networkReceiver.ReceiveAttendanceRewardRepl);
        SetHandler(MessageType.ReceiveWeekRewardRepl, networkReceiver.ReceiveReceiveWeekRewardRepl);

        // Skill Level Up
        SetHandler(MessageType.ResetSkillRepl, networkReceiver.ReceiveResetSkillRepl);
        SetHandler(MessageType.ChangeSkillSlotRepl, networkReceiver.ReceiveChangeSkillSlotRepl);
        SetHandler(MessageType.ChangeStanceRepl, networkReceiver.ReceiveChangeStanceRepl);
        SetHandler(MessageType.MultiDayRewardRepl, networkReceiver.ReceiveMultiDayRewardRepl);
        SetHandler(MessageType.ReceiveChapterRewardRepl, networkReceiver.ReceiveReceiveChapterRewardRepl);
        SetHandler(MessageType.ExtendInvenSlotRepl, networkReceiver.ReceiveExtendInvenSlotRepl);
        SetHandler(MessageType.PurchaseSkillPointRepl, networkReceiver.ReceivePurchaseSkillPointRepl);
        SetHandler(MessageType.ShowFriendInfoRepl, networkReceiver.ReceiveShowFriendInfoRepl);
        SetHandler(MessageType.RemoveItemNewMarkRepl, networkReceiver.ReceiveRemoveItemNewMarkRepl);
        SetHandler(MessageType.PurchaseMultiTicket, networkReceiver.ReceivePurchaseMultiTicket);
        SetHandler(MessageType.RisenRepl, networkReceiver.ReceiveRisenRepl);

        // Pvp 시즌당 
        SetHandler(MessageType.PvpRankRewardRepl, networkReceiver.ReceivePvpRankRewardRepl);
    }
    #endregion    


#region RECEIVE MSG
    /// <summary>
    /// Starts from the template item that GenerateItem returns for the server ID and copies the
    /// per-instance fields onto it. Stats, random options and jewels are then applied in that
    /// order, and finished with OptionSetting and JewelOptionSetting.
    /// </summary>
    public ItemData ParseItemInfo( blame_messages.ItemInfo itemInfo )
    {
        ItemData newItem = ItemManager.instance.GenerateItem((uint)itemInfo.id);

        newItem.m_lServerUniqueId = itemInfo.uid;
        newItem.m_lLevel = (int)itemInfo.level;
        newItem.m_fExp = itemInfo.exp;
        newItem.m_lGetTime = itemInfo.gettime;
        newItem.itemIsNew = itemInfo.isNew;
        newItem.m_eState = itemInfo.status; 
        newItem.SocketProp = itemInfo.socketProps;
        newItem.itemIsLock = itemInfo.islock;


        // Each stat value is a ratio applied to the item's base value. For example, baseItemAttack
        // 100 and a STAT_DAMAGE_MIN value of 0.8 give fITEM_FIX_ATTACK_MIN 80 and
        // itemAttackMinRatio 0.8. A repeated stat type overwrites the earlier entry, and
        // STAT_INVALID or unlisted types change nothing.
        for (int j = 0; j < itemInfo.stats.Count; ++j)
        {
            blame_messages.StatInfo stat = itemInfo.stats[j];
            switch ((blame_messages.StatType)stat.type)
            {
                case blame_messages.StatType.STAT_INVALID:
                    break;
                case blame_messages.StatType.STAT_DAMAGE_MIN:
                    {
                        newItem.fITEM_FIX_ATTACK_MIN = newItem.baseItemAttack * (float)stat.value;
                        newItem.itemAttackMinRatio = (float)stat.value;
                    }
                    break;
                case blame_messages.StatType.STAT_DAMAGE_MAX:
                    {
                        newItem.fITEM_FIX_ATTACK_MAX = newItem.baseItemAttack * (float)stat.value;
                        newItem.itemAttackMaxRatio = (float)stat.value;
                    }
                    break;
                case blame_messages.StatType.STAT_HP_MAX:
                    {
                        newItem.fITEM_FIX_MAX_HP = newItem.baseItemMaxHP * (float)stat.value;
                        newItem.itemMaxHPRatio = (float)stat.value;
                    }
                    break;
                case blame_messages.StatType.STAT_DEF:
                    {
                        newItem.fITEM_FIX_DEFENSE = newItem.baseItemDefense * (float)stat.value;
                        newItem.itemDefenseRatio = (float)stat.value;
                    }
                    break;
            }

        }
        // Runs after all stat ratios are in place and before options or jewels are added.
        ItemManager.instance.SetItemStat(newItem);


        // An option whose type has no AffectData from CDataManager.GetAffect is skipped, so the
        // item carries only recognised options.
        for (int j = 0; j < itemInfo.options.Count; ++j)
        {
            AffectData affect = CDataManager.GetAffect((int)itemInfo.options[j].type);
            if (affect != null)
            {
                affect.value = (float)itemInfo.options[j].value;
                newItem.m_randomOptions.Add(affect);
            }
        }

        // The jewel array is sized by the template's SocketCount, and each jewel lands at its
        // socket index. That index must be below SocketCount or the assignment throws. A jewel
        // whose option type is unknown is not placed at all, leaving its socket null.
        newItem.m_jewels = new ItemData[newItem.SocketCount];
        for (int j = 0; j < itemInfo.jewels.Count; ++j)
        {
            ItemData jewel = ItemManager.instance.GenerateItem((uint)itemInfo.jewels[j].id);
            AffectData affect = CDataManager.GetAffect((int)itemInfo.jewels[j].option.type);
            if (affect != null)
            {
                affect.value = (float)itemInfo.jewels[j].option.value;
                jewel.m_randomOptions.Add(affect);
                newItem.m_jewels[itemInfo.jewels[j].socket] = jewel;
            }
        }
        // Runs after all options and jewels are attached, so both settings see the complete lists.
        newItem.OptionSetting();
        newItem.JewelOptionSetting();    

        return newItem;
    }

    /// <summary>
    /// Materials carry only a template ID and a stack count. An empty jewel array sized by
    /// SocketCount is still created, so later code reading m_jewels sees an array.
    /// </summary>
    public ItemData ParseMaterialInfo( blame_messages.MaterialInfo materialInfo )
    {
        ItemData newMaterial = ItemManager.instance.GenerateItem((uint)materialInfo.material_index);
        newMaterial.m_nCurrentStackCount = materialInfo.remain;
        newMaterial.m_jewels = new ItemData[newMaterial.SocketCount];

        return newMaterial;
    }
#endregion

#region RAID RECEIVE
    /// <summary>
    /// Converts one server party member into a RaidMemberInfo. The party list slot at playerIdx is
    /// filled only when that slot has no name yet, and the member's flags update RaidManager and
    /// InGameManager. playerIdx must be a valid index into m_PartyMemberList.
    /// </summary>
    public RaidManager.RaidMemberInfo GetRaidMemberInfo( blame_messages.MultiMemberInfo memberInfo, int playerIdx )
    {
        RaidManager.RaidMemberInfo raidMemberInfo = new RaidManager.RaidMemberInfo();

        // When the new member has no equipment container, fresh PlayerInfo and EquipedItems
        // objects replace it so the assignments below have targets.
        if (raidMemberInfo.rMemInfo.curEquipItems == null)
        {      
            raidMemberInfo.rMemInfo = new PlayerInfo();
            raidMemberInfo.rMemInfo.curEquipItems = new EquipedItems();
        }

        

        raidMemberInfo.position = memberInfo.position;
        raidMemberInfo.rMemInfo.strName = memberInfo.name;
        raidMemberInfo.rMemInfo.level = memberInfo.level;
        {
            // Score and rank are copied only when the server marked them as present. Otherwise the
            // RaidMemberInfo defaults stay.
            if (memberInfo.pvp_win_scoreSpecified)
                raidMemberInfo.pvpScore = memberInfo.pvp_win_score;
            if (memberInfo.pvp_rankSpecified)
                raidMemberInfo.pvpRank = memberInfo.pvp_rank;
        }

        // Any class not listed leaves jobType at whatever the new PlayerInfo holds.
        switch (memberInfo.attrclass)
        {
        case blame_messages.CharacterClass.CLASS_RANGER:
                raidMemberInfo.rMemInfo.jobType = eCharacter.eArcher;
                break;
        case blame_messages.CharacterClass.CLASS_MAGICIAN:
                raidMemberInfo.rMemInfo.jobType = eCharacter.eWizard;
                break;
        case blame_messages.CharacterClass.CLASS_WARRIOR:
                raidMemberInfo.rMemInfo.jobType = eCharacter.eWarrior;
                break;
        default :
            break;
        }


        // Every item is parsed, but only those with status Worn are equipped. The rest are
        // discarded.
        for (int itemIdx = 0; itemIdx < memberInfo.items.Count; ++itemIdx)
        {
            ItemData item = ParseItemInfo(memberInfo.items[itemIdx]);
            if (memberInfo.items[itemIdx].status == blame_messages.ItemStatus.Worn)
            {
                raidMemberInfo.rMemInfo.curEquipItems.SetEquip(item);
            }
        }


        // Skill slots are built only when this party slot is still empty. A member already in the
        // list is returned without skill slots, and the list entry is not replaced.
        if (RaidManager.instance.m_PartyMemberList[playerIdx].rMemInfo.strName == null)
        {
            raidMemberInfo.rMemInfo.curSkillSlots = new long[raidMemberInfo.rMemInfo.m_nCurSkillCount];
            raidMemberInfo.rMemInfo.currentSkillSlotSoulStoneInfo = new CurrentSkillSlotSoulStoneInfo[raidMemberInfo.rMemInfo.m_nCurSkillCount];

            // Exactly six skill entries are read, so memberInfo.skills must hold at least six.
            // slot_no is 1-based: with m_nCurSkillCount 4, slot 3 goes to index 2 and slot 5 is
            // skipped. Each kept slot gets an empty soul-stone list.
            for (int skillIdx = 0; skillIdx < 6; ++skillIdx)
            {
                if (memberInfo.skills[skillIdx].slot_no <= raidMemberInfo.rMemInfo.m_nCurSkillCount)
                {
                    int nIndex = (int)memberInfo.skills[skillIdx].slot_no - 1;

                    raidMemberInfo.rMemInfo.curSkillSlots[nIndex] = memberInfo.skills[skillIdx].id;
                    
                    raidMemberInfo.rMemInfo.currentSkillSlotSoulStoneInfo[nIndex] = new CurrentSkillSlotSoulStoneInfo();
                    raidMemberInfo.rMemInfo.currentSkillSlotSoulStoneInfo[nIndex].nSoulStoneAbilityLinkIDList = new System.Collections.Generic.List<int>(); 
                }
            }

            RaidManager.instance.m_PartyMemberList[playerIdx] = raidMemberInfo;
        }

        // The member flagged with is_order becomes the raid master by name. Host play is switched
        // on only when that name equals the local player's, and it is never switched off here.
        if (memberInfo.is_order == true)
        {
            RaidManager.instance.m_MasterRaidName = memberInfo.name;

            // 방장일때.
            if (PlayerManager.instance.m_PlayerInfo[0].strName.Equals(memberInfo.name) == true)
                InGameManager.instance.m_bHostPlay = true;
        }

        // Overwritten by each member processed, so the last member converted decides the public
        // flag.
        RaidManager.instance.m_bPublicRaid = memberInfo.is_public;

        return raidMemberInfo;
    }
#endregion    
}
