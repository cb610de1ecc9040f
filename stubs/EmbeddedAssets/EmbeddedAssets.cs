// Stand-in for EmbeddedAssets: the scripts only name EmbeddedAssets in a using line, so the namespace holds one marker type (an empty namespace does not reach another assembly).
namespace EmbeddedAssets { internal class Namespace { } }
