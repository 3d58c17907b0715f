// Stand-in for the CinemaDirector plug-in's CinemaDirector.TrackGroup and ActorTrackGroup: a cutscene's
// group of tracks, and the group whose tracks act on one actor (the Transform it drives).
using UnityEngine;

namespace CinemaDirector
{
	public class TrackGroup : MonoBehaviour
	{
	}

	public class ActorTrackGroup : TrackGroup
	{
		[SerializeField]
		Transform actor;

		public Transform Actor
		{
			get => actor;
			set => actor = value;
		}
	}
}
