/*
 * Describes one dropped reward and, for gold-like rewards, spawns its pieces in the scene. It can
 * be built from a dungeon reward message, resolving atlas, sprite and name by drop type, or from
 * item data. It can also be built from a reward type and position: gold, coin and cash then spawn
 * three copies of a prefab at that position, each turned to a randomly picked angle. These copies
 * are kept with their Animation and AniMoveDrop components and play the DropT1 clip.
 */
using UnityEngine;
using System.Collections.Generic;
using ObteVex;

public class DropItemInfo
{
	const int DROP_GOODS_NUM_MIN = 5;
	const int DROP_GOODS_NUM_MAX = 11;

	private uint m_unNpcIndex;
	private blame_messages.DropType m_eDropType;
	private uint m_unValue;
	private UIAtlas m_atlas;

	public ItemData.eGRADE m_Grade;
	private string m_strSpriteName;
	private string m_strItemName = string.Empty;

	public eREWARD_TYPE m_DropRewardType;

	public enum ANITYPE
	{
		TYPE1,
		TYPE2
	}

	/// <summary>
	/// Twelve yaw angles in 30-degree steps covering a full turn; spawn methods copy them into
	/// m_RandDirList and remove each one used, so pieces spawned in one call face different
	/// directions.
	/// </summary>
	int[] m_dirDropObj = new int[] {	30,
										60,
										90,
										120,
										150,
										180,
										210,
										240,
										270,
										300,
										330,
										360 };

	List<int> m_RandDirList =new List<int>();
	List<AniMoveDrop> m_MoveDrop = new List<AniMoveDrop>();

	public List<GameObject> m_dGold = new List<GameObject>();
	public List<Animation> m_aniGold = new List<Animation>();
	public GameObject m_dJewel;
	public Animation m_aniItem;

	/// <summary>
	/// GOLD uses a fixed atlas and sprite; ITEM treats value as an item code and takes atlas,
	/// sprite and name from the generated item; NONE leaves atlas and sprite null and the name
	/// empty.
	/// </summary>
	public DropItemInfo(blame_messages.InDungeonRewardInfo inDungeonRewardInfo)
	{
		m_unNpcIndex = (uint)inDungeonRewardInfo.npc_index;
		m_eDropType = inDungeonRewardInfo.type;
		m_unValue = (uint)inDungeonRewardInfo.value;

		switch ( m_eDropType )
		{
			case blame_messages.DropType.GOLD:
					{
						const string DROP_ITEM_IMG = "DROP_ITEM_A";
						m_atlas = ResourceManager.instance.GetAtlas( DROP_ITEM_IMG );
						m_strSpriteName = "ico_gold";
						m_strItemName ="골드";
					}
					break;

			case blame_messages.DropType.ITEM:
					{
						ItemData itemData = ItemManager.instance.GenerateItem( m_unValue );
						string atlasName = itemData.AtlasName;
						m_atlas = ResourceManager.instance.GetAtlas( atlasName );
						m_strSpriteName = itemData.SpriteName;
						m_strItemName = itemData.ItemNameId;
					}
					break;

			case blame_messages.DropType.NONE:
					// 무시
					break;
		} 
	}

    /// <summary>
    /// Only GOLD, COIN and CASH spawn objects, each from its own NpcManager prefab; any other type
    /// just records the reward type.
    /// </summary>
    public DropItemInfo(eREWARD_TYPE type, Vector3 pos, uint itemCode = 0, double goldVal = 0)
    {
		m_DropRewardType = type;

        switch (type)
        {
            case eREWARD_TYPE.GOLD:
                SetDropGoods(pos, NpcManager.instance.m_DropGoldObj, goldVal);
                break;
            case eREWARD_TYPE.COIN:
                SetDropGoods(pos, NpcManager.instance.m_DropCoinObj, goldVal);
                break;
            case eREWARD_TYPE.CASH:
                SetDropGoods(pos, NpcManager.instance.m_DropCashObj, goldVal);
                break;
        }
    }

	/// <summary>
	/// Npc index, drop type and value keep their defaults here, so the matching properties return
	/// zero for this kind of drop.
	/// </summary>
	public DropItemInfo( ItemData itemData, eREWARD_TYPE type )
	{
		string atlasName = itemData.AtlasName;
		m_Grade = itemData.Grade;

		m_atlas = ResourceManager.instance.GetAtlas( atlasName );
		m_strSpriteName = itemData.SpriteName;
		m_strItemName = itemData.ItemNameId;
		m_DropRewardType = type;
	}

	public uint unNpcIndex { get { return m_unNpcIndex; } }
	public blame_messages.DropType eDropType { get { return m_eDropType; } }
	public uint nValue { get { return m_unValue; } }
	public UIAtlas atlas { get { return m_atlas; } }
	public string strSpriteName { get { return m_strSpriteName; } }
	public string strItemName { get { return m_strItemName; } }

	/// <summary>
	/// Both lists are null afterwards, so nothing may add to or read m_dGold or m_aniGold on this
	/// instance after the call.
	/// </summary>
	public void ClearDropList()
    {
		m_dGold.Clear();
		m_dGold = null;
		m_aniGold.Clear();
		m_aniGold =  null;
	}

	void SetDropPrefabObj_Item(GameObject dropObj, Vector3 pos, string path, string name)
	{
		int randOpt = 0;

		//방향각 리스트 초기화 한다.
		for( int i = 0; i < m_dirDropObj.Length; i++ )
		{
			m_RandDirList.Add( m_dirDropObj[i] );
		}

		GameObject obj = (GameObject)Object.Instantiate(dropObj);
		// The upper bound of the integer Random.Range is exclusive, so randOpt is always a valid
		// index into the list.
		randOpt = Random.Range( 0, m_RandDirList.Count );
		obj.transform.eulerAngles = new Vector3(0, m_RandDirList[randOpt], 0);
		obj.transform.position = pos;
		m_RandDirList.RemoveAt( randOpt );

		obj.SetActive(true);
		m_aniItem = obj.GetComponent<Animation>();
		// The clip is loaded from the asset bundle path and registered under the given name, which
		// is the name Play then uses.
		m_aniItem.AddClip( KSResource.AssetBundleInstantiate<AnimationClip>( path, true), name );
		m_aniItem.Play(name,PlayMode.StopAll);
	}

	void SetDropGoods(Vector3 pos, GameObject dropObj, double goldVal=0)
	{
		int dropNum = 3;
		int randOpt = 0;

		//방향각 리스트 초기화 한다.
		for( int i = 0; i < m_dirDropObj.Length; i++ )
		{
			m_RandDirList.Add( m_dirDropObj[i] );
		}

		// Three pieces; with twelve angles in the pool, each gets a distinct heading, e.g. 90, 240
		// and 30.
		for (int i = 0; i < dropNum; i++)
		{
			GameObject obj = (GameObject)Object.Instantiate(dropObj);
			randOpt = Random.Range( 0, m_RandDirList.Count );
			obj.transform.eulerAngles = new Vector3(0, m_RandDirList[randOpt], 0);
			obj.transform.position = pos;
			m_RandDirList.RemoveAt( randOpt );

			obj.SetActive(true);
			Animation ani = obj.GetComponent<Animation>();
			m_dGold.Add(obj);
			m_aniGold.Add( ani );

			AniMoveDrop aniDrop = obj.GetComponent<AniMoveDrop>();
			m_MoveDrop.Add( aniDrop );
		}

		// Clips are added to every Animation in m_aniGold before any of them is played.
		for( int i = 0; i < m_aniGold.Count; i++ )
		{
			m_aniGold[i].AddClip( KSResource.AssetBundleInstantiate<AnimationClip>("Drop/Animation/DropT1", true), "DropT1" );
            // Only the first piece gets the callback, so the gold value is shown on the first
            // player's character once rather than once per piece.
            if( i == 0 )
            {
                m_MoveDrop[i].Init(delegate
                {
                    PlayerManager.instance.m_PlayerInfo[0].playerCharBase.ShowDropGold(goldVal);
                });
            }
        }

        for ( int i = 0; i < m_aniGold.Count; i++)
		{
			m_aniGold[i].Play("DropT1", PlayMode.StopAll);
		}
    }
}
