/// <summary>Finds, downloads and uploads the replays of runs.</summary>
public class PlaybackController
{
    private static PlaybackController instance;
    public static PlaybackController Instance { get { return instance ?? (instance = new PlaybackController()); } }

    public void Initialize(string playerID, GameModel gameModel, int levelOrScore) { }
    public void SaveAndSendData(GameModel gameModel) { }
}
