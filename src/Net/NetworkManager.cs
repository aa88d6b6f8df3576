/*
 * Keeps one TCP connection to the game server, writing each request as one JSON line and reading
 * answer lines on a background thread. That thread only queues lines; Pump, run on the main
 * thread, passes each one to GameLogicManager.receviceTheadEvent. OnNetEvent, registered for
 * ServerAnswer and ConnectionLost, parses an answer and hands it to the controller registered for
 * its MC. Controllers are created once per type by GetMessageController and are kept across
 * reconnects, which only clear their pending requests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace GALMETOR
{
	/// <summary>TCP connection to the game server (a JSON object a line): a thread queues the answers, Pump hands them to the main
	/// thread (GameLogicManager.receviceTheadEvent), each to the controller registered for its MC.</summary>
	public class NetworkManager : Singleton<NetworkManager>
	{
		public volatile NetworkState networkState = NetworkState.Connecting;
		public string cdnUrl;
		private string host;
		private int port;

		private readonly Dictionary<Type, NetWorkSendReceiveBase> controllers = new Dictionary<Type, NetWorkSendReceiveBase>();
		private readonly Dictionary<int, NetWorkSendReceiveBase> byCode = new Dictionary<int, NetWorkSendReceiveBase>();
		private readonly Queue<KeyValuePair<NetEvent, string>> incoming = new Queue<KeyValuePair<NetEvent, string>>();
		private TcpClient client;
		private StreamWriter writer;

		/// <summary>Resources/Configs/protocolConfig.json (host, port, cdn); GAME_SERVER_PORT / GAME_CDN_PORT override the ports.</summary>
		private void LoadConfig()
		{
			var conf = MiniJSON.Json.Deserialize(Resources.Load<TextAsset>(Config.configsJsonFileResourcePath + "/" + Config.protocolConfigJsonFileName).text) as Dictionary<string, object>;
			host = NetWorkSendReceiveBase.Str(conf, "host");
			port = NetWorkSendReceiveBase.Int(conf, "port");
			cdnUrl = NetWorkSendReceiveBase.Str(conf, "cdn").TrimEnd('/');
			if (int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out int p)) port = p;
			if (int.TryParse(Environment.GetEnvironmentVariable("GAME_CDN_PORT"), out p)) cdnUrl = "http://" + host + ":" + p;
		}

		public void Connect()
		{
			Close();
			LoadConfig();
			NetworkPump.Ensure();
			GlobalEvent.AddEvent(NetEvent.ServerAnswer, OnNetEvent);
			GlobalEvent.AddEvent(NetEvent.ConnectionLost, OnNetEvent);
			// Pending requests of every controller created so far are cleared, since the new
			// connection will not answer them.
			foreach (NetWorkSendReceiveBase c in controllers.Values) c.ClearPending();
			networkState = NetworkState.Connecting;
			try
			{
				TcpClient c = new TcpClient();
				// The connection is waited on for at most 3000 ms on the calling thread; a timeout
				// or a refusal lands in the catch and sets FaildToConnect.
				if (!c.ConnectAsync(host, port).Wait(3000)) throw new TimeoutException("no answer");
				// client and writer are set only after the connection succeeds, so Send refuses
				// while still connecting.
				client = c;
				writer = new StreamWriter(c.GetStream(), new UTF8Encoding(false)) { NewLine = "\n" };
				networkState = NetworkState.AldearyConnected;
				// The thread is given this connection's client rather than the field, so
				// ReceiveLoop can later tell whether it still belongs to the current connection.
				new Thread(() => ReceiveLoop(c)) { IsBackground = true }.Start();
				Debug.Log("NetworkManager: connected to " + host + ":" + port);
			}
			catch (Exception e)
			{
				networkState = NetworkState.FaildToConnect;
				// Wait wraps a connection failure in an AggregateException, so the inner exception
				// holds the useful message.
				Debug.LogWarning("NetworkManager: cannot connect to " + host + ":" + port + " (" + (e.InnerException ?? e).Message + ")");
			}
		}

		/// <summary>Closes the connection (the state is left as it is).</summary>
		public void Close()
		{
			// The field is cleared before closing, so this connection's reader thread sees c !=
			// client and does not queue a ConnectionLost for a close made here.
			TcpClient c = client;
			client = null;
			writer = null;
			c?.Close();
			// Lines already queued from the old connection are dropped.
			lock (incoming) incoming.Clear();
		}

		private void ReceiveLoop(TcpClient c)
		{
			try
			{
				var reader = new StreamReader(c.GetStream(), new UTF8Encoding(false));
				string line;
				while ((line = reader.ReadLine()) != null) Enqueue(NetEvent.ServerAnswer, line);
			}
			catch (Exception) { }
			// A read error ends the loop just like end of stream; ConnectionLost is queued only
			// when this is still the current client.
			if (c == client) Enqueue(NetEvent.ConnectionLost, null);
		}

		private void Enqueue(NetEvent e, string line)
		{
			lock (incoming) incoming.Enqueue(new KeyValuePair<NetEvent, string>(e, line));
		}

		public void Pump()
		{
			while (true)
			{
				KeyValuePair<NetEvent, string> e;
				lock (incoming)
				{
					// The lock is held only to take one item, so the handler runs unlocked and the
					// reader thread can keep queueing.
					if (incoming.Count == 0) return;
					e = incoming.Dequeue();
				}
				GameLogicManager.instance.receviceTheadEvent(e.Key, e.Value);
			}
		}

		private void OnNetEvent(params object[] args)
		{
			// A null line marks ConnectionLost; it is ignored when the connection was already
			// closed here.
			if (args[0] == null)
			{
				if (client == null) return;
				Debug.LogWarning("NetworkManager: connection lost");
				Close();
				networkState = NetworkState.FaildToConnect;
				return;
			}
			var answer = MiniJSON.Json.Deserialize(args[0].ToString()) as Dictionary<string, object>;
			// Lines that are not JSON objects or carry no MC are dropped without a log.
			if (answer == null || !answer.ContainsKey("MC")) return;
			int mc = NetWorkSendReceiveBase.Int(answer, "MC");
			if (byCode.TryGetValue(mc, out NetWorkSendReceiveBase controller)) controller.ReceiveMessage(mc, answer);
			else Debug.Log("NetworkManager: answer " + mc + " (no controller) " + args[0]);
		}

		public bool Send(Dictionary<string, object> data)
		{
			StreamWriter w = writer;
			// Returns false without writing when not connected, so every caller must handle a
			// refused send.
			if (networkState != NetworkState.AldearyConnected || w == null) return false;
			try
			{
				// Locking on the writer keeps two threads from interleaving their lines.
				lock (w)
				{
					w.WriteLine(MiniJSON.Json.Serialize(data));
					w.Flush();
				}
				return true;
			}
			catch (Exception e)
			{
				Debug.LogWarning("NetworkManager: send failed (" + e.Message + ")");
				// A failed write closes the connection and marks it failed, so later sends return
				// false until Connect is called again.
				Close();
				networkState = NetworkState.FaildToConnect;
				return false;
			}
		}

		public void Register(int mc, NetWorkSendReceiveBase controller) => byCode[mc] = controller;

		public T GetMessageController<T>() where T : NetWorkSendReceiveBase, new()
		{
			// One instance per controller type, created on first request and kept across
			// reconnects.
			if (!controllers.TryGetValue(typeof(T), out NetWorkSendReceiveBase c)) controllers[typeof(T)] = c = new T();
			return (T)c;
		}
	}
}
