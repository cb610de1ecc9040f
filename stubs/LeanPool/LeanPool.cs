// Stand-in for Lean Pool (Lean.Pool): the scripts only name the namespace in a using line, so it holds one marker type (an empty namespace does not reach another assembly).
namespace Lean.Pool { internal class Namespace { } }
