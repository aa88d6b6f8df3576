using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>HTTP downloads (HttpClient, which honours HTTP_PROXY); callbacks run on the main thread, failures are logged.</summary>
public class HTTPService : Singleton<HTTPService>
{
	private readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
	private readonly Queue<Action> done = new Queue<Action>();

	/// <summary>The callback gets the file's text; not called when the download failed.</summary>
	public void DownLoadFile_Rqueset(string url, CallBack<string> callBack)
	{
		DownloadBytes(url, bytes => { if (bytes != null) callBack?.Invoke(System.Text.Encoding.UTF8.GetString(bytes)); });
	}

	/// <summary>The callback gets the file's bytes, or null when the download failed.</summary>
	public void DownloadBytes(string url, CallBack<byte[]> callBack)
	{
		NetworkPump.Ensure();
		Task.Run(async () =>
		{
			byte[] bytes = null;
			try
			{
				HttpResponseMessage response = await client.GetAsync(url);
				if (response.IsSuccessStatusCode) bytes = await response.Content.ReadAsByteArrayAsync();
				else Debug.LogWarning("HTTPService: " + url + " answered " + (int)response.StatusCode);
			}
			catch (Exception e)
			{
				Debug.LogWarning("HTTPService: " + url + " failed (" + (e.InnerException ?? e).Message + ")");
			}
			lock (done) done.Enqueue(() => callBack?.Invoke(bytes));
		});
	}

	public void Pump()
	{
		while (true)
		{
			Action a;
			lock (done)
			{
				if (done.Count == 0) return;
				a = done.Dequeue();
			}
			a();
		}
	}
}
