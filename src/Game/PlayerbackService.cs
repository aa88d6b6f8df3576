/// <summary>Records the operations of a run and feeds them back when a replay plays.</summary>
public class PlayerbackService
{
    private static PlayerbackService instance;
    public int characterID;

    public static PlayerbackService getInstance() { return instance ?? (instance = new PlayerbackService()); }
    public void startRecord() { }
    public void startPlayRecord() { }
    public void addOperationRecord(OperaType type) { }
    public OperationRecord loadOneOperationRecord(float time) { return null; }
    public OperationRecord loadOneOperationRecordBYAhead(float time) { return null; }
}
