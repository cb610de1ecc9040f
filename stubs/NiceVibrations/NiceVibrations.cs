// Stand-in for MoreMountains' NiceVibrations: the scripts only name MoreMountains.NiceVibrations in a using line, so the namespace holds one marker type (an empty namespace does not reach another assembly).
namespace MoreMountains.NiceVibrations { internal class Namespace { } }
