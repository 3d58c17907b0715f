/*
 * Checks with a server endpoint whether this client version may continue, then starts networking
 * or ends the app. Initialize runs checkIP, which builds the URL from the GAME_SERVER_HOST
 * environment variable or a fallback host, plus CLIENT_VERSION, and parses the JSON reply into a
 * Response. On status 0 it records the host, starts StartProcess on MainManager and initializes
 * NetworkManager. StartProcess waits, then polls each frame until the network connects and
 * switches the main flow to the title. A request error, an unparsable reply or a nonzero status
 * each shows a one-button popup that exits the app.
 */
using UnityEngine;
using System.Collections;
using ServerResponse;

public sealed class LogoManager : ObteVex.BaseManager
{
    private static LogoManager m_Instance;
    
    /// <summary>
    /// Seconds StartProcess waits before it starts polling for a connection.
    /// </summary>
    private readonly float m_fTimer = 2.0f;

    /// <summary>
    /// Created on first use, on its own GameObject through CreateManager when MainManager exists.
    /// </summary>
    public static LogoManager instance
    {
        get
        {
            if (m_Instance == null)
            {
                if (MainManager.instance != null)
                {
                    m_Instance = CreateManager(typeof(LogoManager).Name).AddComponent<LogoManager>();
                }
                else
                {
                    m_Instance = new LogoManager();
                }
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Set only on status 0, to the host part before the first ':'; "host:8080" gives "host".
    /// </summary>
    public string switchedServerIP { get; private set; }

    public override void Initialize()
    {
        StartCoroutine(checkIP());
    }

    IEnumerator checkIP()
    {
        // The environment variable wins when set; the client version fills the version query
        // parameter.
        var url = string.Format("http://" + (System.Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "203.0.113.10") + "/server_check2.php?version={0}"
            , NetworkManager.instance.networkSender.CLIENT_VERSION);

        UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Get(url);
        yield return www.Send();
        if (www.isError)
        {
            PopupManager.instance.ShowPopupOneButton("네트워크 연결이 실패하였습니다\n게임을 종료합니다.\n잠시후 다시 시도해 주세요.",
                CDataManager.m_LocalText["ok"], () => { MainManager.instance.ApplicationExit(); }, false);
        }
        else
        {
            var wwwText = www.downloadHandler.text;
            Debug.Log(wwwText);
            Response serverResponse = null;
            // JsonUtility throws ArgumentException on malformed text; swallowing it leaves
            // serverResponse null, which leads to the same exit popup below.
            try
            {
                serverResponse = JsonUtility.FromJson<ServerResponse.Response>(wwwText);
            }
            catch (System.ArgumentException)
            {
            }
            if (serverResponse == null)
            {
                PopupManager.instance.ShowPopupOneButton("네트워크 연결이 실패하였습니다\n게임을 종료합니다.\n잠시후 다시 시도해 주세요.",
                    CDataManager.m_LocalText["ok"], () => { MainManager.instance.ApplicationExit(); }, false);
                yield break;
            }
            int server_status = serverResponse.server_status;
            string message = serverResponse.message;
            // Only zero continues; any other status shows the server's own message with an exit
            // button.
            if (server_status == 0)
            {
                switchedServerIP = (System.Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "203.0.113.10").Split(':')[0];                
                // StartProcess begins with a wait, so the NetworkManager.Initialize call on the
                // next line runs during that wait.
                MainManager.instance.StartCoroutine(StartProcess(m_fTimer));
                NetworkManager.instance.Initialize();
            }
            else
            {
                PopupManager.instance.ShowPopupOneButton(
                    message,
                    CDataManager.m_LocalText["ok"],
                    () => { MainManager.instance.ApplicationExit(); },
                    false);
            }
        }
    }

    public override void Process()
    {
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    public IEnumerator StartProcess(float fTimer)
    {
        yield return new WaitForSeconds(fTimer);

        while (true)
        {
            // Yields one frame per pass; there is no timeout, so it keeps polling until connected.
            yield return true;

            if (NetworkManager.instance.network != null &&
                NetworkManager.instance.network.Connected == true)
            {
                LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eTITLE);
                break;
            }
        }
    }
}
