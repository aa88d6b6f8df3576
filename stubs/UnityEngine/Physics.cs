// Stand-in for Unity's 2D physics: a Rigidbody2D moved by gravity and velocity each fixed step, no collisions (engine stand-in).
namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public bool simulated { get; set; } = true;

        /// <summary>One fixed step: gravity into velocity, velocity into position.</summary>
        internal void Integrate(float dt)
        {
            if (!simulated) return;
            var v = velocity + Physics2D.gravity * gravityScale * dt;
            velocity = v;
            if (v.x != 0 || v.y != 0)
            {
                var p = transform.position;
                transform.position = new Vector3(p.x + v.x * dt, p.y + v.y * dt, p.z);
            }
        }
    }
}
