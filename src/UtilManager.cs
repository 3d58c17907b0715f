using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using ObteVex;

/// <summary>
/// Shared helpers: splitting the data tables' cell texts, random numbers, math tables, times and
/// their display, and small UI and render fixes.
/// </summary>
public sealed class UtilManager : BaseManager
{
	// Data cells start with a backtick so the sheet keeps them as text: "`1,2,3".
	private const string CELL_MARK = "`";

	private static UtilManager m_Instance;

	// Sine of each whole degree, 0 to 360.
	public float[] m_SinTable;

	// The ticket point the top bar shows now.
	public eTICKETPOINT_STATE m_CurTpState = eTICKETPOINT_STATE.eVIEW_AP;

	public static UtilManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(UtilManager).Name).AddComponent<UtilManager>();
				}
				else
				{
					m_Instance = new UtilManager();
				}
				m_Instance.Initialize();
			}

			return m_Instance;
		}
	}

	public override void Initialize()
	{
		m_SinTable = new float[361];
		for (int i = 0; i < m_SinTable.Length; i++)
		{
			m_SinTable[i] = Mathf.Sin(i * Mathf.Deg2Rad);
		}
	}

	#region Data cells
	/// <summary>
	/// The text after the first delimiter, or the whole text when there is none: ("`", "`1,2")
	/// gives "1,2".
	/// </summary>
	public string SplitString(string strDelim, string strData)
	{
		if (string.IsNullOrEmpty(strData))
		{
			return string.Empty;
		}

		int nIndex = strData.IndexOf(strDelim, StringComparison.Ordinal);
		if (nIndex < 0)
		{
			return strData;
		}

		return strData.Substring(nIndex + strDelim.Length);
	}

	public string[] SplitStringArr(string strDelim, string strData)
	{
		if (string.IsNullOrEmpty(strData))
		{
			return new string[0];
		}

		return strData.Split(new string[] { strDelim }, StringSplitOptions.None);
	}

	public int[] SplitIntArr(string strDelim, string strData)
	{
		string[] values = SplitStringArr(strDelim, strData);
		int[] result = new int[values.Length];
		for (int i = 0; i < values.Length; i++)
		{
			result[i] = int.Parse(values[i].Trim(), CultureInfo.InvariantCulture);
		}

		return result;
	}

	public float[] SplitFloatArr(string strDelim, string strData)
	{
		string[] values = SplitStringArr(strDelim, strData);
		float[] result = new float[values.Length];
		for (int i = 0; i < values.Length; i++)
		{
			result[i] = float.Parse(values[i].Trim(), CultureInfo.InvariantCulture);
		}

		return result;
	}

	/// <summary>
	/// The values of a cell: ("`a,b", ",") gives { "a", "b" }.
	/// </summary>
	public string[] GetDataValue(string strData, string strDelim)
	{
		return SplitStringArr(strDelim, SplitString(CELL_MARK, strData));
	}

	/// <summary>
	/// A cell of groups: "`a,b|c,d" gives { { "a", "b" }, { "c", "d" } }.
	/// </summary>
	public List<List<string>> GetDataValueArr(string strData)
	{
		List<List<string>> datas = new List<List<string>>();

		string[] groups = GetDataValue(strData, "|");
		for (int i = 0; i < groups.Length; i++)
		{
			datas.Add(new List<string>(SplitStringArr(",", groups[i])));
		}

		return datas;
	}

	public string ReplaceStr(string strSource, string strFind, string strReplace)
	{
		return strSource.Replace(strFind, strReplace);
	}
	#endregion

	#region Numbers
	public float CalcPow(float fBase, float fExp)
	{
		return Mathf.Pow(fBase, fExp);
	}

	public float GetSqrt(int nValue)
	{
		return Mathf.Sqrt(nValue);
	}

	/// <summary>
	/// A whole number from nMin up to but not including nMax.
	/// </summary>
	public int Random(int nMin, int nMax)
	{
		return UnityEngine.Random.Range(nMin, nMax);
	}

	/// <summary>
	/// A number from fMin to fMax, both included.
	/// </summary>
	public float Random(float fMin, float fMax)
	{
		return UnityEngine.Random.Range(fMin, fMax);
	}

	/// <summary>
	/// True with a chance of nPercent out of 100.
	/// </summary>
	public bool RandomPercent(int nPercent)
	{
		return UnityEngine.Random.Range(0, 100) < nPercent;
	}

	/// <summary>
	/// An amount with thousands separators: 1234567 gives "1,234,567".
	/// </summary>
	public string GetGoodsString(long lValue)
	{
		return lValue.ToString("N0", CultureInfo.InvariantCulture);
	}
	#endregion

	#region Time
	/// <summary>
	/// Now, in whole seconds since 1970-01-01 UTC.
	/// </summary>
	public int GetCurrentTime()
	{
		return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}

	/// <summary>
	/// A server time (seconds since 1970-01-01 UTC) as local time.
	/// </summary>
	public DateTime GetDateTime(long lServerTime)
	{
		return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(lServerTime).ToLocalTime();
	}

	/// <summary>
	/// The first date after now of the series that starts at dtStart and steps nDays days.
	/// </summary>
	public DateTime GetNextDate(DateTime dtStart, int nDays)
	{
		DateTime dtNow = DateTime.Now;
		if (dtStart > dtNow)
		{
			return dtStart;
		}

		long lStep = TimeSpan.FromDays(nDays).Ticks;
		long lPassed = (dtNow - dtStart).Ticks / lStep + 1;
		return dtStart.AddTicks(lPassed * lStep);
	}

	/// <summary>
	/// Shows a count of seconds as minutes and seconds: 75 gives "01:15".
	/// </summary>
	public void DisPlayTimer(int nSeconds, ref UILabel lbTimer)
	{
		if (nSeconds < 0)
		{
			nSeconds = 0;
		}
		lbTimer.text = string.Format("{0:00}:{1:00}", nSeconds / 60, nSeconds % 60);
	}

	public void DisPlayTimerJustSecond(int nSeconds, ref UILabel lbTimer)
	{
		if (nSeconds < 0)
		{
			nSeconds = 0;
		}
		lbTimer.text = nSeconds.ToString();
	}
	#endregion

	#region Friends
	/// <summary>
	/// True when the played character has a game friend the player has not seen on the friend
	/// screen yet. While that screen is open, the friends it lists count as seen.
	/// </summary>
	public bool CheckNewGameFriend()
	{
		CharacterLobbyInfo charInfo = UserManager.instance.m_CurPlayingCharInfo;
		if (charInfo == null || charInfo.friends == null)
		{
			return false;
		}

		string strKey = "SeenGameFriends_" + charInfo.UniqueIndex;
		HashSet<string> seen = new HashSet<string>(SplitStringArr(",", PlayerPrefs.GetString(strKey, string.Empty)));

		bool bNew = false;
		List<string> listed = new List<string>();
		for (int i = 0; i < charInfo.friends.Count; i++)
		{
			string strUid = charInfo.friends[i].frienduid.ToString();
			listed.Add(strUid);
			if (!seen.Contains(strUid))
			{
				bNew = true;
			}
		}

		if (SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.Friend)
		{
			PlayerPrefs.SetString(strKey, string.Join(",", listed.ToArray()));
		}

		return bNew;
	}
	#endregion

	#region UI
	/// <summary>
	/// Shows the given ticket point on the top bar and remembers it for screens that show it again.
	/// </summary>
	public void SetTicketPointUI(eTICKETPOINT_STATE eState)
	{
		m_CurTpState = eState;

		UI_TopInfo topInfo = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.TopInfo) as UI_TopInfo;
		if (topInfo != null)
		{
			topInfo.SetTicketPointState(eState);
		}
	}

	/// <summary>
	/// Tints every widget of the button (its sprites and labels).
	/// </summary>
	public void ButtonImageAllColorChange(UIButton button, Color color)
	{
		UIWidget[] widgets = button.GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; i < widgets.Length; i++)
		{
			widgets[i].color = color;
		}
	}
	#endregion

	#region Render
	/// <summary>
	/// Points every material of the object's renderers at the shader of the same name found now,
	/// as objects loaded from asset bundles keep a copy that does not draw on the device.
	/// </summary>
	public void ResetShader(GameObject goTarget)
	{
		if (goTarget == null)
		{
			return;
		}

		Renderer[] renderers = goTarget.GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; i++)
		{
			Material[] materials = renderers[i].sharedMaterials;
			for (int j = 0; j < materials.Length; j++)
			{
				ResetShader(materials[j]);
			}
		}
	}

	public void ResetSkyBox()
	{
		ResetShader(RenderSettings.skybox);
	}

	/// <summary>
	/// Draws every material of the object's renderers in the given render queue.
	/// </summary>
	public void SetEffectRenderQueue(GameObject goEffect, int nRenderQueue)
	{
		Renderer[] renderers = goEffect.GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; i++)
		{
			Material[] materials = renderers[i].materials;
			for (int j = 0; j < materials.Length; j++)
			{
				if (materials[j] != null)
				{
					materials[j].renderQueue = nRenderQueue;
				}
			}
		}
	}

	private void ResetShader(Material material)
	{
		if (material == null || material.shader == null)
		{
			return;
		}

		Shader shader = Shader.Find(material.shader.name);
		if (shader != null)
		{
			material.shader = shader;
		}
	}
	#endregion
}
