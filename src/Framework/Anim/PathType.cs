/// <summary>Path of AnimSystem.BezierMove: a cubic Bezier curve.</summary>
public enum PathType { Bezier3 }
