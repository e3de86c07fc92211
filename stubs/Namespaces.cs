// Stand-in for Unity's UI, Audio and Assertions modules: the scripts only name their namespaces.
namespace UnityEngine.UI { internal static class Placeholder { } }
namespace UnityEngine.Audio { internal static class Placeholder { } }
namespace UnityEngine.Assertions { internal static class Placeholder { } }
