// Stand-in for UnityEngine.Tilemaps: the scripts only name UnityEngine.Tilemaps in a using line, so the namespace holds one marker type (an empty namespace does not reach another assembly).
namespace UnityEngine.Tilemaps { internal class Namespace { } }
