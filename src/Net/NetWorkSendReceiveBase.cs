using System;
using System.Collections.Generic;
using GALMETOR;
using UnityEngine;

/// <summary>
/// Base of the message controllers: sends a message to the game server (adding the account's ID) and hands each
/// answer, in order, to the callback waiting for that message code.
/// </summary>
public class NetWorkSendReceiveBase
{
    private readonly Dictionary<int, Queue<Action<Dictionary<string, object>>>> pending = new Dictionary<int, Queue<Action<Dictionary<string, object>>>>();

    /// <summary>Sends data (its "MC" and the fields of the call); dropped while not connected.</summary>
    public void SendMessage(Dictionary<string, object> data)
    {
        Send(data);
    }

    /// <summary>True while a local stand-in answers this controller instead of the server (PVPTestModel in test mode).</summary>
    protected virtual bool AnsweredLocally { get { return false; } }

    /// <summary>Sends data under message code mc; onAnswer gets the answer on the main thread.</summary>
    protected bool Send(int mc, Dictionary<string, object> data, Action<Dictionary<string, object>> onAnswer)
    {
        data["MC"] = mc;
        NetworkManager.Instance.Register(mc, this);
        if (!AnsweredLocally && !Send(data))
            return false;
        Queue<Action<Dictionary<string, object>>> q;
        if (!pending.TryGetValue(mc, out q))
            pending[mc] = q = new Queue<Action<Dictionary<string, object>>>();
        q.Enqueue(onAnswer);
        return true;
    }

    private bool Send(Dictionary<string, object> data)
    {
        if (!data.ContainsKey("ID") && !string.IsNullOrEmpty(UserData.ID))
            data["ID"] = UserData.ID;
        bool sent = NetworkManager.Instance.Send(data);
        if (!sent)
            Debug.Log(GetType().Name + ": not connected, message " + (data.ContainsKey("MC") ? data["MC"] : "?") + " dropped");
        return sent;
    }

    /// <summary>An answer of the server for this controller.</summary>
    public virtual void ReceiveMessage(int mc, Dictionary<string, object> answer)
    {
        Queue<Action<Dictionary<string, object>>> q;
        if (Int(answer, "Code") != 0)
            Debug.Log(GetType().Name + ": answer " + mc + " refused, code " + Int(answer, "Code"));
        if (pending.TryGetValue(mc, out q) && q.Count > 0)
        {
            Action<Dictionary<string, object>> a = q.Dequeue();
            if (a != null)
                a(answer);
        }
    }

    /// <summary>Forgets the callbacks of a closed connection.</summary>
    public void ClearPending()
    {
        pending.Clear();
    }

    protected static Dictionary<string, object> Msg(params object[] keyValues)
    {
        Dictionary<string, object> d = new Dictionary<string, object>();
        for (int i = 0; i + 1 < keyValues.Length; i += 2)
            d[keyValues[i].ToString()] = keyValues[i + 1];
        return d;
    }

    protected static bool Ok(Dictionary<string, object> answer)
    {
        return Int(answer, "Code") == 0;
    }

    public static int Int(Dictionary<string, object> d, string key)
    {
        object v;
        if (d == null || !d.TryGetValue(key, out v) || v == null)
            return 0;
        if (v is bool)
            return (bool)v ? 1 : 0;
        double x;
        return double.TryParse(v.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x) ? (int)x : 0;
    }

    public static string Str(Dictionary<string, object> d, string key)
    {
        object v;
        return d != null && d.TryGetValue(key, out v) && v != null ? v.ToString() : string.Empty;
    }

    public static bool Bool(Dictionary<string, object> d, string key)
    {
        object v;
        if (d == null || !d.TryGetValue(key, out v) || v == null)
            return false;
        return v is bool ? (bool)v : Int(d, key) != 0;
    }
}
