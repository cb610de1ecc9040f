// Stand-in for UniRx: the scripts only name UniRx in a using line, so the namespace holds one marker type (an empty namespace does not reach another assembly).
namespace UniRx { internal class Namespace { } }
