// Stand-in for the CinemaDirector plug-in's CinemaDirector.TrackGroup and ActorTrackGroup: a cutscene's
// group of tracks, and the group whose tracks act on one actor (the Transform it drives); a cutscene's groups
// read by index (Cutscene.TrackGroups).
using System.Collections.Generic;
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

	public sealed class TrackGroupList
	{
		readonly Cutscene m_Cutscene;

		internal TrackGroupList(Cutscene cutscene) => m_Cutscene = cutscene;

		public TrackGroup this[int index]
		{
			get
			{
				var groups = new List<TrackGroup>();
				foreach (TrackGroup group in m_Cutscene.GetComponentsInChildren<TrackGroup>(true))
					if (!groups.Exists(g => g.gameObject == group.gameObject))
						groups.Add(group);
				// Find gives a blank child on a blank cutscene only.
				for (int i = groups.Count; i <= index && m_Cutscene.transform.Find("TrackGroup" + i) is Transform blank; i++)
					groups.Add(blank.GetComponent<TrackGroup>());
				return groups[index];
			}
		}
	}
}
