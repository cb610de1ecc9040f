// Stand-in for Demigiant's DeExtensions (shipped with DOTween): the scripts only name DG.DeExtensions in a using line, so the namespace holds one marker type (an empty namespace does not reach another assembly).
namespace DG.DeExtensions { internal class Namespace { } }
