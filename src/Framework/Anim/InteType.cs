/// <summary>
/// Easing curves of AnimSystem; Evaluate maps the linear progress 0..1 to the eased one.
/// </summary>
public enum InteType
{
    Default,
    Linear,
    InBack,
    InQuad,
    OutQuad,
    InoutCubic,
}
