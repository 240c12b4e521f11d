/*
 * Describes character fonts and the on-disk language packages that supply them. SFont holds the
 * shared metrics and maps a character to a zero-based slot through calculateNdx. SFont_Static
 * reads widths and bitmaps from a byte table the caller hands in, while SFont_Loadable builds its
 * own table of LoadableCharacter records by parsing a BDF file in its constructor. Both subclasses
 * override the Char_ accessors, which fall back to font-wide values when a character has no slot.
 * languagePackage is a set of static helpers that build, list, install and delete package folders
 * under one shared packagesPath, and each helper sets a default path first if packagesPath is
 * still null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.Threading;
namespace NorviTra.NTCIP{
    public partial class N_Fonts{
        #region Utility Classes
        /// <summary>
        /// One parsed BDF glyph: nIndex is its encoding, the next four values come from its BBX
        /// line in that order, and aBMP is the packed bitmap built by loadBdfFile; a value left at
        /// -1 means that line was missing or did not parse.
        /// </summary>
        public class LoadableCharacter{
            public LoadableCharacter(int nIndex, int nWidth, int nHeight, int nAdvance, int nAscent, byte[] aBMP){
                this.nIndex = nIndex; this.nWidth = nWidth; this.nHeight = nHeight; this.nAdvance = nAdvance; this.nAscent = nAscent; this.aBMP = aBMP;
            }
            /// <summary>
            /// Copies the fields one by one; aBMP is an array reference, so the copy shares the
            /// same bitmap bytes with cIn.
            /// </summary>
            public LoadableCharacter(LoadableCharacter cIn){
                nIndex = cIn.nIndex; nWidth = cIn.nWidth; nHeight = cIn.nHeight; nAdvance = cIn.nAdvance; nAscent = cIn.nAscent; aBMP = cIn.aBMP;
            }
            #region Class Data
            public int nIndex;
            public int nWidth;
            public int nHeight;
            public int nAdvance;
            public int nAscent;
            public byte[] aBMP;
            #endregion
        }
        /// <summary>
        /// Constructing an instance only resets the shared static path; every other member is
        /// static.
        /// </summary>
        public class languagePackage{
            #region Constructors
            public languagePackage() { setPath(); }
            #endregion

            /// <summary>
            /// Root folder for all packages, shared by every helper; it is null until setPath runs,
            /// so calling setPath(String) before any helper overrides the default.
            /// </summary>
            public static String packagesPath;

            //set
            public static void setPath() {
                // Uses the "public" environment variable when it is set and the fixed folder only
                // when it is null; an empty value is not treated as unset.
                String appDataPath = System.Environment.GetEnvironmentVariable("public");
                if (null==appDataPath){
                    packagesPath = "C:\\Documents and Settings\\All Users\\ApplicationData\\Lantenia\\Remote Control for NTCIP\\LanguagePackages";
                } else{
                    packagesPath = appDataPath+"\\Public Documents\\Lantenia\\Remote Control for NTCIP\\LanguagePackages";
                }
            }
            public static void setPath(String path){ packagesPath = path; }
            
            //locate
            //String swModel format  <manufacturer>-<brand>-<model>-<version>
            public static String locate(String packageName, String packageVersion){
                if (null == packagesPath) setPath();
                String path = packagesPath;
                path += "\\" + packageName;
                path += "\\" + packageVersion.ToUpper();
                path += "\\PermFonts";
                if (!Directory.Exists(path)){ path = ""; }
                return path;
            }
            public static String locate(String swModel, out String packageIDString){
                if (null == packagesPath) setPath();
                // For swModel "A-B-C-V1.0": splitAt is 2, endAt is 5, packageName narrows from
                // "B-C-V1.0" to "B", version becomes "V1.0" and packageIDString "B-V1.0". A dash
                // must follow the second field, and without "-V" endAt is -1 and the whole swModel
                // is taken as the version.
                int splitAt = swModel.IndexOf("-") + 1;
                int endAt = swModel.IndexOf("-V");
                String packageName = swModel.Substring(splitAt);
                splitAt = packageName.IndexOf("-");
                packageName = packageName.Substring(0, splitAt);
                String version = swModel.Substring(endAt + 1);
                packageIDString = packageName + "-" + version;
                String ret = locate(packageName, version);
                return ret;
            }
            /// <summary>
            /// Splits at the first dash only, so "B-V1.0" gives packagesPath\B\V1.0; unlike the
            /// two-argument overload it adds no PermFonts folder and does not check that the folder
            /// exists. packageID must contain a dash.
            /// </summary>
            public static String locate(String packageID){
                if (null == packagesPath) setPath();
                int splitAt = packageID.IndexOf("-");
                String packageName = packageID.Substring(0, splitAt);
                String version = packageID.Substring(splitAt+1);
                
                String ret = packagesPath;
                ret += "\\" + packageName;
                ret += "\\" + version.ToUpper();
                return ret;
            }
            /// <summary>
            /// Deletes the package's version folder with all its contents, then removes the
            /// package-name folder above it once it has no version folders left; errors from
            /// Directory surface as exceptions, otherwise the result is true.
            /// </summary>
            public static Boolean remove(String packageID){
                if (null == packagesPath) setPath();
                String dir = locate(packageID);
                Directory.Delete(dir, true);
                dir = Path.GetDirectoryName(dir);
                DirectoryInfo dirInfo = new DirectoryInfo(dir);
                DirectoryInfo[] dirs = dirInfo.GetDirectories();
                // GetDirectories counts only subfolders, not files.
                if (0 == dirs.Length) Directory.Delete(dir);
                return true;
            }
            /// <summary>
            /// Installs a package from an executable whose file name, without extension, is the
            /// package ID and so needs a dash. The ID folder is created, the file is copied into
            /// packagesPath as &lt;ID&gt;.exe and started minimized with -d and the quoted
            /// packagesPath as arguments.
            /// </summary>
            public static bool import(String packagePath){
                if (null == packagesPath) setPath();
                
                //Check if applications data dir exists, if not create it
                DirectoryInfo di = new DirectoryInfo(packagesPath);
                if (!di.Exists) Directory.CreateDirectory(packagesPath);

                //Figure out package name    
                String packageID = Path.GetFileNameWithoutExtension(packagePath);
                String ext = Path.GetExtension(packagePath);

                //check if pkg ID is in the dir, if not create it
                String dest = locate(packageID);
                di = new DirectoryInfo(dest);
                if (!di.Exists) Directory.CreateDirectory(dest);

                //copy file
                String packageExePath = packagesPath+"\\"+packageID+".exe";
                File.Copy(packagePath, packageExePath, true);
                //run it with -d
                Process p = Process.Start(new ProcessStartInfo(packageExePath) {WindowStyle = ProcessWindowStyle.Minimized, Arguments = " -d \"" + packagesPath + "\"" });
                // Waits at most five seconds; the copied exe is deleted only if the process exited
                // within that time, otherwise it stays in packagesPath, and the result is true
                // either way.
                if (p.WaitForExit(5000)){
                    Thread.Sleep(2);
                    File.Delete(packageExePath);
                }

                return true;
            }

            //utility
            public static String[] getList(){
                // Always starts with "Standard", then adds "<folder>-<subfolder>" for every
                // second-level folder, the ID form that locate(String) splits; the array grows by
                // one element per entry.
                String[] ret = new String[1];
                ret[0] = "Standard";
                if (null == packagesPath) setPath();
                DirectoryInfo di = new DirectoryInfo(packagesPath);
                if (di.Exists){
                    DirectoryInfo[] dirs = di.GetDirectories();
                    foreach (DirectoryInfo company in dirs){
                        DirectoryInfo[] versions = company.GetDirectories();
                        foreach (DirectoryInfo version in versions)
                        {
                            String[] temp = new String[ret.Length + 1];
                            ret.CopyTo(temp, 0);
                            ret = temp;
                            ret[ret.Length - 1] = company.Name + "-" + version.Name;
                        }
                    }
                }
                return ret;
            }
        }
        #endregion

        #region SFont Classes
        /// <summary>
        /// Base font: its Char_ accessors return the box width and height, the relative size, zero
        /// for ascent, advance and language support, and no bitmap, and subclasses replace them.
        /// </summary>
        public class SFont{
            #region Class Data
            public String sName;
            public int nNumber;
            public int nFontBBHeight;
            public int nFontBBWidth;
            public int nFontBBAdvance;
            public int nFontBBAscent;
            public int nRelativeSize;
            public int nCharSp;
            public int nLineSp;
            /// <summary>
            /// nChar1st is the character code held in slot 0 and nCharCnt the number of slots;
            /// calculateNdx accepts codes from nChar1st up to nChar1st + nCharCnt - 1.
            /// </summary>
            public int nChar1st;
            public int nCharCnt;
            #endregion
            #region Utility
            /// <summary>
            /// Returns the slot for a character, or a negative value when it has none. Codes below
            /// nChar1st return their negative offset; codes past the table give -1 unless they are
            /// lower-case a to z, which fold 32 down onto the upper-case slots. With nChar1st 32
            /// and nCharCnt 64: 'A' (65) gives 33, 'a' (97) gives 65, which is too large, so it
            /// folds to 33; '{' (123) gives -1. A lower-case letter that fits inside the table
            /// keeps its own slot.
            /// </summary>
            public int calculateNdx(char cCharNum){
                int nCharCode = cCharNum;

                int nNdx = -1;
                nNdx = nCharCode - nChar1st;
                if (0 > nNdx){
                    return nNdx;
                }
                if (nCharCnt <= nNdx){
                    if ( ((char)97 > (char)nCharCode) || ((char)(97+25) < (char)nCharCode)){
                        nNdx = -1;
                        return nNdx;
                    }
                    nNdx -= 32;
                    if (nCharCnt <= nNdx){
                        nNdx = -1;
                        return nNdx;
                    }
                }
                return nNdx;
            }
            #endregion
            #region Access
            public virtual int Char_GetWidth(char cCharNum) { return nFontBBWidth; }
            public virtual int Char_GetHeight(char cCharNum) { return nFontBBHeight; }
            public virtual int Char_GetAscent(char cCharNum) { return 0; }
            public virtual int Char_GetAdvance(char cCharNum) { return 0; }
            public virtual int Char_LanguageSupport(char cCharNum) { return 0; }
            public virtual int Char_RelativeSize(char cCharNum) { return nRelativeSize; }
            public virtual byte[] Char_GetBMP(char cCharNum) { return null; }
            #endregion
        }
        /// <summary>
        /// Font whose glyphs come from a caller's table: each row of pChars is one character slot,
        /// column nWidthOffset holds the width and the columns from nBMPOffset on hold the bitmap
        /// bytes.
        /// </summary>
        public class SFont_Static : SFont{
            #region Class Data
            public const int nWidthOffset = 0;
            public const int nBMPOffset = 1;
            public byte[,] pChars;
            public int nCharBY;
            #endregion
            #region Initialization
            /// <summary>
            /// Keeps the caller's array itself rather than a copy, so later changes to it show
            /// through; lookups index rows up to nCharCnt - 1, so the table needs at least nCharCnt
            /// rows. Advance and ascent are fixed at zero.
            /// </summary>
            public SFont_Static(byte in_nNumber, byte in_nHeight, byte in_nCharSp, byte in_nLineSp, int in_nChar1st, int in_nCharCnt, ref byte[,] in_pChars, int in_nCharBY, String in_sName, int in_nFontBBWidth, int in_nRelativeSize){
                nNumber = in_nNumber;
                nCharSp = in_nCharSp;
                nLineSp = in_nLineSp;
                nChar1st = in_nChar1st;
                nCharCnt = in_nCharCnt;
                pChars = in_pChars;
                nCharBY = in_nCharBY;
                sName = in_sName;
                nFontBBHeight = in_nHeight;
                nFontBBWidth = in_nFontBBWidth;
                nFontBBAdvance = 0;
                nFontBBAscent = 0;
                nRelativeSize = in_nRelativeSize;
            }
            #endregion
            #region Access
            /// <summary>
            /// Width comes from column 0 of the character's row, falling back to nFontBBWidth when
            /// the character has no slot.
            /// </summary>
            public override int Char_GetWidth(char cCharNum) {
				int nWidth = nFontBBWidth;
				int nNdx = calculateNdx(cCharNum);
				if (0 <= nNdx){
					//return the width of this sting of char and pixels
					nWidth = pChars[nNdx, nWidthOffset];
				}
                return nWidth;
            }
            public override byte[] Char_GetBMP(char cCharNum){
                int nNdx = calculateNdx(cCharNum);
                if (0 > nNdx) {return null;}

                int i;
                // GetUpperBound(1) is the last column index, which equals the number of bitmap
                // columns after the width column; the loop copies columns 1 through that index, so
                // 9 columns give an 8-byte result.
                int upperBound = pChars.GetUpperBound(1);
                byte[] ret = new byte[upperBound];
                for (i = 0; i < upperBound; i++){ret[i] = pChars[nNdx, i + 1];}
                return ret;
            }
            #endregion
        }
        /// <summary>
        /// Font read from a BDF file: Characters is indexed by encoding minus nChar1st, and slots
        /// for encodings the file skips stay null.
        /// </summary>
        public class SFont_Loadable : SFont{
            #region Class Data
            public LoadableCharacter[] Characters;
            public int eLanguageSupport;
            #endregion
            #region Initialization
            /// <summary>
            /// Geometry, nChar1st, Characters and nCharCnt all come from loadBdfFile, so the file
            /// must be readable when the font is constructed.
            /// </summary>
            public SFont_Loadable(String sName, int nFontNumber, int nCharSpacing, int nLineSpacing, int nRelativeSize, int nLanguageSupport, String bdfPath) {
                this.sName = sName;
                nNumber = nFontNumber;
                nCharSp = nCharSpacing;
                nLineSp = nLineSpacing;
                this.nRelativeSize = nRelativeSize;
                nCharCnt = loadBdfFile(bdfPath);
            }
            #endregion
            #region Loading
            /// <summary>
            /// Collects glyphs in file order into tLoadedCharacters, sized by the CHARS line, then
            /// places them into Characters by encoding. nChar1st is the encoding of the first glyph
            /// in the file and every other glyph is placed relative to it. The reader is closed in
            /// the finally block even when parsing throws, and the returned value becomes nCharCnt.
            /// </summary>
            private int loadBdfFile(String fileName){
                #region Parse File Into BDF Data
                int nLoadedCount = 0;

                StreamReader fileReader = new StreamReader(fileName);
                String nextLine = fileReader.ReadLine();
                LoadableCharacter[] tLoadedCharacters = new LoadableCharacter[1];
                int nNumLoadedChars = 0;
                int nMaxValue = 0;
                nChar1st = -1;
                try{
                while (null != nextLine){
                    #region Header Parsing
                    String[] parts = nextLine.Split(' ');
                    switch (parts[0].ToUpper()){
                        // Fields are split on single spaces: width, height, then the values kept
                        // as nFontBBAdvance and nFontBBAscent; a field that does not parse leaves
                        // the earlier value.
                        case "FONTBOUNDINGBOX":
                            int parseInt;
                            if (Int32.TryParse(parts[1], out parseInt)) nFontBBWidth = parseInt;
                            if (Int32.TryParse(parts[2], out parseInt)) nFontBBHeight = parseInt;
                            if (Int32.TryParse(parts[3], out parseInt)) nFontBBAdvance = parseInt;
                            if (Int32.TryParse(parts[4], out parseInt)) nFontBBAscent = parseInt;
                            break;
                        case "CHARS":
                            if (Int32.TryParse(parts[1], out parseInt)){
                                nLoadedCount = parseInt;
                                tLoadedCharacters = new LoadableCharacter[nLoadedCount];
                            }
                            break;
                        // Each glyph's values start at -1 with an empty bitmap, so a glyph that
                        // lacks BBX or BITMAP data is still stored with those markers.
                        case "STARTCHAR":
                            int nCharIndex = -1;
                            int nCharWidth = -1;
                            int nCharHeight = -1;
                            int nCharAdvance = -1;
                            int nCharAscent = -1;
                            byte[] nBMPData = new byte[0];
                            nextLine = fileReader.ReadLine();
                            #region Body Parsing
                            while (null != nextLine){
                                parts = nextLine.Split(' ');
                                // Compared in upper case, as the bitmap loop does.
                                if ("ENDCHAR" == parts[0].ToUpper()) break;
                                switch (parts[0].ToUpper()){
                                    case "ENCODING":
                                        int parseValue;
                                        if (Int32.TryParse(parts[1], out parseValue)){
                                            nCharIndex = parseValue;
                                            // Only the first ENCODING seen sets nChar1st, because
                                            // it starts at -1.
                                            if (0 > nChar1st) nChar1st = nCharIndex;
                                        }
                                        break;
                                    case "BBX":
                                        if (Int32.TryParse(parts[1], out parseValue)) nCharWidth = parseValue;
                                        if (Int32.TryParse(parts[2], out parseValue)) nCharHeight = parseValue;
                                        if (Int32.TryParse(parts[3], out parseValue)) nCharAdvance = parseValue;
                                        if (Int32.TryParse(parts[4], out parseValue)) nCharAscent = parseValue;
                                        break;
                                    case "BITMAP":
                                        // The bitmap is built only once BBX has supplied a height;
                                        // otherwise the glyph keeps its empty bitmap.
                                        if (-1 != nCharHeight){
									//Irregular font
                                            int nBitCount = (nCharHeight * nCharWidth);
                                            int nNumBytes = (nBitCount / 8);
                                            if ((nNumBytes * 8) != nBitCount) nNumBytes++;
                                            nNumBytes++;    //always add one for width

                                            nBMPData = new byte[nNumBytes];
                                            int h;
                                            for (h = 0; h < nNumBytes; h++) nBMPData[h] = 0;
                                            BitArray ba = new BitArray(nBMPData);
                                            // ndx walks down from the highest bit, so the first
                                            // pixel lands in bit 7 of the last byte; the later
                                            // byte reversal moves it to the top of byte 0.
                                            int ndx = ba.Length - 1;

                                            nextLine = fileReader.ReadLine();
                                            int nHeightCount = nCharHeight;
                                            while (null != nextLine){
                                                if ("ENDCHAR" == nextLine.ToUpper())
                                                    break;
                                                // Each pair of hex digits is one byte, stored back
                                                // to front so the row's first byte sits highest in
                                                // the BitArray; intOffset then starts at that byte's
                                                // top bit, the leftmost pixel.
                                                int nParseCount = nextLine.Length / 2;
                                                byte[] nBytes = new byte[nParseCount];
                                                nParseCount--;  //We are going to index this in reverse order to setup to mirror the font so that it draws correctly in DrawFX

                                                for (h = 0; h < nextLine.Length; h += 2) nBytes[nParseCount - (h / 2)] = System.Convert.ToByte(nextLine.Substring(h, 2), 16);

                                                BitArray intermediate = new BitArray(nBytes);
                                                int intOffset = (nBytes.Length * 8) - 1;
								// Exactly nCharWidth bits are taken from each row and the rest of
								// the row is dropped. If a row holds fewer bits, the failed read
								// is caught and printed to the console and that pixel stays clear,
								// since ndx has already moved on.
								h = nCharWidth;
								while (h-- > 0){
                                        try{ba[ndx--] = intermediate[intOffset--];}catch (Exception ex){System.Console.WriteLine(ex.ToString());}
								    }
                                                // Stops after nCharHeight rows, leaving nextLine on
                                                // the last row so the read at the bottom of the body
                                                // loop moves on to ENDCHAR.
                                                if (0 >= --nHeightCount) break;
                                                nextLine = fileReader.ReadLine();
                                            }//Read in each line for the "bit display"
                                            // Reversing the byte order completes the layout:
                                            // pixels run left to right, top row first, most
                                            // significant bit first, and the spare byte ends up
                                            // last. Rows F8 and 88 of a 5-wide glyph give FC 40
                                            // 00.
                                            ba.CopyTo(nBMPData, 0);
                                            for (h = 0; h < (nNumBytes / 2); h++){
                                                int otherEnd = (nNumBytes - 1) - h;
                                                byte temp = nBMPData[h];
                                                nBMPData[h] = nBMPData[otherEnd];
                                                nBMPData[otherEnd] = temp;
                                            }//mirror flips the bytes around so they are inverted compared to storage.
                                        }
                                        break;
                                }
                                // An ENDCHAR that ended the bitmap early, as for a glyph with
                                // no rows, ends this character at the top of the loop.
                                if (null == nextLine || "ENDCHAR" != nextLine.ToUpper()) nextLine = fileReader.ReadLine();
                            }//Loop through the lines of this character
                            #endregion
                            // Glyphs are kept in file order, up to the CHARS count; nMaxValue
                            // tracks the highest encoding, starting from 0.
                            tLoadedCharacters[nNumLoadedChars++] = new LoadableCharacter(nCharIndex, nCharWidth, nCharHeight, nCharAdvance, nCharAscent, nBMPData);
                            nMaxValue = Math.Max(nCharIndex, nMaxValue);
                            break;
                    }
                    #endregion
                    nextLine = fileReader.ReadLine();
                }//While there are lines in the file to parse
                } finally{
                    fileReader.Close();
                }
              #endregion
                #region Create Font Structure
                // The table spans nChar1st to the highest encoding: encodings 32 to 126 give
                // nMaxValue 94 and 95 slots. Encodings absent from the file stay null, and a
                // repeated encoding keeps the later glyph.
                nMaxValue -= nChar1st;
                Characters = new LoadableCharacter[nMaxValue + 1];      //	we create the array from 0-n
                for (int i = 0; i < nNumLoadedChars; i++){
                    //	Each character is stored at its encoding minus the encoding of the first character,
                    //	so Characters[nIndex - nChar1st] holds it

                    int calcNdx = tLoadedCharacters[i].nIndex;
                    // Each slot gets a fresh record that still shares its bitmap array with the
                    // loaded glyph.
                    Characters[calcNdx - nChar1st] = new LoadableCharacter(tLoadedCharacters[i]);
                    // nCharCnt is the table's size, from the first encoding to the highest, the
                    // range calculateNdx checks.
                    nCharCnt = Characters.Length;
                }//for all the characters in the BDF file that are valid
                #endregion
                return nCharCnt;
            }
            #endregion
            #region Access
            /// <summary>
            /// Finds the slot with calculateNdx, then also checks it against the bounds of
            /// Characters and for null, returning nFontBBWidth in either case.
            /// </summary>
            public override int Char_GetWidth(char cCharNum) {
                int nWidth = nFontBBWidth;

                int nNdx = calculateNdx(cCharNum);
                if ((0 <= nNdx) && (nNdx <= Characters.GetUpperBound(0))){
                    if (null != Characters[nNdx]){
                        nWidth = Characters[nNdx].nWidth;
                    }
                }
                return nWidth;
            }
            /// <summary>
            /// Same lookup as Char_GetWidth; a glyph height of 0 also falls back to nFontBBHeight,
            /// but a -1 left by a missing BBX is returned as is.
            /// </summary>
            public override int Char_GetHeight(char cCharNum) {
                int nHeight = nFontBBHeight;

                int nNdx = calculateNdx(cCharNum);
                if ((0 <= nNdx) && (nNdx <= Characters.GetUpperBound(0))){
                    if (null != Characters[nNdx]){
                        int nCharHeight = Characters[nNdx].nHeight;
                        if (0 != nCharHeight) {
                            nHeight = nCharHeight;
                        }
                    }
                }
                return nHeight;
            }
            /// <summary>
            /// Ascent and advance give 0 when the slot holds no glyph, unlike width and height,
            /// which fall back to the font box.
            /// </summary>
            public override int Char_GetAscent(char cCharNum) {
                int nAscent = 0;
                int nNdx = calculateNdx(cCharNum);
                if ((0 <= nNdx) && (nNdx <= Characters.GetUpperBound(0))){
                    if (null != Characters[nNdx]){
                        nAscent = Characters[nNdx].nAscent;
                    }
                }
                return nAscent;
            }
            public override int Char_GetAdvance(char cCharNum) {
                int nAdvance = 0;
                int nNdx = calculateNdx(cCharNum);
                if ((0 <= nNdx) && (nNdx <= Characters.GetUpperBound(0))){
                    if (null != Characters[nNdx]){
                        nAdvance = Characters[nNdx].nAdvance;
                    }
                }
                return nAdvance;
            }
            /// <summary>
            /// Returns a copy of the glyph's bitmap without its final byte, the spare zero byte
            /// that loadBdfFile appends, so the caller gets only the packed pixel bytes; a
            /// character without a slot gives null.
            /// </summary>
            public override byte[] Char_GetBMP(char cCharNum) {
                int nNdx = calculateNdx(cCharNum);
                if ((0 <= nNdx) && (nNdx <= Characters.GetUpperBound(0))){
                    if (null != Characters[nNdx]){
                        int i;
                        int upperBound = Characters[nNdx].aBMP.GetUpperBound(0);
                        byte[] ret = new byte[upperBound];
                        for (i = 0; i < upperBound; i++){ ret[i] = Characters[nNdx].aBMP[i]; }
                        return ret;
                    }
                }
                return null;
            }
            #endregion
        }
        #endregion
    }
}
