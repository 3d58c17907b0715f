/*
 * Unity component that holds one CAttackInfo, exposed through a read-write property.
 */
using UnityEngine;

public class SkillData : MonoBehaviour
{
    
    private CAttackInfo m_SkillInformation;

    public CAttackInfo skillInformation
    {
        get { return m_SkillInformation; }
        set { m_SkillInformation = value; }
    }
}
