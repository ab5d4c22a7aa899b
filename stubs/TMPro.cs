// Stand-in for TextMeshPro: only what the game's scripts call. Text is kept, not drawn.
using UnityEngine.UI;

namespace TMPro {
    public class TMP_Text : Graphic {
        public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Selectable {
        public int value { get; set; }
    }

    public abstract class TMP_InputValidator : UnityEngine.Object {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
