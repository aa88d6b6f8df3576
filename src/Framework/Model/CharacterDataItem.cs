/// <summary>
/// One row of a ranking list.
/// </summary>
public class CharacterDataItem
{
    public string ID;
    public string nickName;
    public string headIcon;
    public int score;
    public int rank;
}
