// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): the scripts only name the namespace in a using line, so it holds one marker type (an empty namespace does not reach another assembly).
namespace Com.LuisPedroFonseca.ProCamera2D { internal class Namespace { } }
