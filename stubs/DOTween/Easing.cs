// Stand-in for DOTween's easing core: the scripts only name DG.Tweening.Core.Easing in a using line, so the namespace holds one marker type (an empty namespace does not reach another assembly).
namespace DG.Tweening.Core.Easing { internal class Namespace { } }
