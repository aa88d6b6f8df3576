/// <summary>The level maps: the forest levels and the Hallowmas levels.</summary>
public enum LevelMapType { TraditionalForest, HallowmasType }
