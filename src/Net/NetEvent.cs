/// <summary>Network events handed to the main thread through GameLogicManager.receviceTheadEvent: an answer line (args[0]) or the connection lost.</summary>
public enum NetEvent { ServerAnswer, ConnectionLost }
