// Stand-in for TextMesh Pro's text components (TMPro): a text holder that typesets nothing.
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Center,
        Right
    }

    public class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";

        public float fontSize { get; set; } = 36f;

        public TextAlignmentOptions alignment { get; set; }

        public void SetText(string sourceText) => text = sourceText;

        /// <summary>TMP's format: {0:N} shows the value with N decimals.</summary>
        public void SetText(string sourceText, float arg0)
        {
            text = Regex.Replace(sourceText, @"\{0(?::(\d+))?\}", m =>
                m.Groups[1].Success
                    ? arg0.ToString("F" + m.Groups[1].Value, CultureInfo.InvariantCulture)
                    : arg0.ToString(CultureInfo.InvariantCulture));
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
