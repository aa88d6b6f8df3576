/// <summary>Buys stamina from the server (MC 5); refused when diamonds are short.</summary>
public class StaminaChangeNet : NetWorkSendReceiveBase
{
	public void BuyStamina(int goodsNumber, int costNum, CallBack<bool> callBack)
		=> Send(5, Msg("goodsNumber", goodsNumber, "costNum", costNum), answer => callBack?.Invoke(Ok(answer)));
}
