/*
 * Shows the hidden child objects of this trigger area and plays an optional clip the first time a
 * collider on the Character layer enters. Awake deactivates all children and adds an AudioSource
 * only when a clip is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapEventArea : MonoBehaviour
{

	private List<GameObject> m_gobjEventList;

	private bool m_bEvent;

	public AudioClip m_audioclip;
	AudioSource m_as;

	// Use this for initialization
	void Awake ()
	{
		m_gobjEventList = new List<GameObject>();

		for(int i=0 ; i<transform.childCount ; i++)
		{
			m_gobjEventList.Add (transform.GetChild(i).gameObject);
			// Children start inactive so they appear only when the trigger fires.
			m_gobjEventList[i].gameObject.SetActive(false);
		}

		if(m_audioclip != null)
		{
			m_as=gameObject.AddComponent<AudioSource>();
			m_as.clip = m_audioclip;
		}
	}

	// OnTriggerEnter
	public void OnTriggerEnter(Collider p_Collider)
	{
		// Only the first Character-layer entry sets the flag; other layers leave it unset.
		if( !m_bEvent)
		{
			if(p_Collider.gameObject.layer == LayerMask.NameToLayer("Character"))
			{
				for(int i=0 ; i<m_gobjEventList.Count ; i++)
				{
				if(!m_gobjEventList[i].activeSelf)
					m_gobjEventList[i].SetActive (true);
				}

				if(m_as != null)
				{
					m_as.Play ();
				}
				m_bEvent = true;
			}
		}
	}
}
