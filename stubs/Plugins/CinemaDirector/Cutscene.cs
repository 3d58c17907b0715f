// Stand-in for the CinemaDirector plug-in's CinemaDirector.Cutscene: a timeline that plays over the host's
// frames. Play starts it; it runs by the scaled frame time and, once its Duration has passed, stops and
// raises CutsceneFinished. Its track groups are the TrackGroup components of its children, one a child, read by
// index; a blank cutscene (its prefab not shipped) answers an index past them with blank groups up to it, as a
// blank object answers Find.
using System;
using UnityEngine;

namespace CinemaDirector
{
	public delegate void CutsceneHandler(object sender, CutsceneEventArgs e);

	public class CutsceneEventArgs : EventArgs
	{
	}

	public class Cutscene : MonoBehaviour
	{
		public enum CutsceneState
		{
			Inactive,
			Playing,
			Paused,
		}

		/// <summary>The timeline's length in seconds, as authored on the cutscene.</summary>
		public float Duration = 5f;

		public event CutsceneHandler CutsceneFinished;

		public CutsceneState State { get; private set; }

		/// <summary>Seconds played since Play.</summary>
		public float RunningTime { get; private set; }

		public TrackGroupList TrackGroups => new TrackGroupList(this);

		public void Play()
		{
			if (State == CutsceneState.Inactive)
			{
				RunningTime = 0f;
				State = CutsceneState.Playing;
			}
			else if (State == CutsceneState.Paused)
			{
				State = CutsceneState.Playing;
			}
		}

		public void Pause()
		{
			if (State == CutsceneState.Playing)
				State = CutsceneState.Paused;
		}

		public void Stop()
		{
			State = CutsceneState.Inactive;
			RunningTime = 0f;
		}

		void Update()
		{
			if (State != CutsceneState.Playing)
				return;
			RunningTime += Time.deltaTime;
			if (RunningTime < Duration)
				return;
			RunningTime = Duration;
			State = CutsceneState.Inactive;
			CutsceneFinished?.Invoke(this, new CutsceneEventArgs());
		}
	}
}
