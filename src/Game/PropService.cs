/*
 * Keeps a remaining time for each held prop and turns the magnet and more-coin flags on or off as
 * props are picked up, run out in Tick, or are dropped by Clear.
 */
using System.Collections.Generic;

/// <summary>The props (invincible, magnet, more coins, quickness) the player holds for a while; Tick counts them down.</summary>
public class PropService
{
    readonly Dictionary<PropType, float> left = new Dictionary<PropType, float>();

    public void AcquireProp(PropType type, float duration)
    {
        float t;
        // Picking up a prop already held keeps the longer of the time left and the new duration
        // instead of adding them: 3 s left and a 5 s pickup leave 5 s.
        left[type] = left.TryGetValue(type, out t) && t > duration ? t : duration;
        Apply(type, true);
    }

    public bool IsActive(PropType type)
    {
        float t;
        return left.TryGetValue(type, out t) && t > 0;
    }

    public void Tick(float dt)
    {
        // The keys are copied first because the loop changes and removes dictionary entries while
        // it walks them.
        foreach (PropType type in new List<PropType>(left.Keys))
        {
            left[type] -= dt;
            if (left[type] <= 0)
            {
                left.Remove(type);
                Apply(type, false);
            }
        }
    }

    /// <summary>Drops every prop at once (a new run).</summary>
    public void Clear()
    {
        foreach (PropType type in new List<PropType>(left.Keys)) Apply(type, false);
        left.Clear();
    }

    static void Apply(PropType type, bool on)
    {
        if (type == PropType.Magnet)
        {
            PropMagnet.s_isMagnet = on;
            if (!on) GlobalEvent.DispatchEvent(EventEnum.MagnetEnd);
        }
        else if (type == PropType.MoreCoin)
        {
            PropMoreCoin.isMoreCoin = on;
            if (!on) GlobalEvent.DispatchEvent(EventEnum.MoreCoinEnd);
        }
    }
}
