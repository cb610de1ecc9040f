/*
 * Stores a boolean under a key as text with a "__bool." prefix and reads it back.
 */
using UnityEngine;

namespace Assets.Plugins.EntityToPlayerPrefs.FieldHandlers {
    public class BoolFieldHandler : PlayerPrefsFieldHandler {
        private const string ValuePrefix = "__bool.";

        public override object GetValue(string fieldKey) {
            return GetBool(fieldKey);
        }

        private static bool GetBool(string fieldKey) {
            string entityStr = PlayerPrefs.GetString(fieldKey);

            string boolValueStr;
            // Text without the prefix is parsed as it is.
            if (entityStr.StartsWith(ValuePrefix)) {
                boolValueStr = entityStr.Substring(ValuePrefix.Length);
            }
            else {
                boolValueStr = entityStr;
            }
            // bool.Parse ignores case and surrounding spaces and throws a FormatException for any
            // text other than true or false.
            return bool.Parse(boolValueStr);
        }

        public override void SetValue(
            string fieldKey,
            DataMemberInfo dataMemberInfo,
            object entity) {
            SetBoolValue(fieldKey, dataMemberInfo.GetValue<bool>(entity));
        }

        private static void SetBoolValue(string fieldKey, bool boolValue) {
            // bool.ToString gives True or False, so true is stored as "__bool.True".
            PlayerPrefs.SetString(fieldKey, ValuePrefix + boolValue);
        }
    }
}
