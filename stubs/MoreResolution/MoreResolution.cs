// Stand-in for the MoreResolution asset: the scripts only name MoreResolution in a using line, so the namespace holds one marker type (an empty namespace does not reach another assembly).
namespace MoreResolution { internal class Namespace { } }
