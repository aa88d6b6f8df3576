// Stand-in for Unity's Camera, Animator and script attributes (engine stand-in).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first enabled camera, active in the scene, tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.SceneObjects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (var c in go.GetComponents<Camera>()) if (c.enabled) return c;
                return null;
            }
        }
    }

    /// <summary>Records its triggers; nothing is animated.</summary>
    public class Animator : Behaviour
    {
        /// <summary>Stand-in: every trigger set, in order (ResetTrigger does not remove it from this record).</summary>
        public List<string> triggers = new List<string>();

        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(params Type[] types) { this.types = types; }
    }
}
