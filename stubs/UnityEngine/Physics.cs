// Stand-in for Unity's 2D physics: Rigidbody2D moved by gravity and velocity each fixed step, colliders without collisions (engine stand-in).
using System;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum RigidbodySleepMode2D { NeverSleep, StartAwake, StartAsleep }
    public enum CollisionDetectionMode2D { None, Discrete = 0, Continuous = 1 }
    public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static bool queriesHitTriggers { get; set; } = true;
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => default;
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers) => default;
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => new RaycastHit2D[0];
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) => null;
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) => new Collider2D[0];
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) => null;
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true) { }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Collider2D collider { get; set; }
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        public int value { get; set; }
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int GetMask(params string[] layerNames) => 0;
        public static int NameToLayer(string layerName) => layerName == "Default" ? 0 : layerName == "UI" ? 5 : -1;
        public static string LayerToName(int layer) => layer == 0 ? "Default" : layer == 5 ? "UI" : "";
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public RigidbodyType2D bodyType { get; set; }
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public bool simulated { get; set; } = true;
        public bool freezeRotation { get; set; }
        public bool useAutoMass { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public RigidbodyInterpolation2D interpolation { get; set; }
        public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        public Vector2 centerOfMass { get; set; }
        public float inertia { get; set; } = 1f;
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation
        {
            get => transform.eulerAngles.z;
            set { var e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
        }

        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            float m = mass > 0 ? mass : 1f;
            velocity += mode == ForceMode2D.Impulse ? force / m : force / m * Time.fixedDeltaTime;
        }
        public void AddRelativeForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => AddForce(transform.TransformDirection(force), mode);
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force) => AddForce(force, mode);
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            float i = inertia > 0 ? inertia : 1f;
            angularVelocity += mode == ForceMode2D.Impulse ? torque / i : torque / i * Time.fixedDeltaTime;
        }
        public void MovePosition(Vector2 position) => this.position = position;
        public void MoveRotation(float angle) => rotation = angle;
        public bool IsSleeping() => false;
        public bool IsAwake() => true;
        public void Sleep() { }
        public void WakeUp() { }

        /// <summary>One fixed step: gravity into velocity (dynamic bodies), velocity into position.</summary>
        internal void Integrate(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static) return;
            var v = velocity;
            if (bodyType == RigidbodyType2D.Dynamic) v += Physics2D.gravity * gravityScale * dt;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
            velocity = v;
            if (v.x != 0 || v.y != 0) position += v * dt;
            if (angularVelocity != 0 && !freezeRotation && (constraints & RigidbodyConstraints2D.FreezeRotation) == 0) rotation += angularVelocity * dt;
        }
    }

    public class PhysicsMaterial2D : Object
    {
        public float friction { get; set; } = 0.4f;
        public float bounciness { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public bool usedByEffector { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }
        public Rigidbody2D attachedRigidbody => go != null ? go.GetComponentInParent<Rigidbody2D>() : null;
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public bool IsTouching(Collider2D collider) => false;
        public bool OverlapPoint(Vector2 point) => false;
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public float edgeRadius { get; set; }
    }
    public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }
    public class CapsuleCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];
        public int pathCount { get; set; } = 1;
    }
    public class EdgeCollider2D : Collider2D { public Vector2[] points { get; set; } = new Vector2[0]; }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        public bool enableCollision { get; set; }
        public float breakForce { get; set; } = float.PositiveInfinity;
    }
    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor { get; set; }
        public Vector2 connectedAnchor { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
    }
    public class DistanceJoint2D : AnchoredJoint2D
    {
        public float distance { get; set; } = 1f;
        public bool maxDistanceOnly { get; set; }
        public bool autoConfigureDistance { get; set; } = true;
    }
    public class SpringJoint2D : AnchoredJoint2D
    {
        public float distance { get; set; } = 1f;
        public float frequency { get; set; } = 1f;
        public float dampingRatio { get; set; }
    }
    public class HingeJoint2D : AnchoredJoint2D { public bool useMotor { get; set; } }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public Collider2D collider { get; set; }
        public Collider2D otherCollider { get; set; }
    }

    /// <summary>Never raised by the stand-in itself; tests may build one and SendMessage it.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public Collider2D otherCollider { get; set; }
        public Rigidbody2D rigidbody { get; set; }
        public Vector2 relativeVelocity { get; set; }
        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
    }
}
