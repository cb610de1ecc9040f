/*
 * Stores a DateTime under a key as text: a "__dt." prefix followed by the result of
 * DateTime.ToBinary, which also keeps the time's Kind.
 */
using System;
using UnityEngine;

namespace Assets.Plugins.EntityToPlayerPrefs.FieldHandlers {
    public class DateTimeFieldHandler : PlayerPrefsFieldHandler {
        private const string ValuePrefix = "__dt.";

        public override object GetValue(string fieldKey) {
            return GetDateTime(fieldKey);
        }

        private static DateTime GetDateTime(string fieldKey) {
            string entityStr = PlayerPrefs.GetString(fieldKey);

            string dtLongStr;
            if (entityStr.StartsWith(ValuePrefix)) {
                // The prefix is five characters long, so this cuts exactly the prefix off.
                dtLongStr = entityStr.Substring(5);
            }
            else {
                dtLongStr = entityStr;
            }

            // Empty text gives default(DateTime); any other text must parse as a long, or
            // long.Parse throws.
            return string.IsNullOrEmpty(dtLongStr) ? default(DateTime) : DateTime.FromBinary(long.Parse(dtLongStr));
        }

        public override void SetValue(
            string fieldKey,
            DataMemberInfo dataMemberInfo,
            object entity) {
            SetDateTimeValue(fieldKey, dataMemberInfo.GetValue<DateTime>(entity));
        }

        private static void SetDateTimeValue(string fieldKey, DateTime dateTime) {
            // On read, FromBinary turns this number back into the same DateTime, including whether
            // it was local or UTC.
            PlayerPrefs.SetString(fieldKey, ValuePrefix + dateTime.ToBinary());
        }
    }
}
