using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace SkyGameKit
{
    /// <summary>
    /// The designer's settings a turn hands each enemy it spawns, as the scene holds them on the
    /// turn: values for the enemy's [EnemyField] fields, and the units of its events, each naming
    /// the event (an EnemyEvent or EnemyEvent&lt;T&gt; field of the enemy), the [EnemyAction] method
    /// it calls with its arguments and, for an EnemyEvent&lt;T&gt;, its param. The units of one
    /// event run in list order.
    /// </summary>
    [Serializable]
    public class EnemySettings
    {
        public List<FieldValue> fields = new List<FieldValue>();
        public List<ActionUnit> units = new List<ActionUnit>();

        [Serializable]
        public class FieldValue
        {
            public string field;
            public object value;

            public FieldValue(string field, object value)
            {
                this.field = field;
                this.value = value;
            }
        }

        [Serializable]
        public class ActionUnit
        {
            public string eventName;
            public string action;
            /// <summary>
            /// The method's arguments in order; the ones left out take the method's defaults.
            /// </summary>
            public object[] args;
            /// <summary>
            /// The unit's param in an EnemyEvent&lt;T&gt;, of type T.
            /// </summary>
            public object param;

            public ActionUnit(string eventName, string action, params object[] args)
            {
                this.eventName = eventName;
                this.action = action;
                this.args = args;
            }

            /// <summary>
            /// The call of the action on enemy: the [EnemyAction] method of that name, looked up
            /// from the enemy's own class down to BaseEnemy.
            /// </summary>
            internal Action Bind(BaseEnemy enemy)
            {
                MethodInfo method = null;
                for (Type type = enemy.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (MethodInfo candidate in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == action && candidate.IsDefined(typeof(EnemyActionAttribute), false))
                        {
                            method = candidate;
                            break;
                        }
                    }
                }

                ParameterInfo[] parameters = method.GetParameters();
                object[] values = new object[parameters.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = i < args.Length ? args[i] : parameters[i].DefaultValue;
                }
                return () => method.Invoke(enemy, values);
            }
        }

        /// <summary>
        /// Writes the settings into enemy: each [EnemyField] field with a value here takes it, and
        /// every event field of the enemy is replaced by one built from its units here (none: an
        /// EnemyEvent becomes null, an EnemyEvent&lt;T&gt; empty), so nothing is left over from
        /// the enemy's earlier lives under other turns.
        /// </summary>
        internal void SetFieldAndAction(BaseEnemy enemy)
        {
            for (Type type = enemy.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(EnemyFieldAttribute), false))
                    {
                        FieldValue value = fields.Find(x => x.field == field.Name);
                        if (value != null)
                        {
                            field.SetValue(enemy, value.value);
                        }
                    }
                    else if (field.FieldType == typeof(EnemyEvent))
                    {
                        EnemyEvent enemyEvent = null;
                        foreach (ActionUnit unit in units.FindAll(x => x.eventName == field.Name))
                        {
                            Action call = unit.Bind(enemy);
                            enemyEvent += () => call();
                        }
                        field.SetValue(enemy, enemyEvent);
                    }
                    else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(EnemyEvent<>))
                    {
                        IList enemyEvent = (IList)Activator.CreateInstance(field.FieldType);
                        Type unitType = typeof(EnemyEventUnit<>).MakeGenericType(field.FieldType.GetGenericArguments());
                        foreach (ActionUnit unit in units.FindAll(x => x.eventName == field.Name))
                        {
                            enemyEvent.Add(Activator.CreateInstance(unitType, unit.param, unit.Bind(enemy)));
                        }
                        field.SetValue(enemy, enemyEvent);
                    }
                }
            }
        }
    }
}
