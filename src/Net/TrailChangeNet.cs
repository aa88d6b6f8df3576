/// <summary>Buys a trail from the server (MC 7); refused when diamonds are short or it is owned.</summary>
public class TrailChangeNet : NetWorkSendReceiveBase
{
	public void UnlockTrailAction(int id, int costNum, int type, CallBack<bool> callBack)
		=> Send(7, Msg("id", id, "costNum", costNum, "type", type), answer => callBack?.Invoke(Ok(answer)));
}
