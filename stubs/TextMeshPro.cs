// Stand-in for the TextMesh Pro package (TMPro): texts that keep their string and colour and
// print when a shown one changes, and an input field.
using System;
using UnityEngine;
using UnityEngine.Events;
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

    public class TMP_InputField : Selectable, IShownText
    {
        string IShownText.Shown { get { return content; } }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        string content = "";
        public string text
        {
            get { return content; }
            set { if (PlayerLoop.Change(ref content, value, this)) onValueChanged.Invoke(content); }
        }

        /// <summary>Keys typed into the field, one at a time.</summary>
        public void Type(string keys)
        {
            foreach (char key in keys) text = content + key;
        }
    }
}
