using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace GALMETOR
{
    /// <summary>
    /// Keeps the TCP connection to the game server of protocolConfig (one JSON object a line) and the message
    /// controllers that talk through it. A receive thread queues each answer line; NetworkPump hands them to the main
    /// thread through GameLogicManager.receviceTheadEvent, and each goes to the controller registered for its MC.
    /// </summary>
    public class NetworkManager
    {
        private static NetworkManager instance;
        public static NetworkManager Instance { get { return instance ?? (instance = new NetworkManager()); } }

        public volatile NetworkState networkState = NetworkState.Connecting;
        public string host = "127.0.0.1";
        public int port = 47010;
        public string cdnUrl = "http://127.0.0.1:47011";

        private readonly Dictionary<Type, NetWorkSendReceiveBase> controllers = new Dictionary<Type, NetWorkSendReceiveBase>();
        private readonly Dictionary<int, NetWorkSendReceiveBase> byCode = new Dictionary<int, NetWorkSendReceiveBase>();
        private readonly Queue<KeyValuePair<NetEvent, string>> incoming = new Queue<KeyValuePair<NetEvent, string>>();
        private TcpClient client;
        private StreamWriter writer;

        /// <summary>Reads Resources/Configs/protocolConfig.json (host, port, cdn).</summary>
        public void LoadConfig()
        {
            TextAsset text = Resources.Load<TextAsset>(Config.configsJsonFileResourcePath + "/" + Config.protocolConfigJsonFileName);
            Dictionary<string, object> conf = text == null ? null : MiniJSON.Json.Deserialize(text.text) as Dictionary<string, object>;
            if (conf == null)
                conf = new Dictionary<string, object>();
            if (conf.ContainsKey("host")) host = conf["host"].ToString();
            if (conf.ContainsKey("port")) port = Convert.ToInt32(conf["port"]);
            if (conf.ContainsKey("cdn")) cdnUrl = conf["cdn"].ToString().TrimEnd('/');
            // GAME_SERVER_PORT / GAME_CDN_PORT (the stand-in server's settings) override the ports.
            int p;
            if (int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out p)) port = p;
            if (int.TryParse(Environment.GetEnvironmentVariable("GAME_CDN_PORT"), out p)) cdnUrl = "http://" + host + ":" + p;
        }

        /// <summary>Connects to the game server; on failure networkState is FaildToConnect.</summary>
        public void Connect()
        {
            Close();
            LoadConfig();
            NetworkPump.Ensure();
            GlobalEvent.RemoveEvent(NetEvent.ServerAnswer, OnNetEvent);
            GlobalEvent.RemoveEvent(NetEvent.ConnectionLost, OnNetEvent);
            GlobalEvent.AddEvent(NetEvent.ServerAnswer, OnNetEvent);
            GlobalEvent.AddEvent(NetEvent.ConnectionLost, OnNetEvent);
            foreach (NetWorkSendReceiveBase c in controllers.Values)
                c.ClearPending();
            networkState = NetworkState.Connecting;
            try
            {
                TcpClient c = new TcpClient();
                if (!c.ConnectAsync(host, port).Wait(3000))
                    throw new TimeoutException("no answer");
                client = c;
                writer = new StreamWriter(c.GetStream(), new UTF8Encoding(false));
                writer.NewLine = "\n";
                networkState = NetworkState.AldearyConnected;
                Thread t = new Thread(() => ReceiveLoop(c));
                t.IsBackground = true;
                t.Start();
                Debug.Log("NetworkManager: connected to " + host + ":" + port);
            }
            catch (Exception e)
            {
                networkState = NetworkState.FaildToConnect;
                Debug.LogWarning("NetworkManager: cannot connect to " + host + ":" + port + " (" + (e.InnerException ?? e).Message + ")");
            }
        }

        /// <summary>Closes the connection (the state is left as it is).</summary>
        public void Close()
        {
            TcpClient c = client;
            client = null;
            writer = null;
            if (c != null)
                c.Close();
            lock (incoming)
                incoming.Clear();
        }

        private void ReceiveLoop(TcpClient c)
        {
            try
            {
                StreamReader reader = new StreamReader(c.GetStream(), new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lock (incoming)
                        incoming.Enqueue(new KeyValuePair<NetEvent, string>(NetEvent.ServerAnswer, line));
                }
            }
            catch (Exception) { }
            if (c == client)
            {
                lock (incoming)
                    incoming.Enqueue(new KeyValuePair<NetEvent, string>(NetEvent.ConnectionLost, null));
            }
        }

        /// <summary>Main thread: hands the received lines over to the game (NetworkPump calls it every frame).</summary>
        public void Pump()
        {
            while (true)
            {
                KeyValuePair<NetEvent, string> e;
                lock (incoming)
                {
                    if (incoming.Count == 0)
                        return;
                    e = incoming.Dequeue();
                }
                if (GameLogicManager.instance != null)
                    GameLogicManager.instance.receviceTheadEvent(e.Key, e.Value);
                else
                    OnNetEvent(e.Key == NetEvent.ConnectionLost ? null : e.Value);
            }
        }

        private void OnNetEvent(params object[] args)
        {
            if (args == null || args.Length == 0 || args[0] == null)
            {
                if (client != null)
                {
                    Debug.LogWarning("NetworkManager: connection lost");
                    Close();
                    networkState = NetworkState.FaildToConnect;
                }
                return;
            }
            Dictionary<string, object> answer = MiniJSON.Json.Deserialize(args[0].ToString()) as Dictionary<string, object>;
            if (answer == null || !answer.ContainsKey("MC"))
                return;
            int mc = NetWorkSendReceiveBase.Int(answer, "MC");
            NetWorkSendReceiveBase controller;
            if (byCode.TryGetValue(mc, out controller))
                controller.ReceiveMessage(mc, answer);
            else
                Debug.Log("NetworkManager: answer " + mc + " (no controller) " + args[0]);
        }

        /// <summary>Sends one message; false (dropped) while not connected.</summary>
        public bool Send(Dictionary<string, object> data)
        {
            StreamWriter w = writer;
            if (networkState != NetworkState.AldearyConnected || w == null)
                return false;
            try
            {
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
                Close();
                networkState = NetworkState.FaildToConnect;
                return false;
            }
        }

        /// <summary>Answers carrying this message code go to that controller.</summary>
        public void Register(int mc, NetWorkSendReceiveBase controller)
        {
            byCode[mc] = controller;
        }

        public T GetMessageController<T>() where T : NetWorkSendReceiveBase, new()
        {
            NetWorkSendReceiveBase c;
            if (!controllers.TryGetValue(typeof(T), out c))
                controllers[typeof(T)] = c = new T();
            return (T)c;
        }
    }
}
