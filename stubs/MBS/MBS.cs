// Stand-in for MBS: the scripts only name MBS in a using line, so the namespace holds one marker type (an empty namespace does not reach another assembly).
namespace MBS { internal class Namespace { } }
