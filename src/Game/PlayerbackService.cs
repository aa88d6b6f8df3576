using System.Collections.Generic;

/// <summary>
/// Records the operations of a run (GameLogicManager.saveState at each input) and feeds them back in order when a
/// replay plays. The replay side is loaded by setting records and characterID before startPlayRecord.
/// </summary>
public class PlayerbackService
{
    private static PlayerbackService instance;
    public int characterID;
    public List<OperationRecord> records = new List<OperationRecord>();
    public bool isRecording;
    /// <summary>Index of the next record to hand out.</summary>
    int next;

    public static PlayerbackService getInstance() { return instance ?? (instance = new PlayerbackService()); }

    public void startRecord()
    {
        records = new List<OperationRecord>();
        characterID = UserData.characterID;
        isRecording = true;
        next = 0;
    }

    public void startPlayRecord()
    {
        isRecording = false;
        next = 0;
    }

    public void addOperationRecord(OperaType type)
    {
        if (isRecording)
            records.Add(GameLogicManager.instance.saveState(type));
    }

    /// <summary>The next record due by time (each once, in order), or null.</summary>
    public OperationRecord loadOneOperationRecord(float time)
    {
        if (next < records.Count && records[next].currentTime <= time)
            return records[next++];
        return null;
    }

    /// <summary>The next record not handed out yet if it is due by time (the state the replay steers toward), or null.</summary>
    public OperationRecord loadOneOperationRecordBYAhead(float time)
    {
        return next < records.Count && records[next].currentTime <= time ? records[next] : null;
    }
}
