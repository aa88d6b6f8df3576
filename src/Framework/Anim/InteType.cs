/// <summary>Easing curves of AnimSystem (InteTypeExtension.Evaluate).</summary>
public enum InteType { Default, Linear, InBack, InQuad, InoutCubic }
