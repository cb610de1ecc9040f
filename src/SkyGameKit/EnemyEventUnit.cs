using System;

namespace SkyGameKit
{
    /// <summary>
    /// One unit of an EnemyEvent&lt;T&gt;: its param, and the [EnemyAction] call Invoke makes.
    /// </summary>
    [Serializable]
    public class EnemyEventUnit<T>
    {
        public T param;

        private readonly Action action;

        public EnemyEventUnit(T param, Action action)
        {
            this.param = param;
            this.action = action;
        }

        public void Invoke()
        {
            action();
        }
    }
}
