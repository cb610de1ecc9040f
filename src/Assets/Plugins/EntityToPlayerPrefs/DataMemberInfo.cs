/*
 * Wraps either a field or a property behind one get, set, name and type interface, so callers can
 * treat both kinds of data member alike.
 */
using System;
using System.Reflection;

namespace Assets.Plugins.EntityToPlayerPrefs {
    public class DataMemberInfo {
        /// <summary>
        /// Each constructor fills only one of these; the field is used whenever it is set,
        /// otherwise the property.
        /// </summary>
        private readonly FieldInfo _fieldInfo;
        private readonly PropertyInfo _propertyInfo;

        public DataMemberInfo(FieldInfo fieldInfo) {
            _fieldInfo = fieldInfo;
        }

        public DataMemberInfo(PropertyInfo propertyInfo) {
            _propertyInfo = propertyInfo;
        }

        public T GetValue<T>(object entity) {
            object value = _fieldInfo != null ? _fieldInfo.GetValue(entity) : _propertyInfo.GetValue(entity, null);
            // T must match the member's runtime type; reading a bool field as int, for example,
            // throws an InvalidCastException.
            return (T)value;
        }

        public void SetValue(object entity, object value) {
            if (_fieldInfo != null) {
                _fieldInfo.SetValue(entity, value);
            }
            else {
                _propertyInfo.SetValue(entity, value, null);
            }
        }

        public string GetName() {
            return _fieldInfo != null ? _fieldInfo.Name : _propertyInfo.Name;
        }

        public Type GetMemberInfoType() {
            return _fieldInfo != null
                       ? _fieldInfo.FieldType
                       : _propertyInfo.PropertyType;
        }
    }
}
