/*
 * Turns the operation records kept by PlayerbackService into one replay string and back, and moves
 * replays between this client and the server through ReplayNet. An upload encodes the current
 * characterID and records under a key: the high score for endless runs, the map ID for levels. A
 * download decodes the answer and, when it parses, hands it to Play. Play writes the records and
 * character back into PlayerbackService before starting the game in a replay mode, so Encode and
 * Decode must stay exact inverses.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using GALMETOR;
using UnityEngine;

/// <summary>
/// Uploads the run just recorded (PlayerbackService's records) as the player's replay (ReplayNet: endless best, or a
/// level's top result), and downloads a player's replay and plays it: the same operations at the same times, the
/// HUD's buttons hidden. Replay data: "characterID;time,operaType,speed x,y,z,pos x,y,z,angle x,y,z;..." (invariant).
/// </summary>
public class PlaybackController : Singleton<PlaybackController>
{
    public void SaveAndSendData(GameModel gameModel)
    {
        PlayerbackService service = PlayerbackService.getInstance();
        bool endless = gameModel == GameModel.endlessModel;
        // Endless replays are keyed by the current high score and level replays by the played
        // map's ID; Initialize's levelOrScore must be the same kind of number to find them again.
        int key = endless ? UserData.HighScore : GameRuntimeData.levelMapModelInfo.mapID;
        ReplayNet net = NetworkManager.Instance.GetMessageController<ReplayNet>();
        // The server's answer only produces a log line; a refused upload is neither retried nor
        // shown to the player.
        net.UploadReplay(endless ? "endless" : "level", key, Encode(service.characterID, service.records), (bool ok) =>
        {
            Debug.Log("PlaybackController: replay " + (endless ? "endless " : "level ") + key + (ok ? " uploaded" : " refused"));
        });
    }

    public void Initialize(string playerID, GameModel gameModel, int levelOrScore)
    {
        // An empty player ID shows the noRecord hint without touching the network.
        if (string.IsNullOrEmpty(playerID))
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "noRecord");
            return;
        }
        if (!GameLogicManager.NetWorkStateCheck(true))
            return;
        bool endless = gameModel == GameModel.endlessModel;
        // The loading dialog and a zero progress are shown before the request; the callback raises
        // progress to 1 only for data that decoded.
        GlobalEvent.DispatchEvent(EventEnum.ShowLoadingDialog, "loadingRecord", false);
        GlobalEvent.DispatchEvent(EventEnum.downLoadProgress, 0f);
        ReplayNet net = NetworkManager.Instance.GetMessageController<ReplayNet>();
        net.DownloadReplay(playerID, endless ? "endless" : "level", levelOrScore, (string data) =>
        {
            int characterID;
            List<OperationRecord> records = Decode(data, out characterID);
            if (records != null)
                GlobalEvent.DispatchEvent(EventEnum.downLoadProgress, 1f);
            // This window is hidden on both outcomes, before either the noRecord hint or the
            // replay start.
            UIManager.Instance.HideWindow("ShowWaringDialogWindow", null, false);
            // Decode gives null only for missing or broken data; data holding just a character ID
            // yields an empty list, which passes here and starts a replay with no operations.
            if (records == null)
            {
                GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "noRecord");
                return;
            }
            GlobalEvent.DispatchEvent(EventEnum.RecordFileReceiveSuccess);
            Play(endless, records, characterID);
        });
    }

    /// <summary>Starts a replay of records (the run's character) as GameLogicManager's replay modes do.</summary>
    public void Play(bool endless, List<OperationRecord> records, int characterID)
    {
        // The records and character are written into the shared PlayerbackService before
        // GameStart, replacing whatever run was recorded there.
        PlayerbackService service = PlayerbackService.getInstance();
        service.records = records;
        service.characterID = characterID;
        GameLogicManager glm = GameLogicManager.instance;
        glm.currentGameModel = endless ? GameModel.playRecord_endless : GameModel.playRecord_mission;
        glm.GameStart();
        UIManager.Instance.HideAllWindow();
        UIManager.Instance.OpenWindow<TouchControllUIWindow>();
        // Only mission replays start the level timer, in the same order as Button_play in
        // GameLevelChooseWindow: GameStart first, then StartLevelTimer.
        if (!endless)
            glm.StartLevelTimer();
    }

    /// <summary>
    /// Writes the character ID, then for each record a ';' and eleven comma-separated values: time,
    /// operation type as an int, then speed, pos and angle x,y,z. Example: character 3 with one
    /// record at time 1.5, type 2, speed (1,0,0), pos (0,2,0) and angle (0,0,90) gives
    /// 3;1.5,2,1,0,0,0,2,0,0,0,90.
    /// </summary>
    public static string Encode(int characterID, List<OperationRecord> records)
    {
        StringBuilder sb = new StringBuilder(characterID.ToString(CultureInfo.InvariantCulture));
        foreach (OperationRecord r in records)
        {
            sb.Append(';').Append(F(r.currentTime)).Append(',').Append((int)r.operaType);
            foreach (Vector3 v in new[] { r.speed, r.pos, r.angle })
                sb.Append(',').Append(F(v.x)).Append(',').Append(F(v.y)).Append(',').Append(F(v.z));
        }
        return sb.ToString();
    }

    /// <summary>The records of replay data (in time order), or null when the data is missing or broken.</summary>
    public static List<OperationRecord> Decode(string data, out int characterID)
    {
        characterID = 0;
        if (string.IsNullOrEmpty(data))
            return null;
        // Each part after the first ';' is one record; a trailing ';' leaves an empty part, which
        // splits into one field and makes the whole decode return null.
        string[] parts = data.Split(';');
        if (!int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out characterID))
            return null;
        List<OperationRecord> records = new List<OperationRecord>();
        for (int i = 1; i < parts.Length; i++)
        {
            string[] fields = parts[i].Split(',');
            float[] values = new float[fields.Length];
            // A record without exactly 11 fields, or with any field that is not an
            // invariant-culture float, rejects all the data rather than skipping that one record.
            if (fields.Length != 11)
                return null;
            for (int j = 0; j < fields.Length; j++)
                if (!float.TryParse(fields[j], NumberStyles.Float, CultureInfo.InvariantCulture, out values[j]))
                    return null;
            OperationRecord r = new OperationRecord();
            r.currentTime = values[0];
            // The operation type is read as a float and cast to int, so the field 2 becomes
            // OperaType 2.
            r.operaType = (OperaType)(int)values[1];
            r.speed = new Vector3(values[2], values[3], values[4]);
            r.pos = new Vector3(values[5], values[6], values[7]);
            r.angle = new Vector3(values[8], values[9], values[10]);
            records.Add(r);
        }
        // in time order; records of the same time keep their order (a stable sort)
        return records.OrderBy(r => r.currentTime).ToList();
    }

    private static string F(float v)
    {
        // The round-trip format writes floats so that Decode's float.TryParse gets back the same
        // value, and the invariant culture keeps '.' as the decimal sign whatever the device
        // locale.
        return v.ToString("R", CultureInfo.InvariantCulture);
    }
}
