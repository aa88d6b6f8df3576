/// <summary>State of the connection to the game server (Connecting until the first attempt ends).</summary>
public enum NetworkState { AldearyConnected, FaildToConnect, Connecting }
