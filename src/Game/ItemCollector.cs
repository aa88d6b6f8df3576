using UnityEngine;

/// <summary>Counts the gem pieces collected in a mission map and reports them (ItemCollectInfo: collected, total).</summary>
public class ItemCollector : MonoBehaviour
{
    public static ItemCollector Instance;
    public int total;
    [System.NonSerialized]
    public int collected;

    private void Awake() { Instance = this; }

    /// <summary>A new map's count reaches the HUD even when the HUD opened before the map.</summary>
    private void Start() { CheckAndSendNum(); }

    public void Collect()
    {
        collected++;
        CheckAndSendNum();
    }

    public void CheckAndSendNum()
    {
        GlobalEvent.DispatchEvent(EventEnum.ItemCollectInfo, collected, total);
    }
}
