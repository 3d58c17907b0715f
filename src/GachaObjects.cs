/// <summary>
/// Collects the GameObject names and parent/child paths used by the gacha, random box, cash and
/// button UI as const strings, grouped under the banner comments. A name here and the object it
/// refers to have to be renamed together. Most entries are plain names, while a few hold a
/// slash-separated path through the hierarchy.
/// </summary>
public static class GachaObjects
{
//=============================================================================
// Gacha Common
//=============================================================================
  public const string INVALID               = "invalid";
  public const string SCROLL_VIEW           = "ScrollView";
  /// <summary>
  /// The first segment equals SCROLL_VIEW, so renaming the scroll view object means changing both
  /// strings.
  /// </summary>
  public const string UI_GRID               = "ScrollView/UIGrid";
  public const string GACHA_CONTENTS        = "GachaContents";
  public const string POPUP_OBJECT          = "GachaItem_DetailInfoPopup";
  public const string POPUP_TITLE           = "Lb_Title";
  public const string POPUP_DESC            = "Lb_Desc";
  public const string POPUP_DESCUPGRADE     = "Lb_DescUpgrade";
  public const string POPUP_CONTENTS        = "Contents";
  public const string POPUP_STAR            = "Sp_Star";
  public const string POPUP_TEXT            = "Lb_Text";

//=============================================================================
// Gacha
//=============================================================================
  public const string UI_GACHA              = "UI_Gacha";

//=============================================================================
// RandomBox
//=============================================================================
  public const string UI_RANDOMBOX          = "UI_RandomBox";
  public const string UI_SUMMONCARDS        = "SummonCards";

  /// <summary>
  /// Path whose first segment, GachaSystem, is also the last segment of GachaPrefabs.GACHA_SYSTEM.
  /// </summary>
  public const string GACHA_CAMERA          = "GachaSystem/CameraFX";
  /// <summary>
  /// The SUMMONCARD_ strings are single names, not paths like UI_GRID or GACHA_CAMERA.
  /// </summary>
  public const string SUMMONCARD_PORTRAIT   = "Portrait";
  public const string SUMMONCARD_STAR       = "Sprite_Star";
  public const string SUMMONCARD_FACE       = "Sprite_Face";
  public const string SUMMONCARD_CURRENTCOUNT  = "Text_CurrentCardCount";
  public const string SUMMONCARD_GAINCOUNT     = "Text_GainCardCount";
  public const string SUMMONCARD_NEXTGRADECOUNT    = "Text_NextGradeCount";


//=============================================================================
// Cash
//=============================================================================
  public const string UI_CASH               = "UI_Cash";
  /// <summary>
  /// Lb_Value is also the value of UiInventoryObjectPath.LABEL_VALUE, but the two constants are
  /// independent, so changing one leaves the other as it is.
  /// </summary>
  public const string UI_CASH_LABEL         = "Lb_Value";


//=============================================================================
// Buttons
//=============================================================================
  public const string BUTTON_OPEN           = "Button_Open";
  public const string BUTTON_SUMMONMENU     = "Button_SummonMenu";
  public const string BUTTON_RETRY          = "Button_Retry";
  public const string BUTTON_CLOSE          = "Button_Close";

  /// <summary>
  /// The COST_ entries have no banner of their own and sit under the Buttons heading.
  /// </summary>
  public const string COST_TITLE            = "Cost_Title";
  public const string COST_ICON             = "Cost_Icon";
  public const string COST_TEXT             = "Cost_Text";

//=============================================================================
// Common
//=============================================================================
  public const string TEXT                  = "Text";

}
