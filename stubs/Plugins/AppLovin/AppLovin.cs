// Stand-in for the AppLovin plug-in (AppLovin): the ad network. Its events reach the game as
// SendMessage("onAppLovinEventReceived", event) on the object named by SetUnityAdListener, over the host's
// frames: after InitializeSdk an interstitial loads (LOADEDINTER); ShowInterstitial displays it
// (DISPLAYEDINTER), plays it for AdSeconds and hides it as watched (HIDDENINTER), then loads the next.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AppLovin
{
	/// <summary>How long a shown ad plays, in unscaled seconds of the host's frames.</summary>
	public static float AdSeconds = 0.5f;

	static string s_listener;
	static bool s_initialized;
	static bool s_loaded;
	static readonly List<(float at, Action action)> s_later = new List<(float, Action)>();

	public static void InitializeSdk()
	{
		if (s_initialized)
			return;
		s_initialized = true;
		Later(0f, Load);
	}

	public static void SetUnityAdListener(string gameObjectName)
	{
		s_listener = gameObjectName;
	}

	public static void ShowInterstitial()
	{
		if (!s_loaded)
		{
			Later(0f, () => Send("LOADINTERFAILED"));
			return;
		}
		s_loaded = false;
		Later(0f, () => Send("DISPLAYEDINTER"));
		Later(AdSeconds, () =>
		{
			Send("HIDDENINTER");
			Load();
		});
	}

	static void Load()
	{
		s_loaded = true;
		Send("LOADEDINTER");
	}

	static void Send(string ev)
	{
		GameObject listener = string.IsNullOrEmpty(s_listener) ? null : GameObject.Find(s_listener);
		if (listener != null)
			listener.SendMessage("onAppLovinEventReceived", ev, SendMessageOptions.DontRequireReceiver);
	}

	static void Later(float seconds, Action action)
	{
		s_later.Add((Time.realtimeSinceStartup + seconds, action));
		EngineHost.OnFrame -= Tick;
		EngineHost.OnFrame += Tick;
	}

	static void Tick()
	{
		var due = s_later.FindAll(l => l.at <= Time.realtimeSinceStartup);
		s_later.RemoveAll(l => l.at <= Time.realtimeSinceStartup);
		foreach (var l in due)
			l.action();
	}
}
