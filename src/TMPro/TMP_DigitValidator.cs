using UnityEngine;
using TMPro;

namespace TMPro
{
    /// <summary>
    /// Very basic validator example that restricts input to digits in the range of 0-9.
    /// </summary>
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch) {
            // Only ASCII 0–9 is accepted, and it is appended at the end whatever pos was.
            // Returning 0 rejects the character.
            if (ch >= '0' && ch <= '9') {
                text += ch;
                pos += 1;
                return ch;
            }
            return (char) 0;
        }
    }
}
