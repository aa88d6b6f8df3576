// Stand-in for Unity's UnityEngine.AI namespace (engine stand-in; imported by a game file, nothing used).
namespace UnityEngine.AI
{
    internal static class NavMeshPlaceholder { }
}
