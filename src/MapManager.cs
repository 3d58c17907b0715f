/*
 * Serves stage data from CDataManager's MapDatas list by chapter and by stage index, tracks the
 * stage to play next, and loads the game map scene. Server results mark stages as cleared, and
 * Refresh then opens the first stage and each stage that follows a cleared one. LoadGameMap is a
 * coroutine that waits for caching, loads the level asset bundle for the current game mode, and
 * then batches and reshades the scene's terrain and sets up the main camera's hue effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using blame_messages;
using ObteVex;

public class MapManager : BaseManager
{
	#region variable.
	private static MapManager m_Instance;
	
	private const int LAST_MAPDATA_STAGEINDEX = 12050;
	
	public bool m_bVillage;
	
	// cached fx shader.
	private Shader m_sdParticleAddtive;
	
	public AsyncOperation m_async;
	
	public MapAttributeField m_AttributeField;
	
	public int m_NextStageIndex;
	
	public string m_strSceneMapName = string.Empty;
	#endregion
	#region property.
	public static MapManager instance
	{
		get
		{
			if(m_Instance == null)
			{
				if(MainManager.instance != null)
				{
					m_Instance = CreateManager( typeof(MapManager).Name ).AddComponent<MapManager>();
				}
				else
				{
					m_Instance = new MapManager();
				}
				// not call, call script manager class
			}
			return m_Instance;
		}
	}
	
	public int FirstChapterIndex
	{
		get
		{
			// Takes the chapter of the first MapDatas entry, so the result depends on the list's
			// order and the call throws on an empty list.
			return CDataManager.MapDatas[0].ThemeIndex;
		}
	}
	
	public int LastChapterIndex
	{
		get
		{
			// The last single-mode entry in list order wins; with no single-mode stage the result
			// is 0.
			int nChapter = 0;
			for(int i = 0 ; i < CDataManager.MapDatas.Count ; i++)
			{
				if(CDataManager.MapDatas[i].ModeType == eMAP_MODE_TYPE.eSINGLE)
				{
					nChapter = CDataManager.MapDatas[i].ThemeIndex;
				}
			}
			return nChapter;
		}
	}
	
	public MapData LastPlayMapData
	{
		get
		{
			// Falls back to the first stage when no stage is keyed by m_NextStageIndex.
			if( CDataManager.MapDataDic.ContainsKey( m_NextStageIndex ) )
			{
				return CDataManager.MapDataDic[m_NextStageIndex];
			}
			else
			{
				return CDataManager.MapDatas[0];
			}
		}
		
		set
		{
			m_NextStageIndex = value.StageIndex;
		}
	}
	// StageIndex로 맵정보를 찾기위한 Dictionary.
	public Dictionary<int, MapData> DicMapDatasByStageIndex
	{
		get
		{
			// A new dictionary is built on every access, and Add throws if two stages share a
			// StageIndex.
			Dictionary<int, MapData> dic = new Dictionary<int, MapData>();
			for(int lIdx = 0 ; lIdx < CDataManager.MapDatas.Count ; lIdx ++)
			{
				dic.Add(CDataManager.MapDatas[lIdx].StageIndex, CDataManager.MapDatas[lIdx]);
			}
			return dic;
		}
	}

	public AsyncOperation async
	{
		get
		{
			return m_async;
		}
		
		set
		{
			m_async = value;
		}
	}
	#endregion
	#region method.
	public List<MapData> GetMapDataByChapter( int nChapter )
	{
		List<MapData> mapDatas = new List<MapData>();
		for(int i = 0 ; i < CDataManager.MapDatas.Count ; i++)
		{
			if(CDataManager.MapDatas[i].ThemeIndex == nChapter)
			{
				mapDatas.Add(CDataManager.MapDatas[i]);
			}
		}
		return mapDatas;
	}
	
	public MapData GetMapDataByStageIndex( int stageIdx )
	{
		for(int i = 0 ; i < CDataManager.MapDatas.Count ; i ++)
		{
			if(CDataManager.MapDatas[i].StageIndex == stageIdx)
			{
				return CDataManager.MapDatas[i];
			}
		}
		return null;
	}
	
	public void SetMapInfosFromServer( List<WorldMapInfo> mapInfos )
	{
		// The played character's cleared stages (the server's maps).
		for(int i = 0 ; i < CDataManager.MapDatas.Count ; i++)
		{
			// A stage is marked cleared exactly when some server entry has a dungeon_id equal to
			// its StageIndex; stages missing from the list become not cleared.
			CDataManager.MapDatas[i].IsClear = mapInfos.Exists(m => m.dungeon_id == CDataManager.MapDatas[i].StageIndex);
		}
		Refresh();
	}
	
	public void Refresh ()
	{
		// 맵연결
		CDataManager.MapDatas [0].IsOpen = true;
		// Opening follows NextStage links from cleared stages: if stage A is cleared and its
		// NextStage is B, B opens. Flags are only set to true here. Each DicMapDatasByStageIndex
		// access rebuilds the dictionary, but its values are the same MapData objects, so the
		// flags persist.
		for (int i = 0; i < DicMapDatasByStageIndex.Count; i++) {
			if (DicMapDatasByStageIndex [CDataManager.MapDatas [i].StageIndex].IsClear &&
			   DicMapDatasByStageIndex [CDataManager.MapDatas [i].StageIndex].NextStage != 0) {
				DicMapDatasByStageIndex [CDataManager.MapDatas [i].NextStage].IsOpen = true;
			}
		}
		
	}
	
	public IEnumerator LoadGameMap()
	{
		if(m_sdParticleAddtive == null)
		{
			// cache Shader.
			m_sdParticleAddtive = Shader.Find("Particles/Additive");
		}
		
		// 캐쉬 준비.
		while(!Caching.ready)
		{
			yield return null;
		}

		yield return StartCoroutine( AssetBundleManager.instance.LoadLevelSceneAssetbundle( m_strSceneMapName, SceneManager.instance.GetCurGameMode() ) );
		// Waits while m_async, assigned elsewhere through async, is still running, and updates the
		// loading bar on each pass.
		while(this.m_async != null && !this.m_async.isDone)
		{
			yield return true;
			UI_Loading ui_loading = (UI_Loading)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Loading);
			if(ui_loading != null && m_async != null)
			{
				ui_loading.SetValue(0.15f ,1.0f);
			}
		}
		
		// GameObject.Find needs the loaded scene to contain an active object named Map.
		GameObject gobjTerrain = GameObject.Find("Map");
		
		StaticBatchingUtility.Combine(gobjTerrain);
		UtilManager.instance.ResetShader(gobjTerrain);
		UtilManager.instance.ResetSkyBox();
		
		// Assetbundle Unload.
		AssetBundleManager.instance.UnloadAssetbundle();
		
		Camera cc = GameObject.Find("Main Camera").GetComponent<Camera>();
		InGameManager.instance.m_HSV = cc.gameObject.GetComponent<Colorful.HueSaturationValue>();
		
		if(InGameManager.instance.m_HSV != null)
		{
			InGameManager.instance.m_HSV.Shader = Shader.Find("Hidden/Colorful/Hue Saturation Value");
			InGameManager.instance.m_HSV.enabled = true;
		}
		
		if( SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID )
		{
			GameObject monster = GameObject.FindGameObjectWithTag("ActorObject");
			StaticBatchingUtility.Combine(monster);
			UtilManager.instance.ResetShader(monster);
		}

	}
	
	private void InitMapData()
	{	
		for(int i = 0 ; i < CDataManager.MapDatas.Count ; i++)
		{
			DicMapDatasByStageIndex[CDataManager.MapDatas[i].StageIndex].IsClear = false;   // 난이도 관련이 없는 클리어 조건
			DicMapDatasByStageIndex[CDataManager.MapDatas[i].StageIndex].IsOpen  = false;
		}
	}
	#endregion
}
