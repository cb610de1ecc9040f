using System;
using UnityEngine;

namespace SkyGameKit
{
    /// <summary>
    /// The player's hit points. Each write of CurrentHP raises onCurrentHPChange with the signed
    /// change (new value minus old): negative for damage, positive for healing. The value is not
    /// clamped, so a death bullet that takes 10000000 passes -10000000 on.
    /// </summary>
    public class PlayerHealth : MonoBehaviour
    {
        public int maxHP;

        private int currentHP;

        public Action<int> onCurrentHPChange;

        public int CurrentHP
        {
            get { return currentHP; }
            set
            {
                int change = value - currentHP;
                currentHP = value;
                onCurrentHPChange?.Invoke(change);
            }
        }

        /// <summary>
        /// The player starts with full health. The fill is silent: it is not a change in play.
        /// </summary>
        private void Start()
        {
            currentHP = maxHP;
        }
    }
}
