// Stand-in for the TextMesh Pro package (TMPro): texts that keep their string and colour and
// print when a shown one changes, and an input field.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic, IShownText
    {
        string IShownText.Shown { get { return shown; } }
        string shown = "";
        public string text
        {
            get { return shown; }
            set { PlayerLoop.Change(ref shown, value, this); }
        }
    }

    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder;
    }

    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>The same field as the engine's own InputField, typed into the same way.</summary>
    public class TMP_InputField : InputField { }
}
