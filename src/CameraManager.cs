/*
 * Drives a follow camera through three transforms: this camera, a parent holding an Animator for
 * scripted camera moves, and a grandparent rig (m_tfCameraMove) that LateUpdate eases toward a
 * goal worked out from the player character, the view mode and a zoom distance. Setup is lazy:
 * AllSettingCheck fills in one missing reference per frame and holds back all movement until every
 * reference is present. Each frame a ray from the character to the camera finds objects on the
 * "Occlude" layer. Those objects fade toward 0.3 alpha, sometimes with a transparent shader
 * swapped in, and fade back and get their materials restored once they are clear. Distance,
 * height, field of view and look-at height come from a per-mode table chosen through PlayerPrefs,
 * and ChangeCameraMode keeps one previous view so it can be rolled back.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraManager : MonoBehaviour
{
	public enum MOVE_TYPE //카메라 움직임 타입
	{
		eNONE,
		eUP,
		eDOWN,
		eLEFT_RIGHT,
		eMAX
	}
	public enum CAMERA_VIEW //카메라 상태
	{	
		eNONE = 0,			//사용하지 않음
		eCHARACTER,			//기본캐릭터 기준 카메라
		eTAGET,				//일정거리까지만 가는 카메라
		eBossAnimation,		//보스 등장연출
		eTARGETLOCK,		//캐릭터가 회전에 상관없이 항상 몬스터를 바라봄
		eQUATERVIEW,
		eLOOKAT,
		eMAX	
	}
	
	public enum CAME_DIST_MODE
	{
		eNEAR = 0,
		eMIDDLE,
		eFAR,
		eRAID,
		eRAID_NEAR,
		eRAID_MID,
		eRAID_FAR,
		ePVP,
		eVILLAGE,
		eMAX
	}

	/// <summary>
	/// Pairs an occluding object with the renderer whose materials get faded; entries move between
	/// the two occlusion lists by reference, so the identity checks in CameraExceptionProcess
	/// depend on reusing the same instance.
	/// </summary>
	public class OcculudedObject
	{
		public GameObject m_Obj;
		public Renderer m_Renderer;

		public OcculudedObject(GameObject p_Obj, Renderer p_Renderer)
		{
			m_Obj = p_Obj;
			m_Renderer = p_Renderer;
		}
	}

	//==============================================
	//카메라 캐릭터 파일 - 고정OBJ / 카메라에서 떨어져있는 거리 자동계산
	//플레이어가 설정하는 거리 불가능
	//==============================================
	private Transform m_ThisCam;

	/// <summary>
	/// Target alpha for faded occluders; when fading back, an alpha of 0.97 or more counts as fully
	/// opaque.
	/// </summary>
	private const float OCCLUDE_ALPHA = 0.3f;
	public const float ZOOM_QUOT = 0.5f;
	public const float CAM_ZOOM_MAX = 30f;

	public float m_fDistance = 5.01f;		//카메라와 캐릭터간 거리(옆에서 본다고 생각)
	public float m_fFarDistance = 8f;
	public float m_fDistanceBackup = 5.01f;//카메라와 캐릭터간 거리 기본 값 설정
	public float m_fDistanceDamping = 2f;	//카메라와 캐릭터간 거리 보간 시간 조절
	public float m_fQuaterDamping = 1f; //TargetCenter - 캐릭터가 백스텝 달릴 때 카메라 보간 시간 조절
	public float m_fAddDistanceDamping = 1f;
	public float m_fAddDistanceDampingAccelerationUP = 5f;
	public float m_fAddDistanceDampingAccelerationDown = 2f;
	public float m_fDownDistanceValue = 1.6f;
	public float m_fStopDamping = 1f;					 //카메라 멈춤 시 대각 카메라 보간 시간 조절
	public float m_fQuaterHeight = 7.0f;	//카메라의 높이(탑 뷰를 기준으로 할 경우)
	public float m_fHeight = 3.57f;		//캐릭터 중심으로 카메라 높이
	public float m_LookatHeight = 1f;	//카메라가 바라보는 캐릭터의 높이

	private CAMERA_VIEW m_eCameraViewType = CAMERA_VIEW.eQUATERVIEW;
	public float m_f3DCameraRotationX = 21.39f;//==> Apk 상 카메라가 보는 시선
	//==============================================


	public GameObject m_gobjTarget;		//카메라가 보는 타겟 적 또는 캐릭터
	public GameObject m_gobjCharacter;	//캐릭터의 일반 공격 추가

	//Center 관련
	private GameObject m_CenterPosObj;
	private bool m_bFocusOn = false;

	public float m_fQuaterFov;

	private float m_fWantedHeight;

	private CAMERA_VIEW m_ePreCameraViewType = CAMERA_VIEW.eNONE;
	private CAME_DIST_MODE m_ePreCameraDistMode = CAME_DIST_MODE.eNEAR;
	private Vector3 m_CameraQuaterViewDir;

	//==============================================
	//외부 관련*
	//==============================================
	public UI_DPad m_DPad;					//패드 포인터
	public Vector2 m_v2DPadDirection = new Vector2(0, 0);
	//==============================================
	//외부 관련
	//==============================================
	private MOVE_TYPE m_eMoveType = MOVE_TYPE.eNONE;
	/// <summary>
	/// Fetched lazily by AllSettingCheck from the player's character object; every position and
	/// height goal in MoveCameraView is measured from its transform.
	/// </summary>
	private MyCharacterController m_CharacterController = null;
	private Vector3				m_v3MoveCameraPosition;
	private Vector3				m_v3LerpPosition;
	private Quaternion 			m_qnCurrentRotation;
	private float				m_fTimer = 0f;					//DPad가 Press start할 때의 시간을 누적한다
	public float				m_fStopMaxTime = 0.02f;
	public float				m_fStopMaxTimeRevise = 0.03f;
	private readonly float		m_fMaxMoveTime = 10f;
	//==============================================
	//카메라 달라지는 동작 상태
	//==============================================
	private bool m_bDPadPressBackup = false;
	//==============================================
	//DPad*
	private DPadMovePlayer m_DPadMovePlayer;//DPAD 포지션 최대 최소치
	//==============================================
	//*Key
	private Vector2				m_v2TempMove = new Vector2(0, 0);
	private bool 				m_bPress = false;
	//==============================================

	//캐릭터 뒤집히는 현상
	//==============================================
	public Transform m_tfCameraMove;
	
	private Animator			m_atCameraAnimator;
	private bool				m_bCameraAnimationPlay = true;
	private bool				m_bCameraAnimationFlag = false;
	//==============================================
	//가려지는 오브젝트 처리
	//==============================================
	Ray							m_rayCameraExceptionProcess;
	Vector3						m_v3CameraExceptionStartPosition;
	Vector3						m_v3CameraExceptionEndPosition;
	
	Vector3 m_v3CameraExceptionAngles;
	public float m_fCameraExceptionDistance = 5.5f;
	public float m_fCameraExceptionProcessPositionDistanceDamping = 1f;
	public float m_fCameraExceptionProcessAngleDistanceDamping = 2f;
	public float m_fCharacterDownValue = 1.5f;

	/// <summary>
	/// Objects now between character and camera, fading out; m_RemoveOcculudedObject holds ones no
	/// longer hit, fading back in. An entry sits in at most one list at a time, since
	/// CameraExceptionProcess moves entries rather than copying them.
	/// </summary>
	List<OcculudedObject> m_OcculudedObject;
	List<OcculudedObject> m_RemoveOcculudedObject;

	Shader TransparencyShader;
	Shader TransparencyShader2;
	Shader TransparencyShader3;
	/// <summary>
	/// Original shared materials keyed by object, saved only when a recognised shader is swapped
	/// for a transparent one; LateUpdate puts them back when the fade-in ends.
	/// </summary>
	Dictionary<GameObject, Material[]> mOldMaterials;
	//==============================================

	//Animator 제어를 위한 스틱
	string m_EffCamAnimatorStateName;
	//==============================================

	Vector4[] m_QuaterViewCameraModeValue;
	private enum eROTATION
	{
		LEFT,
		RIGTH,
		NONE
	}
	private eROTATION m_eCameraRotation = eROTATION.NONE;
	private float m_fCameraRotationSpeed = 8f;
	private Vector3 m_v3CharacterForward = Vector3.zero;
	private Vector3 m_v3CharacterRight = Vector3.zero;

	private float m_fPauseTimer = 0f;

	/// <summary>
	/// Projection times world-to-camera matrix of Camera.main, recomputed at the end of each full
	/// LateUpdate, so it maps world points to clip space for the current frame.
	/// </summary>
	public static Matrix4x4 m_WorldToUI;

	private GameObject CamPoint;
	//==============================================

	void Awake() {
		m_OcculudedObject = new List<OcculudedObject>();
		m_RemoveOcculudedObject = new List<OcculudedObject>();
		mOldMaterials = new Dictionary<GameObject, Material[]>();
		
		// Looked up once; each replaces one of the three recognised source shaders in
		// CameraExceptionProcess.
		TransparencyShader = Shader.Find("Blame/BackgroundTransparent");
		TransparencyShader2 = Shader.Find("Transparent/Transparent_Doublesided");
		TransparencyShader3 = Shader.Find("Transparent/Front");

		GetComponent<Camera>().depth = -2;
		m_rayCameraExceptionProcess = new Ray();

		// Zoom starts idle, which is also the only state in which Update counts down the animation
		// pause.
		m_CamZoomState = eBATTLEZOON_STATE.eNONE;
	}

	// Use this for initialization
	void Start () {
		m_ThisCam = transform;

		// Requires this camera's parent to carry an Animator and that Animator's parent to be the
		// movement rig.
		m_atCameraAnimator = transform.parent.GetComponent<Animator>();
		m_atCameraAnimator.gameObject.AddComponent<CameraAnimationEnd>().cameraManager = this;
		m_atCameraAnimator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Camera/C_Control");
		m_atCameraAnimator.applyRootMotion = false;
		m_EffCamAnimatorStateName = "C_None";
		
		m_tfCameraMove = m_atCameraAnimator.transform.parent.transform;
		m_tfCameraMove.localScale = new Vector3(1, 1, 1);
		// Only pitch is forced to m_f3DCameraRotationX; yaw and roll keep the rig's current
		// values, and the camera itself is zeroed so it adds no offset or turn of its own.
		m_tfCameraMove.localEulerAngles = new Vector3(m_f3DCameraRotationX, m_tfCameraMove.localEulerAngles.y, m_tfCameraMove.localEulerAngles.z);
		this.transform.localPosition = new Vector3(0f, 0f, 0f);
		this.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		
		m_DPad = (UI_DPad)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.DPad);
		m_fPauseTimer = 0f;

		m_CenterPosObj = new GameObject("TargetCenterPos");

		GameObject objQuaterCam = GameObject.Find("CameraMove");
		if(objQuaterCam != null) {
			// The quarter-view back direction uses only the yaw of the object named "CameraMove",
			// so the camera sits behind the character along that flat heading; without that object
			// it falls back to world forward.
			m_CameraQuaterViewDir = Quaternion.Euler(0f, objQuaterCam.transform.localEulerAngles.y, 0f) * Vector3.forward;
		}
		else{
			m_CameraQuaterViewDir = Vector3.forward;
		}

		CamPoint = new GameObject("CamPoint");
		CamPoint.transform.position = new Vector3(11.5f, 5.88f, -19f);
		CamPoint.transform.eulerAngles = new Vector3(0f, -30, 0f);

		// The table must be filled before ChangeQuaterViewMode below reads it.
		m_QuaterViewCameraModeValue = new Vector4[(int)CAME_DIST_MODE.eMAX];
		m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.eNEAR] = new Vector4(1.15f, 1.45f, 0.74f, 1f);
		m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.eMIDDLE] = new Vector4(1.24f, 1.56f, 1f, 1f);
		m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.eFAR] = new Vector4(1.24f, 1.98f, 1.14f, 0.9f);
		m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.eRAID] = new Vector4(1.5f, 1.4f, 0.9f, 0.38f);
		m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.eRAID_NEAR] = new Vector4(2.2f, 2.26f, 0.745f, 0.27f);
		m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.eRAID_MID] = new Vector4(1.4f, 1.2f, 0.9f, 0.38f);
		m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.eRAID_FAR] = new Vector4(1.5f, 1.4f, 0.9f, 0.38f);
		m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.ePVP] = new Vector4(1f, 1f, 1f, 1f);
		m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.eVILLAGE] = new Vector4(1.4f, 1.1f, 0.7f, 1f);

		// PlayerPrefs.GetInt returns 0 for a missing key, which is eNEAR. Because the view starts
		// as eQUATERVIEW, the values land in the quarter-view fields: for eNEAR, m_fFarDistance is
		// 8 × 1.15 = 9.2, m_fQuaterHeight is 7 × 1.45 = 10.15, field of view is 50 × 0.74 = 37 and
		// look-at height is 1.
		ChangeQuaterViewMode((CAME_DIST_MODE)PlayerPrefs.GetInt("QuarterViewCameraModeEnumValue"));
		
		GameObject objUICamera = GameObject.Find("UIRoot");
		if( objUICamera != null )
		{
			Camera cameraUI = objUICamera.GetComponent<Camera>();
			if( cameraUI != null )
			{
				// The UI camera under "UIRoot", if present, neither clears the frame nor uses
				// occlusion culling.
				cameraUI.clearFlags				= CameraClearFlags.Nothing;
				cameraUI.useOcclusionCulling	= false;
			}
		}
	}
	
	
	/// <summary>
	/// Cycles the saved quarter-view distance eNEAR → eMIDDLE → eFAR → eNEAR, applies it and saves
	/// it; any other saved value falls to eFAR. The new mode is also kept for
	/// RollBackCameraDistMode.
	/// </summary>
	public void ChangeCameraView()
	{
		CAME_DIST_MODE iCameraDistMode = (CAME_DIST_MODE)PlayerPrefs.GetInt("QuarterViewCameraModeEnumValue");
		CAME_DIST_MODE m_iChangeCameraDistMode = CAME_DIST_MODE.eFAR;
		switch(iCameraDistMode)
		{
		case CAME_DIST_MODE.eNEAR : m_iChangeCameraDistMode = CAME_DIST_MODE.eMIDDLE;	break;
		case CAME_DIST_MODE.eMIDDLE : m_iChangeCameraDistMode = CAME_DIST_MODE.eFAR;	break;
		case CAME_DIST_MODE.eFAR : m_iChangeCameraDistMode = CAME_DIST_MODE.eNEAR;		break;
		}

		m_ePreCameraDistMode = m_iChangeCameraDistMode;
		ChangeQuaterViewMode(m_iChangeCameraDistMode);
		PlayerPrefs.SetInt("QuarterViewCameraModeEnumValue", (int)m_iChangeCameraDistMode);
	}

	/// <summary>
	/// Runs the same kind of cycle for raids under its own key: eRAID_NEAR → eRAID_MID → eRAID_FAR
	/// → eRAID_NEAR. A missing key reads as 0 (eNEAR), matches no case and yields eRAID_FAR without
	/// switching the view.
	/// </summary>
	public void ChangeRaidCameraView()
	{
		CAME_DIST_MODE iCameraDistMode = (CAME_DIST_MODE)PlayerPrefs.GetInt("RaidCameraViewMode");
		CAME_DIST_MODE m_iChangeCameraDistMode = CAME_DIST_MODE.eRAID_FAR;
		switch(iCameraDistMode)
		{
		case CAME_DIST_MODE.eRAID_NEAR :
			// Switching to quarter view first matters, since ChangeCameraValue writes only into
			// the fields of the current view.
			ChangeCameraMode(CAMERA_VIEW.eQUATERVIEW);
			m_iChangeCameraDistMode = CAME_DIST_MODE.eRAID_MID;
			break;
		case CAME_DIST_MODE.eRAID_MID :
			ChangeCameraMode(CAMERA_VIEW.eQUATERVIEW);
			m_iChangeCameraDistMode = CAME_DIST_MODE.eRAID_FAR;
			break;
		case CAME_DIST_MODE.eRAID_FAR :
			ChangeCameraMode(CAMERA_VIEW.eQUATERVIEW);
			m_iChangeCameraDistMode = CAME_DIST_MODE.eRAID_NEAR;
			break;
		}

		m_ePreCameraDistMode = m_iChangeCameraDistMode;
		ChangeQuaterViewMode(m_iChangeCameraDistMode);
		PlayerPrefs.SetInt("RaidCameraViewMode", (int)m_iChangeCameraDistMode);
	}

	public enum eBATTLEZOON_STATE : byte
	{
		eNONE,
		eZOOMIN,
		eZOOMOUT
	}
	/// <summary>
	/// In quarter view m_CamZoomDist is added both to the back distance and to the height.
	/// </summary>
	public eBATTLEZOON_STATE m_CamZoomState;
	public float m_CamZoomDist;

	/// <summary>
	/// Only counts down the camera animation pause, and only while zoom is idle and the game has
	/// not failed. m_fPauseTimer starts at 0, so the first frame drives it negative and calls
	/// CameraAnimationResume once. After that it stays negative and is skipped until
	/// CameraAnimationPause sets it again; a 0.5 s pause resumes on the first frame where the
	/// summed delta time reaches 0.5.
	/// </summary>
	void Update() {
		
		eBATTLEZOON_STATE eType = m_CamZoomState;
		switch(eType)
		{
		case eBATTLEZOON_STATE.eNONE:
			{
				if(InGameManager.instance.m_bIngameFail)
				{
					return;
				}

				if(m_fPauseTimer >= 0f)
				{
					m_fPauseTimer -= Time.deltaTime;
					if(m_fPauseTimer <= 0f)
					{
						CameraAnimationResume();
					}
					else
					{
						return;
					}
				}
			}

			break;
		}
	}

	/// <summary>
	/// Steps the zoom on each physics step: in by 0.5 down to 0, out by 0.125 up to 10, so zooming
	/// out takes four times as many steps. At 10, quarter view sits m_fFarDistance + 10 back and 10
	/// units higher.
	/// </summary>
	void FixedUpdate()
	{
		switch(m_CamZoomState)
		{
		case eBATTLEZOON_STATE.eZOOMIN:
			{
				m_CamZoomDist -= 0.5f;
				if(m_CamZoomDist <= 0f)
					m_CamZoomDist = 0f;
			}
			
			break;
		case eBATTLEZOON_STATE.eZOOMOUT:
			{
				m_CamZoomDist += 0.125f;
				if(m_CamZoomDist >= 10f)
					m_CamZoomDist = 10f;
			}
			break;
		}
	}
	
	
	/// <summary>
	/// Nothing below runs, including the occlusion fades and m_WorldToUI, until AllSettingCheck
	/// passes.
	/// </summary>
	private void LateUpdate() {
		if(InGameManager.instance.m_bIngameFail)
		{
			return;
		}
		
		if(!AllSettingCheck()) return;

		if(m_eCameraViewType == CAMERA_VIEW.eTARGETLOCK || m_eCameraViewType == CAMERA_VIEW.eLOOKAT)	{
			
			// Edge detection on the pad, done only in target-lock and look-at views. On release
			// the timer and added damping reset so the settle phase starts fresh; on press the
			// timer and stop damping reset.
			if(m_DPad.bPressed != m_bDPadPressBackup) {
				m_bDPadPressBackup = m_DPad.bPressed;
				if(!m_bDPadPressBackup) {
					MoveTypeChange(MOVE_TYPE.eNONE);
					m_fTimer = 0f;
					m_fAddDistanceDamping = 1f;
				} else {
					m_fTimer = 0f;
					m_fStopDamping = 1f;
				}
			}

			MovePosition();

			//카메라 캐릭터 애니메이션 재생
			//캐릭터가 움직일때부터 카메라 회전 먼저하고 플레이
			if(m_atCameraAnimator != null	
				&& !m_bCameraAnimationPlay
				&& !m_atCameraAnimator.enabled
				&& m_bCameraAnimationFlag)
			{
				{
					m_bCameraAnimationPlay = true;
					m_atCameraAnimator.enabled = true;
				}
			}

		} else if(m_eCameraViewType == CAMERA_VIEW.eQUATERVIEW) {
			MovePosition();

			//카메라 캐릭터 애니메이션 재생
			//캐릭터가 움직일때부터 카메라 회전 먼저하고 플레이
			if(m_atCameraAnimator != null	
				&& !m_bCameraAnimationPlay
				&& !m_atCameraAnimator.enabled
				&& m_bCameraAnimationFlag)
			{
				{
					m_bCameraAnimationPlay = true;
					m_atCameraAnimator.enabled = true;
				}
			}
		}

		// Each material's alpha eases toward OCCLUDE_ALPHA at a rate of 10 × delta time; at 60 fps
		// about 17% of the remaining gap closes per frame.
		for(int i= m_OcculudedObject.Count-1; i >= 0; i--)
		{	
			for(int j=0; j<m_OcculudedObject[i].m_Renderer.materials.Length; j++)
			{
				Color tempColor = m_OcculudedObject[i].m_Renderer.materials[j].GetColor("_DiffuseColor");
				tempColor.a = Mathf.Lerp(tempColor.a, OCCLUDE_ALPHA, Time.deltaTime * 10f);
				m_OcculudedObject[i].m_Renderer.materials[j].SetColor("_DiffuseColor", tempColor);
			}
		}
		// Fades back toward 1 at a rate of 6 × delta time. Only once every material of the
		// renderer is at 0.97 or more are the saved shared materials restored and the entry
		// dropped; the reverse loop lets RemoveAt run safely.
		for(int i= m_RemoveOcculudedObject.Count-1; i >= 0; i--)
		{	
			int iMaterialOpacityFullCount = 0;

			for(int j=0; j<m_RemoveOcculudedObject[i].m_Renderer.materials.Length; j++)
			{
				Color tempColor =  m_RemoveOcculudedObject[i].m_Renderer.materials[j].GetColor("_DiffuseColor");
				tempColor.a = Mathf.Lerp(tempColor.a, 1, Time.deltaTime * 6f);
				m_RemoveOcculudedObject[i].m_Renderer.materials[j].SetColor("_DiffuseColor", tempColor);
				if(tempColor.a >= 0.97f)
				{
					iMaterialOpacityFullCount++;
				}
			}

			if(iMaterialOpacityFullCount >= m_RemoveOcculudedObject[i].m_Renderer.materials.Length)
			{
				Material[] oldMaterials;
				if(mOldMaterials.TryGetValue(m_RemoveOcculudedObject[i].m_Obj, out oldMaterials))
					m_RemoveOcculudedObject[i].m_Renderer.materials = oldMaterials;
				mOldMaterials.Remove(m_RemoveOcculudedObject[i].m_Obj);
				m_RemoveOcculudedObject.RemoveAt(i);
			}
		}

		m_WorldToUI = Camera.main.projectionMatrix*Camera.main.worldToCameraMatrix;
	}

	/// <summary>
	/// Returns true only when target, character, pad, character controller and DPadMovePlayer are
	/// all set. Each missing item is looked up or filled in and the frame is skipped, so setup
	/// completes over several frames. A null target blocks every frame; a null character is filled
	/// from the target.
	/// </summary>
	bool AllSettingCheck() {
		
		//gameobjCharacter - Null - Error Check
		if(m_gobjTarget == null) {
			return false;
		}
		
		if(m_gobjCharacter == null) {
			m_gobjCharacter = m_gobjTarget;
			return false;
		}

		//DPad - Null - Error Check
		if(m_DPad == null) {
			m_DPad = (UI_DPad)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.DPad);
			return false;
		}
		
		//캐릭터 정보
		if(m_CharacterController == null) {
			Vector3 forward = new Vector3(m_tfCameraMove.forward.x, 0, m_tfCameraMove.forward.z);

			int iCurrentPlayer = 0;
			// Every listed job uses the same component; any other job type leaves the controller
			// null, and the check repeats next frame.
			switch(PlayerManager.instance.m_PlayerInfo[iCurrentPlayer].jobType)
			{
			case eCharacter.eWarrior :
				m_CharacterController = PlayerManager.instance.m_MyCharScrObj.GetComponent<MyCharacterController>();
				break;
			case eCharacter.eWizard :
				m_CharacterController = PlayerManager.instance.m_MyCharScrObj.GetComponent<MyCharacterController>();
				break;
			case eCharacter.eArcher :
				m_CharacterController = PlayerManager.instance.m_MyCharScrObj.GetComponent<MyCharacterController>();
				break;
			}

			// First placement of the rig along its flattened forward: target lock puts it 5 units
			// behind the character and 3 up, quarter view 8 behind and 5 up; other views leave the
			// rig where it is.
			switch(m_eCameraViewType)
			{
			case CAMERA_VIEW.eTARGETLOCK: {
				forward = -forward.normalized * 5;
				forward.y = 3;
				m_tfCameraMove.position = PlayerManager.instance.m_MyCharScrObj.transform.position + forward;
				break;
				}
			case CAMERA_VIEW.eQUATERVIEW: {
				forward = -forward.normalized * 8;
				forward.y = 5;
				m_tfCameraMove.position = PlayerManager.instance.m_MyCharScrObj.transform.position + forward;
				break;
				}
			}
			
			return false;
		}

		//DPad Controller
		if(m_DPadMovePlayer == null) {
			m_DPadMovePlayer = m_CharacterController.GetComponent<DPadMovePlayer>();
			return false;
		}

		//AllSet!!
		return true;
	}

	//					==========================================================================
	//					카메라 움직임 부분 --- 카메라 갱신
	//					==========================================================================
	void MovePosition() {
		MoveCameraView();
	}

	//v3p10p2p150 - MoveCameraView와 MoveCameraPosition으로 혼재되어 있었던것을 하나로 합침
	void MoveCameraView() {
		//v3p10p2p110 - CalcMove 를 통해 캐릭터가 업데이트 될때 카메라 프레임이 낮으면 카메라 회전이 불안정한것을 해결하기 위해 최대치를 넘지 않도록 조절
		float fRealTime = 0f;
		// Frame time is capped at 0.033333 s (30 fps) so a long frame cannot make the lerp factors
		// below jump; every damping step here uses the capped value.
		if(Time.deltaTime > 0.033333f)
		{
			fRealTime = 0.033333f;
		}
		else
		{
			fRealTime = Time.deltaTime;
		}
		
		// The timer runs while the pad is held, and after release only until m_fMaxMoveTime (10
		// s), which bounds the settle phases below.
		if(m_DPad.bPressed || m_fTimer < m_fMaxMoveTime) {
			m_fTimer += fRealTime;
		}
		
		if(m_DPad.bPressed) {
			// While the pad is held, the goal starts at the character's position. Target lock and
			// quarter view then offset it, while look-at keeps it on the character, m_fHeight
			// above.
			m_fWantedHeight = m_CharacterController.transform.position.y + m_fHeight;
			m_v3LerpPosition = new Vector3(m_tfCameraMove.position.x, m_fWantedHeight, m_tfCameraMove.position.z);

			m_v3MoveCameraPosition = m_CharacterController.transform.position;
			m_fDistance = m_fDistanceBackup;

			if(m_eCameraViewType == CAMERA_VIEW.eTARGETLOCK) {
				MoveTypeChange(MOVE_TYPE.eNONE);
				// Target lock puts the camera on the far side of the character from the center
				// object, m_fDistance away, so both stay in frame; height uses m_fQuaterHeight.
				Vector3 v3OldDir = (m_CenterPosObj.transform.position - m_v3MoveCameraPosition).normalized;
				v3OldDir.y = 0;
				m_qnCurrentRotation = Quaternion.LookRotation(v3OldDir);
				m_v3MoveCameraPosition -= (m_qnCurrentRotation * Vector3.forward) * m_fDistance;
				m_fWantedHeight = m_CharacterController.transform.position.y + m_fQuaterHeight;

			} else if(m_eCameraViewType == CAMERA_VIEW.eQUATERVIEW) {	//탑 뷰를 기준으로 할 경우
				// Quarter view backs off along the fixed view direction. With eNEAR values (9.2
				// back, 10.15 high) and a zoom of 2, the goal is 11.2 units behind and 12.15 above
				// the character.
				m_v3MoveCameraPosition -= m_CameraQuaterViewDir * (m_fFarDistance + m_CamZoomDist);
				m_fWantedHeight = m_CharacterController.transform.position.y + m_fQuaterHeight + m_CamZoomDist;
			}
			m_v3MoveCameraPosition = new Vector3(m_v3MoveCameraPosition.x, m_fWantedHeight, m_v3MoveCameraPosition.z);

			// Once held past m_fStopMaxTime + m_fStopMaxTimeRevise (0.05 s by default), the added
			// damping grows by 7 per second in either view with default values, so the catch-up
			// speeds up the longer the pad is held.
			if(m_fTimer > m_fStopMaxTime + m_fStopMaxTimeRevise) {
				if(m_eCameraViewType == CAMERA_VIEW.eTARGETLOCK || m_eCameraViewType == CAMERA_VIEW.eLOOKAT)	{
					m_fAddDistanceDamping += fRealTime * (m_fAddDistanceDampingAccelerationUP + m_fAddDistanceDampingAccelerationDown);
				} else if(m_eCameraViewType == CAMERA_VIEW.eQUATERVIEW) {
					m_fAddDistanceDamping += fRealTime * 7f;
				}
			}

			// In quarter view, the first m_fStopMaxTime of a press keeps m_v3LerpPosition from
			// above: current x and z, at the character's height plus m_fHeight. After that the
			// factor is m_fDistanceDamping × time × added damping, e.g. 2 × 0.02 × 1 = 0.04 of the
			// gap per frame at first. Target lock also scales it by the pad's left-right plus
			// up-down percentages.
			if(m_fTimer > m_fStopMaxTime || m_eCameraViewType == CAMERA_VIEW.eTARGETLOCK || m_eCameraViewType == CAMERA_VIEW.eLOOKAT) {
				float fTempDamping = 1f;
				if(m_eCameraViewType == CAMERA_VIEW.eTARGETLOCK || m_eCameraViewType == CAMERA_VIEW.eLOOKAT) {
					fTempDamping = m_fDistanceDamping * fRealTime * m_fAddDistanceDamping * (m_DPadMovePlayer.fLeftRightPercent + m_DPadMovePlayer.fUPDownPercent);
				} else if(m_eCameraViewType == CAMERA_VIEW.eQUATERVIEW) {
					fTempDamping = m_fDistanceDamping * fRealTime * m_fAddDistanceDamping;
				}
				m_v3LerpPosition = Vector3.Lerp(m_tfCameraMove.position, m_v3MoveCameraPosition, fTempDamping);
			}

		} else {
			MoveTypeChange(MOVE_TYPE.eNONE);

			m_fWantedHeight = m_CharacterController.transform.position.y + m_fHeight;
			m_qnCurrentRotation = Quaternion.Euler(0,  m_tfCameraMove.eulerAngles.y, 0);
			m_v3MoveCameraPosition = m_CharacterController.transform.position;

			// After release the distance eases back to m_fDistanceBackup.
			m_fDistance = Mathf.Lerp(m_fDistance, m_fDistanceBackup, m_fDistanceDamping * fRealTime);

			if(m_eCameraViewType == CAMERA_VIEW.eTARGETLOCK) {
				Vector3 v3OldDir = (m_CenterPosObj.transform.position - m_v3MoveCameraPosition).normalized;
				
				v3OldDir.y = 0;
				// LookRotation needs a nonzero vector; when the character stands right at the
				// center object the flat direction is zero, so identity is used.
				if(v3OldDir == Vector3.zero)
					m_qnCurrentRotation = Quaternion.identity;
				else
					m_qnCurrentRotation = Quaternion.LookRotation(v3OldDir);
				
				m_v3MoveCameraPosition -= m_qnCurrentRotation * Vector3.forward * m_fDistance;
				m_fWantedHeight = m_CharacterController.transform.position.y + m_fQuaterHeight;

			} else if(m_eCameraViewType == CAMERA_VIEW.eQUATERVIEW) {
				m_v3MoveCameraPosition -= m_CameraQuaterViewDir * (m_fFarDistance + m_CamZoomDist);
				m_fWantedHeight = m_CharacterController.transform.position.y + m_fQuaterHeight + m_CamZoomDist;
			}
			m_v3MoveCameraPosition = new Vector3(m_v3MoveCameraPosition.x, m_fWantedHeight, m_v3MoveCameraPosition.z);
			
			// Settle phases by m_fTimer: up to 1.02 s stop damping grows, until 1.52 s it shrinks
			// while above 0.5, and then quarter view ramps m_fQuaterDamping toward 5 while other
			// views reset it to 1. All of these multiply into the lerp factor.
			if(m_fTimer < m_fStopMaxTime + 1f) {
				m_fStopDamping += fRealTime;
			} else if(m_fTimer < m_fStopMaxTime + 1.5f) {
				if(m_fStopDamping > 0.5f) {
					m_fStopDamping -= fRealTime;
				}
			} else if(m_eCameraViewType == CAMERA_VIEW.eQUATERVIEW) {
				if(m_fQuaterDamping < 5) {
					m_fQuaterDamping += fRealTime * m_fDistanceDamping;
				}
			} else {
				m_fQuaterDamping = 1f;
			}
			
			float fTempDamping = m_fDistanceDamping * fRealTime * m_fStopDamping * m_fQuaterDamping;
			m_v3LerpPosition = Vector3.Lerp(m_tfCameraMove.position, m_v3MoveCameraPosition, fTempDamping);
		}

		// The rotation below is worked out from this new position in target lock, and from the
		// goal position in quarter view.
		m_tfCameraMove.position = m_v3LerpPosition;

		//	Rotate
		//카메라 회전
		if(m_eCameraViewType == CAMERA_VIEW.eTARGETLOCK) {
			// Target lock snaps to look at the center object raised by m_LookatHeight, with no
			// smoothing.
			Quaternion qnTargetRotation = Quaternion.LookRotation(m_CenterPosObj.transform.position + Vector3.up * m_LookatHeight - m_tfCameraMove.position);
			Vector3 v3Angles = qnTargetRotation.eulerAngles;

			this.m_tfCameraMove.transform.localEulerAngles = new Vector3(v3Angles.x, v3Angles.y, v3Angles.z);
			Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, m_fQuaterFov, fRealTime * 4.5f);

		} else if(m_eCameraViewType == CAMERA_VIEW.eQUATERVIEW) {
			// Quarter view aims from the goal rather than the current position, so the angle it
			// slerps toward at 4.5 × time is the one the camera will have when it arrives.
			Vector3 v3CameraDir = m_CharacterController.transform.position + Vector3.up * m_LookatHeight - m_v3MoveCameraPosition;
			Quaternion qnTargetRotation = Quaternion.LookRotation(v3CameraDir);

			qnTargetRotation = Quaternion.Slerp(m_tfCameraMove.transform.rotation, qnTargetRotation, fRealTime * 4.5f);

			Vector3 v3Angles = qnTargetRotation.eulerAngles;
			
			m_tfCameraMove.transform.localEulerAngles = new Vector3(v3Angles.x, v3Angles.y, v3Angles.z);

			Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, m_fQuaterFov, fRealTime * 4.5f);
		}

		// Keeps the camera unrotated relative to its parent, so all turning comes from the rig.
		transform.localEulerAngles = Vector3.zero;

		// Occlusion runs after the move so the ray uses this frame's camera position.
		CameraExceptionProcess();
	}

	/// <summary>
	/// Any change of type resets the timer and added damping, since every case does the same thing;
	/// setting the current type again does nothing.
	/// </summary>
	public void MoveTypeChange(MOVE_TYPE p_eMoveType) {
		if(m_eMoveType == p_eMoveType) return;

		switch(m_eMoveType) {
		case MOVE_TYPE.eNONE:
			m_fTimer = 0f; m_fAddDistanceDamping = 1;
			break;
		case MOVE_TYPE.eUP:
			m_fTimer = 0f; m_fAddDistanceDamping = 1;
			break;
		case MOVE_TYPE.eDOWN:
			m_fTimer = 0f; m_fAddDistanceDamping = 1;
			break;
		case MOVE_TYPE.eLEFT_RIGHT:
			m_fTimer = 0f; m_fAddDistanceDamping = 1;
			break;
		}
		
		m_eMoveType = p_eMoveType;
	}

	/// <summary>
	/// Sets the view directly, without touching m_ePreCameraViewType or m_bFocusOn as
	/// ChangeCameraMode does, and restarts the damping ramps.
	/// </summary>
	public void CameraViewChange(CAMERA_VIEW p_eCameraViewType) {
		m_eCameraViewType = p_eCameraViewType;
		
		m_fTimer = 0f; m_fAddDistanceDamping = 1; m_fStopDamping = 1;
	}

	//카메라 캐릭터 애니메이션 처리 부분 -처음에 TrasitionDuration을 0.1f에서 0으로 줘야지만
	//갑작스럽게 오른쪽으로 회전하는 현상이 사라진다
	public void CameraAnimatorControllerChange(string p_strName) 
	{
		// Ignored while a skill cut scene plays.
		if(CinemaSceneManager.instance.m_bSkillCutScenePlaying)
		{
			return;
		}

		effCamStateName = p_strName;
		//캐릭터 화면이 천천히 돌아서는 문제 - Buffer 미리 바꿔줌 그리고 애니메이션 시작
		m_bCameraAnimationPlay = true;
		// Crossfading to C_None and then to the requested state, both with zero duration, puts the
		// Animator in the new state at once; states are named "C_" plus the given name.
		m_atCameraAnimator.CrossFade("C_" + "None", 0f);
		m_atCameraAnimator.CrossFade("C_" + p_strName, 0f);
		m_atCameraAnimator.enabled = true;
	}

	public void CameraAnimatorInit()	
	{
		if(CinemaSceneManager.instance.m_bSkillCutScenePlaying)
		{
			return;
		}
		
		effCamStateName = "C_None";
		m_atCameraAnimator.CrossFade("C_" + "None", 0f);
		m_atCameraAnimator.enabled = true;
		// Arms the flag that LateUpdate checks before turning a stopped Animator back on.
		m_bCameraAnimationFlag = true;
	}

	/// <summary>
	/// A nonzero time freezes the Animator until Update's countdown runs out; zero leaves speed
	/// alone and lets Update call resume on its next idle-zoom frame.
	/// </summary>
	public void CameraAnimationPause(float time)
	{
		m_fPauseTimer = time;

		if(time != 0f)
			m_atCameraAnimator.speed = 0f;
	}

	public void CameraAnimationResume()
	{
		m_atCameraAnimator.speed = 1f;
	}

	//카메라 캐릭터  애니매이션 끝나는 부분
	public void CameraAnimationEnd() {
		// Turns the Animator off and clears both flags, so LateUpdate leaves it off until
		// CameraAnimatorInit arms it again.
		m_atCameraAnimator.enabled = false;
		m_bCameraAnimationPlay = false;
		m_bCameraAnimationFlag = false;
	}

	//캐릭터 가림 처리
	bool CameraExceptionProcess() {
		// Casts a ray from the character, raised by the look-at height in quarter view and by 1
		// otherwise, to this camera, and collects every hit on the Occlude layer within that
		// distance. New hits are tracked and faded, and hits already fading back are reclaimed
		// without reapplying shaders. Tracked objects not hit this frame move to the restore list.
		// Always returns true.
		float fLookatHeight = 1f;
		switch(m_eCameraViewType) {
		case CAMERA_VIEW.eQUATERVIEW:
			fLookatHeight = m_LookatHeight;
			break;
		}

		m_v3CameraExceptionStartPosition.x = m_gobjCharacter.transform.position.x;
		m_v3CameraExceptionStartPosition.y = m_gobjCharacter.transform.position.y + fLookatHeight;
		m_v3CameraExceptionStartPosition.z = m_gobjCharacter.transform.position.z;

		m_v3CameraExceptionEndPosition = m_ThisCam.position;
		m_rayCameraExceptionProcess.origin = m_v3CameraExceptionStartPosition;
		m_rayCameraExceptionProcess.direction = (m_v3CameraExceptionEndPosition - m_v3CameraExceptionStartPosition);

		// RaycastAll returns every collider along the segment, not just the nearest, so several
		// layers of scenery can fade at once.
		RaycastHit[] tempHit = Physics.RaycastAll(m_rayCameraExceptionProcess, Vector3.Distance(m_v3CameraExceptionStartPosition, m_v3CameraExceptionEndPosition), 1 << LayerMask.NameToLayer("Occlude"));
		if(tempHit != null) {
			for(int i=0; i<tempHit.Length; i++) {
				// Colliders whose object has no Renderer are skipped, since there is nothing to
				// fade.
				if(tempHit[i].collider.gameObject.GetComponent<Renderer>() == null) {
					continue;
				}

				bool bNewObject = true;

				for(int j=0; j<m_OcculudedObject.Count; j++ ) {
					if(m_OcculudedObject[j].m_Obj == tempHit[i].collider.gameObject) {
						bNewObject = false;
						break;
					}
				}

				if(bNewObject) {
					bool bMatchObject = false;
					for(int j=0; j<m_RemoveOcculudedObject.Count; j++) {
						if(tempHit[i].collider.gameObject == m_RemoveOcculudedObject[j].m_Obj) {
							// Reclaiming the same instance keeps its saved materials, so a
							// flickering hit does not overwrite mOldMaterials with the transparent
							// copies.
							m_OcculudedObject.Add(m_RemoveOcculudedObject[j]);
							m_RemoveOcculudedObject.RemoveAt(j);
							bMatchObject = true;
							break;
						}
					}

					if(!bMatchObject) {
						m_OcculudedObject.Add(new OcculudedObject(tempHit[i].collider.gameObject, tempHit[i].collider.gameObject.GetComponent<Renderer>()));
						// Only the first shared material's shader decides the swap. The originals
						// are saved first because reading Renderer.materials makes per-renderer
						// copies, whose shader is then replaced while the prior colour is carried
						// into _DiffuseColor.
						if(string.Equals(m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.sharedMaterial.shader.name, "Blame/Background"))
						{
							mOldMaterials[m_OcculudedObject[m_OcculudedObject.Count - 1].m_Obj] = m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.sharedMaterials;
							
							for(int j=0; j<m_OcculudedObject[m_OcculudedObject.Count-1].m_Renderer.materials.Length; j++)
							{
								Color tempColor = m_OcculudedObject[m_OcculudedObject.Count-1].m_Renderer.materials[j].GetColor("_DiffuseColor");
								m_OcculudedObject[m_OcculudedObject.Count-1].m_Renderer.materials[j].shader = TransparencyShader;
								m_OcculudedObject[m_OcculudedObject.Count-1].m_Renderer.materials[j].SetColor("_DiffuseColor", tempColor);
							}
						}
						else if(string.Equals(m_OcculudedObject[m_OcculudedObject.Count-1].m_Renderer.sharedMaterial.shader.name,"Transparent/Cutout/Diffuse Double sided"))
						{
							mOldMaterials[m_OcculudedObject[m_OcculudedObject.Count - 1].m_Obj] = m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.sharedMaterials;
							
							for(int j=0; j<m_OcculudedObject[m_OcculudedObject.Count-1].m_Renderer.materials.Length; j++)
							{
								Color tempColor = m_OcculudedObject[m_OcculudedObject.Count-1].m_Renderer.materials[j].GetColor("_Color");
								m_OcculudedObject[m_OcculudedObject.Count-1].m_Renderer.materials[j].shader = TransparencyShader2;
								m_OcculudedObject[m_OcculudedObject.Count-1].m_Renderer.materials[j].SetColor("_DiffuseColor", tempColor);
							}
						}
						else if(string.Equals(m_OcculudedObject[m_OcculudedObject.Count-1].m_Renderer.sharedMaterial.shader.name,"Transparent/Cutout/Diffuse"))
						{
							mOldMaterials[m_OcculudedObject[m_OcculudedObject.Count - 1].m_Obj] = m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.sharedMaterials;
							
							for(int j=0; j<m_OcculudedObject[m_OcculudedObject.Count-1].m_Renderer.materials.Length; j++)
							{
								Color tempColor = m_OcculudedObject[m_OcculudedObject.Count-1].m_Renderer.materials[j].GetColor("_Color");
								m_OcculudedObject[m_OcculudedObject.Count-1].m_Renderer.materials[j].shader = TransparencyShader3;
								m_OcculudedObject[m_OcculudedObject.Count-1].m_Renderer.materials[j].SetColor("_DiffuseColor", tempColor);
							}
						}
					}
				}
			}
		}

		//처리
		for(int i =m_OcculudedObject.Count - 1; i >= 0; i--) {
			// The reverse loop lets RemoveAt run, and the identity check stops an entry from being
			// queued twice.
			bool bRemove = true;

			if(tempHit != null) {
				for(int j=0; j<tempHit.Length; j++) {
					if(m_OcculudedObject[i].m_Obj == tempHit[j].collider.gameObject) {
						bRemove = false;
						break;
					}
				}
			}
			
			if(bRemove) {
				bool bRemoveCheck = true;
				for( int j = 0; j < m_RemoveOcculudedObject.Count; j++ ) {
					if(m_OcculudedObject[i] == m_RemoveOcculudedObject[j]) {
						bRemoveCheck = false;
						break;
					}
				}
				if(bRemoveCheck) {
					m_RemoveOcculudedObject.Add(m_OcculudedObject[i]);
					m_OcculudedObject.RemoveAt(i);
				}
			}
		}
		return true;
	}
	
	/**
	 * 타겟에 포커스를 맞추는 기능(타겟이 고정되는 것이 아님
	 * */
	public void TargetFocusOn(Vector3 p_Position) {
		// Switches to look-at and restarts every damping ramp; m_bFocusOn must be set after
		// ChangeCameraMode, because that call clears it.
		ChangeCameraMode(CameraManager.CAMERA_VIEW.eLOOKAT);
		m_fAddDistanceDamping = 1f;
		m_fStopDamping = 1f;
		m_fQuaterDamping = 1f;
		m_fTimer = 0f;

		m_bFocusOn = true;
	}

	//내 캐릭터로 돌아오는 기능
	private void TargetFocusOff() {
		// Recentres on player 0's character object and points the target back at the character
		// before restoring the stored view.
		m_CenterPosObj.transform.position = PlayerManager.instance.m_PlayerInfo[0].playerCharBase.m_MyObj.transform.position;

		m_gobjTarget = m_gobjCharacter;
		ChangeCameraMode(m_ePreCameraViewType);
		m_fAddDistanceDamping = 1f;
		m_fStopDamping = 1f;
		m_fQuaterDamping = 1f;
		m_fTimer = 0f;
	}

	
	//천제 값이 -z축(-x 0y 0z 즉 카메라 화면 시선부분을 보고 있다면 z가 0에 가깝고 x가  0+)에 들어가면 180,180,180,180의 이상한 값
	//이렇게 되면 보간되어 카메라가 회전시 천제값이 예를 들어 NegativeInfinity에서 Infinity로 바로 넘어가게 된다
	//이를 해결하하기 위해서 x값이 180+라면 다시 - 즉 360을 빼준다
	Vector3 ChangeLocalAngle(Vector3 p_v3Angles) {
		// For example, 350 becomes -10 and 180 stays 180; only values above 180 shift.
		if(p_v3Angles.x > 180) {
			p_v3Angles.x -= 360f;
		}

		if(p_v3Angles.y > 180) {
			p_v3Angles.y -= 360f;
		}

		if(p_v3Angles.z > 180) {
			p_v3Angles.z -= 360f;
		}
		
		return p_v3Angles;
	}
	
	float ChangeLocalAngle(float p_fAngle) {
		if(p_fAngle > 180) {
			p_fAngle -= 360f;
		}
		return p_fAngle;
	}
	
	/// <summary>
	/// Records the previous view on every call except a switch to eNONE while focus is on. For
	/// example, quarter view → TargetFocusOn → RollBackCameraMode returns to quarter view and
	/// stores look-at as the previous view.
	/// </summary>
	public void ChangeCameraMode(CAMERA_VIEW p_CameraMode) {
		if(p_CameraMode != CAMERA_VIEW.eNONE || !m_bFocusOn)
			m_ePreCameraViewType = m_eCameraViewType;

		m_eCameraViewType = p_CameraMode;
		
		m_bFocusOn = false;
	}

	public void RollBackCameraMode()
	{
		ChangeCameraMode(m_ePreCameraViewType);
	}

	/// <summary>
	/// Reapplies the distance mode last chosen by one of the cycle methods.
	/// </summary>
	public void RollBackCameraDistMode()
	{
		ChangeQuaterViewMode(m_ePreCameraDistMode);
	}

	public void ChangeQuaterViewMode(CAME_DIST_MODE p_eMode)
	{
		// Valid for every mode below eMAX, the table's length.
		ChangeCameraValue(m_QuaterViewCameraModeValue[(int)p_eMode].x, m_QuaterViewCameraModeValue[(int)p_eMode].y, m_QuaterViewCameraModeValue[(int)p_eMode].z, m_QuaterViewCameraModeValue[(int)p_eMode].w);
	}

	public void ChangeCameraValue(float p_fDist, float p_fHeight, float p_fFov, float p_fQuarterDamping)
	{
		// Writes only into the fields of the current view; other views change nothing. For
		// example, eFAR in target lock gives distance 8 × 1.24 = 9.92 (also the new backup),
		// height 1.98 unscaled, field of view 57 and look-at height 0.9.
		switch(m_eCameraViewType)
		{
		case CAMERA_VIEW.eTARGETLOCK:
			m_fDistance = 8f * p_fDist;
			m_fDistanceBackup = m_fDistance;
			m_fQuaterHeight = p_fHeight;
			m_LookatHeight = p_fQuarterDamping;
			m_fQuaterFov = 50 * p_fFov;
			break;

		case CAMERA_VIEW.eQUATERVIEW:
			m_fFarDistance = 8f * p_fDist;
			m_fQuaterHeight = 7f * p_fHeight;
			m_LookatHeight = p_fQuarterDamping;
			m_fQuaterFov = 50 * p_fFov;
			// Reset so the quarter-view settle ramp starts again from 1.
			m_fQuaterDamping = 1;
			break;
		}
	}

	public GameObject gobjTarget { get { return m_gobjTarget; } set {m_gobjTarget = value; } }			//카메라가 보고 있는 타겟
	public float fTimer { get { return m_fTimer; } set { m_fTimer = value; } }
	public string effCamStateName { get { return m_EffCamAnimatorStateName; } set { m_EffCamAnimatorStateName = value; } }
	/// <summary>
	/// Set by Cheat on Comma, together with the rig position at that moment.
	/// </summary>
	public bool m_bEtCamMove = false;
	public Vector3 m_prePosCamMove = Vector3.zero;

	public CAMERA_VIEW GetCameraMode()
	{
		return m_eCameraViewType;
	}

	public void SetCameraViewMode(CAMERA_VIEW viewMode)
	{
		m_eCameraViewType = viewMode;
	}

	/// <summary>
	/// Compares the angles from the character's right and left to the vector from the rig to the
	/// character: closer to right gives LEFT, closer to left gives RIGTH, and a tie gives NONE.
	/// </summary>
	public void SetLookForward()
	{
		m_v3CharacterForward = m_gobjCharacter.transform.forward;
		m_v3CharacterRight = m_gobjCharacter.transform.right;
		float fAngle;

		fAngle = Vector3.Angle(m_v3CharacterRight, m_gobjCharacter.transform.position - m_tfCameraMove.position);
		float fAngle1 = Vector3.Angle(-m_v3CharacterRight, m_gobjCharacter.transform.position - m_tfCameraMove.position);
		if(fAngle < fAngle1)
		{
			m_eCameraRotation = eROTATION.LEFT;
		}
		else if(fAngle1 < fAngle)
		{
			m_eCameraRotation = eROTATION.RIGTH;
		}
		else if(fAngle == fAngle1)
		{
			m_eCameraRotation = eROTATION.NONE;
		}
	}


	/// <summary>
	/// PageUp and PageDown orbit the rig around the character by m_fCameraRotationSpeed degrees per
	/// call, used as an angle rather than a rate.
	/// </summary>
	private void Cheat()
	{
		if(Input.GetKey(KeyCode.PageUp))
		{
			m_tfCameraMove.RotateAround(m_gobjCharacter.transform.position, Vector3.up, -m_fCameraRotationSpeed);
		}
		else if(Input.GetKey(KeyCode.PageDown))
		{
			m_tfCameraMove.RotateAround(m_gobjCharacter.transform.position, Vector3.up, m_fCameraRotationSpeed);
		}

		if(Input.GetKeyDown(KeyCode.Comma))
		{
			m_bEtCamMove = true;
			m_prePosCamMove = m_tfCameraMove.position;
		}
	}
	
	/// <summary>
	/// Maps the arrow keys onto pad input in the four listed views, after the same setup check
	/// LateUpdate uses.
	/// </summary>
	void CheatFirst() {
		if(m_eCameraViewType == CAMERA_VIEW.eCHARACTER || m_eCameraViewType == CAMERA_VIEW.eTARGETLOCK || m_eCameraViewType == CAMERA_VIEW.eQUATERVIEW || m_eCameraViewType == CAMERA_VIEW.eLOOKAT) {
			
			
			//gameobjCharacter - Null - Error Check
			if(!AllSettingCheck()) return;

			m_v2TempMove = Vector3.zero;
			// Each arrow adds ±0.2083 on its axis, so opposite keys cancel to zero.
			if(Input.GetKey(KeyCode.UpArrow)) {
				m_v2TempMove.y += 0.2083f;
			} if(Input.GetKey(KeyCode.LeftArrow)) {
				m_v2TempMove.x -= 0.2083f;
			} if(Input.GetKey(KeyCode.DownArrow)) {
				m_v2TempMove.y -= 0.2083f;
			} if(Input.GetKey(KeyCode.RightArrow)) {
				m_v2TempMove.x += 0.2083f;
			}

			m_DPadMovePlayer.v2TempMove = m_v2TempMove;
			m_v2DPadDirection = m_v2TempMove;
			// PressMove is called only when the moving or idle state flips, not every frame.
			if(m_v2DPadDirection != Vector2.zero) {
				if(!m_bPress) {
					m_bPress = true;
					m_CharacterController.PressMove(m_bPress);
				}
			} else {
				if(m_bPress) {
					m_bPress = false;
					m_CharacterController.PressMove(m_bPress);
				}
			}
		}
	}
}
