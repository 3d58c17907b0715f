using UnityEngine;

public class NpcTestToolController : MonoBehaviour
{
	public int				m_nNpcCode		= 10001;

	/// <summary>
	/// Registers the test tool UI with SceneManager before any Start runs.
	/// </summary>
	void Awake()
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.NpcTestTool);
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
