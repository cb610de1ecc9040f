// Stand-in for UnityEngine.EventSystems: the scripts only name it in a using line, so the namespace holds one marker type (an empty namespace does not reach another assembly).
namespace UnityEngine.EventSystems { internal class Namespace { } }
