/*
 * Fills a talk panel from the TextDatas entry at the given index: the text, the speaker name and a
 * character sprite taken from the named atlas.
 */
using UnityEngine;

public class UI_Text : BaseUIComponent
{

    public void Init(uint unTextIndex)
    {
        TextData data = CDataManager.TextDatas[unTextIndex];
        UILabel lbText = this.transform.Find("Sprite/Lb_Text").GetComponent<UILabel>();
        lbText.text = data.TalkData;

        UILabel lbName = this.transform.Find("Sprite/Lb_Name").GetComponent<UILabel>();
        lbName.text = data.TalkName;

        UISprite spCharacter = this.transform.Find("Sprite/Sp_Character").GetComponent<UISprite>();
        spCharacter.atlas = ResourceManager.instance.GetAtlas(data.Atlas);
        spCharacter.spriteName = data.Sprite;
        // Resizes the sprite to its native pixel size.
        spCharacter.MakePixelPerfect();
    }
}
