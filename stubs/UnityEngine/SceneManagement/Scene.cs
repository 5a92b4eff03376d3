// Stand-in for UnityEngine.SceneManagement's Scene: the one running scene, by name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal const string MainName = "Main";
        /// <summary>Null for a prefab, which belongs to no scene.</summary>
        public string name { get; }
        internal Scene(string name) { this.name = name; }
        public bool IsValid() => name != null;
    }
}
