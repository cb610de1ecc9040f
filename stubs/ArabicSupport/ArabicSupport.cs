// Stand-in for ArabicSupport: the scripts only name ArabicSupport in a using line, so the namespace holds one marker type (an empty namespace does not reach another assembly).
namespace ArabicSupport { internal class Namespace { } }
