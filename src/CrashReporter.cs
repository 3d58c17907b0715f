using UnityEngine;  
using System.Collections;  
using System.Collections.Generic;  

/// <summary>
/// Keeps the latest logs and uploads them with a screenshot and device details when an exception is
/// logged.
/// </summary>
public class CrashReporter : MonoBehaviour { 
	public static CrashReporter instance = null;

	private int reportsSent = 0;
	private bool m_bSend =false;

	private string ReportURL =string.Empty;
	
	//Debug Logcat 분류
	public bool IncludeDebugLogCalls = true;  
	public bool IncludeDebugLogWarningCalls = true;  
	public bool IncludeDebugLogErrorCalls = true;  
	
	public int AmountOfLogCallsToDisplay = 10;  
	public List<string> OutputList = new List<string>();  
	
	public string m_strId = string.Empty;
	
	/// <summary>  
	/// Maximum report amount before cooldown coroutine is initiated, which also resets after a while.  
	/// </summary>  
	private int reportAmountThreshold = 3;
	
	/// <summary>  
	/// Time until we reset report amount to zero.  
	/// </summary>  
	private float reportTimeThreshold = 5f;
	
	/// <summary>  
	/// Time until we reset report amount to zero.  
	/// </summary>  
	private float timeout = 30f;
	
	/// <summary>  
	/// Our GUI prompt rectangle.  
	/// </summary>  
	private Rect promptRect = new Rect(Screen.width / 2 - 100, Screen.height / 2, 200, 200);  

	void Awake () 
	{       
		// Any server IP containing "192.168.1" sends reports to the local endpoint; all others
		// send to the public one.
		if(!NetworkManager.instance.m_strServerIp.Contains("192.168.1"))
			ReportURL = System.Environment.GetEnvironmentVariable("GAME_SERVER_HOST") is string strHost
				? "http://" + strHost + "/crashreport/crashreport.php" : "ftp://203.0.113.20/crashreport/crashreport.php";
		else
			ReportURL = "ftp://192.168.1.99/crashreport/crashreport.php";
		
		// Only the first instance survives scene loads, and later copies are destroyed. The report
		// URL is still set before this check.
		if(instance == null) 
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		} 
		else 
		{
			Destroy(gameObject);
		}
	}
	
	/// <summary>  
	/// Register for log message callbacks.  
	/// </summary>  
	public void OnEnable()  
	{  
		// Only one log callback can be registered, so only the kept instance sets or clears it.
		if (instance == this)
			Application.RegisterLogCallback(HandleLog);  
	}  
	
	/// <summary>  
	/// Unregister log message callback method when disabling this game object.  
	/// </summary>  
	private void OnDisable()  
	{  
		if (instance == this)
			Application.RegisterLogCallback(null);  
	}  
	
	/// <summary>  
	/// We listen to log messages if they should be added to our list,  
	/// and if they are exceptions and that we are not still waiting for response,  
	/// we initiate a corutine that sends off the debug info.  
	/// </summary>  
	private void HandleLog(string logString, string stackTrace, LogType logType)  
	{  
		switch (logType)  
		{  
		case LogType.Log:  
			if (!IncludeDebugLogCalls) return;  
			break;  
		case LogType.Warning:  
			if (!IncludeDebugLogWarningCalls) return;  
			break;  
		case LogType.Error:  
			if (!IncludeDebugLogErrorCalls) return;  
			break;  
		}  
		
		
		// The newest entry goes first, and the list is cut to AmountOfLogCallsToDisplay, so with
		// 10 the eleventh-oldest entry is removed.
		OutputList.Insert(0, "---------------------------------------------------\n" + logType + " at " + Time.realtimeSinceStartup + " seconds\n" + logString + "\n" + stackTrace);  
		if (OutputList.Count > AmountOfLogCallsToDisplay)  
			OutputList.RemoveRange(AmountOfLogCallsToDisplay, OutputList.Count - AmountOfLogCallsToDisplay);  
		
		if (logType == LogType.Exception)  
		{  
			// The first two exceptions inside 5 seconds send reports, and each one restarts the 5
			// second reset. From the third on, sending stops until a 30 second wait sets the count
			// back to zero.
			reportsSent++;  
			
			if (reportsSent < reportAmountThreshold)  
			{  
				// The coroutines are started by name so that StopCoroutine with a string can
				// cancel them.
				StopCoroutine("StartReportCooldown");  
				StartCoroutine("StartReportCooldown");  
				StartCoroutine(SendDebugToServer());  
			}  
			else  
			{  
				StopCoroutine("StartReportCooldown");  
				StopCoroutine("StartReportTimeout");  
				StartCoroutine("StartReportTimeout");  
			}  
			if(!Application.isEditor)
				WeCrashed();
		} 
	}  

    void WeCrashed ()
    {
    }

	/// <summary> 
	/// If we have sent a lot of reports in a small amount of time,  
	/// we give the report prompt a cooldown time until it shows up again.  
	/// </summary>  
	private IEnumerator StartReportCooldown()  
	{  
		yield return new WaitForSeconds(reportTimeThreshold);  
		reportsSent = 0;  
	}  
	
	/// <summary>  
	/// If we have sent to many report in a session, reset the counter when timeout is reached.  
	/// This function is to give the coroutine some dummy work to do.  
	/// </summary>  
	private IEnumerator StartReportTimeout()  
	{  
		yield return new WaitForSeconds(timeout);  
		reportsSent = 0;  
	}  
	
	
	/// <summary>  
	/// Build a bug report with screenshot and debug output and send it to the report server.  
	/// </summary>  
	private IEnumerator SendDebugToServer()  
	{  
		// This flag is never cleared, so only one report is sent for the lifetime of this object.
		if (!m_bSend)  
		{
			m_bSend = true;
			// The screenshot is read once the frame is drawn.
			yield return new WaitForEndOfFrame();
			WWWForm bugReport = new WWWForm();  

			bugReport.AddField("image", GetScreenShot());
			bugReport.AddField("version", "Version : 0.0.1");
			bugReport.AddField("devicemodel", "Device Model : " + SystemInfo.deviceModel);
			bugReport.AddField("id", "ID : " + m_strId);
			bugReport.AddField("charactername", "Character Name : " + GetCharacterName());
			bugReport.AddField("network", "Network : " + GetNetwork());
			bugReport.AddField("debug", GetError());

			WWW www =new WWW(ReportURL, bugReport);
			yield return www;
		}
	}  
	
	/// <summary>  
	/// Gets the debug output from the debug list, and prepare them for sending to server.  
	/// </summary>  
	private string GetError()  
	{  
		string debugInfo = string.Empty;
		for (int i = 0; i < OutputList.Count; i++)  
			debugInfo += OutputList[i];  

		return debugInfo;  
	}  
	
	/// <summary>  
	/// Take a screenshot and encode the bytes to a string.  
	/// </summary>  
	private string GetScreenShot()  
	{  
		//Take screenshot  
		Texture2D screenshot = new Texture2D(Screen.width, Screen.height);  
		// ReadPixels reads the frame just drawn (SendDebugToServer waits for its end).
		screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);  
		screenshot.Apply();  
		
		//resize  
		screenshot = ScaleTexture(screenshot, Screen.width / 2, Screen.height / 2);  
		
		//encode  
		return System.Convert.ToBase64String(screenshot.EncodeToPNG());  
	}  
	
	/// <summary>  
	/// Makes a returning texture smaller to save storage space.  
	/// </summary>  
	private Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)  
	{  
		Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);  
		Color[] pixels = result.GetPixels(0);  
		// Each target pixel maps to normalized coordinates, row major: index i gives column i %
		// width and row i / width.
		float incX = (1.0f / (float)targetWidth);  
		float incY = (1.0f / (float)targetHeight);  
		for (int i = 0; i < pixels.Length; i++)  
		{  
			pixels[i] = source.GetPixelBilinear(incX * ((float)i % targetWidth), incY * Mathf.Floor(i / targetWidth));  
		}  
		result.SetPixels(pixels, 0);  
		result.Apply();  
		return result;  
	}  
	
	/// <summary>  
	/// Get user's network connection type.  
	/// </summary>  
	private string GetNetwork()  
	{  
		if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)  
			return "3G or LTE";  
		
		else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)  
			return "wifi";  
		
		else  
			return "?";  
	}  
	
	private string GetCharacterName()  
	{
		string characterName =string.Empty;
		if(PlayerManager.instance!=null && PlayerManager.instance.m_PlayerInfo!=null && PlayerManager.instance.m_PlayerInfo.Count>0 && PlayerManager.instance.m_PlayerInfo[0]!=null)
			characterName =PlayerManager.instance.m_PlayerInfo[0].strName;
	
		return characterName;
	}  
} 
