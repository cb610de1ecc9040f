// Stand-in for UnityEngine.UI: the scripts only name UnityEngine.UI in a using line, so the namespace holds one marker type (an empty namespace does not reach another assembly).
namespace UnityEngine.UI { internal class Namespace { } }
