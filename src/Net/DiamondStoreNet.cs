/// <summary>Diamond purchases: BuyDiamond sends the receipt for the server's check (MC 8); Buy_Success reports a test-mode purchase (MC 9).</summary>
public class DiamondStoreNet : NetWorkSendReceiveBase
{
	public void Buy_Success(string goodsNumber) => Send(9, Msg("goodsNumber", goodsNumber), null);

	public void BuyDiamond(string goodsID, string receipt, CallBack<bool> callBack)
		=> Send(8, Msg("goodsID", goodsID, "receipt", receipt), answer => callBack?.Invoke(Ok(answer)));
}
