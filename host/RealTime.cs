// The host's frames in real time: the engine steps its clock by a fixed frame time (EngineHost.FrameTime),
// and the engine's clock follows the real one, so each frame waits for the real time it stands for. What
// the game times by its own clock (a free fight's countdown) then ends with what the servers time by the
// real one (the fight's end).
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Host
{
	public static class RealTime
	{
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		static double s_Played;

		// Runs the frames of that many seconds, none ahead of the real clock.
		public static void Run(float seconds)
		{
			for (float left = seconds; left > 1E-05f && !EngineHost.QuitRequested; left -= EngineHost.FrameTime)
			{
				EngineHost.Frame();
				s_Played += EngineHost.FrameTime;
				double ahead = s_Played - s_Clock.Elapsed.TotalSeconds;
				if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
			}
		}

		// No frames ran while the player was away: the game's clock goes on from now.
		public static void Resume() => s_Played = s_Clock.Elapsed.TotalSeconds;
	}
}
