// Stand-in for Sirenix Odin Inspector: its editor attributes as no-ops, SerializedMonoBehaviour as a MonoBehaviour.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public enum ButtonSizes { Small = 0, Medium = 22, Large = 31, Gigantic = 62 }

    /// <summary>
    /// Odin's version also serializes what Unity cannot, such as dictionaries; this one adds
    /// nothing, so only Unity's own serialization applies.
    /// </summary>
    public class SerializedMonoBehaviour : MonoBehaviour { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public abstract class OdinAttribute : Attribute { }

    /// <summary>
    /// These constructors drop their arguments, unlike Odin's, which keep them to shape how the
    /// inspector draws the member.
    /// </summary>
    public sealed class ButtonAttribute : OdinAttribute { public ButtonAttribute() { } public ButtonAttribute(ButtonSizes size) { } public ButtonAttribute(string name) { } }
    public sealed class ReadOnlyAttribute : OdinAttribute { }
    public sealed class ShowInInspectorAttribute : OdinAttribute { }
    public sealed class HideLabelAttribute : OdinAttribute { }
    public sealed class TableListAttribute : OdinAttribute { }
    public sealed class TableMatrixAttribute : OdinAttribute { }
    public sealed class EnumToggleButtonsAttribute : OdinAttribute { }
    public sealed class BoxGroupAttribute : OdinAttribute { public BoxGroupAttribute(string group, bool showLabel = true, bool centerLabel = false) { } }
    public sealed class ToggleGroupAttribute : OdinAttribute { public ToggleGroupAttribute(string toggleMemberName) { } public ToggleGroupAttribute(string toggleMemberName, string groupTitle) { } }
    public sealed class LabelTextAttribute : OdinAttribute { public LabelTextAttribute(string text) { } }
    public sealed class ShowIfAttribute : OdinAttribute { public ShowIfAttribute(string condition) { } public ShowIfAttribute(string condition, bool animate) { } public ShowIfAttribute(string condition, object value) { } }
    public sealed class PropertyOrderAttribute : OdinAttribute { public PropertyOrderAttribute(float order) { } }
    public sealed class GUIColorAttribute : OdinAttribute { public GUIColorAttribute(float r, float g, float b, float a = 1f) { } }
    public sealed class ValueDropdownAttribute : OdinAttribute { public ValueDropdownAttribute(string memberName) { } }
    public sealed class OnValueChangedAttribute : OdinAttribute { public OnValueChangedAttribute(string action) { } }
    public sealed class OnInspectorGUIAttribute : OdinAttribute { public OnInspectorGUIAttribute(string action) { } public OnInspectorGUIAttribute(string action, bool append) { } }
    public sealed class MinValueAttribute : OdinAttribute { public MinValueAttribute(double minValue) { } }
    public sealed class MinMaxSliderAttribute : OdinAttribute { public MinMaxSliderAttribute(float minValue, float maxValue, bool showFields = false) { } }
}

namespace Sirenix.Serialization { internal class Namespace { } }
