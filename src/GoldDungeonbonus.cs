/*
 * A pickup that hands the first player's character one bonus skill from GoldDungeonManager's key
 * list on contact, and otherwise removes itself ten seconds after Start.
 */
using System.Collections;
using UnityEngine;

public class GoldDungeonbonus : MonoBehaviour
{
    private bool m_bUse;
    // Use this for initialization
    void Awake()
    {
        // 충돌체 넣어주기
        BoxCollider BoxCollider = gameObject.AddComponent<BoxCollider>();
        BoxCollider.isTrigger = true;
        BoxCollider.size = new Vector3(2, 2, 2);

        m_bUse = false;
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine("DestroyBonus");
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerStay(Collider p_Collider)
    {
        if (p_Collider.GetComponent<CharacterBase>() == PlayerManager.instance.playerInfoList[0].playerCharBase
            && !m_bUse)
        {
            // Random.Range with int bounds excludes the upper one, so the index is 0 or 1, picking
            // E or Q as Initialize fills the list.
            p_Collider.GetComponent<CharacterBase>().Cheat(GoldDungeonManager.instance.kcKeyCodeList[Random.Range(0, 2)]);
            // Destroy takes effect only at frame end, so m_bUse stops a second grant meanwhile.
            m_bUse = true;
            Destroy(this.gameObject);
        }
    }

    IEnumerator DestroyBonus()
    {
        yield return new WaitForSeconds(10.0f);
        Destroy(this.gameObject);
    }
}
