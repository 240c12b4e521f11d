/*
 * Keeps one static table of sign fonts and answers character and font metric queries against it.
 * Font_SetCnt fills the table, either with a built-in bitmap set picked by a count of 13, 10 or 9,
 * or with SFont_Loadable entries described by *.fnt files in a package folder, so it must run
 * before any lookup. Callers use 1-based font numbers, and Font_GetInfo turns a number into the
 * 0-based slot index that the Char_Get* and Font_Get* methods take. When N_MULTI.s_bMatrix is
 * false, those lookups all use slot 0 and spacing is reported as 1. GetChCnt combines these to
 * estimate how many characters and lines fit on the sign.
 */
namespace NorviTra.NTCIP
{
    #region using 
    using System;
    using System.IO;
    #endregion using 

    /// <summary>
    /// Font character data for NTCIP signs.
    /// </summary>
    public partial class N_Fonts
    {
        /// <summary>
        /// Extract font Bitmap from 05X07FN.BDF
        /// </summary>
        private const byte x0507FN_BYT = 6;
        /// <summary>
        /// Extract font Bitmap from 05x08F.BDF
        /// </summary>
        private const byte x0508F_BYT = 7;
        /// <summary>
        /// Extract font Bitmap from 05x07F.BDF
        /// </summary>
        private const byte x0507F_BYT = 6;
        /// <summary>
        /// Extract font Bitmap from 05x11F.BDF
        /// </summary>
        private const byte x0511F_BYT = 8;
        /// <summary>
        /// Extract font Bitmap from 05x12F.BDF
        /// </summary>
        private const byte x0512F_BYT = 9;
        /// <summary>
        /// Extract font Bitmap from 06x09V.BDF
        /// </summary>
        private const byte x0609V_BYT = 9;
        /// <summary>
        /// Extract font Bitmap from 06x11V.BDF
        /// </summary>
        private const byte x0611V_BYT = 11;
        /// <summary>
        /// Extract font Bitmap from 06x12V.BDF
        /// </summary>
        private const byte x0612V_BYT = 12;
        /// <summary>
        /// Extract font Bitmap from 07x12F.BDF
        /// </summary>
        private const byte x0712F_BYT = 12;
        /// <summary>
        /// Extract font Bitmap from 07x23F.BDF
        /// </summary>
        private const byte x0723F_BYT = 22;
        /// <summary>
        /// Extract font Bitmap from 07x23FN.BDF
        /// </summary>
        private const byte x0723FN_BYT = 22;
        /// <summary>
        /// Extract font Bitmap from 07x10F.BDF
        /// </summary>
        private const byte x0710F_BYT = 10;
        /// <summary>
        /// Extract font Bitmap from 09x14F.BDF
        /// </summary>
        private const byte x0914F_BYT = 17;
        /// <summary>
        /// Extract font Bitmap from 11x23F.BDF
        /// </summary>
        private const byte x1123F_BYT = 33;
        /// <summary>
        /// Extract font Bitmap from 04x05V.BDF
        /// </summary>
        private const byte x0405V_BYT = 5;

        /// <summary>
        /// First char: 05x07F
        /// </summary>
        private const byte x0507F_1st = 0;
        /// <summary>
        /// First char: 05x08F
        /// </summary>
        private const byte x0508F_1st = 32;
        /// <summary>
        /// First char: 05x11F
        /// </summary>
        private const byte x0511F_1st = 32;
        /// <summary>
        /// First char: 05x12F
        /// </summary>
        private const byte x0512F_1st = 32;
        /// <summary>
        /// First char: 06x09V
        /// </summary>
        private const byte x0609V_1st = 32;
        /// <summary>
        /// First char: 06x11V
        /// </summary>
        private const byte x0611V_1st = 32;
        /// <summary>
        /// First char: 06x12V
        /// </summary>
        private const byte x0612V_1st = 32;
        /// <summary>
        /// First char: 07x12F
        /// </summary>
        private const byte x0712F_1st = 32;
        /// <summary>
        /// First char: 07x23F
        /// </summary>
        private const byte x0723F_1st = 32;
        /// <summary>
        /// First char: 07x10F
        /// </summary>
        private const byte x0710F_1st = 32;
        /// <summary>
        /// First char: 09x14F
        /// </summary>
        private const byte x0914F_1st = 32;
        /// <summary>
        /// First char: 11x23F
        /// </summary>
        private const byte x1123F_1st = 32;
        /// <summary>
        /// First char: 04x05V
        /// </summary>
        private const byte x0405V_1st = 32;

        /// <summary>
        /// 05x07F
        /// </summary>
        private const byte x0507F_CNT = 128;
        /// <summary>
        /// 05x07FN
        /// </summary>
        private const byte x0507FN_CNT = 255;
        /// <summary>
        /// 05x08F
        /// </summary>
        private const byte x0508F_CNT = 135;
        /// <summary>
        /// 05x11F
        /// </summary>
        private const byte x0511F_CNT = 96;
        /// <summary>
        /// 05x12F
        /// </summary>
        private const byte x0512F_CNT = 96;
        /// <summary>
        /// 06x09V
        /// </summary>
        private const byte x0609V_CNT = 97;
        /// <summary>
        /// 06x11V
        /// </summary>
        private const byte x0611V_CNT = 224;
        /// <summary>
        /// 06x12V
        /// </summary>
        private const byte x0612V_CNT = 224;
        /// <summary>
        /// 07x12F
        /// </summary>
        private const byte x0712F_CNT = 96;
        /// <summary>
        /// 07x23F
        /// </summary>
        private const byte x0723F_CNT = 59;
        /// <summary>
        /// 07x23FN
        /// </summary>
        private const byte x0723FN_CNT = 223;
        /// <summary>
        /// 07x10F
        /// </summary>
        private const byte x0710F_CNT = 223;
        /// <summary>
        /// 09x14F
        /// </summary>
        private const byte x0914F_CNT = 96;
        /// <summary>
        /// 11x23F
        /// </summary>
        private const byte x1123F_CNT = 59;
        /// <summary>
        /// 04x05V
        /// </summary>
        private const byte x0405V_CNT = 96;

        /// <summary>
        /// Font table shared by every method here and read by slot index. It stays null until a
        /// Font_SetCnt overload allocates it.
        /// </summary>
        private static SFont[] s_aFonts;
        /// <summary>
        /// Number of usable slots in s_aFonts. Every index check compares against this value rather
        /// than the array length, and font numbers 1 up to this value count as valid. It starts at
        /// 0, so index checks fail until a table is set.
        /// </summary>
        private static byte s_nFontCnt = 0;
        /// <summary>
        /// Defaults to font 1. Each built-in set moves it to the number its 04x05 entry carries
        /// (11, 10 or 9).
        /// </summary>
        private static byte s_nSmallestFont = 1;

        /// <summary>
        /// Returns the slot count set by the last Font_SetCnt call, widened to int.
        /// </summary>
        public static int Font_GetCnt() { return s_nFontCnt; }

        /// <summary>
        /// Builds one of three built-in font tables from the compiled-in bitmap arrays. The
        /// argument picks the set and becomes the count.
        /// </summary>
        public static void Font_SetCnt(byte nFontCnt)
        {
            switch (nFontCnt)
            {
                // Thirteen-font set. It adds 05x08, 05x11, 07x10 and 09x14, and takes the 05x07
                // and 07x23 glyphs from the a0507FN and a0723FN arrays, whose counts (255 and 223)
                // exceed those of a0507F and a0723F (128 and 59).
                case 13:
                    s_nFontCnt = nFontCnt;
                    // s_nSmallestFont holds a font number, not an index, and GetChCnt passes it to
                    // Font_GetInfo: here font 11, the 04x05.
                    s_nSmallestFont = 11;
                    s_aFonts = new SFont[13];
                    // In each set the first argument counts from 1 up to the set size in slot
                    // order, so font number n sits at slot n - 1. Font_GetName relies on that when
                    // it reads slot nFontNum - 1. Slots 3 and 4 share the a0611V bitmap but are
                    // separate objects that differ only in the third argument.
                    s_aFonts[0] = new SFont_Static(1, 7, 1, 4, x0507F_1st, x0507FN_CNT, ref a0507FN, x0507FN_BYT, "05x07 Fixed Spacing", 5, 2);
                    s_aFonts[1] = new SFont_Static(2, 8, 1, 4, x0508F_1st, x0508F_CNT, ref a0508F, x0508F_BYT, "05x08 12 Inch", 5, 3);
                    s_aFonts[2] = new SFont_Static(3, 9, 1, 3, x0609V_1st, x0609V_CNT, ref a0609V, x0609V_BYT, "06x09 Prop,Bold,Accents", 6, 4);
                    s_aFonts[3] = new SFont_Static(4, 11, 1, 3, x0611V_1st, x0611V_CNT, ref a0611V, x0611V_BYT, "06x11 Prop,Bold,Accents", 6, 6);
                    s_aFonts[4] = new SFont_Static(5, 11, 2, 3, x0611V_1st, x0611V_CNT, ref a0611V, x0611V_BYT, "06x11 Prop,Wide,Accents", 6, 7);
                    s_aFonts[5] = new SFont_Static(6, 12, 1, 2, x0511F_1st, x0511F_CNT, ref a0511F, x0511F_BYT, "05x11 Fixed Spacing", 5, 5);
                    s_aFonts[6] = new SFont_Static(7, 12, 1, 3, x0512F_1st, x0512F_CNT, ref a0512F, x0512F_BYT, "05x12 Fixed Spacing", 5, 5);
                    s_aFonts[7] = new SFont_Static(8, 12, 1, 3, x0712F_1st, x0712F_CNT, ref a0712F, x0712F_BYT, "07x12 Fixed Spacing", 7, 9);
                    s_aFonts[8] = new SFont_Static(9, 23, 1, 2, x0723F_1st, x0723FN_CNT, ref a0723FN, x0723FN_BYT, "07x23 Fixed Spacing", 7, 11);
                    s_aFonts[9] = new SFont_Static(10, 23, 1, 2, x1123F_1st, x1123F_CNT, ref a1123F, x1123F_BYT, "11x23 Fixed Spacing", 11, 12);
                    s_aFonts[10] = new SFont_Static(11, 5, 1, 2, x0405V_1st, x0405V_CNT, ref a0405V, x0405V_BYT, "04x05 Prop Spacing", 4, 1);
                    s_aFonts[11] = new SFont_Static(12, 10, 3, 5, x0710F_1st, x0710F_CNT, ref a0710F, x0710F_BYT, "07x10 Fixed Spacing", 7, 8);
                    s_aFonts[12] = new SFont_Static(13, 14, 4, 8, x0914F_1st, x0914F_CNT, ref a0914F, x0914F_BYT, "09x14 Fixed Spacing", 9, 10);
                    break;

                // Ten-font set. The a0507F bitmap fills slots 0 and 1 with third argument 1 and 3,
                // and the 04x05 font is last, as font 10.
                case 10:
                    s_nFontCnt = nFontCnt;
                    s_nSmallestFont = 10;
                    s_aFonts = new SFont[10];
                    s_aFonts[0] = new SFont_Static(1, 7, 1, 3, x0507F_1st, x0507F_CNT, ref a0507F, x0507F_BYT, "05x07 Fixed Spacing", 5, 2);
                    s_aFonts[1] = new SFont_Static(2, 7, 3, 3, x0507F_1st, x0507F_CNT, ref a0507F, x0507F_BYT, "05x07 Fixed,Wide Spacing", 5, 3);
                    s_aFonts[2] = new SFont_Static(3, 9, 1, 3, x0609V_1st, x0609V_CNT, ref a0609V, x0609V_BYT, "06x09 Prop,Bold,Accents", 6, 4);
                    s_aFonts[3] = new SFont_Static(4, 11, 1, 3, x0611V_1st, x0611V_CNT, ref a0611V, x0611V_BYT, "06x11 Prop,Bold,Accents", 6, 6);
                    s_aFonts[4] = new SFont_Static(5, 11, 2, 3, x0611V_1st, x0611V_CNT, ref a0611V, x0611V_BYT, "06x11 Prop,Wide,Accents", 6, 7);
                    s_aFonts[5] = new SFont_Static(6, 12, 1, 3, x0512F_1st, x0512F_CNT, ref a0512F, x0512F_BYT, "05x12 Fixed Spacing", 5, 5);
                    s_aFonts[6] = new SFont_Static(7, 12, 1, 3, x0712F_1st, x0712F_CNT, ref a0712F, x0712F_BYT, "07x12 Fixed Spacing", 7, 8);
                    s_aFonts[7] = new SFont_Static(8, 23, 1, 2, x0723F_1st, x0723F_CNT, ref a0723F, x0723F_BYT, "07x23 Fixed Spacing", 7, 9);
                    s_aFonts[8] = new SFont_Static(9, 23, 1, 2, x1123F_1st, x1123F_CNT, ref a1123F, x1123F_BYT, "11x23 Fixed Spacing", 11, 10);
                    s_aFonts[9] = new SFont_Static(10, 5, 1, 2, x0405V_1st, x0405V_CNT, ref a0405V, x0405V_BYT, "04x05 Prop Spacing", 4, 1);
                    break;

                // Nine-font set. The a0612V bitmap takes the place of the 06x09 and 06x11 bitmaps,
                // and the 04x05 font is last, as font 9.
                case 9:
                    s_nFontCnt = nFontCnt;
                    s_nSmallestFont = 9;
                    s_aFonts = new SFont[9];
                    s_aFonts[0] = new SFont_Static(1, 7, 1, 3, x0507F_1st, x0507F_CNT, ref a0507F, x0507F_BYT, "05x07 Fixed Spacing", 5, 2);
                    s_aFonts[1] = new SFont_Static(2, 7, 3, 3, x0507F_1st, x0507F_CNT, ref a0507F, x0507F_BYT, "05x07 Wide Spacing", 5, 3);
                    s_aFonts[2] = new SFont_Static(3, 12, 1, 3, x0612V_1st, x0612V_CNT, ref a0612V, x0612V_BYT, "06x08 Prop,Bold,Accents", 6, 4);
                    s_aFonts[3] = new SFont_Static(4, 12, 2, 3, x0612V_1st, x0612V_CNT, ref a0612V, x0612V_BYT, "06x08 Wide,Bold,Accents", 6, 6);
                    s_aFonts[4] = new SFont_Static(5, 12, 1, 3, x0512F_1st, x0512F_CNT, ref a0512F, x0512F_BYT, "05x12 Fixed Spacing", 5, 5);
                    s_aFonts[5] = new SFont_Static(6, 12, 1, 3, x0712F_1st, x0712F_CNT, ref a0712F, x0712F_BYT, "07x12 Fixed Spacing", 7, 7);
                    s_aFonts[6] = new SFont_Static(7, 23, 1, 0, x0723F_1st, x0723F_CNT, ref a0723F, x0723F_BYT, "07x23 Fixed Spacing", 7, 8);
                    s_aFonts[7] = new SFont_Static(8, 23, 1, 0, x1123F_1st, x1123F_CNT, ref a1123F, x1123F_BYT, "11x23 Fixed Spacing", 11, 9);
                    s_aFonts[8] = new SFont_Static(9, 5, 1, 2, x0405V_1st, x0405V_CNT, ref a0405V, x0405V_BYT, "04x05 Prop Spacing", 4, 1);
                    break;

                // Any unlisted count, 0 included, changes only the count and the smallest font;
                // s_aFonts is not reassigned.
                default:
                    s_nFontCnt = 1;
                    s_nSmallestFont = 1;
                    break;
            }
        }

        /// <summary>
        /// Builds the table from font descriptor files instead. loadFntFile parses each *.fnt file
        /// in packagePath, and each file becomes one SFont_Loadable whose bitmap path is taken
        /// relative to the same folder. A file whose font number is absent, unparsable, 0 or
        /// negative is skipped.
        /// </summary>
        public static void Font_SetCnt(string packagePath)
        {
            DirectoryInfo di = new DirectoryInfo(packagePath);
            // Only the top folder is searched. Slots are filled in the order GetFiles returns the
            // files, not sorted by the font numbers inside them.
            FileInfo[] aFilesInfo = di.GetFiles("*.fnt");
            // The table has room for every *.fnt file found; the count is set to the fonts added.
            s_nFontCnt = (byte)aFilesInfo.Length;
            s_aFonts = new SFont[s_nFontCnt];

            int i = 0;
            foreach (FileInfo file in aFilesInfo)
            {
                int nFontNumber = 0;
                int nCharSpacing = 0;
                int nLineSpacing = 0;
                int nRelativeSize = 0;
                int nLanguageSupport = 0;
                string sName = "";
                string bdfPath = "";
                // The descriptor path here and the FONT path below are both built as packagePath,
                // a backslash, then the name.
                loadFntFile(packagePath + "\\" + file.Name
                    , ref nFontNumber, ref nCharSpacing, ref nLineSpacing, ref nRelativeSize, ref nLanguageSupport, ref sName, ref bdfPath);
                // A file with no usable FONTNUMBER keeps the default 0 and adds no slot, so later
                // fonts move up and the trailing slots of the array stay null.
                if (0 < nFontNumber)
                {
                    // Argument order differs from loadFntFile's: name first, then number, the two
                    // spacings, size, language and the joined bitmap path.
                    s_aFonts[i++] = new SFont_Loadable(sName, nFontNumber, nCharSpacing, nLineSpacing, nRelativeSize, nLanguageSupport, packagePath + "\\" + bdfPath);
                }
            }
            // Only the fonts added count, so no empty slot is searched.
            s_nFontCnt = (byte)i;
        }
        /// <summary>
        /// Reads a plain-text descriptor with one keyword per line, followed by a space and a
        /// value, and returns the values through the ref parameters. Unknown keywords and COMMENT
        /// lines are ignored. A repeated keyword overwrites the earlier value, except that a number
        /// that fails to parse leaves the earlier one. Example: "FontNumber 3" upper-cases to
        /// FONTNUMBER, splits into "FontNumber", "3", "" and sets nFontNumber to 3.
        /// </summary>
        private static void loadFntFile(string fileName
            , ref int nFontNumber, ref int nCharSpacing, ref int nLineSpacing, ref int nRelativeSize, ref int nLanguageSupport, ref string sName, ref string bdfPath)
        {
            // The reader opens before the try, so a missing or unreadable file throws here with
            // nothing to close. Once it is open, the finally closes it even if reading fails.
            StreamReader sr = new StreamReader(fileName);
            try
            {
            // Defaults apply when a keyword is missing: both spacings 1; number, size and language
            // 0; name and bitmap path empty. A font number left at 0 makes Font_SetCnt skip the
            // file.
            nFontNumber = 0;
            nCharSpacing = 1;
            nLineSpacing = 1;
            nRelativeSize = 0;
            nLanguageSupport = 0;
            bdfPath = "";
            sName = "";
            string line = sr.ReadLine();
            while (null != line)
            {
                // Only the first field after the keyword is read, and any later fields are
                // ignored. A keyword with no value reads an empty one.
                string[] fields = (line + " ").Split(' ');
                // Splitting on single spaces means two spaces give an empty second field, so
                // "CHARSP  2" fails to parse and keeps the default. Tabs are not separators, so a
                // tab-separated line matches no keyword.
                switch (fields[0].ToUpper())
                {
                    case "COMMENT":
                        break;
                    case "FONTNUMBER":
                        {
                            int n;
                            if (int.TryParse(fields[1], out n))
                            {
                                nFontNumber = n;
                            }
                        }
                        break;
                    case "CHARSP":
                        {
                            int n;
                            if (int.TryParse(fields[1], out n))
                            {
                                nCharSpacing = n;
                            }
                        }
                        break;
                    case "LINESP":
                        {
                            int n;
                            if (int.TryParse(fields[1], out n))
                            {
                                nLineSpacing = n;
                            }
                        }
                        break;
                    case "RELATIVESIZE":
                        {
                            int n;
                            if (int.TryParse(fields[1], out n))
                            {
                                nRelativeSize = n;
                            }
                        }
                        break;
                    case "DESCRIPTION":
                        // Only the first word is kept, so "DESCRIPTION 05x07 Fixed" names the font
                        // "05x07".
                        sName = fields[1];
                        break;
                    case "LANGUAGE":
                        {
                            int n;
                            if (int.TryParse(fields[1], out n))
                            {
                                nLanguageSupport = n;
                            }
                        }
                        break;
                    case "FONT":
                        // Font_SetCnt joins this to the package folder; a path containing spaces
                        // keeps only its first word.
                        bdfPath = fields[1];
                        break;
                    default:
                        break;
                }
                line = sr.ReadLine();
            }
            }
            finally
            {
                sr.Close();
            }
        }
        /// <summary>
        /// Width of one character in the font at slot nFontNdx, taken from the font object. Outside
        /// matrix mode the index is forced to 0. An index at or past the count returns 0 instead of
        /// reaching the table. The height, ascent and advance lookups below follow the same
        /// pattern.
        /// </summary>
        public static int Char_GetWidth(int nFontNdx, char cCharNum)
        {
            int nSize = 0;
            if (!N_MULTI.s_bMatrix)
            {
                nFontNdx = 0;
            }
            if (nFontNdx < s_nFontCnt)
            {
                nSize = s_aFonts[nFontNdx].Char_GetWidth(cCharNum);
            }
            return nSize;
        }

        /// <summary>
        /// Character height under the same index rules as Char_GetWidth, 0 when the slot is out of
        /// range.
        /// </summary>
        public static int Char_GetHeight(int nFontNdx, char cCharNum)
        {
            int nSize = 0;
            if (!N_MULTI.s_bMatrix)
            {
                nFontNdx = 0;
            }
            if (nFontNdx < s_nFontCnt)
            {
                nSize = s_aFonts[nFontNdx].Char_GetHeight(cCharNum);
            }
            return nSize;
        }

        /// <summary>
        /// Character ascent under the same index rules, 0 when the slot is out of range.
        /// </summary>
        public static int Char_GetAscent(int nFontNdx, char cCharNum)
        {
            int nSize = 0;
            if (!N_MULTI.s_bMatrix)
            {
                nFontNdx = 0;
            }
            if (nFontNdx < s_nFontCnt)
            {
                nSize = s_aFonts[nFontNdx].Char_GetAscent(cCharNum);
            }
            return nSize;
        }

        /// <summary>
        /// Character advance under the same index rules, 0 when the slot is out of range.
        /// </summary>
        public static int Char_GetAdvance(int nFontNdx, char cCharNum)
        {
            int nSize = 0;
            if (!N_MULTI.s_bMatrix)
            {
                nFontNdx = 0;
            }
            if (nFontNdx < s_nFontCnt)
            {
                nSize = s_aFonts[nFontNdx].Char_GetAdvance(cCharNum);
            }
            return nSize;
        }

        /// <summary>
        /// Same index rules, but an out-of-range slot gives null rather than an array, so callers
        /// must check before using the bitmap.
        /// </summary>
        public static byte[] Char_GetBMP(int nFontNdx, char cCharNum)
        {
            if (!N_MULTI.s_bMatrix)
            {
                nFontNdx = 0;
            }
            if (nFontNdx < s_nFontCnt)
            {
                return s_aFonts[nFontNdx].Char_GetBMP(cCharNum);
            }
            else return null;
        }

        /// <summary>
        /// Determine a 'real' average character width
        /// </summary>
        /// <param name="nFontNdx"></param>
        /// <returns></returns>
        private static float GetAvgW(byte nFontNdx)
        {
            // Sixteen sample characters: a space, frequent English capitals and three digits.
            // Their mean width stands in for a typical character, since proportional fonts vary
            // per glyph.
            const string sCHAR_SET = " ETAOINSHRDLU123";
            Single nCOUNT = sCHAR_SET.Length;

            Single nAvgCharWidth = 0.0f;     /* real average element width */
            foreach (char c in sCHAR_SET)
            {
                nAvgCharWidth += Char_GetWidth(nFontNdx, c);
            }
            // Example: fifteen glyphs 5 wide and a 3-wide space give (75 + 3) / 16 = 4.875.
            return (nAvgCharWidth / nCOUNT);
        }

        /// <summary>
        /// Estimates how many characters fit across and how many lines fit down the sign
        /// (N_MULTI.s_iSignPx by s_iSignPy) in either font 1 or the smallest font. The width comes
        /// from GetAvgW, not from the space width that Font_GetInfo returns.
        /// </summary>
        public static void GetChCnt(bool bSmallest, out byte pChrHorz, out byte pChrVert)
        {
            byte nFntIdx;
            byte nFontWid;
            byte nFontHgt;
            byte nCharSpc;
            byte nLineSpc;
            string sFntNam;
            float nAvgCharWidth;

            // Font_GetInfo maps the font number to the slot index that GetAvgW needs. Outside
            // matrix mode this is slot 0 whichever number is passed.
            if (Font_GetInfo((bSmallest) ? s_nSmallestFont : (byte)1,
                out nFntIdx, out nFontWid, out nFontHgt, out nCharSpc, out nLineSpc, out sFntNam))
            {
                nAvgCharWidth = GetAvgW(nFntIdx);

                /* for calculating number of characters per line, work with character-pitch averages;
                 * their are nCharSpc pixels between individual character elements and nLineSpc between
                 * line elements */
                pChrHorz = (byte)((N_MULTI.s_iSignPx + nCharSpc) / (nAvgCharWidth + nCharSpc));
                // The same rule applies per line, in integer division. Example: 27 px tall, height
                // 7 and line spacing 3 give 30 / 10 = 3 lines, which use 3*7 + 2*3 = 27 px.
                pChrVert = (byte)((N_MULTI.s_iSignPy + nLineSpc) / (nFontHgt + nLineSpc));
            }
            else
            { // likely interactive mode with ISC/Matrix Character (Font) not set
                // Unknown font number: callers get a one-by-one grid rather than zero.
                pChrHorz = 1;
                pChrVert = 1;
            }
        }

        #region Getting Font Information 

        /// <summary>
        /// Bounding-box ascent of the whole font rather than one glyph. It uses slot 0 outside
        /// matrix mode and gives 0 past the count.
        /// </summary>
        public static int Font_GetAscent(byte nFontNdx)
        {
            int nAscent = 0;
            if (!N_MULTI.s_bMatrix)
                nFontNdx = 0;
            if (nFontNdx < s_nFontCnt)
            {
                nAscent = s_aFonts[nFontNdx].nFontBBAscent;
            }
            return nAscent;
        }

        /// <summary>
        /// Bounding-box advance of the whole font under the same index rules.
        /// </summary>
        public static int Font_GetAdvance(byte nFontNdx)
        {
            int nAdvance = 0;
            if (!N_MULTI.s_bMatrix)
                nFontNdx = 0;
            if (nFontNdx < s_nFontCnt)
            {
                nAdvance = s_aFonts[nFontNdx].nFontBBAdvance;
            }
            return nAdvance;
        }

        /// <summary>
        /// Changes line spacing on the font object in that slot, so later matrix-mode Font_GetInfo
        /// calls report it. Unlike the lookups it has no slot-0 rule, and it does nothing for an
        /// index at or past the count.
        /// </summary>
        public static void Font_SetLineSp(byte nFontNdx, byte nLineSp)
        {
            if (nFontNdx < s_nFontCnt)
            {
                s_aFonts[nFontNdx].nLineSp = nLineSp;
            }
        }

        /// <summary>
        /// Get the current (index 0) font size
        /// </summary>
        /// <param name="pFontWid"></param>
        /// <param name="pFontHgt"></param>
        public static void Font_GetInfo(out byte pFontWid, out byte pFontHgt)
        {
            // Reads slot 0 whatever the mode. The width is that of a space, which for a
            // proportional font can differ from its other glyphs.
            pFontWid = (byte)Char_GetWidth(0, ' ');
            pFontHgt = (byte)s_aFonts[0].nFontBBHeight;
        }

        /// <summary>
        /// Determine if a Font Number is valid
        /// </summary>
        /// <param name="nFontNum"></param>
        /// <returns></returns>
        public static bool Font_Valid(byte nFontNum)
        {
            // Font numbers are 1-based, so with 13 fonts the valid numbers are 1 through 13. 0 is
            // never valid, and with a count of 0 no number is.
            return ((1 <= nFontNum) && (nFontNum <= s_nFontCnt));
        }

        /// <summary>
        /// Determine if a Font Number is invalid
        /// </summary>
        /// <param name="nFontNum"></param>
        /// <returns></returns>
        public static bool Font_Invalid(byte nFontNum)
        {
            // Exact complement of Font_Valid.
            return ((nFontNum < 1) || (s_nFontCnt < nFontNum));
        }

        /// <summary>
        /// Global utility for Modes that use Message Font Number 
        /// </summary>
        /// <param name="nFontNum"></param>
        public static void Font_NumUp(ref byte nFontNum)
        {
            // Steps to the next font number and wraps. With 13 fonts, 5 becomes 6 and 13 becomes
            // 1; any number at or past the count also becomes 1.
            nFontNum = (s_nFontCnt <= nFontNum) ? (byte)1 : (byte)(nFontNum + 1);
        }

        /// <summary>
        /// Global utility for Modes that use Message Font Number 
        /// </summary>
        /// <param name="nFontNum"></param>
        public static void Font_NumDn(ref byte nFontNum)
        {
            // Steps back and wraps. With 13 fonts, 5 becomes 4, and 1 or 0 becomes 13.
            nFontNum = (nFontNum <= 1) ? s_nFontCnt : (byte)(nFontNum - 1);
        }
        #endregion 


        #region used by BookmarkControl 
        /// <summary>
        /// Public Font_GetInfo called by other modules
        /// 
        /// Used by BookmarkControl 
        /// </summary>
        /// <param name="nFontNum"></param>
        /// <param name="pFontNdx"></param>
        /// <param name="pFontWid"></param>
        /// <param name="pFontHgt"></param>
        /// <param name="pCharSpc"></param>
        /// <param name="pLineSpc"></param>
        /// <param name="pFontNam"></param>
        /// <returns></returns>
        public static bool Font_GetInfo(byte nFontNum,
            out byte pFontNdx, out byte pFontWid,
            out byte pFontHgt, out byte pCharSpc,
            out byte pLineSpc, out string pFontNam)
        {
            byte nFntIdx;

            // Number 0, or any number outside matrix mode, maps to slot 0 without a search.
            if (!N_MULTI.s_bMatrix || 0 == nFontNum)
            {
                nFntIdx = 0;
            }
            else
            {
                // Linear search on the number stored in each font, so it finds fonts even when
                // slots are not ordered by number, as after loading *.fnt files.
                for (nFntIdx = 0; nFntIdx < s_nFontCnt; nFntIdx++)
                {
                    if (s_aFonts[nFntIdx].nNumber == nFontNum)
                    {
                        break;
                    }
                }
                // The loop ran off the end, so no slot carries that number. Every output falls
                // back to slot 0, sizes of 1 and the name "None", and false is returned.
                if (s_nFontCnt <= nFntIdx)
                {
                    pFontNdx = 0;
                    pFontWid = 1;
                    pFontHgt = 1;
                    pCharSpc = 1;
                    pLineSpc = 1;
                    pFontNam = "None";
                    return false;
                }
            }
            SFont sFont = s_aFonts[nFntIdx];
            pFontNdx = nFntIdx;
            // Reports the space glyph's width. Char_GetWidth applies the same slot-0 rule, so the
            // index and the width agree.
            pFontWid = (byte)Char_GetWidth(nFntIdx, ' ');
            pFontHgt = (byte)sFont.nFontBBHeight;
            // Outside matrix mode both spacings are reported as 1, whatever the font holds.
            pCharSpc = ((N_MULTI.s_bMatrix) ? (byte)sFont.nCharSp : (byte)1);
            pLineSpc = ((N_MULTI.s_bMatrix) ? (byte)sFont.nLineSp : (byte)1);
            pFontNam = sFont.sName;
            return true;
        }

        /// <summary>
        /// Same value as Font_GetCnt.
        /// </summary>
        public static int Font_GetNumFonts()
        {
            return (int)s_nFontCnt;
        }

        /// <summary>
        /// Name lookup by font number that reads slot nFontNum - 1 directly instead of searching
        /// like Font_GetInfo, and it has no matrix-mode override. Numbers outside 1 up to the count
        /// give an empty string.
        /// </summary>
        public static string Font_GetName(int nFontNum)
        {
            string sFontName = "";
            if ((nFontNum > 0) && (nFontNum <= s_nFontCnt))
            {
                sFontName = s_aFonts[nFontNum - 1].sName;
            }
            return sFontName;
        }
        #endregion 

    }
}
