/*
 * Draws floating combat numbers and status sprites over the character it sits on. Start caches the
 * UI camera, the character and a label height, so it must run before any Show method. Each Show
 * method gets a fresh group from DamageUIManager and hands it the value, character, camera and
 * height.
 */
using UnityEngine;

public class DamageUI : MonoBehaviour
{
    public enum eDamage_UI_State
    {
        eMiss = 0,
        eEvasion,
        eResistMe,
        eResistOther,
    };

    private Camera m_uiCamera = null;   // UI 카메라 Cache
    private CharacterBase m_character = null;
    float m_fHeight;
    
    /// <summary>
    /// The label height is half the capsule's height plus one, capped at 4, with one more added for
    /// anything but an NPC or hero NPC. For example, a half-height of 1.5 gives 2.5, or 3.5 for a
    /// player, and a half-height of 5 gives 4, or 5 for a player.
    /// </summary>
    void Start()
    {
        m_uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
        m_character = gameObject.GetComponent<CharacterBase>();
        m_fHeight = m_character.GetComponent<CapsuleCollider>().bounds.extents.y;
        if (m_fHeight >= 4.0f)
        {
            m_fHeight = 4.0f;
        }
        else
        {
            m_fHeight = m_fHeight + 1.0f;
        }
        if (m_character.m_CharacterType != eCharacter.eNPC && m_character.m_CharacterType != eCharacter.eHERONPC)
        {
            m_fHeight = m_fHeight + 1.0f;
        }
    }

    public void ShowDamageUI(double nDamage, bool bIsCritical)
    {
        // Destroyable-object NPCs show no damage numbers at all.
        if (m_character.m_CharacterType == eCharacter.eNPC &&
            m_character.m_CharAi.GetNpcProp().Npc_Type == eNPC_TYPE.eDESTROYABLE_OBJ)
        {
            return;
        }

        UI_DamageGroup newDamageUI = null;

        // A critical hit takes the critical group whatever the character type. Otherwise only eNPC
        // gets the NPC group, so a hero NPC gets the player group.
        if (bIsCritical == true)
        {
            // 크리티컬 데미지
            newDamageUI = DamageUIManager.instance.NewCriCDamgeUI();
        }
        else
        {
            // 일반 또는 상태이상 데미지
            if (m_character.m_CharacterType == eCharacter.eNPC)
                newDamageUI = DamageUIManager.instance.NewNPCDamgeUI();
            else
                newDamageUI = DamageUIManager.instance.NewPCDamgeUI();
        }

        newDamageUI.ShowDamage(nDamage, m_character, bIsCritical, m_character.m_CharacterType, m_uiCamera, m_fHeight);
    }

    public void ShowHealUI(double nRecover)
    {
        UI_DamageGroup newHealUI = DamageUIManager.instance.NewHealDamgeUI();
        newHealUI.ShowRecovery(nRecover, m_character, m_uiCamera, m_fHeight);
    }
    public void ShowDropGoldUI(double nGold)
    {
        // Dropped gold goes through ShowRecovery, so it is laid out like a heal amount.
        UI_DamageGroup newHealUI = DamageUIManager.instance.NewDropGoldUI();
        newHealUI.ShowRecovery(nGold, m_character, m_uiCamera, m_fHeight);
    }

    public void ShowEvasionUi(eDamage_UI_State p_State)
    {
        UI_DamageGroup newStateDamageUi = DamageUIManager.instance.NewStateDamgeUI();
        // The group's prefab must have a child named "Sprite" with a UISprite on it.
        UISprite stateDamageSprite = newStateDamageUi.transform.Find("Sprite").GetComponent<UISprite>();

        stateDamageSprite.spriteName = GetSpriteName(p_State);
        newStateDamageUi.ShowEvasion(m_character, m_character.m_CharacterType, m_uiCamera, m_fHeight);
    }


    /// <summary>
    /// Does the same steps as ShowEvasionUi.
    /// </summary>
    public void ShowStateUi(eDamage_UI_State p_State)
    {
        UI_DamageGroup newStateDamageUi = DamageUIManager.instance.NewStateDamgeUI();
        UISprite stateDamageSprite = newStateDamageUi.transform.Find("Sprite").GetComponent<UISprite>();

        stateDamageSprite.spriteName = GetSpriteName(p_State);
        newStateDamageUi.ShowEvasion(m_character, m_character.m_CharacterType, m_uiCamera, m_fHeight);
    }

    private static string GetSpriteName(eDamage_UI_State p_State)
    {
        switch (p_State)
        {
            case eDamage_UI_State.eMiss:
                return "dmg_miss";

            case eDamage_UI_State.eEvasion:
                return "dmg_dodge";

            case eDamage_UI_State.eResistMe:
                return "dmg_resist_me";

            case eDamage_UI_State.eResistOther:
                return "dmg_resist_mob";
        }

        return string.Empty;
    }
}
