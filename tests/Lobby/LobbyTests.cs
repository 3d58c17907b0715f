using System;
using UnityEngine;
using Xunit;
using Tests.Features;

namespace Tests.Lobby
{
	// The lobby's buttons (UI_MyLobby and its top bar UI_TopInfo), touched as a player touches them.
	[Collection("Engine")]
	public class LobbyTests
	{
		[Fact]
		public void TheOptionScreenOpensInTheLobbyAndItsGoogleLinkKeepsTheGuestsCharacter()
		{
			string savedPlayer = Environment.GetEnvironmentVariable("GAME_PLAYER_ID");
			Environment.SetEnvironmentVariable("GAME_PLAYER_ID", "google-" + Guid.NewGuid().ToString("N"));
			try
			{
				using var game = new FeatureGame();
				FeatureGame.Click("UIRoot/UI_TopInfo/Bt_Option");
				FeatureGame.Click("UIRoot/UI_Option/Panel/Bt_Google");
				FeatureGame.Click("UIRoot/UI_PopupTwoButton/Bt_Right");
				string googleId = Environment.GetEnvironmentVariable("GAME_PLAYER_ID");
				FeatureGame.Until(() => game.Server.State.Accounts.ContainsKey(googleId)
					&& SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.MyLobby && GameObject.Find("UIRoot/UI_MyLobby") != null, 20);
				Assert.Same(game.Hero, game.Server.State.Accounts[googleId].Characters[0]);
			}
			finally
			{
				if (SOLVITIX.CGPGS.Authenticated)
					SOLVITIX.CGPGS.Logout();
				Environment.SetEnvironmentVariable("GAME_PLAYER_ID", savedPlayer);
			}
		}
	}
}
