// Stand-in for the Android player class com.unity3d.player.UnityPlayer: it hands out the device's activity.
namespace com.unity3d.player
{
    /// <summary>What AndroidJavaClass("com.unity3d.player.UnityPlayer") reaches: the current activity.</summary>
    public class UnityPlayer
    {
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();
    }
}
