/*
 * Fills one item cell of a result list from an ItemData. The grade badge sprite is named from the
 * lower-cased grade, and the icon comes from the item's atlas. For any grade other than NORMAL,
 * the grade label is shown and both the grade and name labels take the grade colour.
 */
using UnityEngine;

public class UI_StageClearContent : MonoBehaviour {
	
	
	
	public void Init(ItemData itemData)
	{		
		UISprite spFrame = GetComponent<UISprite>();
		
		UISprite spGrade = transform.FindChild ("Sp_Grade").GetComponent <UISprite> ();
		spGrade.spriteName = "ico_grade_"+ itemData.Grade.ToString().ToLower();
		
		UISprite spItem = transform.Find("Sp_Item").GetComponent<UISprite>();
		spItem.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
		spItem.spriteName = itemData.SpriteName;
		
		if(itemData.Grade != ItemData.eGRADE.NORMAL)
		{
			Color col = ItemManager.instance.GetColorOfGrade(itemData.Grade);
			
			UILabel lbGrade = transform.Find("Lb_Grade").GetComponent<UILabel>();
			lbGrade.text = ItemManager.instance.GetGradeText(itemData.Grade);	
			lbGrade.color = col;
			lbGrade.gameObject.SetActive(true);
			
			UILabel lbName = transform.Find("Lb_Name").GetComponent<UILabel>();
			lbName.text = itemData.ItemNameId;
			lbName.color = col;
		}		
	}
}
