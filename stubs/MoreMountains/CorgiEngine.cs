// Stand-in for MoreMountains' Corgi Engine: the scripts only name MoreMountains.CorgiEngine in a using line, so the namespace holds one marker type (an empty namespace does not reach another assembly).
namespace MoreMountains.CorgiEngine { internal class Namespace { } }
