// Common.Util: the character info screens (UI_MyCharacterInfo, UI_MyCharacterInfo_Contents) name
// this namespace in a using directive but call nothing in it, so it declares no type.
namespace Common.Util
{
}
