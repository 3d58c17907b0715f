/*
 * Routes power-saving calls through a two-level table keyed by mode and then by function slot.
 * SetFunc fills all four slots for one mode. SetState, Update, UpdateTouch and AppPause each look
 * up their slot for the given mode and pass the state to the handler found there. An empty slot is
 * skipped, so a mode registered with four nulls, as LowEnergyMode does for OFF, turns every call
 * into a no-op. Because the call methods are extension methods on ELowEnergyMode, a caller can
 * also write mode.Update(state).
 */
using System.Collections.Generic;

public static class LowEnergyModeFunc
{
	/// <summary>
	/// Both modes and all four slots are filled with null up front, so the indexer reads in SetFunc
	/// and CallFunc never throw KeyNotFoundException for any declared enum value.
	/// </summary>
	private static Dictionary<ELowEnergyMode, Dictionary<ELowEnergyModeFunc, System.Action<ELowEnergyModeState>>> s_dicLowEnergyModeFuncMap = new Dictionary<ELowEnergyMode, Dictionary<ELowEnergyModeFunc, System.Action<ELowEnergyModeState>>>()
	{
		{
			ELowEnergyMode.ON, new Dictionary<ELowEnergyModeFunc, System.Action<ELowEnergyModeState>>()
			{
				{ ELowEnergyModeFunc.SETSTATE		, null }	,
				{ ELowEnergyModeFunc.UPDATE			, null }	,
				{ ELowEnergyModeFunc.UPDATE_TOUCH	, null }	,
				{ ELowEnergyModeFunc.APP_PAUSE		, null }	,
			}
		},
		{
			ELowEnergyMode.OFF, new Dictionary<ELowEnergyModeFunc, System.Action<ELowEnergyModeState>>()
			{
				{ ELowEnergyModeFunc.SETSTATE		, null }	,
				{ ELowEnergyModeFunc.UPDATE			, null }	,
				{ ELowEnergyModeFunc.UPDATE_TOUCH	, null }	,
				{ ELowEnergyModeFunc.APP_PAUSE		, null }	,
			}
		},
	};

	// 절전모드 함수 등록
	public static void SetFunc
	(
		ELowEnergyMode eLowEnergyMode					,
		System.Action<ELowEnergyModeState> funcSetState	,
		System.Action<ELowEnergyModeState> funcUpdate	,
		System.Action<ELowEnergyModeState> funcUpdateTouch	,
		System.Action<ELowEnergyModeState> funcAppPause
	)
	{
		// Assignment overwrites: registering the same mode again replaces the earlier handlers
		// rather than adding to them.
		s_dicLowEnergyModeFuncMap[ eLowEnergyMode ][ ELowEnergyModeFunc.SETSTATE		] = funcSetState;
		s_dicLowEnergyModeFuncMap[ eLowEnergyMode ][ ELowEnergyModeFunc.UPDATE			] = funcUpdate;
		s_dicLowEnergyModeFuncMap[ eLowEnergyMode ][ ELowEnergyModeFunc.UPDATE_TOUCH	] = funcUpdateTouch;
		s_dicLowEnergyModeFuncMap[ eLowEnergyMode ][ ELowEnergyModeFunc.APP_PAUSE		] = funcAppPause;
	}

	// 절전모드 함수 호출

	public static void SetState( this ELowEnergyMode eLowEnergyMode, ELowEnergyModeState eLowEnergyModeState )
	{
		CallFunc( eLowEnergyMode, eLowEnergyModeState, ELowEnergyModeFunc.SETSTATE );
	}

	public static void Update(this ELowEnergyMode eLowEnergyMode, ELowEnergyModeState eLowEnergyModeState)
	{
		CallFunc(eLowEnergyMode, eLowEnergyModeState, ELowEnergyModeFunc.UPDATE);
	}

	public static void UpdateTouch(this ELowEnergyMode eLowEnergyMode, ELowEnergyModeState eLowEnergyModeState)
	{
		CallFunc(eLowEnergyMode, eLowEnergyModeState, ELowEnergyModeFunc.UPDATE_TOUCH);
	}

	public static void AppPause(this ELowEnergyMode eLowEnergyMode, ELowEnergyModeState eLowEnergyModeState)
	{
		CallFunc(eLowEnergyMode, eLowEnergyModeState, ELowEnergyModeFunc.APP_PAUSE);
	}

	/// <summary>
	/// Example: CallFunc(ON, WAITING, UPDATE) takes ON's table, reads its UPDATE slot and, if a
	/// handler is there, calls it with WAITING.
	/// </summary>
	private static void CallFunc( ELowEnergyMode eLowEnergyMode, ELowEnergyModeState eLowEnergyModeState, ELowEnergyModeFunc eLowEnergyModeFunc )
	{
		Dictionary<ELowEnergyModeFunc, System.Action<ELowEnergyModeState>> dicLowEnergyModeFunc = s_dicLowEnergyModeFuncMap[ eLowEnergyMode ];
		System.Action<ELowEnergyModeState> funcAction = dicLowEnergyModeFunc[ eLowEnergyModeFunc ];

		// A slot left null, as for OFF, makes the call silently do nothing.
		if( funcAction != null )
		{
			funcAction(eLowEnergyModeState);
		}
	}
}
