/// <summary>Reports a share to the server (MC 4); the callback gets the diamonds of the first share, else -1.</summary>
public class ShareGameNet : NetWorkSendReceiveBase
{
	public void ShareComplete(CallBack<int> callBack) => Send(4, Msg(), answer => callBack?.Invoke(Ok(answer) ? Int(answer, "DiamondNum") : -1));
}
