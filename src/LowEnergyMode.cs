using UnityEngine;
using UnityEngine.SceneManagement;

// 절전모드
public enum ELowEnergyMode
{
	ON,			// 절전모드 사용
	OFF,		// 절전모드 미사용
}

// 절전모드 타입
public enum ELowEnergyModeState
{
	START,		// 절전모드 시작(초기화)
	WAITING,	// 절전모드 대기
	ENTRY,		// 절전모드 진입
	STOP,		// 절전모드 정지
}

// 절전모드 가능성
public enum ELowEnergyModePossible
{
	ENABLE,		// 절전모드 가능
	DISABLE,	// 절전모드 불가능
}

// 절전모드 함수
public enum ELowEnergyModeFunc
{
	SETSTATE	,
	UPDATE		,
	UPDATE_TOUCH,
	APP_PAUSE	,
}

// 절전모드 종료 타입
public enum EModeAwake
{
	NORMAL,
	FORCE,
}

/// <summary>
/// Screen saver controller that lives across scene loads and turns the screen saver on after 180
/// seconds of real time with no touch.
/// </summary>
public class LowEnergyMode : MonoBehaviour
{
	// 절전모드 진입시간
	private const float LOWENERGYMODE_ENTRY_TIME	= 180.0f;
	// 절전모드시 프레임 값
	private const int LOWENERGYMODE_FRAME_RATE		= 10;

	// 스크린 세이버 오브젝트 패스
	private const string OBJECTPATH_SCREENSAVER = "ScreenSaver";

	// 씬 이름(스크린 세이버 카메라 찾기에 필요)
	private const string SCENE_NAME_TITLE		= "Title";
	private const string SCENE_NAME_DUNGEON01	= "Dungeon01";
	private const string SCENE_NAME_DUNGEON02	= "Dungeon02";
	private const string SCENE_NAME_DUNGEON03	= "Dungeon03";

	// 스크린 세이버 
	private ScreenSaver m_kScreenSaver = null;

	// 절전모드 진입 방지 시간(유저의 입력을 확인할 흐름)
	private float m_fDeltaTime = 0.0f;
	private float m_fCurrentTime = 0.0f;

	// 절전모드 타입
	private ELowEnergyMode m_eLowEnergyMode = ELowEnergyMode.ON;
	private ELowEnergyModeState m_eLowEnergyModeState = ELowEnergyModeState.START;
	// 절전모드 가능성
	private ELowEnergyModePossible m_eLowEnergyModePossible = ELowEnergyModePossible.ENABLE;

	// 절전모드 
	private static LowEnergyMode instance = null;

	// 절전모드 프로퍼티
	public static LowEnergyMode Instance
	{
		get { return instance; }
	}

	//-------------------------------------------------------------
	// LowEnergyMode : 스크린 세이버를 제어하는 함수

	// Awake
	private void Awake()
	{
		instance = this;
		// Kept across scene loads, so the sceneLoaded handler added in Init stays registered for
		// the whole session.
		DontDestroyOnLoad(gameObject);

		Init();
	}

	// 절전모드 초기화
	private void Init()
	{
		// 스크린 세이버 초기화
		Transform objectScreenSaver = this.transform.FindChild( OBJECTPATH_SCREENSAVER );
		m_kScreenSaver = new ScreenSaver(objectScreenSaver.gameObject);

		// 절전모드 기능 등록
		LowEnergyModeFunc.SetFunc(ELowEnergyMode.ON, SetState, UpdateMode, UpdateTouch, AppPause);
		// With OFF every callback is null, so no call does anything and the state stays where it
		// was.
		LowEnergyModeFunc.SetFunc(ELowEnergyMode.OFF, null, null, null, null);

		// Scene 로딩 완료
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
	}

	// Start : UI 초기화
	private void Start()
	{
		m_kScreenSaver.SetUIObject();
	}

	/// <summary>
	/// 절전모드 제어
	/// </summary>
	public void Switch( ELowEnergyMode eLowEnergyMode )
	{
		m_eLowEnergyMode = eLowEnergyMode;

		switch (m_eLowEnergyMode)
		{
		case ELowEnergyMode.ON:
			SetLowEnergyModeState( ELowEnergyModeState.START );
			break;

		case ELowEnergyMode.OFF:
			SetState( ELowEnergyModeState.STOP );
			m_kScreenSaver.Switch( EScreenSaverState.OFF );
			break;
		}
	}

	/// <summary>
	/// 절전모드 가능성 설정
	/// </summary>
	/// <param name="ePossibleLowEnergyMode">Possible low energy mode.</param>
	public void SetPossible( ELowEnergyModePossible ePossibleLowEnergyMode )
	{
		m_eLowEnergyModePossible = ePossibleLowEnergyMode;
		m_kScreenSaver.OnPossible( m_eLowEnergyModePossible );
	}

	// 절전모드 타입 설정
	private void SetLowEnergyModeState( ELowEnergyModeState eLowEnergyMode )
	{
		// Goes through the function table, so with the mode OFF the state is not stored and STOP
		// never runs its resets.
		LowEnergyModeFunc.SetState(m_eLowEnergyMode, eLowEnergyMode);
	}

	// 절전모드 함수 설정
	private void SetState( ELowEnergyModeState eLowEnergyMode )
	{
		m_eLowEnergyModeState = eLowEnergyMode;

		switch( m_eLowEnergyModeState )
		{
		case ELowEnergyModeState.WAITING:
				ResetEntryTime();
			break;
		case ELowEnergyModeState.ENTRY:
			m_kScreenSaver.Switch( EScreenSaverState.ON );
			break;
		case ELowEnergyModeState.STOP:
				ResetEntryTime();
				m_kScreenSaver.ResetTipUpdateTime();
			break;
		}
	}

	// Update
	private void Update()
	{
		switch( m_eLowEnergyModePossible )
		{
		case ELowEnergyModePossible.ENABLE:
			// While the saver is disabled only touches are handled, so the idle time never reaches
			// the entry point.
			LowEnergyModeFunc.Update(m_eLowEnergyMode, m_eLowEnergyModeState);
			LowEnergyModeFunc.UpdateTouch(m_eLowEnergyMode, m_eLowEnergyModeState);
			break;
		case ELowEnergyModePossible.DISABLE:
			LowEnergyModeFunc.UpdateTouch(m_eLowEnergyMode, m_eLowEnergyModeState);
			break;
		}
	}

	// 절전모드 갱신
	private void UpdateMode( ELowEnergyModeState eLowEnergyMode )
	{
		switch( eLowEnergyMode )
		{
		case ELowEnergyModeState.START:
			// START moves on to WAITING on the first update after switching on, and that resets
			// the idle clock.
			SetLowEnergyModeState( ELowEnergyModeState.WAITING );
			break;
		case ELowEnergyModeState.WAITING:
			UpdateEntryTime();
			break;
		case ELowEnergyModeState.ENTRY:
			m_kScreenSaver.Update();
			break;
		}
	}

	/// <summary>
	/// 절전모드 진입 시간 초기화
	/// </summary>
	private void ResetEntryTime()
	{
		// Uses real time so time scale changes and pauses do not stretch or shrink the 180-second
		// wait.
		m_fDeltaTime	= Time.realtimeSinceStartup;
		m_fCurrentTime	= 0.0f;
	}

	// 절전모드 진입 시간
	private void UpdateEntryTime()
	{
		// Adds the time since the last frame; entry happens once the total reaches 180 seconds.
		m_fCurrentTime += Time.realtimeSinceStartup - m_fDeltaTime;
		m_fDeltaTime = Time.realtimeSinceStartup;

		// 절전모드 진입
		bool bLowEnergyModeEntry = ( m_fCurrentTime >= LOWENERGYMODE_ENTRY_TIME );

		if( bLowEnergyModeEntry )
		{
			SetLowEnergyModeState( ELowEnergyModeState.ENTRY );
		}
	}
	
	/// <summary>
	/// 절전모드 터치 갱신
	/// </summary>
	private void UpdateTouch( ELowEnergyModeState eLowEnergyMode )
	{
		bool bMouseButtonUp = Input.GetMouseButtonUp(0);
		bool bEscape		= Input.GetKeyDown( KeyCode.Escape );

		// Only a release of the primary button or the Escape key counts as activity; holding a
		// press down does not.
		if( !bMouseButtonUp && !bEscape )
		return;

		switch( eLowEnergyMode )
		{
		case ELowEnergyModeState.WAITING:
			ResetEntryTime();
			break;
		case ELowEnergyModeState.ENTRY:
			ModeAwake(EModeAwake.NORMAL);
			break;
		}
	}

	/// <summary>
	/// 절전모드 종료
	/// </summary>
	public void ModeAwake( EModeAwake eModeAwake )
	{
		// A forced wake also disables the saver until SetPossible is called with ENABLE.
		if( eModeAwake == EModeAwake.FORCE )
		{
			SetPossible( ELowEnergyModePossible.DISABLE );
		}

		SetLowEnergyModeState( ELowEnergyModeState.WAITING );
		m_kScreenSaver.Switch( EScreenSaverState.OFF );
	}

	/// <summary>
	/// 앱 중지
	/// </summary>
	private void AppPause( ELowEnergyModeState eLowEnergyMode )
	{
		ModeAwake(EModeAwake.NORMAL);
	}

	/// <summary>
	/// 씬이 로딩 되었을때
	/// </summary>
	private void OnSceneLoaded( Scene scene, LoadSceneMode mode )
	{
		// 전투 씬에선 씬 카메라 찾기
		string strSceneName = scene.name;

		if( strSceneName == SCENE_NAME_DUNGEON01	||
			strSceneName == SCENE_NAME_DUNGEON02	||
			strSceneName == SCENE_NAME_DUNGEON03 )
		{
			m_kScreenSaver.FindSceneCamera();
		}
		// 타이틀에서는 초기화가 필요
		else if( strSceneName == SCENE_NAME_TITLE )
		{
			// Reaching the title scene wakes the saver and disables it.
			ModeAwake(EModeAwake.FORCE);
		}
	}

	/// <summary>
	/// 앱 중지일 경우
	/// </summary>
	private void OnApplicationPause( bool bPause )
	{
		// Only runs when the app goes into the background, not when it comes back.
		if(bPause == true)
		{
			LowEnergyModeFunc.AppPause(m_eLowEnergyMode, m_eLowEnergyModeState);
		}
	}

	// 풀링이 사용되지 않으므로 사용될 경우 작업을 해줘야한다.
	private void Destroy()
	{
		instance = null;
	}
}
