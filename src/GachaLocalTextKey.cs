/// <summary>
/// The gacha screen's buttons: the object of each under the gacha UI ("Btn_" + key) and its text,
/// the local text of key "gacha_" + key.
/// </summary>
public static class GachaLocalTextKey
{
	public static string GetObjectName(EGachaLocalTextKey eKey)
	{
		return "Btn_" + eKey.ToString();
	}

	public static string GetLocalText(EGachaLocalTextKey eKey)
	{
		return CDataManager.m_LocalText["gacha_" + eKey.ToString()];
	}
}
