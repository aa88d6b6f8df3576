/// <summary>The magnet prop: while on, the player picks coins from further away.</summary>
public class PropMagnet
{
    public static bool s_isMagnet;
}
