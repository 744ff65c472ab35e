// Stand-in for the Unity engine: the UnityEngine.Rendering namespace that files name in a using.
namespace UnityEngine.Rendering { internal static class NamespaceMarker {} }
