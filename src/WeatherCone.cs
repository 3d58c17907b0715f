/*
 * Keeps a weather cone effect on the camera that is actually rendering and scrolls a material
 * value each frame. It also lowers the cone depending on how far that camera looks up or down.
 */
using UnityEngine;
using ObteVex;

public class WeatherCone : KSMono 
{
	private Transform MyTransForm =null;
	private Transform CamTransForm =null;
	public Material m_Mat =null;
	private float m_fScroll =0f;
	private Camera m_CurCam =null;

	// Use this for initialization
	void Start () 
	{
		MyTransForm =transform;
		CamTransForm =Camera.main.transform;

		m_fScroll =0f;
		m_CurCam =Camera.main;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// When the main camera renders no layers, the cone follows the first other active camera
		// instead. It switches back once the main camera renders again.
		if(Camera.main.cullingMask ==0)
		{
			if(m_CurCam ==Camera.main)
			{
				for(int i = 0; i < Camera.allCamerasCount; i++)
				{
					if(Camera.allCameras[i].isActiveAndEnabled == true && Camera.main != Camera.allCameras[i])
					{
						m_CurCam =Camera.allCameras[i];
						CamTransForm =m_CurCam.transform;
						break;
					}
				}
			}
		}
		else if(m_CurCam !=Camera.main)
		{
			m_CurCam =Camera.main;
			CamTransForm =Camera.main.transform;
		}
		
		MyTransForm.position =CamTransForm.position;
		
		// Grows by 0.7 per second and resets to 0 once past 1, a cycle of roughly 1.4 seconds.
		m_fScroll +=0.7f * Time.deltaTime;
		if(m_fScroll > 1f)
			m_fScroll =0f;
		
		m_Mat.SetFloat("_DeltaSpeed", m_fScroll);
		
		
		// Looking level or up drops the cone a full 5 units. Looking down by 10 degrees drops it
		// 2.5 units (5 × (1 − 10/20)), and looking down more steeply than 20 degrees does not drop
		// it.
		if(CamTransForm.forward.y <0f)
		{
			float dir =Vector3.Angle(CamTransForm.forward, new Vector3(CamTransForm.forward.x, 0f, CamTransForm.forward.z));
			
			if(dir <= 20)
			{
				MyTransForm.position -=new Vector3(0f, 5f, 0f) * (1f - dir /20.0f);
			}
		}
		else
			MyTransForm.position -=new Vector3(0f, 5f, 0f);
	}
	
	protected override void Destroy ()
	{
		base.SafeRelease(MyTransForm);
		base.SafeRelease(CamTransForm);
		base.SafeRelease(m_Mat);
		base.SafeRelease(m_fScroll);
		base.SafeRelease(m_CurCam);
	}
}
