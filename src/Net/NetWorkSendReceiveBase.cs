using System;
using System.Collections.Generic;
using System.Globalization;
using GALMETOR;
using UnityEngine;

/// <summary>Base of the message controllers: sends to the game server (adding the account's ID) and hands each answer, in order, to the callback waiting for its MC.</summary>
public class NetWorkSendReceiveBase
{
	private readonly Dictionary<int, Queue<Action<Dictionary<string, object>>>> pending = new Dictionary<int, Queue<Action<Dictionary<string, object>>>>();

	/// <summary>Sends data (its "MC" and the fields of the call); dropped while not connected.</summary>
	public void SendMessage(Dictionary<string, object> data) => Send(data);

	/// <summary>True while a local stand-in answers this controller instead of the server (PVPTestModel in test mode).</summary>
	protected virtual bool AnsweredLocally => false;

	/// <summary>Sends data under message code mc; onAnswer gets the answer on the main thread. False when dropped.</summary>
	protected bool Send(int mc, Dictionary<string, object> data, Action<Dictionary<string, object>> onAnswer)
	{
		data["MC"] = mc;
		NetworkManager.Instance.Register(mc, this);
		if (!AnsweredLocally && !Send(data)) return false;
		if (!pending.TryGetValue(mc, out var q)) pending[mc] = q = new Queue<Action<Dictionary<string, object>>>();
		q.Enqueue(onAnswer);
		return true;
	}

	private bool Send(Dictionary<string, object> data)
	{
		if (!data.ContainsKey("ID") && !string.IsNullOrEmpty(UserData.ID)) data["ID"] = UserData.ID;
		bool sent = NetworkManager.Instance.Send(data);
		if (!sent) Debug.Log(GetType().Name + ": not connected, message " + Str(data, "MC") + " dropped");
		return sent;
	}

	public virtual void ReceiveMessage(int mc, Dictionary<string, object> answer)
	{
		if (!Ok(answer)) Debug.Log(GetType().Name + ": answer " + mc + " refused, code " + Int(answer, "Code"));
		if (pending.TryGetValue(mc, out var q) && q.Count > 0) q.Dequeue()?.Invoke(answer);
	}

	public void ClearPending() => pending.Clear();

	/// <summary>Stops waiting for the answers of mc (requests the server will not answer).</summary>
	protected void Forget(int mc) => pending.Remove(mc);

	protected static Dictionary<string, object> Msg(params object[] keyValues)
	{
		var d = new Dictionary<string, object>();
		for (int i = 0; i + 1 < keyValues.Length; i += 2) d[keyValues[i].ToString()] = keyValues[i + 1];
		return d;
	}

	protected static bool Ok(Dictionary<string, object> answer) => Int(answer, "Code") == 0;

	public static int Int(Dictionary<string, object> d, string key)
		=> double.TryParse(Str(d, key), NumberStyles.Float, CultureInfo.InvariantCulture, out double x) ? (int)x : 0;

	public static string Str(Dictionary<string, object> d, string key) => d != null && d.TryGetValue(key, out object v) && v != null ? v.ToString() : string.Empty;

	public static bool Bool(Dictionary<string, object> d, string key) => d != null && d.TryGetValue(key, out object v) && v is bool b && b;
}
