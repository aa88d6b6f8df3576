/// <summary>Tells the server an ad was watched (MC 3); the callback gets success and the diamonds granted.</summary>
public class ADWatchNet : NetWorkSendReceiveBase
{
	public void AdFinished(CallBack<bool, int> callBack) => Send(3, Msg(), answer => callBack?.Invoke(Ok(answer), Int(answer, "DiamondNum")));
}
