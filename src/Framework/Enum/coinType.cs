/// <summary>Collectables of the map.</summary>
public enum coinType { coin, diamond }
