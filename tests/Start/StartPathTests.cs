using System;
using System.IO;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

namespace Tests.Start
{
	// The start path driven as the host drives it: the host's scenes, frames, and clicks sent as touches.
	[Collection("Engine")]
	public class StartPathTests : IDisposable
	{
		readonly string m_prefs = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N") + ".json");
		readonly string m_savedPrefs = Environment.GetEnvironmentVariable("GAME_PLAYERPREFS");

		public StartPathTests()
		{
			Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", m_prefs);
			EngineHost.Reset();
			FreshPhone();
		}

		// The phone's permissions not yet confirmed, as on a new install.
		static void FreshPhone() =>
			typeof(SelreTix.NBGSNativeUtil).GetField("m_inst", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

		public void Dispose()
		{
			EngineHost.Reset();
			FreshPhone();
			Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", m_savedPrefs);
			File.Delete(m_prefs);
		}

		static void Click(string path)
		{
			GameObject go = GameObject.Find(path);
			Assert.True(go != null, "no active object at " + path);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			for (int i = 0; i < 5; i++) EngineHost.Frame();
		}

		static string ActiveScene() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

		[Fact]
		public void PermissionPromptLeadsToTheLogo()
		{
			Scenes.Start();
			Assert.Equal(Scenes.First, ActiveScene());
			Assert.True(GameObject.Find("AppStart/UI_Permissions") != null);

			Click("AppStart/UI_Permissions/Panel/Button");

			Assert.Equal("Logo", ActiveScene());
			Assert.True(GameObject.Find("MainManager") != null);
			Assert.Equal(1, PlayerPrefs.GetInt("IsConfirmPermission"));
		}

		[Fact]
		public void ConfirmedPermissionGoesStraightToTheLogo()
		{
			PlayerPrefs.SetInt("IsConfirmPermission", 1);

			Scenes.Start();
			EngineHost.Frame();

			Assert.Equal("Logo", ActiveScene());
			Assert.Null(GameObject.Find("AppStart"));
		}
	}
}
