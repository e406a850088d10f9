// Stand-in for the engine's text package (TMPro): texts and input fields hold their values; no
// rendering, and a text's preferred height comes from its number of lines.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public const float LineHeight = 20f;
        public string text = "";
        public void SetText(string sourceText) { text = sourceText ?? ""; }
        public void SetText(char[] sourceText) { text = new string(sourceText); }
        public void ForceMeshUpdate() { }
        public float preferredHeight => text.Length == 0 ? 0 : text.Split('\n').Length * LineHeight;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public enum ContentType { Standard, IntegerNumber }
        public class SubmitEvent : UnityEngine.Events.UnityEvent<string> { }

        public string text = "";
        public ContentType contentType;
        public SubmitEvent onEndEdit = new SubmitEvent();

        // Stand-in entry: the user types into the field and ends the edit. A number field takes
        // only digits and a leading minus, as the engine's does.
        public void EndEdit(string typed)
        {
            if (contentType == ContentType.IntegerNumber)
            {
                string kept = "";
                foreach (char c in typed)
                    if (char.IsDigit(c) || (c == '-' && kept.Length == 0))
                        kept += c;
                typed = kept;
            }
            text = typed;
            onEndEdit.Invoke(text);
        }
    }
}
