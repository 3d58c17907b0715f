/*
 * Tests of CGPGS sign-in, driven by the GAME_PLAYER_ID environment variable. Login reports through
 * a callback that is expected to run before Login returns, since the asserts follow it with no
 * frames run. Dispose, called by xUnit after each test, logs out and restores the variable saved
 * when the instance was built.
 */
using System;
using SOLVITIX;
using UnityEngine;
using Xunit;

namespace Tests.Services
{
	// SOLVITIX.CGPGS on Google Play Games: the player named by GAME_PLAYER_ID is signed in; without it, nobody.
	[Collection("Engine")]
	public class SignInTests : IDisposable
	{
		/// <summary>
		/// Read when xUnit builds the instance, so it holds the value from before the test changed
		/// it.
		/// </summary>
		readonly string m_savedPlayerId = Environment.GetEnvironmentVariable("GAME_PLAYER_ID");

		public SignInTests()
		{
			EngineHost.Reset();
		}

		public void Dispose()
		{
			if (CGPGS.Authenticated)
				CGPGS.Logout();
			Environment.SetEnvironmentVariable("GAME_PLAYER_ID", m_savedPlayerId);
		}

		[Fact]
		public void CGPGS_SignsInThePlayerTheSettingNames()
		{
			Environment.SetEnvironmentVariable("GAME_PLAYER_ID", "player-7");
			bool? signedIn = null;

			CGPGS.Login(b => signedIn = b);

			Assert.True(signedIn);
			Assert.Equal("player-7", CGPGS.USER_ID);
		}

		[Fact]
		public void CGPGS_WithoutThePlayerSettingIsNotSignedIn()
		{
			// Setting the variable to null removes it from the process environment.
			Environment.SetEnvironmentVariable("GAME_PLAYER_ID", null);
			bool? signedIn = null;

			CGPGS.Login(b => signedIn = b);

			Assert.False(signedIn);
			// With nobody signed in, the user id is an empty string, not null.
			Assert.Equal(string.Empty, CGPGS.USER_ID);
		}
	}
}
