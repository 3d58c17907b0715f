/*
 * Fills a PvP challenger card from a lobby info message: name, class portrait, rank, attack power,
 * top floor and pet icons. All three pet slots are found and hidden first. Then one slot is shown
 * per pet_info entry, with its sprite taken from the player summon list at the pet's index. The
 * challenge button is wired to ClickStart, whose body is empty.
 */
using UnityEngine;

public class UI_ChallengerInfo : MonoBehaviour
{
    string m_UserName = null;
    UISprite[] m_SpPetIcon;

    public void SetPvpUserInfo(blame_messages.PvpUserLobbyInfo userInfo)
    {
        // The array is rebuilt on every call. Its three entries match the child paths Sp_PetSlot0
        // to Sp_PetSlot2.
        m_SpPetIcon = new UISprite[3];
        m_UserName = userInfo.name;
        for (int idx = 0; idx < m_SpPetIcon.Length; ++idx)
        {
            m_SpPetIcon[idx] = this.transform.FindChild("UI_Back/Sp_PetSlot" + idx + "/Sp_PetPic").GetComponent<UISprite>();
            m_SpPetIcon[idx].gameObject.SetActive(false);
        }

        var lbUserName = this.transform.FindChild("UI_Info/Lb_PcName").GetComponent<UILabel>();
        lbUserName.text = m_UserName;

        var spUserIcon = this.transform.FindChild("UI_Back/Sp_PcSlot/Sp_PcPic").GetComponent<UISprite>();
        spUserIcon.atlas = ResourceManager.instance.GetAtlas("UI_INGAME_MENU_A");
        // Only the two listed classes set a sprite. Any other class keeps whatever sprite the
        // widget already had.
        if(userInfo.job_type == blame_messages.CharacterClass.CC_MALE)
        {
            spUserIcon.spriteName = "r_m_face";
        }
        else if(userInfo.job_type == blame_messages.CharacterClass.CC_FIMALE)
        {
            spUserIcon.spriteName = "r_f_face";
        }

        var lbRank = this.transform.FindChild("UI_Info/Lb_PcRank").GetComponent<UILabel>();
        // Each label is a localized caption from m_LocalText, then a space, then the number.
        lbRank.text = string.Format(CDataManager.m_LocalText["pvp_rank_en"] + " {0}", userInfo.rank);
        var lbAttack = this.transform.FindChild("UI_Info/Lb_AtkPower").GetComponent<UILabel>();
        lbAttack.text = string.Format(CDataManager.m_LocalText["pvp_attackpower"] + " {0}", userInfo.attack_power);
        var lbFloor = this.transform.FindChild("UI_Info/Lb_MaxFloor").GetComponent<UILabel>();
        lbFloor.text = string.Format(CDataManager.m_LocalText["top_floor"] + " {0}", userInfo.max_floor);

        for (int idx = 0; idx < userInfo.pet_info.Count; ++idx )
        {
            m_SpPetIcon[idx].atlas = ResourceManager.instance.GetAtlas("UI_IGSummonIcon_A");
            // The pet's index picks the summon entry directly, so it must be a valid position in
            // m_PlayerSummonList.
            m_SpPetIcon[idx].spriteName = NpcManager.instance.m_PlayerSummonList[(int)userInfo.pet_info[idx].index].m_PlayerSummonIconName;
            m_SpPetIcon[idx].gameObject.SetActive(true);
        }

        UIButton btnStart = this.transform.FindChild("Bt_Challenge").GetComponent<UIButton>();
        EventDelegate.Set(btnStart.onClick,
            delegate()
            {
                ClickStart();
            });

        Debug.Log("Name = " + userInfo.name);
        for(int idx = 0; idx<userInfo.pet_info.Count; ++idx)
        {
            Debug.Log(idx + "th Pet Index = " + userInfo.pet_info[idx].index);
        }
    }

    void ClickStart()
    {

    }
}
