/// <summary>Events of the network layer, dispatched on the main thread through GameLogicManager.receviceTheadEvent.</summary>
public enum NetEvent
{
    /// <summary>One answer line of the game server (args[0] is the line).</summary>
    ServerAnswer,
    /// <summary>The connection was lost.</summary>
    ConnectionLost
}
