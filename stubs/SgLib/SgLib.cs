// Stand-in for SgLib: the scripts only name SgLib in a using line, so the namespace holds one marker type (an empty namespace does not reach another assembly).
namespace SgLib { internal class Namespace { } }
