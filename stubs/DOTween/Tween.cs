// Stand-in for DOTween (DG.Tweening): Tween, the base type of every tween; the scripts joined so far only hold one in a field.
namespace DG.Tweening
{
    public abstract class Tween
    {
    }
}
