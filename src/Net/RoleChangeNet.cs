/// <summary>Buys a role skin from the server (MC 6); refused when diamonds are short or it is owned.</summary>
public class RoleChangeNet : NetWorkSendReceiveBase
{
	public void UnlockRoleAction(int id, int costNum, int type, CallBack<bool> callBack)
		=> Send(6, Msg("id", id, "costNum", costNum, "type", type), answer => callBack?.Invoke(Ok(answer)));
}
