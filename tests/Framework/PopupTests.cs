using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
	// The common popups as their callers open them, answered with a touch on each button.
	[Collection("Engine")]
	public class PopupTests : IDisposable
	{
		readonly string m_prefs = Path.Combine(Path.GetTempPath(), "popup-" + Guid.NewGuid().ToString("N") + ".json");
		readonly string m_savedPrefs = Environment.GetEnvironmentVariable("GAME_PLAYERPREFS");

		public PopupTests()
		{
			Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", m_prefs);
			EngineHost.Reset();
		}

		public void Dispose()
		{
			EngineHost.Reset();
			Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", m_savedPrefs);
			File.Delete(m_prefs);
		}

		// Touches the button of the open popup, then runs a frame (a destroyed popup goes at its end).
		static void Click(Component popup, string button)
		{
			popup.transform.Find(button).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			EngineHost.Frame();
		}

		[Fact]
		public void EachButtonRunsItsCallbackAndClosesThePopup()
		{
			string answer = null;
			PopupManager popups = PopupManager.instance;

			popups.ShowPopupOneButton("Saved.", "OK", () => answer = "ok");
			UI_PopupOneButton one = popups.m_PopupOneButton;
			Click(one, "Bt_OK");
			Assert.Equal("ok", answer);
			Assert.True(one == null && popups.m_PopupOneButton == null);

			foreach (string button in new[] { "Bt_Left", "Bt_Right" })
			{
				popups.ShowPopupTwoButton("Leave?", "Cancel", "OK", () => answer = "Bt_Left", () => answer = "Bt_Right");
				UI_PopupTwoButton two = popups.m_PopupTwoButton;
				Click(two, button);
				Assert.Equal(button, answer);
				Assert.True(two == null && popups.m_PopupTwoButton == null);
			}
		}
	}
}
