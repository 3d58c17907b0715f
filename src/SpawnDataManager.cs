using UnityEngine;
using System.IO;
using System.Globalization;
using System.Collections.Generic;

// 읽는건 AssetBundleManager 에서 처리함..(강제)
public class SpawnDataManager : ObteVex.BaseManager
{
    List<HeroSpawnerData> m_HeroSpawnerDataList;
    List<NpcSpawnerData> m_NpcSpawnerDataList;
    List<NpcSpawnerData> m_HeroNpcSpawnerDataList;
    public Dictionary<int, Vector3> m_WayPointsDic;
    public int m_WayPointIdx;

    int m_nEventTriggerIndex = 10001;            // 이벤트 트리거 인덱스

    // Singleton Pattern
    private static SpawnDataManager m_Instance;
    public static SpawnDataManager instance
    {
        get
        {
            if (m_Instance == null)
            {
                if (MainManager.instance != null)
                {
                    m_Instance = CreateManager(typeof(SpawnDataManager).Name).AddComponent<SpawnDataManager>();
                }
                else
                {
                    m_Instance = new SpawnDataManager();
                }
            }

            return m_Instance;
        }
    }

    public override void Initialize()
    {
        m_HeroSpawnerDataList = new List<HeroSpawnerData>();
        m_NpcSpawnerDataList = new List<NpcSpawnerData>();
        m_HeroNpcSpawnerDataList = new List<NpcSpawnerData>();
        m_WayPointsDic = new Dictionary<int, Vector3>();
    }


    public void InitSpawnData()
    {
        m_WayPointIdx = 1;
        m_HeroSpawnerDataList.Clear();
        m_NpcSpawnerDataList.Clear();
        m_HeroNpcSpawnerDataList.Clear();
        m_WayPointsDic.Clear();
    }

    public override void Destroy()
    {
        if (m_HeroSpawnerDataList != null)
            m_HeroSpawnerDataList.Clear();


        if (m_NpcSpawnerDataList != null)
            m_NpcSpawnerDataList.Clear();

        base.Destroy();
    }

    // Spawn Data Load
    public void SpawnDataLoad(string p_strSpawnName, bool bHeroLoad)
    {
        if (MapBinDataLoad(p_strSpawnName, bHeroLoad) == false)
            return;
    }
    #region Binary data load
    private bool MapBinDataLoad(string p_strSpawnName, bool bHeroLoad)
    {
        BinaryReader br = null;
        TextAsset textAsset = AssetBundleManager.instance.Tmp_GetObjectInAssetbundle("Data/MapToolFileBinFile/" + p_strSpawnName) as TextAsset;
        Stream stream = new MemoryStream(textAsset.bytes);

        br = new BinaryReader(stream);

        br.ReadInt32();
        int iHeroSpawnerDataCount = br.ReadInt32();
        HeroSpawnerData heroSpawnerData = null;
        for (int i = 0; i < iHeroSpawnerDataCount; i++)
        {
            heroSpawnerData = new HeroSpawnerData();

            heroSpawnerData.m_nHeroSpawnerID = br.ReadInt32();
            heroSpawnerData.m_nHeroSpawnerGroup = br.ReadInt32();
            heroSpawnerData.m_v3Position = new Vector3(float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                        float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                        float.Parse(br.ReadString(), CultureInfo.InvariantCulture));

            heroSpawnerData.m_v3EulerAngles = new Vector3(float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                        float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                        float.Parse(br.ReadString(), CultureInfo.InvariantCulture));

            heroSpawnerData.m_v3LocalScale = new Vector3(float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                        float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                        float.Parse(br.ReadString(), CultureInfo.InvariantCulture));

            m_HeroSpawnerDataList.Add(heroSpawnerData);
        }

        // 영웅은 여기까지 로드
        if (bHeroLoad == false)
        {
            int iNpcSpawnerDataCount = br.ReadInt32();
            NpcSpawnerData npcSpawnerData = null;

            for (int i = 0; i < iNpcSpawnerDataCount; i++)
            {
                npcSpawnerData = new NpcSpawnerData();

                
                npcSpawnerData.m_nSpawnerID = br.ReadInt32();
                npcSpawnerData.m_nNpcSpawnerGroup = br.ReadInt32();
                npcSpawnerData.m_nNpcCode = br.ReadInt32();
                if (npcSpawnerData.m_nNpcCode >= 10000 && npcSpawnerData.m_nNpcCode < 20000)
                {
                    npcSpawnerData.m_nNpcCode += (int)(InGameManager.instance.GetModefiedCurrentFloor() - 1) * 20;
                }
                npcSpawnerData.m_nFreeActivityRadius_cm = br.ReadInt32();
                npcSpawnerData.m_nAIGroupID = br.ReadInt32();

                npcSpawnerData.m_v3Position = new Vector3(float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                            float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                            float.Parse(br.ReadString(), CultureInfo.InvariantCulture));

                npcSpawnerData.m_v3EulerAngles = new Vector3(float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                            float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                            float.Parse(br.ReadString(), CultureInfo.InvariantCulture));

                npcSpawnerData.m_v3LocalScale = new Vector3(float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                            float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                            float.Parse(br.ReadString(), CultureInfo.InvariantCulture));

#if true
                // 위로는 웨이포인트
                if (npcSpawnerData.m_nNpcSpawnerGroup < 200 || npcSpawnerData.m_nNpcSpawnerGroup >= 1000)
                {
                    // 웨이포인트가 아닌것들
                    m_NpcSpawnerDataList.Add(npcSpawnerData);
                }

                if (!m_WayPointsDic.ContainsKey(npcSpawnerData.m_nNpcSpawnerGroup) && npcSpawnerData.m_nNpcSpawnerGroup < 100)
                {
                    
                    m_WayPointsDic.Add(npcSpawnerData.m_nNpcSpawnerGroup, npcSpawnerData.m_v3Position);
                    
                }

                m_WayPointIdx = 1;
#endif
                
            }
        }
        br.Close();
        stream.Close();
        textAsset = null;

        return true;
    }
#endregion



    public List<HeroSpawnerData> HeroSpawnerDataList
    {
        get { return m_HeroSpawnerDataList; }
    }

    public List<NpcSpawnerData> NpcSpawnerDataList
    {
        get { return m_NpcSpawnerDataList; }
    }

    public List<NpcSpawnerData> HeroNpcSpawnerDataList
    {
        get { return m_HeroNpcSpawnerDataList; }
    }
    
    public int GetNpcSpawnerDataListIndexByID(int id)
    {
        for (int a = 0; a < m_NpcSpawnerDataList.Count; a++)
        {
            if (id == m_NpcSpawnerDataList[a].m_nSpawnerID)
                return a;
        }

        return -1;
    }

    public int GetSpawnGroupIdBySpawnerID(int spawnerID)
    {
        for (int a = 0; a < m_NpcSpawnerDataList.Count; a++)
        {
            if (spawnerID == m_NpcSpawnerDataList[a].m_nSpawnerID)
                return m_NpcSpawnerDataList[a].m_nNpcSpawnerGroup;
        }

        return -1;
    }

    public int EventTriggerIndex
    {
        get { return m_nEventTriggerIndex; }
        set { m_nEventTriggerIndex = value; }
    }

}
