// Stand-in for the A* Pathfinding Project: the scripts only name Pathfinding in a using line, so the namespace holds one marker type (an empty namespace does not reach another assembly).
namespace Pathfinding { internal class Namespace { } }
