using UnityEngine;

/// <summary>
/// A character standing in the village: the name its list button shows. Talking to it goes through
/// TalkManager.TalkTo.
/// </summary>
public class VillageCharacterInfo : MonoBehaviour
{
	public string m_strName;
}
