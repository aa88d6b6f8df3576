/// <summary>Matching in test mode, without the server.</summary>
public static class PVPTestModel
{
    public static void StartMatch(int diamondNum) { }
    public static void ConfirmMatch() { }
    public static void CanelMatch() { }
}
