/// <summary>Pays the revive of a run on the server (MC 10); the callback runs when the server answered.</summary>
public class ResurgenceNet : NetWorkSendReceiveBase
{
	public void SendResurgenceMessage(int costDiamond, CallBack callBack) => Send(10, Msg("costDiamond", costDiamond), answer => callBack?.Invoke());
}
