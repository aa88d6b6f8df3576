/// <summary>Replays on the server: upload (MC 21: mode "endless" or "level", key = score or level id) and download (MC 22).</summary>
public class ReplayNet : NetWorkSendReceiveBase
{
	public void UploadReplay(string mode, int key, string data, CallBack<bool> callBack)
		=> Send(21, Msg("mode", mode, "key", key, "data", data), answer => callBack?.Invoke(Ok(answer)));

	/// <summary>The callback gets the replay's data, or null when the server has none.</summary>
	public void DownloadReplay(string playerID, string mode, int key, CallBack<string> callBack)
	{
		if (!Send(22, Msg("playerID", playerID, "mode", mode, "key", key), answer => callBack?.Invoke(Ok(answer) ? Str(answer, "data") : null)))
			callBack?.Invoke(null);
	}
}
