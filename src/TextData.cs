/// <summary>
/// One line of text shown by UI_Text: who speaks, the portrait and the words.
/// </summary>
public class TextData
{
	public string TalkName { get; set; }
	public string TalkData { get; set; }
	public string Atlas { get; set; }
	public string Sprite { get; set; }
}
