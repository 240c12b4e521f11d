namespace NorviTra.NTCIP
{
    /// <summary>
    /// Gives an Arabic letter (U+0621..U+064A) its isolated, final, initial or medial presentation
    /// form (U+FE80..U+FEF4) from its neighbours in the line. Every other char keeps its code.
    /// </summary>
    public class ContextualTranslate
    {
        /// <summary>
        /// Number of presentation forms of each letter U+0621..U+064A: 4 joins both sides, 2 joins
        /// only the letter before it, 1 (hamza) and 0 (no forms in U+FExx) join nothing. The forms
        /// follow one another from U+FE80 in letter order.
        /// </summary>
        private const string s_szForms = "122224242444442222444444440000004444444224";

        private static int GetForms(char c)
        {
            return (0x621 <= c && c <= 0x64A) ? s_szForms[c - 0x621] - '0' : 0;
        }

        private static char GetNeighbour(CLine line, int index)
        {
            return (0 <= index && index < line.aChars.Count) ? ((CChar)line.aChars[index]).cVal : ' ';
        }

        /// <summary>
        /// c is the char at index in line (or one char of the field code there); the letters before
        /// and after it are read from line.aChars. finalized is true when c was replaced by one of
        /// its presentation forms.
        /// </summary>
        public char translate(char c, CLine line, int index, out bool finalized)
        {
            int nForms = GetForms(c);
            finalized = (0 < nForms);
            if (!finalized)
            {
                return c;
            }
            int nBase = 0xFE80;
            for (int i = 0; i < c - 0x621; i++)
            {
                nBase += s_szForms[i] - '0';
            }
            // Offsets: 0 isolated, 1 final, 2 initial, 3 medial.
            bool bPrev = (2 <= nForms) && (4 == GetForms(GetNeighbour(line, index - 1)));
            bool bNext = (4 == nForms) && (2 <= GetForms(GetNeighbour(line, index + 1)));
            return (char)(nBase + (bPrev ? 1 : 0) + (bNext ? 2 : 0));
        }
    }
}
