using UnityEngine;
using Xunit;

namespace Tests.Services
{
	// AppStart on the phone's permissions (SelreTix.NBGSNativeUtil): the first start asks for them, and
	// the game goes on to the Logo scene once the player has accepted.
	[Collection("Engine")]
	public class PermissionTests
	{
		public PermissionTests()
		{
			EngineHost.Reset();
		}

		[Fact]
		public void AppStart_FirstStartAsksForPermissionsThenLoadsLogo()
		{
			bool logoLoaded = false;
			EngineHost.RegisterScene("Logo", () => logoLoaded = true);
			PlayerPrefs.DeleteKey("IsConfirmPermission");
			GameObject root = new GameObject("AppStart");
			GameObject perm = new GameObject("UI_Permissions");
			perm.transform.parent = root.transform;
			GameObject panel = new GameObject("Panel");
			panel.transform.parent = perm.transform;
			GameObject button = new GameObject("Button");
			button.transform.parent = panel.transform;
			button.AddComponent<UIButton>();

			root.AddComponent<AppStart>();
			EngineHost.Frame();
			Assert.True(perm.activeSelf);
			Assert.False(logoLoaded);

			button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			EngineHost.Frame();

			Assert.True(logoLoaded);
			Assert.Equal(1, PlayerPrefs.GetInt("IsConfirmPermission", 0));
		}
	}
}
