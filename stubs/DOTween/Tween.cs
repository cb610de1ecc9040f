// Stand-in for DOTween (DG.Tweening): Tween, the base type of every tween (the settings every tween shares are in TweenSettings.cs).
namespace DG.Tweening
{
    public abstract partial class Tween
    {
        /// <summary>Moves the tween on by deltaTime seconds: the time left over once it has ended, or a negative number while it still runs.</summary>
        internal virtual float Advance(float deltaTime) { return deltaTime; }
    }
}
