// Stand-in for the Android storage-permission plugin: the permission is held.
public class Unity2AndroidPermission
{
    private static Unity2AndroidPermission instance;

    public static Unity2AndroidPermission Instance
    {
        get { return instance ?? (instance = new Unity2AndroidPermission()); }
    }

    /// <summary>Called with the answer when a permission request ends.</summary>
    public CallBack<bool> callBackk;

    /// <summary>True: the permission is held, so the caller goes on at once.</summary>
    public bool askPermission()
    {
        return true;
    }
}
