/// <summary>One row of a ranking list.</summary>
public class CharacterDataItem
{
	public string ID, nickName, headIcon;
	public int score, rank;
}
