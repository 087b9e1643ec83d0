/// <summary>
/// Holds one dialogue line: a head type, the text to show, and a special animation index that stays
/// -1 unless it is given.
/// </summary>
public sealed class TalkingExchange
{
	public int headType;
	public string displayText = string.Empty;
	public int specialAnim = -1;

	public TalkingExchange(int newHeadType, string newText)
	{
		headType = newHeadType;
		displayText = newText;
	}

	public TalkingExchange(int newHeadType, string newText, int newSpecialAnim)
	{
		headType = newHeadType;
		displayText = newText;

		specialAnim = newSpecialAnim;
	}
}
