/// <summary>Path of AnimSystem.BezierMove: a straight line or a Bezier curve.</summary>
public enum PathType { Line, Bezier2, Bezier3 }
