/*
 * Formats typed digits into the pattern (123) 456-7890 as they are entered and rejects any other
 * character. Validate chooses what to append from the current text length alone, inserting the
 * parenthesis, space and dash itself. It then moves the caret to the end of the new text.
 */
using UnityEngine;
using TMPro;

namespace TMPro
{
    /// <summary>
    /// Example validator for US Phone number
    /// </summary>
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch) {
            Debug.Log("Trying to validate...");
            // Non-digits return the null character without touching text or pos.
            if (ch < '0' || ch > '9')
                return (char) 0;

            int length = text.Length;

            // Only the iteration where i equals the old length appends; earlier iterations just
            // overwrite pos, so pos ends at the new text length. With 14 or more characters no
            // case appends, and pos ends at 14.
            for (int i = 0; i < length + 1; i++)
            {
                switch (i) {
                    case 0: {
                        // Empty text: typing '5' gives "(5" with pos 2.
                        if (i == length) text = "(" + ch;
                        pos = 2;
                        break;
                    }
                    case 1: {
                        if (i == length) text = text + ch;
                        pos = 2;
                        break;
                    }
                    case 2: {
                        if (i == length) text = text + ch;
                        pos = 3;
                        break;
                    }
                    //'(123)' MIDDLE POSITION
                    case 3: {
                        // The third digit closes the area code: "(51" plus '2' gives "(512) " with
                        // pos 6.
                        if (i == length) text = text + ch + ") ";
                        pos = 6;
                        break;
                    }
                    //'(123) MID' PRE MIDDLE POSITION
                    case 4: {
                        // Lengths 4 and 5 cover text with an incomplete closing part, such as
                        // "(123" or "(123)", and add what is missing before the digit.
                        if (i == length) text = text + ") " + ch;
                        pos = 7;
                        break;
                    }
                    case 5: {
                        if (i == length) text = text + " " + ch;
                        pos = 7;
                        break;
                    }
                    //'(123) MID'  MIDDLE POSITION
                    case 6: {
                        if (i == length) text = text + ch;
                        pos = 7;
                        break;
                    }
                    case 7: {
                        if (i == length) text = text + ch;
                        pos = 8;
                        break;
                    }
                    //'(123) MID-123' PRE POST POSITION
                    case 8: {
                        // The third digit of the middle group adds the dash: "(123) 45" plus '6'
                        // gives "(123) 456-" with pos 10; case 9 adds a missing dash before the
                        // digit.
                        if (i == length) text = text + ch + "-";
                        pos = 10;
                        break;
                    }
                    case 9: {
                        if (i == length) text = text + "-" + ch;
                        pos = 11;
                        break;
                    }
                    //'(123) MID-123'  POST POSITION
                    case 10: {
                        if (i == length) text = text + ch;
                        pos = 11;
                        break;
                    }
                    //'(123) MID-123'  POST POSITION
                    case 11: {
                        if (i == length) text = text + ch;
                        pos = 12;
                        break;
                    }
                    case 12: {
                        if (i == length) text = text + ch;
                        pos = 13;
                        break;
                    }
                    case 13: {
                        if (i == length) text = text + ch;
                        pos = 14;
                        break;
                    }
                }
            }
            return ch;
        }
    }
}
