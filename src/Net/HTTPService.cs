using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Downloads files over HTTP (HttpClient, which honours the HTTP_PROXY setting); answers reach their callbacks on
/// the main thread. A failed download is logged and its text callback not called.
/// </summary>
public class HTTPService
{
    private static HTTPService instance;
    public static HTTPService Instance { get { return instance ?? (instance = new HTTPService()); } }

    private readonly HttpClient client;
    private readonly Queue<Action> done = new Queue<Action>();

    /// <summary>HTTP_PROXY (read when the service is made) sends the requests through that proxy, local ones excepted.</summary>
    public HTTPService()
    {
        HttpClientHandler handler = new HttpClientHandler();
        string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy");
        if (!string.IsNullOrEmpty(proxy))
        {
            handler.Proxy = new System.Net.WebProxy(proxy, true);
            handler.UseProxy = true;
        }
        client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
    }

    public void DownLoadFile_Rqueset(string url, CallBack<string> callBack)
    {
        DownloadBytes(url, (bytes) =>
        {
            if (bytes != null && callBack != null)
                callBack(System.Text.Encoding.UTF8.GetString(bytes));
        });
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
                if (response.IsSuccessStatusCode)
                    bytes = await response.Content.ReadAsByteArrayAsync();
                else
                    Debug.LogWarning("HTTPService: " + url + " answered " + (int)response.StatusCode);
            }
            catch (Exception e)
            {
                Debug.LogWarning("HTTPService: " + url + " failed (" + (e.InnerException ?? e).Message + ")");
            }
            lock (done)
                done.Enqueue(() => { if (callBack != null) callBack(bytes); });
        });
    }

    /// <summary>Main thread: runs the callbacks of finished downloads (NetworkPump calls it every frame).</summary>
    public void Pump()
    {
        while (true)
        {
            Action a;
            lock (done)
            {
                if (done.Count == 0)
                    return;
                a = done.Dequeue();
            }
            a();
        }
    }
}
