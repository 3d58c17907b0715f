using UnityEngine;

/// <summary>
/// Per-slot data for an equipped active skill: attack info, seal item and soul stone sockets.
/// </summary>
public class ActiveSkillData{

    private CAttackInfo m_AttackInfo;                       //스킬 정보
    private int m_nInherenceItemCode;                       //장착된 스킬인장 아이템 코드
    private string m_strSealAtas;                           //스킬인장 Atlas
    private string m_strSealIconName;                       //스킬인장 아이콘
    private int[] m_nSoulStoneSocketArray;                  //소울 스톤 배열
    /// <summary>
    /// 스킬 슬롯 정보
    /// </summary>
    public CAttackInfo attackInfo
    {
        get { return m_AttackInfo; }
        set { m_AttackInfo = value; }
    }
    /// <summary>
    /// 장착된 스킬 인장 아이템 코드
    /// </summary>
    /// <value>The n inherence item code.</value>
    public int nInherenceItemCode
    {
        get { return m_nInherenceItemCode; }
        set { m_nInherenceItemCode = value; }
    }

    /// <summary>
    /// 스킬 인장 Atlas
    /// </summary>
    /// <value>The string seal atas.</value>
    public string strSealAtas
    {
        get { return m_strSealAtas; }
        set { m_strSealAtas = value; }
    }
    /// <summary>
    /// 스킬 인장 기본 이미지
    /// </summary>
    /// <value>The string seal icon name.</value>
    public string strSealIconName
    {
        get { return m_strSealIconName; }
        set { m_strSealIconName = value; }
    }
    /// <summary>
    /// 스킬 소울스톤 리스트
    /// </summary>
    /// <value>The n soul stone socket array.</value>
    public int[] nSoulStoneSocketArray
    {
        get { return m_nSoulStoneSocketArray; }
        set { m_nSoulStoneSocketArray = value; }
    }

    public ActiveSkillData()
    {
        // attackInfo and the socket array are never null after construction unless a setter
        // replaces them.
        m_AttackInfo = new CAttackInfo();                           
        // Five sockets, all starting at 0. The setter accepts an array of any length.
        m_nSoulStoneSocketArray = new int[ 5 ];      
    }
    ~ActiveSkillData()
    {
    }
}
