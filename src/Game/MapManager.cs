using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the map the player swings through: the rope ceiling, the coins, diamonds and gem pieces, the end point.
/// Map data under Resources/MapData (world units): endless.json {"ceiling", "segmentLength", "segments": [{"coins": [[x, y]...],
/// "diamonds": [...]}...]}, laid end to end from x = 0 again and again; levels_&lt;LevelMapType&gt;.json, one row a level with
/// LevelMapModelInfo's fields (mapID, levelTimeLimit) and "startPos", "endPos", "ceiling", "coins", "diamonds", "gems".
/// </summary>
public class MapManager : MonoBehaviour
{
    public class MapData
    {
        public int mapID;
        public Vector3 startPos = new Vector3(600, 690, 0);
        public Vector3 endPos;
        public float ceiling = 1000f;
        public float segmentLength = 3000f;
        public List<float[]> coins = new List<float[]>();
        public List<float[]> diamonds = new List<float[]>();
        public List<float[]> gems = new List<float[]>();
        public List<MapData> segments = new List<MapData>();
    }

    public const float pickRadius = 120f, magnetRadius = 400f;
    public static MapManager instance;
    public MapData current;
    /// <summary>Items not placed yet (ahead, sorted by x) and placed ones.</summary>
    readonly List<GameObject> pending = new List<GameObject>();
    readonly List<GameObject> items = new List<GameObject>();
    int nextSegment;
    float maxX;
    int lastScore = -1;
    GameObject endPoint, collector;

    private void Awake() { instance = this; }

    private void Start() { Init(); }

    /// <summary>The endless map.</summary>
    public void Init()
    {
        Clear();
        current = ConfigDataManager.Load<MapData>("MapData/endless");
    }

    /// <summary>A mission map of the chosen map type.</summary>
    public void Init(int mapID)
    {
        Clear();
        current = ConfigDataManager.Load<List<MapData>>("MapData/levels_" + GameRuntimeData.levelMapType).Find(l => l.mapID == mapID);
        AddItems(current, 0);
        endPoint = new GameObject("EndPoint");
        endPoint.transform.SetParent(transform, false);
        endPoint.transform.position = current.endPos;
        endPoint.AddComponent<EndPointServer>();
        if (current.gems.Count > 0)
        {
            collector = new GameObject("ItemCollector");
            collector.transform.SetParent(transform, false);
            collector.AddComponent<ItemCollector>().total = current.gems.Count;
        }
    }

    public void gameStart()
    {
        maxX = GameLogicManager.instance.Player.transform.position.x;
        lastScore = -1;
    }

    public Vector3 getMissionStartPos() { return current.startPos; }

    /// <summary>Puts a fallen player back at the map's rope height (mad run, revival).</summary>
    public void playerLuoShi()
    {
        Player p = GameLogicManager.instance.player;
        float safeY = current.startPos.y;
        if (p.transform.position.y < safeY)
        {
            p.transform.position = new Vector3(p.transform.position.x, safeY, 0);
            p.rigidBody2D.velocity = Vector2.zero;
        }
    }

    void Clear()
    {
        foreach (GameObject go in pending) Destroy(go);
        foreach (GameObject go in items) Destroy(go);
        pending.Clear(); items.Clear();
        if (endPoint) Destroy(endPoint);
        if (collector) { Destroy(collector); ItemCollector.Instance = null; }
        nextSegment = 0;
    }

    void AddItems(MapData d, float offset)
    {
        Add(d.coins, "coin", offset); Add(d.diamonds, "diamond", offset); Add(d.gems, "gem", offset);
        pending.Sort((a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
    }

    void Add(List<float[]> list, string name, float offset)
    {
        foreach (float[] p in list)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(transform, false);
            go.transform.position = new Vector3(p[0] + offset, p[1], 0);
            go.SetActive(false);
            pending.Add(go);
        }
    }

    private void Update()
    {
        GameLogicManager glm = GameLogicManager.instance;
        Player p = glm.player;
        if (p == null || !glm.isStart) return;
        Vector3 pos = p.transform.position;
        // lay the next endless segment (levels have none) once the placed ones end within the load distance
        while (current.segments.Count > 0 && nextSegment * current.segmentLength < pos.x + GameConfig.mapLoadDistance)
        {
            AddItems(current.segments[nextSegment % current.segments.Count], nextSegment * current.segmentLength);
            nextSegment++;
        }
        while (pending.Count > 0 && pending[0].transform.position.x < pos.x + GameConfig.mapLoadDistance)
        {
            pending[0].SetActive(true);
            items.Add(pending[0]);
            pending.RemoveAt(0);
        }
        float radius = PropMagnet.s_isMagnet ? magnetRadius : pickRadius;
        for (int i = items.Count - 1; i >= 0; i--)
        {
            GameObject go = items[i];
            Vector3 d = go.transform.position - pos;
            bool taken = !p.isDie && d.magnitude < radius;
            if (taken) Collect(go.name);
            if (taken || d.x < -GameConfig.mapUnLoadDistance)
            {
                items.RemoveAt(i);
                Destroy(go);
            }
        }
        if (pos.x > maxX)
        {
            if (glm.currentGameModel != GameModel.missionModel && glm.currentGameModel != GameModel.playRecord_mission)
                glm.AddMadRunEnergy(pos.x - maxX);
            maxX = pos.x;
        }
        if (GameRuntimeData.HighScore != lastScore)
        {
            lastScore = GameRuntimeData.HighScore;
            GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerScore, lastScore);
        }
    }

    void Collect(string name)
    {
        if (name == "coin") GameLogicManager.instance.getCoin(coinType.coin, PropMoreCoin.isMoreCoin ? 2 : 1);
        else if (name == "diamond") GameLogicManager.instance.getCoin(coinType.diamond, 1);
        else if (ItemCollector.Instance) ItemCollector.Instance.Collect();
        AudioManager.Instance.PlaySFX("coin");
    }
}
