// Stand-in for I2 Localization: the scripts joined so far only name I2.Loc in a using line, so the namespace holds one marker type (an empty namespace does not reach another assembly).
namespace I2.Loc { internal class Namespace { } }
