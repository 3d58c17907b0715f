/*
 * Describes a square grid of map nodes centred on m_Center, converts between world positions and
 * node indices, and reads per-node attribute values from a serialized list. On Start the component
 * registers itself as MapManager's attribute field and fills an eight-entry identity table.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MapAttData
{
	[SerializeField]
	public int m_iIndex;
	[SerializeField]
	public int m_iAtt;
	public MapAttData( int i1, int i2 )
	{
		m_iIndex = i1;
		m_iAtt = i2;
	}
}

[System.Serializable]
public class MapAttributeField : ObteVex.KSMono
{
	[SerializeField]
	public Vector3 m_Center;
	[SerializeField]
	public float m_MapSize;
	[SerializeField]
	public float m_NodeSize;

	[SerializeField]
	protected List<MapAttData> m_ListAttData;

	public int[] m_iAttributeTable;

	void Awake()
	{
		
	}

	void Start ()
	{
		MapManager.instance.m_AttributeField = this;


		m_iAttributeTable = new int[8];

		for( int i = 0; i < 8; i ++ )
			m_iAttributeTable[i] = i;
	}
	
	public int GetIndexFromPos( Vector3 p_Pos )
	{
		float m2 = m_MapSize * m_NodeSize;
		p_Pos -= m_Center;
		p_Pos += new Vector3(m2/2f, p_Pos.y, m2/2f );
		// The column comes from the shifted x, and the row counts down from the far z edge. With
		// m_MapSize 10, m_NodeSize 1 and m_Center at the origin, position (0,0,0) shifts to x 5, z
		// 5 and gives 5 + 5*10 = 55.
		return (int)p_Pos.x%(int)m2 + ((int)m2-(int)p_Pos.z)%(int)m2*(int)m_MapSize;
	}

	public Vector3 GetPosFromIndex( int p_iIndex )
	{
		Vector3 LT = new Vector3(
			m_Center.x - m_MapSize*m_NodeSize*0.5f,
			m_Center.y,
			m_Center.z + m_MapSize*m_NodeSize*0.5f
		);
		float m2 = m_MapSize * m_NodeSize;
		return LT + new Vector3((float)(p_iIndex%(int)m2),0f,0f) - new Vector3( 0f, 0f, (float)(p_iIndex/(int)m2));
	}

	public int GetAttribute(int p_iIndex)
	{
		// An unset list yields attribute 0 for any index; otherwise p_iIndex must be a valid list
		// position.
		if( m_ListAttData == null ) return 0;
		return m_ListAttData[p_iIndex].m_iAtt;
	}
	
	protected override void Destroy()
	{
		base.SafeClear(m_ListAttData);
	}
}
