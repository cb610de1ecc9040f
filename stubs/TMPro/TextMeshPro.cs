// Stand-in for TextMesh Pro: text components that keep the text they are given and draw nothing.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text;

        public void SetText(string sourceText) { text = sourceText; }

        /// <summary>Writes arg0 into each {0} of sourceText, with the decimals that {0:n} asks for (none by default).</summary>
        public void SetText(string sourceText, float arg0)
        {
            text = System.Text.RegularExpressions.Regex.Replace(sourceText, @"\{0(?::(\d+))?\}",
                m => arg0.ToString("F" + (m.Groups[1].Success ? m.Groups[1].Value : "0"), System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
