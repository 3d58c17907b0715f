/*
 * Checks that the start scene's load fills the static data tables from the shipped files. Each
 * test points the player-prefs store at a new temporary file through an environment variable and
 * resets the engine host. It then runs the start and one frame before reading the tables. Dispose
 * resets the host again, puts the variable back and deletes the file, so no run sees another run's
 * saved prefs.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Tests.Data
{
	// The tables as the start loads them: the Logo scene's MainManager runs CDataManager.Init and the
	// managers' loads, reading Resources/Data through the engine.
	[Collection("Engine")]
	public class GameDataTests : IDisposable
	{
		/// <summary>
		/// A new name for each test instance, so no earlier run's saved prefs are ever read.
		/// </summary>
		readonly string m_prefs = Path.Combine(Path.GetTempPath(), "data-" + Guid.NewGuid().ToString("N") + ".json");
		/// <summary>
		/// Read once when the instance is built, so Dispose can put back whatever value the process
		/// had, null included.
		/// </summary>
		readonly string m_savedPrefs = Environment.GetEnvironmentVariable("GAME_PLAYERPREFS");

		public GameDataTests()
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

		[Fact]
		public void TheStartFillsTheDataFromTheShippedTables()
		{
			PlayerPrefs.SetInt("IsConfirmPermission", 1);
			Scenes.Start();
			// One frame lets the start scene's objects wake; the MainManager lookup below fails if
			// the scene never loaded.
			EngineHost.Frame();
			Assert.True(GameObject.Find("MainManager") != null);

			MapData first = CDataManager.MapDatas[0];
			Assert.Equal((10001, "Stage 1", "Stage_10001", 10002), (first.StageIndex, first.StageName, first.SpawnBinFile, first.NextStage));

			PlayerStanceInfo stance = PlayerManager.instance.m_PlayerStanceData[1][1];
			Assert.Equal((12, "Warrior stance 2", 10), (stance.m_nStanceID, stance.m_strStanceName, stance.m_nStanceOpenLV));
			Assert.Equal(new[] { 1101, 1102, 1103 }, stance.m_nNormalAttackID);
		}
	}
}
