/// <summary>The result of a PVP match.</summary>
public class PVPSettleAccountsWindow : UIWindowBase
{

}
