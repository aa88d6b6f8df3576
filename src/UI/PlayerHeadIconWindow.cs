/// <summary>Chooses the player's head icon.</summary>
public class PlayerHeadIconWindow : UIWindowBase
{

}
