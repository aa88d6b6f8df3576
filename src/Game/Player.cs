using UnityEngine;

/// <summary>
/// The rope-swinging player character: a shot hooks the rope at the map's ceiling ahead (or behind); each fixed step
/// the rope holds it at its length, keeping the tangential velocity.
/// </summary>
public class Player : MonoBehaviour
{
    public const float gravity = 100f, ropeReach = 250f, reelSpeed = 300f, swingForce = 400f, minRope = 80f, maxRope = 900f, quickSpeed = 900f;
    public Rigidbody2D rigidBody2D;
    [HideInInspector]
    public bool isStartState = true;
    [System.NonSerialized]
    public PropService m_propService = new PropService();
    [System.NonSerialized]
    public bool isDie, isRoped;
    [System.NonSerialized]
    public Vector3 hookPoint;
    [System.NonSerialized]
    public float ropeLength;
    [System.NonSerialized]
    public GameEnum.lineState lineState = GameEnum.lineState.none;
    [System.NonSerialized]
    public lineForceDir swingDir = lineForceDir.stop;

    private void Awake()
    {
        GlobalEvent.AddEvent(EventEnum.PlayerResurgence, OnResurgence);
        Hold();
    }

    private void OnDestroy()
    {
        GlobalEvent.RemoveEvent(EventEnum.PlayerResurgence, OnResurgence);
    }

    public void reset()
    {
        Unhang();
        transform.localPosition = Vector3.zero;
        Hold();
    }

    public void reset(Vector3 startPos)
    {
        Unhang();
        transform.position = startPos;
        Hold();
    }

    /// <summary>Takes the player object off a preview's hang point, back to the scene's root.</summary>
    void Unhang()
    {
        Transform root = transform.parent;
        if (root != null && root.parent != null) root.SetParent(null, true);
    }

    /// <summary>Back to the start state: hanging still, no rope, no props.</summary>
    void Hold()
    {
        isStartState = true;
        isDie = false;
        isRoped = false;
        lineState = GameEnum.lineState.none;
        swingDir = lineForceDir.stop;
        transform.localEulerAngles = Vector3.zero;
        m_propService.Clear();
        rigidBody2D.gravityScale = gravity;
        rigidBody2D.velocity = Vector2.zero;
        rigidBody2D.simulated = false;
    }

    public void setDie()
    {
        isDie = true;
        isRoped = false;
        rigidBody2D.velocity = Vector2.zero;
        rigidBody2D.simulated = false;
    }

    /// <summary>A replayed revive: the live revive's path (GameLogicManager.Resurgence, which sends PlayerResurgence).</summary>
    public void setResurgence() { GameLogicManager.instance.Resurgence(); }

    /// <summary>Back to life where it died (at least at the map's start height), hanging on a rope just ahead.</summary>
    void OnResurgence(params object[] args)
    {
        if (!isDie) return;
        isDie = false;
        isStartState = false;
        float safeY = MapManager.instance.getMissionStartPos().y;
        if (transform.position.y < safeY) transform.position = new Vector3(transform.position.x, safeY, 0);
        rigidBody2D.velocity = Vector2.zero;
        rigidBody2D.simulated = true;
        Hook(ropeReach / 2);
    }

    public void Shoot() { Hook(ropeReach); }

    public void Shoot_left() { Hook(-ropeReach); }

    void Hook(float dx)
    {
        if (isDie) return;
        isStartState = false;
        rigidBody2D.simulated = true;
        Vector3 pos = transform.position;
        float ceiling = MapManager.instance.current.ceiling;
        hookPoint = new Vector3(pos.x + dx, ceiling > pos.y + 100 ? ceiling : pos.y + 300, 0);
        ropeLength = Mathf.Clamp(Vector3.Distance(pos, hookPoint), minRope, maxRope);
        isRoped = true;
        lineState = GameEnum.lineState.none;
    }

    public void Break()
    {
        isRoped = false;
        lineState = GameEnum.lineState.none;
    }

    public void shrink() { lineState = GameEnum.lineState.shrink; }

    public void Extend() { lineState = GameEnum.lineState.Extend; }

    public void unExtend() { lineState = GameEnum.lineState.none; }

    public void swing(lineForceDir dir) { swingDir = dir; }

    private void Update()
    {
        if (GameLogicManager.instance.isStart)
            m_propService.Tick(Time.deltaTime);
    }

    /// <summary>Runs before the engine integrates the body: reel, hold the rope's length, swing; off the rope, hurry.</summary>
    private void FixedUpdate()
    {
        if (isDie || isStartState) return;
        float dt = Time.deltaTime;
        Vector2 v = rigidBody2D.velocity;
        if (isRoped)
        {
            if (lineState == GameEnum.lineState.shrink) ropeLength = Mathf.Max(minRope, ropeLength - reelSpeed * dt);
            else if (lineState == GameEnum.lineState.Extend) ropeLength = Mathf.Min(maxRope, ropeLength + reelSpeed * dt);
            Vector3 d = transform.position - hookPoint;
            Vector2 n = new Vector2(d.x, d.y).normalized;
            if (d.magnitude > ropeLength)
            {
                transform.position = hookPoint + new Vector3(n.x, n.y, 0) * ropeLength;
                float outward = Vector2.Dot(v, n);
                if (outward > 0) v -= n * outward;
            }
            Vector2 tangent = new Vector2(-n.y, n.x);
            if (swingDir == lineForceDir.right) v += tangent * swingForce * dt;
            else if (swingDir == lineForceDir.left) v -= tangent * swingForce * dt;
            transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(d.x, -d.y) * Mathf.Rad2Deg);
        }
        else
        {
            if (swingDir != lineForceDir.stop) v.x += (swingDir == lineForceDir.right ? 1 : -1) * swingForce * dt;
            // quickness: flying off the rope, at least quickSpeed forward
            if (m_propService.IsActive(PropType.Quickness) && v.x < quickSpeed) v.x = quickSpeed;
        }
        rigidBody2D.velocity = v;
    }

    /// <summary>Swaps the "trail" child for that trail's effect.</summary>
    public void ChangeTrail(string trailID)
    {
        Transform old = transform.Find("trail");
        if (old != null) { old.name = "trail_old"; Destroy(old.gameObject); }
        GameObject trail = Instantiate(Resources.Load<GameObject>("Prefabs/Trail/trail_" + trailID));
        trail.name = "trail";
        trail.transform.SetParent(transform, false);
    }

    /// <summary>Hangs the player object under hangPoint, the player value units below it on a still rope (a preview).</summary>
    public void HangSomeThing(Transform hangPoint, int value)
    {
        Transform root = transform.parent != null ? transform.parent : transform;
        root.SetParent(hangPoint, false);
        root.localPosition = Vector3.zero;
        Hold();
        transform.localPosition = new Vector3(0, -value, 0);
        hookPoint = hangPoint.position;
        ropeLength = value;
    }
}
