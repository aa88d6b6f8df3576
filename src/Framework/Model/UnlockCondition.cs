/// <summary>A part just unlocked (shown by UnlockItemTipWindow).</summary>
public class UnlockCondition
{
	public PlayerPartType playerPartType;
	public int id;
}
