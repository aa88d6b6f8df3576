/// <summary>The more-coins prop: while on, each coin counts twice.</summary>
public class PropMoreCoin
{
    public static bool isMoreCoin;
}
