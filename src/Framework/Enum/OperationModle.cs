/// <summary>Control layout: Common = the one-button simple mode (0, the default), normal = the advanced mode.</summary>
public enum OperationModle { Common, normal }
