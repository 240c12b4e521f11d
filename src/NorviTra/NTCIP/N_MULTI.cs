/*
 * Parses a MULTI sign-message byte string into pages (CPage), lines (CLine) and characters
 * (CChar), lets an editor change that structure, and rebuilds the byte string from it. The
 * constructor runs Init, which rewrites every tag as private marker characters with regular
 * expressions. Init then walks the text, updating a set of private current-state fields that
 * SaveChar, SaveLine and SavePage stamp onto the structure. Editing methods act on m_oPgCur and
 * call BMPInit so the page render follows each change. MakeMulti must run after edits before the
 * implicit byte[] conversion reflects them. DoDisplay drives a PictureBox, cycling pages by their
 * on and off times.
 */
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NorviTra;
using System.Drawing;

namespace NorviTra.NTCIP
{
    public class N_MULTI
    {
        /// <summary>
        /// Upper bound on pages; PgIsRoom compares against it, so PgAddNew refuses a new page once
        /// ten exist.
        /// </summary>
        public const int PAGES_MAX = 10;
        //codes inserted to make replaces easy to implement
	    private const char cBL = 'ā'; //Unicode 257
	    /// <summary>
	    /// All markers lie between 257 and 286, while ToString widens each message byte to a char
	    /// from 0 to 255, so text and bitmap data read from a message can never be mistaken for a
	    /// marker.
	    /// </summary>
	    private const char cBR = 'Ă'; //Unicode 258
	    private const char cF_ = 'ă'; //Unicode 259
	    private const char cM_ = 'Ą'; //Unicode 260
	    private const char cS_ = 'ą'; //Unicode 261
	    private const char cCB = 'Ć'; //Unicode 262
	    private const char cCF = 'ć'; //Unicode 263
	    private const char cFF = 'Ĉ'; //Unicode 264
	    private const char cFL = 'ĉ'; //Unicode 265
	    private const char cFO = 'Ċ'; //Unicode 266
	    private const char cHC = 'ċ'; //Unicode 267
	    private const char cJL = 'Č'; //Unicode 268
	    private const char cJC = 'č'; //Unicode 269
	    private const char cJR = 'Ď'; //Unicode 270
	    private const char cJT = 'ď'; //Unicode 271
	    private const char cJM = 'Đ'; //Unicode 272
	    private const char cJB = 'đ'; //Unicode 273
	    private const char cMSi = 'Ē'; //Unicode 274
	    private const char cMSI = 'ē'; //Unicode 275
	    private const char cMSo = 'Ĕ'; //Unicode 276 
	    private const char cMSO = 'ĕ'; //Unicode 277
	    private const char cMSV = 'Ė'; //Unicode 278
	    private const char cMSH = 'ė'; //Unicode 279
	    private const char cMSB = 'Ę'; //Unicode 280
	    private const char cMV = 'ę'; //Unicode 281
	    private const char cNL = 'Ě'; //Unicode 282
	    private const char cNP = 'ě'; //Unicode 283
	    private const char cPT = 'Ĝ'; //Unicode 284
	    private const char cSC = 'ĝ'; //Unicode 285
	    private const char cMSC = 'Ğ'; //Unicode 286

        /// <summary>
        /// Shared defaults that seed Init's working state and stand in when a font lookup fails;
        /// changing them affects every message parsed afterwards. Page times are in tenths of a
        /// second: SavePage multiplies by 1,000,000 and DoTimer adds the result to DateTime ticks
        /// of 100 ns, so the default on time 26 gives 26,000,000 ticks, 2.6 seconds. Flash times
        /// are scaled by 1,000,000 the same way in SaveChar.
        /// </summary>
        public static byte
            s_nDefFL1 = 6,	//wait on time
            s_nDefFL0 = 3,	//wait off time
            s_nDefFOn = 1,	//font num
            s_nDefJL = 2,	//Line Justification
            s_nDefJP = 2,	//Page Justification
            s_nDefPT1 = 26,	//Page Times
            s_nDefPT0 = 2,
            s_nDefFOx = 5,	//Font Cell x size
            s_nDefFOy = 7,	//Font Cell y size
            s_nDefNLy = 1,	//NL y mvmt
            s_nDefSCx = 1,	//SC x mvmt
            s_nMEditCx = 8,	//Secured Editor x size
            s_nQEditCx = 8,	//Quick Editor x size
            s_nMEditCy = 3,	//Secured Editor y size
            s_nQEditCy = 3;	//Quick Editor y size
        /// <summary>
        /// Sign size in pixels; PgBMPCur shrinks imported images to fit it and InitDisplay sizes
        /// the preview box from it.
        /// </summary>
        public static int
            s_iSignPx = 47,  //CMS x dim default
            s_iSignPy = 23;  //CMS y dim default
        /// <summary>
        /// When false, LnHght and Init force the space and new-line multiples to 1, and values
        /// given in [sc] and [nl] tags are parsed but not applied.
        /// </summary>
        public static bool
            s_bMatrix = true;	//allow matrix control
        /// <summary>
        /// Colour codes used throughout: 0 black, 1 red, 3 green, 5 blue, 7 white, 9 amber, as
        /// GetColor maps them; SetColors accepts only these.
        /// </summary>
        public static byte
            s_nDefCF = 9,	//amber
            s_nDefCB = 0;

        public TMIB.MStatus m_nStatus = new TMIB.MStatus(1);	//validity of this multi
        public byte m_nMemTyp = 1;		//store location
        public ushort m_wMsgNum = 1;	//1-n or 0 for not stored in sign
        /// <summary>
        /// Every entry is a CPage; after Init it holds at least one page, which PgFirst, DoTimer
        /// and the Pg methods need because they index it without checking for empty.
        /// </summary>
        public ArrayList m_aPgs;		//CPage's
        /// <summary>
        /// Index into m_aPgs kept in step with m_oPgCur by PgFirst, PgPrev, PgNext, PgAddNew,
        /// PgDelCur and DoTimer.
        /// </summary>
        public byte m_nPgNdx = 0;		//displayed page
        public CPage m_oPgCur = null;	//current page
        /// <summary>
        /// Set by InitPgView; while true DoTimer keeps the page the user chose, does not jump to
        /// page 0 at start and never advances pages on its own.
        /// </summary>
        public bool m_bPgView = false;    // user changes pages
        //private vars
        private bool _bPgT1 = false;
        /// <summary>
        /// Absolute tick time at which the current page's on or off phase ends; _bPgT1 records
        /// which phase is running, and DoDisplay shows the page image only during the on phase.
        /// </summary>
        private long _tPgEnd = 0;
        /// <summary>
        /// Raw message bytes. Init parses them, MakeMulti replaces them, and the implicit byte[]
        /// conversion hands out this same array.
        /// </summary>
        private byte[] _aMULTI;		//Multi message byte string
        /// <summary>
        /// Parse cursor: SaveChar writes at page _nPg, line _nLn, char _nCh and advances _nCh;
        /// SaveLine and SavePage move the cursor on and zero the lower indexes.
        /// </summary>
        private byte _nPg = 0;		//current page
        private byte _nLn = 0;		//current line
        private byte _nCh = 0;		//current char
        //character use
        private bool
            _bHC = false,	//hex char
            _bSC = false,	//space
            _bFL = false,	//flash
            _bFO = false,	//font
            _bJL = false,	//line justify
            _bJP = false,	//page justify
            _bPT = false,	//page times
            _bNL = false;	//new line
        //last states
        private byte
            _eFL = 0,		//flash
            _nFL1,
            _nFL0,
            _nF0n,	//font num
            _nJL,	//justification left or right
            _nJP,	//page justification left or right
            _nPT1,
            _nPT0;
        //current states
        private byte
            _nF0i = 0,		//line extra pixels to insert
            _nF0y,		//line cell height
            _nSCx,		//space count
            _nNLy,		//new line height
            _nCF,	//color foreground
            _nCB;	//color background
        /// <summary>
        /// Intensity level for each colour code 0 to 9; Init sets all to 3 and an [ms5870,I] tag
        /// with a nonzero level overrides one entry.
        /// </summary>
        private byte[] _nI = new byte[10];
        /// <summary>
        /// Page mode from an [ms5870,O] tag (2); SavePage stores it on the page and clears it, so
        /// it applies only to the page it appeared on.
        /// </summary>
        private byte _eMode = 0;	//message mode
        /// <summary>
        /// Set by GetFL when a flash tag leaves flashing on; SavePage copies it to the page only in
        /// mode 0 and then clears it.
        /// </summary>
        private bool _bFlash = false; //need timing

        /// <summary>
        /// Character under the parser. Tags with arguments are rewritten as marker, arguments, same
        /// marker, so GetNum, GetHex, GetPT, GetFL and Get2Num callers stop when they meet _cMT
        /// again; for plain and hex characters SaveChar stores _cMT as the value.
        /// </summary>
        private char _cMT;

        /// <summary>
        /// A null message is treated as empty; Init runs at once, so the page list is ready when
        /// the constructor returns. An empty message gives one page with one line and no
        /// characters.
        /// </summary>
        public N_MULTI(byte[] aMsg, TMIB.MStatus nStatus, byte nMemTyp, ushort wMsgNum)
        {
            _aMULTI = (null == aMsg) ? new byte[0] : aMsg;
            Init(nStatus, nMemTyp, wMsgNum);
        }

        /// <summary>
        /// Sets the default foreground and background colour codes used by later Init calls and by
        /// GetColor(bool); a code outside 0, 1, 3, 5, 7 and 9 is ignored and the earlier default
        /// stays.
        /// </summary>
        public static void SetColors(byte nCFore, byte nCBack)
        {
            switch (nCFore)
            {
                case 0: //black
                case 1: //red
                case 3: //green
                case 5: //blue
                case 7: //white
                case 9: //amber
                    s_nDefCF = nCFore;
                    break;
            }
            switch (nCBack)
            {
                case 0: //black
                case 1: //red
                case 3: //green
                case 5: //blue
                case 7: //white
                case 9: //amber
                    s_nDefCB = nCBack;
                    break;
            }
        }

        /// <summary>
        /// Widens each byte to the char of the same value, 0 to 255, so MULTI tags can be matched
        /// as text and each byte maps to exactly one char; the extra '\0' slot is not part of the
        /// returned string.
        /// </summary>
        public override string ToString()
        {
            // copy each element of byte array into char array
            Int32 n = _aMULTI.Length;
            Int32 i;
            char[] chars = new char[n + 1];
            chars[n] = '\0';

            for (i = 0; i < n; i++)
            {
                chars[i] = (char)_aMULTI[i];
            }
            // use the char array to create a string
            return new string(chars, 0, n);
        }

        public static implicit operator string(N_MULTI obj)
        {
            return obj.ToString();
        }

        /// <summary>
        /// Returns the internal array itself, holding the bytes from the constructor or the last
        /// MakeMulti, not any edits made since.
        /// </summary>
        public static implicit operator Byte[](N_MULTI obj)
        {
            return obj._aMULTI;
        }

        /// <summary>
        /// Any exception, such as no current page, yields false.
        /// </summary>
        public bool IsGraphic()
        {
            try
            {
                return m_oPgCur.IsGraphic();
            }
            catch
            {
                return false;
            }
        }

       /// <summary>
       /// Returns the last page on time parsed, in tenths of a second, or the default 26 when the
       /// message had no [pt]; it is not the time of the page on view. getPageOffTime does the same
       /// for the off time.
       /// </summary>
       public int getPageOnTime()
		{
			return _nPT1;
		}

		public int getPageOffTime()
		{
			return _nPT0;
		}

        /// <summary>
        /// Relies on m_aPgs holding at least one page; an empty list throws.
        /// </summary>
        public void PgFirst()
        {
            m_nPgNdx = 0;
            m_oPgCur = (CPage)m_aPgs[m_nPgNdx];
        }

        /// <summary>
        /// Switches DoTimer to manual paging and starts at the first page.
        /// </summary>
        public void InitPgView()
        {
            m_bPgView = true;
            PgFirst();
        }

        /// <summary>
        /// Returns line nLndx of the current page, creating lines so the index exists. An empty
        /// page first gets one line with explicit justification; then copies of the last line are
        /// appended, so new lines take its settings. For a page with one line and nLndx 3, three
        /// copies are added and index 3 is returned.
        /// </summary>
        private CLine GetSafeLn(byte nLndx)
        {
            if (0 == m_oPgCur.aLines.Count)
            {
                CLine ln = new CLine();
                ln.bJL = true;
                m_oPgCur.aLines.Add(ln);
            }
            /*make enough lines to cover the Ndx*/
            if (m_oPgCur.aLines.Count <= nLndx)
            {
                CLine ln = (CLine)m_oPgCur.aLines[m_oPgCur.aLines.Count - 1];
                while (m_oPgCur.aLines.Count <= nLndx)
                    m_oPgCur.aLines.Add(new CLine(ln));
            }
            return (CLine)m_oPgCur.aLines[nLndx];
        }	// end GetSafeLn

        /// <summary>
        /// Moves back one page when one exists and reports whether it moved; PgNext is the forward
        /// counterpart.
        /// </summary>
        public bool PgPrev()
        {
            if (PgIsPrev())
            {
                m_oPgCur = (CPage)m_aPgs[--m_nPgNdx];
                return true;
            }
            else
                return false;
        }

        public bool PgNext()
        {
            if (PgIsNext())
            {
                m_oPgCur = (CPage)m_aPgs[++m_nPgNdx];
                return true;
            }
            else
                return false;
        }

        public bool PgIsNext()
        {
            return (m_nPgNdx + 1) < m_aPgs.Count;
        }

        public bool PgIsPrev()
        {
            return 0 < m_nPgNdx;
        }

        public bool PgIsRoom()
        {
            return m_aPgs.Count < N_MULTI.PAGES_MAX;
        }

        public bool PgIsMany()
        {
            return 1 < m_aPgs.Count;
        }

        /// <summary>
        /// For the second of five pages this gives "Pg 2/5".
        /// </summary>
        public string PgNumTxt()
        {
            return "Pg " + (m_nPgNdx + 1).ToString() + '/' + m_aPgs.Count.ToString();
        }

        /// <summary>
        /// Inserts a copy of the current page directly after it and makes the copy current; with
        /// PAGES_MAX pages already present nothing changes and false is returned.
        /// </summary>
        public bool PgAddNew()
        {
            if (PgIsRoom())
            {
                m_oPgCur = new CPage(m_oPgCur);		// copies everything
                m_aPgs.Insert(++m_nPgNdx, m_oPgCur);
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Removes all lines of the current page; the page itself stays in the list.
        /// </summary>
        public void PgClrCur()
        {
            m_oPgCur.aLines.Clear();
        }
        /// <summary>
        /// With more than one page the current page is removed and the index steps back one, except
        /// at index 0, where the page that followed becomes current at the same index. With one
        /// page left its lines are cleared instead, so the list never empties.
        /// </summary>
        public void PgDelCur()
        {
            if (PgIsMany())
            {
                if (PgIsNext())
                {
                    ((CPage)m_aPgs[m_nPgNdx + 1]).CopyFrom(m_oPgCur);
                }
                m_aPgs.RemoveAt(m_nPgNdx);
                if (PgIsPrev()) m_nPgNdx--;
                m_oPgCur = (CPage)m_aPgs[m_nPgNdx];
            }
            else
            {
                PgClrCur();
            }
        }
        /// <summary>
        /// Keeps only the first page, makes it current and clears its lines, leaving one empty
        /// page.
        /// </summary>
        public void PgDelAll()
        {
            if (PgIsMany())
            {
                m_aPgs.RemoveRange(1, m_aPgs.Count - 1);
                PgFirst();
            }
            PgClrCur();
        }

        /// <summary>
        /// Sets justification on every line of the current page and marks it explicit so MakeMulti
        /// writes a [jl] tag, then rebuilds the page render.
        /// </summary>
        public void PgLJCur(byte in_nJL)
        {
            foreach (CLine ln in m_oPgCur.aLines)
            {
                ln.nJL = in_nJL;
                ln.bJL = true;
            }
            m_oPgCur.BMPInit();
        }

        /// <summary>
        /// Page-level counterpart of PgLJCur, marking the justification explicit so MakeMulti
        /// writes [jp].
        /// </summary>
        public void PgPJCur(byte in_nJP)
        {
            m_oPgCur.nJP = in_nJP;
            m_oPgCur.bJP = true;
            m_oPgCur.BMPInit();
        }

        /// <summary>
        /// Replaces the current page with one line holding a bitmap pseudo-character, justified
        /// with 3 on both page and line, followed by seven tail characters spelling "Bitmap-". The
        /// head's nLen 8 is the whole run and each tail's nLen is its distance back to the head, 1
        /// to 7, so LnSelect and LnGetFld can find the head from any tail. The image is shrunk to
        /// the sign if needed, matched to the sign's palette and packed into ch.aBMP.
        /// </summary>
        public void PgBMPCur(Bitmap bmpIn)
        {
            PgClrCur();
            CPage pg = m_oPgCur;
            CLine ln = new CLine();
            CChar ch = new CChar();

            //create the page bitmap
            pg.aLines.Add(ln);
            ln.aChars.Add(ch);
            pg.nJP = 3;
            ln.nJL = 3;
            int n = 0;
            byte nLen = 1;
            ch.cVal = '-';
            ch.nTyp = TMIB.FieldCode.MC_BITMAP;
            ch.nLen = 8;
            CChar chi;

            string strBitmap = "Bitmap-";
            foreach (char c in strBitmap)
            {
                chi = new CChar();
                chi.cVal = c;
                chi.nTyp = 255;
                chi.nLen = nLen++;
                ln.aChars.Add(chi);
            }

            // Clamping here only decides whether scaling is needed; when either side is too big
            // both sizes are recomputed below from one shared divisor.
            int ySize = (bmpIn.Height <= N_MULTI.s_iSignPy) ? bmpIn.Height : N_MULTI.s_iSignPy;
            int xSize = (bmpIn.Width <= N_MULTI.s_iSignPx) ? bmpIn.Width : N_MULTI.s_iSignPx;

            // Shrinks by the larger whole-number ratio, rounded up, so the aspect ratio is kept and
            // the image fits. For example, a 200x50 image on a 47x23 sign divides by max(5, 3) = 5,
            // giving 40x10.
            if (ySize < bmpIn.Height || xSize < bmpIn.Width)
            {
                // scale down the image
                int colorYDiv = (bmpIn.Height + N_MULTI.s_iSignPy - 1) / N_MULTI.s_iSignPy;
                int colorXDiv = (bmpIn.Width + N_MULTI.s_iSignPx - 1) / N_MULTI.s_iSignPx;

                int minDiv = colorYDiv;
                if (colorXDiv > minDiv)
                    minDiv = colorXDiv;

                xSize = bmpIn.Width / minDiv;
                ySize = bmpIn.Height / minDiv;

                Bitmap bmpSmall = new Bitmap(xSize, ySize);
                Graphics g = Graphics.FromImage(bmpSmall);
                try
                {
                    g.DrawImage(bmpIn, new Rectangle(0, 0, xSize, ySize), new Rectangle(0, 0, bmpIn.Width, bmpIn.Height), GraphicsUnit.Pixel);
                }
                finally
                {
                    if (g != null)
                        ((IDisposable)g).Dispose();
                }
                bmpIn = bmpSmall;
            }

            // Packed size in bytes. With more than two sign colours each byte holds two 4-bit
            // pixels, so 47 by 23 takes 23 * 24 = 552 bytes. Otherwise one bit per pixel: 72 by 40
            // is exactly 360 bytes, and other sizes use (ySize * (xSize + 7)) >> 3, so 47 by 23
            // gives 1242 >> 3 = 155.
            ushort nLength;
            if (ColorMessageTools.Singleton.TOOLBOX.getActiveForm().getSignColors() > 2)
                nLength = (ushort)(ySize * ((xSize + 1) / 2));
            else
            {
                if (xSize == 72 && ySize == 40)
                    nLength = (ushort)((ySize * xSize) >> 3);
                else
                    nLength = (ushort)((ySize * (xSize + 7)) >> 3);
            }
            ch.nYY = (byte)ySize;
            ch.nXX = (byte)xSize;
            ch.aBMP = new byte[nLength];
            // Monochrome: each pixel becomes one bit, set when the nearest of black and amber is
            // not black, packed most significant bit first; dot and dotNdx restart per row, so
            // each row starts on a new byte.
            if (ColorMessageTools.Singleton.TOOLBOX.getActiveForm().getSignColors() <= 2)
            {
                for (int j = 0; j < ySize; j++)
                {
                    byte dot = 0;
                    byte dotNdx = 0;
                    for (int i = 0; i < xSize; i++)
                    {
                        System.Drawing.Color cPixel =
                            mapColorRGB(bmpIn.GetPixel(i, j), 1);
                        if (ColorMessageTools.LanteniaGraphics.COLOR_BLACK != cPixel) dot++;
                        //fill the next 8 bits
                        if (8 == ++dotNdx)
                        {
                            ch.aBMP[n++] = dot;
                            dot = dotNdx = 0;
                        }
                        else
                            dot <<= 1;
                    }
                    //fill in the last odd bits
                    if (0 != dotNdx)
                    {
                        // A row's last partial byte is shifted left so its pixels start at the top
                        // bit; the loop already shifted once after the last pixel, so 47 pixels
                        // leave 7 bits, shifted left by 0 more.
                        dot <<= (7 - dotNdx);
                        ch.aBMP[n++] = dot;
                    }
                }
            }
            else
            {
                // Colour: each pixel is matched to the nearest of six colours and stored as its
                // colour code; codes 0 to 9 fit in a 4-bit half byte.
                ch.bColorBMP = true;
                for (int j = 0; j < ySize; j++)
                {
                    for (int i = 0; i < xSize; i += 2)
                    {
                        System.Drawing.Color cPixel =
                            mapColorRGB(bmpIn.GetPixel(i, j), 5);
                        byte dot = (byte)GetColor(cPixel);
                        // Within each byte the left pixel goes in the high 4 bits and the right
                        // pixel in the low 4 bits; an odd width leaves the last low half black.
                        dot <<= 4;
                        if (i + 1 < xSize)
                        {
                            cPixel = mapColorRGB(bmpIn.GetPixel(i + 1, j), 5);
                            dot |= (byte)GetColor(cPixel);
                        }
                        ch.aBMP[n++] = dot;
                    }
                }
            }
            // Rebuilds the page render from the new bitmap character.
            pg.BMPInit();
        }	//end PgBMPCur

        //calculate the distance between the two color in RGB space
        private double calcDistance(System.Drawing.Color cReference, System.Drawing.Color cCandidate)
        {
            double dR = Convert.ToDouble(cReference.R) - Convert.ToDouble(cCandidate.R);
            double dG = Convert.ToDouble(cReference.G) - Convert.ToDouble(cCandidate.G);
            double dB = Convert.ToDouble(cReference.B) - Convert.ToDouble(cCandidate.B);

            return Math.Sqrt(dR * dR + dG * dG + dB * dB);
        }

        /// <summary>
        /// Returns the palette colour nearest to inColor. Black is the starting candidate with its
        /// distance unchanged, since bias 100 gives a factor of 1.0; later colours replace it only
        /// when strictly nearer, so a tie keeps the earlier one in the order black, amber, white,
        /// red, green, blue. With nColors 1 only black and amber are tried, as PgBMPCur does for
        /// monochrome signs.
        /// </summary>
        private System.Drawing.Color mapColorRGB(System.Drawing.Color inColor, int nColors)
        {
            // find best color match
            System.Drawing.Color displayColor = ColorMessageTools.LanteniaGraphics.COLOR_BLACK;
            double minDistance = 1.0e7;
            double colorDistance = calcDistance(ColorMessageTools.LanteniaGraphics.COLOR_BLACK, inColor);
            displayColor = ColorMessageTools.LanteniaGraphics.COLOR_BLACK;
            int bias = 100;
            minDistance = colorDistance * ((double)bias / 100.0);
            colorDistance = calcDistance(ColorMessageTools.LanteniaGraphics.COLOR_AMBER, inColor);
            if (minDistance > colorDistance)
            {
                displayColor = ColorMessageTools.LanteniaGraphics.COLOR_AMBER;
                minDistance = colorDistance;
            }
            if (nColors > 1)
            {
                colorDistance = calcDistance(ColorMessageTools.LanteniaGraphics.COLOR_WHITE, inColor);
                if (minDistance > colorDistance)
                {
                    displayColor = ColorMessageTools.LanteniaGraphics.COLOR_WHITE;
                    minDistance = colorDistance;
                }
                colorDistance = calcDistance(ColorMessageTools.LanteniaGraphics.COLOR_RED, inColor);
                if (minDistance > colorDistance)
                {
                    displayColor = ColorMessageTools.LanteniaGraphics.COLOR_RED;
                    minDistance = colorDistance;
                }
                colorDistance = calcDistance(ColorMessageTools.LanteniaGraphics.COLOR_GREEN, inColor);
                if (minDistance > colorDistance)
                {
                    displayColor = ColorMessageTools.LanteniaGraphics.COLOR_GREEN;
                    minDistance = colorDistance;
                }
                colorDistance = calcDistance(ColorMessageTools.LanteniaGraphics.COLOR_BLUE, inColor);
                if (minDistance > colorDistance)
                {
                    displayColor = ColorMessageTools.LanteniaGraphics.COLOR_BLUE;
                    minDistance = colorDistance;
                }
            }
            return displayColor;
        }

        /// <summary>
        /// Toggles flashing for a whole line from the first character's state: if it is not
        /// flashing, every character starts flashing with the default timings; otherwise all stop.
        /// Bitmap lines are left alone; a bad index is swallowed and the page render is still
        /// rebuilt.
        /// </summary>
        private void LnFlash(byte nLndx)
        {   /*toggle flashing*/
            try
            {
                CLine ln = (CLine)m_oPgCur.aLines[nLndx];
                CChar ch = (CChar)ln.aChars[0];
                if (TMIB.FieldCode.MC_BITMAP == ch.nTyp) return;
                byte eFL = (byte)(ch.eFL == 0 ? 1 : 0);
                // Times are scaled by 1,000,000 as in SaveChar, so the defaults 6 and 3 give
                // 6,000,000, 3,000,000 and a cycle of 9,000,000.
                int iT1 = s_nDefFL1 * 1000000, iT0 = s_nDefFL0 * 1000000, iTT = iT1 + iT0;

                foreach (CChar ch1 in ln.aChars)
                {
                    ch1.eFL = eFL;
                    ch1.iT1 = iT1;
                    ch1.iT0 = iT0;
                    ch1.iTT = iTT;
                    ch1.bFL = true;
                }
                m_oPgCur.bFlash = true;
            }
            catch { }
            m_oPgCur.BMPInit();
        }	// end LnFlash

        /// <summary>
        /// Toggles flashing on a selected run; the character at iPos decides the new state for the
        /// whole run. A selection that is empty, negative, as long as the line or longer, or past
        /// its end falls back to the whole line. On a 10-character line, iPos 2 and iLen 3 changes
        /// characters 2 to 4.
        /// </summary>
        public void LnFlash(byte nLndx, int iPos, int iLen)
        {	//start of the dragged text to turn off or on
            //length
            try
            {
                if (m_oPgCur.IsGraphic()) return;
                CLine ln = (CLine)m_oPgCur.aLines[nLndx];
                int iCnt = ln.aChars.Count;
                //if not selected text then do the entire line
                if (iLen < 1 || iPos < 0 || iCnt <= iLen || iCnt < iLen + iPos)
                {
                    LnFlash(nLndx);
                    return;
                }
                //use the first character as the example
                CChar ch1 = (CChar)ln.aChars[iPos];
                byte eFL = (byte)(ch1.eFL == 0 ? 1 : 0);
                int iT1 = s_nDefFL1 * 1000000, iT0 = s_nDefFL0 * 1000000, iTT = iT1 + iT0;
                for (int i = iPos; i < iLen + iPos; i++)
                {
                    CChar ch = (CChar)ln.aChars[i];
                    ch.eFL = eFL;
                    ch.iT1 = iT1;
                    ch.iT0 = iT0;
                    ch.iTT = iTT;
                    ch.bFL = true;
                }
                m_oPgCur.bFlash = true;
            }
            catch { }
            m_oPgCur.BMPInit();
        }	// end LnFlash

        /// <summary>
        /// Applies font nF0n to characters of a line: every one when iPos is negative, else iPos to
        /// iPos + iLen - 1. It copies the font's extra pixels, height and space multiple, clears
        /// any explicit spacing override and marks the font explicit. The line's new-line multiple
        /// changes only when the run reaches the line end. An unknown font falls back to font 1
        /// with default sizes.
        /// </summary>
        private void LnHght(CLine ln, byte nF0n, int iPos, int iLen)
        {
            try
            {
                byte nF0i, nF0w, nF0y, nSCx, nNLy;
                string sName;
                if (!N_Fonts.Font_GetInfo(nF0n,  //font number
                    out nF0i,		//extra pixels to insert
                    out nF0w,		//proportional font
                    out nF0y,		//height
                    out nSCx,		//space multiple
                    out nNLy,		//new line multiple
                    out sName))	//font info string
                {	//on error use system default font
                    nF0n = 1;
                    nF0i = 0;
                    nF0y = s_nDefFOy;
                    nSCx = s_nDefSCx;
                    nNLy = s_nDefNLy;
                }
                //not Matrix use no movement settings
                if (!s_bMatrix)
                {
                    nSCx = 1;
                    nNLy = 1;
                }
                if (iPos < 0)
                {
                    foreach (CChar ch in ln.aChars)
                    {
                        ch.nF0n = nF0n;
                        ch.nF0i = nF0i;
                        ch.nYY = nF0y;
                        ch.bSC = false;
                        ch.nSCx = nSCx;
                        ch.bFO = true;
                    }
                    ln.bNL = false;
                    ln.nNLy = nNLy;
                }
                else
                {
                    for (int i = iPos; i < iLen + iPos; i++)
                    {
                        CChar ch = (CChar)ln.aChars[i];
                        ch.nF0n = nF0n;
                        ch.nF0i = nF0i;
                        ch.nYY = nF0y;
                        ch.bSC = false;
                        ch.nSCx = nSCx;
                        ch.bFO = true;
                    }
                    if (iLen + iPos == ln.aChars.Count)
                    {
                        ln.bNL = false;
                        ln.nNLy = nNLy;
                    }
                }
            }
            catch { }
            m_oPgCur.BMPInit();
        }	// end LnHght
        //change the height of the first char only
        private void LnFont(bool bUp, byte nLndx)
        {
            try
            {
                CLine ln = (CLine)m_oPgCur.aLines[nLndx];
                CChar ch = (CChar)ln.aChars[0];
                byte nF0n = ch.nF0n;
                if (bUp) N_Fonts.Font_NumUp(ref nF0n);
                else N_Fonts.Font_NumDn(ref nF0n);
                LnHght(ln, nF0n, -1, -1);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Selection form of the font step: the character at iPos sets the starting font and only
        /// the run changes; an invalid selection falls back to the whole line using the same test
        /// as LnFlash.
        /// </summary>
        private void LnFont(bool bUp, byte nLndx, int iPos, int iLen)
        {   //start of the dragged text to change the height
            //length
            try
            {
                if (m_oPgCur.IsGraphic()) return;
                CLine ln = (CLine)m_oPgCur.aLines[nLndx];
                int iCnt = ln.aChars.Count;
                //if no selection change entire line
                if (iLen < 1 || iPos < 0 || iCnt <= iLen || iCnt < iLen + iPos)
                {
                    LnFont(bUp, nLndx);
                    return;
                }
                CChar ch1 = (CChar)ln.aChars[iPos];
                byte nF0n = ch1.nF0n;
                if (bUp) N_Fonts.Font_NumUp(ref nF0n);
                else N_Fonts.Font_NumDn(ref nF0n);
                LnHght(ln, nF0n, iPos, iLen);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the intensity stored for a colour code; a code outside 0 to 9 throws.
        /// </summary>
        public int GetIntensityPerColor(int nColor)
        {
            return _nI[nColor];
        }

        /// <summary>
        /// Widens a selection so it never splits a field or bitmap run. A caret on a tail moves
        /// back to the head and the length grows by the same amount; then the length grows over any
        /// tails that follow. Running past the line end ends the scan quietly. With nothing
        /// selected, a backspace just after a tail selects the whole run ending there, and a delete
        /// on a field or bitmap head selects its nLen characters.
        /// </summary>
        public void LnSelect(ref int iCaret, ref int iLen,
               byte nLndx, bool bBS, bool bDel)
        {
            CLine ln = GetSafeLn(nLndx);
            CChar ch;
            try
            {
                if (iCaret < 0) iCaret = 0;
                ln = GetSafeLn(nLndx);
                if (0 < iCaret)
                {
                    ch = (CChar)ln.aChars[iCaret];
                    if (255 == ch.nTyp)
                    {
                        // A tail's nLen is its distance from the head, so this lands on the head.
                        iCaret = iCaret - ch.nLen;
                        iLen = iLen + ch.nLen;
                    }
                }
                while (255 == ((CChar)ln.aChars[iCaret + iLen]).nTyp)
                {
                    iLen = iLen + 1;
                }
            }
            catch
            {
            }

            if (0 < iLen)
            {

            }
            else
            {
                try
                {
                    if (bBS)
                    {
                        ch = (CChar)ln.aChars[iCaret - 1];
                        if (255 == ch.nTyp)
                        {
                            // The tail just before the caret is nLen past its head, so stepping
                            // back nLen + 1 reaches the head. For a field of 4 with the caret just
                            // past its last tail (nLen 3), the caret moves back 4 and the length
                            // grows by 4.
                            iCaret = iCaret - (ch.nLen + 1);
                            iLen = iLen + (ch.nLen + 1);
                        }
                    }
                    if (bDel)
                    {
                        ch = (CChar)ln.aChars[iCaret];
                        switch (ch.nTyp)
                        {
                            case 0:
                                break;
                            case TMIB.FieldCode.MC_BITMAP:
                            default:
                                iLen = ch.nLen;
                                break;
                            case 255:
                                break;
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Inserts a field of oM.nFLen characters at the caret, copying the neighbouring character
        /// so the field takes its font and colour, then OvrField turns them into a head and tails.
        /// A caret inside or just after a field is moved past that field so fields are never split.
        /// An empty line uses a default character.
        /// </summary>
        public void LnField(NorviTra.NTCIP.TMIB.CMFld oM, byte nLndx, int iCaret)
        { /*insert field (overwrite spaces) character of preceding to CLine ln(p,l).*/
            CLine ln = GetSafeLn(nLndx);
            CChar ch;
            try
            {
                if (iCaret < 0) iCaret = 0;
                if (0 == iCaret)
                {
                    ch = (CChar)ln.aChars[0];
                }
                else
                {
                    ch = (CChar)ln.aChars[iCaret - 1];
                    if (255 == ch.nTyp)
                    {
                        iCaret -= ch.nLen;
                        ch = (CChar)ln.aChars[iCaret - 1];
                    }
                    if (0 != ch.nTyp)
                    {
                        // For a field head at h with total length N this gives h + N, the first
                        // position after the field; a tail was first traced back to its head.
                        iCaret += ch.nLen - 1;
                    }
                }
            }
            catch
            {
                ch = new CChar();
            }
            for (byte i = 0; i < oM.nFLen; ++i)
                ln.aChars.Insert(iCaret, new CChar(ch));
            OvrField(oM, ln, iCaret);
			m_oPgCur.BMPInit();
        }

        /// <summary>
        /// Inserts one character flagged as hex with value cArr at the caret, taking every other
        /// setting from the character before the caret, or the first one at position 0; on an empty
        /// line a default character is used.
        /// </summary>
        public void LnArrow(char cArr, byte nLndx, int iCaret)
        { /*insert arrow character of preceding to CLine ln(p,l).*/
            CLine ln = GetSafeLn(nLndx);
            CChar ch;
            try
            {
                if (iCaret < 0) iCaret = 0;
                if (0 == iCaret)
                {
                    ch = new CChar((CChar)ln.aChars[0]);
                }
                else
                {
                    ch = new CChar((CChar)ln.aChars[iCaret - 1]);
                }
            }
            catch
            {
                ch = new CChar();
            }
            ch.bHC = true;
            ch.cVal = cArr;
            ch.nLen = 1;
            ch.nTyp = 0;

            ln.aChars.Insert(iCaret, ch);
			m_oPgCur.BMPInit();


        }

        /// <summary>
        /// Turns the nFLen characters from nCndx into one field: the head gets MC_HEAD, the field
        /// number as type and the total length; each tail gets MC_TAIL, type 255 and its offset. A
        /// field of 4 at index 5 gives a head at 5 with nLen 4 and tails at 6, 7 and 8 with nLen 1,
        /// 2 and 3. The characters must already exist.
        /// </summary>
        private void OvrField(TMIB.CMFld oM, CLine ln, int nCndx)
        { /*Overwrite FLen spaces with field OM characters in CLine ln from nCndx.*/
            CChar ch = (CChar)ln.aChars[nCndx];
            //set the main with the the type of field and the length
            ch.cVal = TMIB.FieldCode.MC_HEAD;
            ch.nTyp = oM.nFNum;
            ch.nLen = (byte)oM.nFLen;

            //now overwrite the spaces
            for (byte i = 1; i < oM.nFLen; i++)
            {
                ch = (CChar)ln.aChars[i + nCndx];
                ch.cVal = TMIB.FieldCode.MC_TAIL;
                ch.nTyp = 255;
                ch.nLen = i;
            }
        }

        /// <summary>
        /// Returns the field index for the character at the caret, tracing a tail back to its head;
        /// plain text, a negative caret that lands outside the line or any other bad index gives 0.
        /// The loop body runs once.
        /// </summary>
        public byte LnGetFld(byte nLndx, int iCaret)
        {	//if MC_TYPE_TL we are in a non-editable field
            CLine ln = GetSafeLn(nLndx);
            if (iCaret < 0) iCaret = 0;
            CChar ch;
            for (int i = 0; i < 1; i++)
            {
                try
                {
                    ch = (CChar)ln.aChars[iCaret - i];
                    if (255 == ch.nTyp)
                    {
                        ch = (CChar)ln.aChars[iCaret - i - ch.nLen];
                    }
                    switch (ch.nTyp)
                    {
                        case 0:
                            break;
                        case TMIB.FieldCode.MC_BITMAP:
                        default:
                            return TMIB.FieldCode.GetIndex(ch.nTyp, ch.nLen);
                        case 255:
                            break;
                    }
                }
                catch
                {
                }
            }
            return 0;
        }

        /// <summary>
        /// Rewrites a line so its characters match sText after the caller's text box has grown or
        /// shrunk it. When text grew, new slots are copies of a neighbour inserted where typing
        /// began, iCaret minus the growth; when it shrank, characters are removed at iCaret. It
        /// always returns true.
        /// </summary>
        public bool LnText(string sText, byte nLndx, int iCaret)
        {	/*Set the characters of CLine ln(l) to sText, starting at iCaret.*/
            CLine ln = GetSafeLn(nLndx);
            int iNow = ln.aChars.Count;
            int iNew = sText.Length;
            int iCndx;
            CChar ch;
            if (iCaret < 0) iCaret = 0;
            if (iNow < iNew)
            {	//we need more characters to copy
                int i = iNew - iNow;
                // Example: "ABC" becomes "AxBC" with caret 2, so one slot copied from 'B' is
                // inserted at 1 and takes its attributes before its value is set below.
                int iCndxs = iCaret - i;
                if (iNow <= iCndxs)
                {	//insert at top
                    ch = (0 == iNow) ? new CChar() : (CChar)ln.aChars[iNow - 1];
                    while (ln.aChars.Count < iNew)
                    {
                        ln.aChars.Add(new CChar(ch));
                    }
                }
                else
                {	//insert at iCndxs
                    ch = (0 == iNow) ? new CChar() : (CChar)ln.aChars[iCndxs];
                    while (ln.aChars.Count < iNew)
                    {
                        ln.aChars.Insert(iCndxs, new CChar(ch));
                    }
                }
            }
            if (sText.Length < iNow)
            {	//we need to delete some characters
                // Example: "ABCD" becomes "ACD" with caret 1, so element 1 is removed once.
                while (sText.Length < ln.aChars.Count)
                {
                    ln.aChars.RemoveAt(iCaret);
                }
            }
            //now replace with the new name
            for (iCndx = 0; iCndx < iNew; ++iCndx)
            {
                char cValue = sText[iCndx];
                ch = (CChar)ln.aChars[iCndx];

                // A slot keeps its field role only if the text still shows the matching code
                // there: a head stays a head only for MC_HEAD and a tail only for MC_TAIL,
                // otherwise it turns into plain text. A bitmap head always becomes text, and a
                // plain slot cannot take either code, which becomes a space.
                switch (ch.nTyp)
                {
                    case TMIB.FieldCode.MC_BITMAP:
                        ch.nTyp = 0;
                        ch.nLen = 1;
                        break;
                    case 0:
                        ch.nLen = 1;
                        if (TMIB.FieldCode.MC_HEAD == cValue || TMIB.FieldCode.MC_TAIL == cValue)
                        {	// can't insert head or tail code explicitly
                            cValue = ' ';
                        }
                        break;
					default:
                        if (!(TMIB.FieldCode.MC_HEAD == cValue))
                        {	// take a tail character and put in text
                            ch.nTyp = 0;
                            ch.nLen = 1;
                        }
						break;
                    case 255:
                        if (!(TMIB.FieldCode.MC_TAIL == cValue ))
                        {	// take a head character and put it in text
                            ch.nTyp = 0;
                            ch.nLen = 1;
                        }
                        break;
                }
                ch.cVal = cValue;
            }

            // Re-applies the first character's font to the whole line so heights and spacing stay
            // consistent after the edit.
            if (0 < ln.aChars.Count)
                LnHght(ln, ((CChar)ln.aChars[0]).nF0n, -1, -1);

            return true;
        }

        public void LnFontUp(byte nLndx, int iPos, int iLen)
        {
            LnFont(true, nLndx, iPos, iLen);
        }

        public void LnFontDn(byte nLndx, int iPos, int iLen)
        {
            LnFont(false, nLndx, iPos, iLen);
        }

        /// <summary>
        /// Raises the line's new-line multiple by one and marks it explicit; at iYmax or above it
        /// wraps to 0, so iYmax 3 cycles 0, 1, 2, 3, 0.
        /// </summary>
        public void LnNLyUp(byte nLndx, int iYmax)
        {
            try
            {
                if (m_oPgCur.IsGraphic()) return;
                CLine ln = (CLine)m_oPgCur.aLines[nLndx];
                ln.nNLy = (byte)((iYmax <= ln.nNLy) ? 0 : ln.nNLy + 1);
                ln.bNL = true;
                m_oPgCur.BMPInit();
            }
            catch { }
        }	// end LnNLyUp
        //This does the entire line

        private void LnSCxUp(byte nLndx, int iXmax)
        {
            try
            {
                CLine ln = (CLine)m_oPgCur.aLines[nLndx];
                CChar ch = (CChar)ln.aChars[0];
                if (TMIB.FieldCode.MC_BITMAP == ch.nTyp) return;
                byte nSCx1 = (byte)(ch.nSCx + 1);
                if (iXmax < nSCx1) nSCx1 = 0;

                foreach (CChar ch1 in ln.aChars)
                {
                    ch1.bSC = true;
                    ch1.nSCx = nSCx1;
                }
                m_oPgCur.BMPInit();
            }
            catch
            {
            }
        }
        //This does the selection of the line

        public void LnSCxUp(byte nLndx, int iXmax, int iPos, int iLen)
        {   //start of the dragged text to change the spacing
            //length
            try
            {
                if (m_oPgCur.IsGraphic()) return;
                CLine ln = (CLine)m_oPgCur.aLines[nLndx];
                int iCnt = ln.aChars.Count;
                //if no selection change entire line
                if (iLen < 1 || iPos < 0 || iCnt <= iLen || iCnt < iLen + iPos)
                {
                    LnSCxUp(nLndx, iXmax);
                    return;
                }
                CChar ch = (CChar)ln.aChars[iPos];
                byte nSCx1 = (byte)(ch.nSCx + 1);
                if (iXmax < nSCx1) nSCx1 = 0;
                //use the first character as the example
                for (int i = iPos; i < iLen + iPos; i++)
                {
                    CChar ch1 = (CChar)ln.aChars[i];
                    ch1.bSC = true;
                    ch1.nSCx = nSCx1;
                }
                m_oPgCur.BMPInit();
            }
            catch
            {
            }
        }	// end LnSCxUp

        /// <summary>
        /// Moves the character at nCndx to the next colour and gives that colour to every character
        /// from nCndx to the line end; an index past the end means the whole line. Because IncColor
        /// leaves 0 alone, black text stays black. Bitmap lines are skipped.
        /// </summary>
        public void LnCFxUp(byte nLndx, byte nCndx)
        {	//change the color of the character
            try
            {
                CLine ln = (CLine)m_oPgCur.aLines[nLndx];
                CChar ch = (CChar)ln.aChars[0];
                if (TMIB.FieldCode.MC_BITMAP == ch.nTyp) return;
                if (!(nCndx < ln.aChars.Count))
                {
                    nCndx = 0;
                }
                ch = (CChar)ln.aChars[nCndx];
                byte cf = (byte)IncColor(ch.nCF);
                int i = 0;
                foreach (CChar ch1 in ln.aChars)
                {
                    if (i++ < nCndx) continue;
                    // cf is already the next colour after the char at nCndx, so the chars from
                    // nCndx onward all take that one colour.
                    ch1.nCF = cf;
                }
                m_oPgCur.BMPInit();
            }
            catch
            {
            }
        }	// end LnCFxUp

		/// <summary>
		/// Drives page cycling. Page times are compared against DateTime ticks of 100 ns, so an iT1
		/// of 26,000,000 shows a page for 2.6 seconds and an iT0 of 2,000,000 blanks it for 0.2
		/// seconds. With bStart it begins the first page, or the chosen page while paging by hand,
		/// and returns true. Otherwise it returns what BMPUpdate reports, or true after a phase
		/// change, which tells DoDisplay to reassign the image.
		/// </summary>
		private bool DoTimer(bool bStart)
		{
			if(bStart)
			{
				if(!m_bPgView)
				{
					m_nPgNdx = 0;
					m_oPgCur = (CPage)m_aPgs[m_nPgNdx];
				}
				// A page starts in its on phase when paging by hand, when it has an on time, or
				// when it has no off time; only a page with on time 0 and a nonzero off time
				// starts blank.
				if(m_bPgView || 0 < m_oPgCur.iT1 || 0 == m_oPgCur.iT0)
				{
					_bPgT1 = true;
					_tPgEnd = System.DateTime.Now.Ticks + m_oPgCur.iT1;
					m_oPgCur.BMPUpdate(true);
				}
				else
				{
					_bPgT1 = false; 
					_tPgEnd = System.DateTime.Now.Ticks + m_oPgCur.iT0;
				}
				return true;
			}
			else
			{
				if(null == m_oPgCur)
				{
					return false;
				}
				// No cycling when paging by hand, with one page, or when the page has neither
				// time; only the frame is refreshed.
				if(m_bPgView || 1 >= m_aPgs.Count || (0 == m_oPgCur.iT0 && 0 == m_oPgCur.iT1))
				{	//update the frame
					return m_oPgCur.BMPUpdate(false);
				}
				else if(System.DateTime.Now.Ticks >= _tPgEnd)
				{
					if(_bPgT1 && 0 < m_oPgCur.iT0)
					{
						_bPgT1 = false; 
						// Deadlines advance from the previous deadline, not from now, so a late
						// tick does not stretch the cycle.
						_tPgEnd += m_oPgCur.iT0; 
					}
					else
					{
						// After the last page it wraps to page 0.
						m_nPgNdx = (byte)((m_nPgNdx + 1) % m_aPgs.Count);
						m_oPgCur = (CPage)m_aPgs[m_nPgNdx];

						if(0 < m_oPgCur.iT1 || 0 == m_oPgCur.iT0)
						{
							_bPgT1 = true;
							_tPgEnd += m_oPgCur.iT1;
							m_oPgCur.BMPUpdate(true);
						}
						else
						{
							_bPgT1 = false;
							_tPgEnd += m_oPgCur.iT0;
						}
					}
					//update the frame
					return true;
				}
				else
				{	//update the frame
					return m_oPgCur.BMPUpdate(false);
				}
			}
		}	// end DoTimer

        /// <summary>
        /// Sets the shared render scale, which later renders also use, then redraws and returns the
        /// current page's bitmap.
        /// </summary>
        public Bitmap GetCurrentPageImage(int nScale)
        {
            BMPParms.setScale(nScale);
            m_oPgCur.BMPUpdate(true);
            return m_oPgCur.oBMP;
        }

        /// <summary>
        /// Pass bStart true once to begin and false on each timer tick. The scale is reset to 2 on
        /// every call, and during a page's off phase the box shows no image over the background
        /// colour.
        /// </summary>
        public void DoDisplay(PictureBox pbWin, bool bStart)
        {
            BMPParms.setScale(2);
            if (bStart) pbWin.BackColor = GetColor(false);
            if (DoTimer(bStart))
				pbWin.Image = (_bPgT1) ? m_oPgCur.oBMP : null;
		}	// end DoDisplay

        public void DoDisplay(PictureBox pbWin)
        {	//start the first page
            DoDisplay(pbWin, true);
        }	// end DoDisplay

        /// <summary>
        /// Sizes the box to the sign at the current scale while in Normal mode, 94 by 44 for the
        /// default 47 by 23 sign at scale 2, then switches to AutoSize so later images set its
        /// size.
        /// </summary>
        public static void InitDisplay(PictureBox pbWin)
        {	//set scaling, color
            int nScale = BMPParms.getScale();
            //Sign Type/create the bitmap size
            pbWin.BackColor = GetColor(false);
            pbWin.SizeMode = PictureBoxSizeMode.Normal;
            pbWin.Width = N_MULTI.s_iSignPx * nScale;
            pbWin.Height = N_MULTI.s_iSignPy * nScale - 2;
            pbWin.SizeMode = PictureBoxSizeMode.AutoSize;
        }	// end InitDisplay

        /// <summary>
        /// Next colour in the cycle red, green, blue, white, amber and back to red; any other code,
        /// including 0 for black, is returned unchanged.
        /// </summary>
        public static int IncColor(int nColor)
        {
            int nCell = nColor;
            switch (nColor)
            {
                case 1: //red
                    nCell = 3;
                    break;
                case 3: //green
                    nCell = 5;
                    break;
                case 5: //blue
                    nCell = 7;
                    break;
                case 7: //white
                    nCell = 9;
                    break;
                case 9: //amber
                    nCell = 1;
                    break;
            }
            return nCell;
        }

        /// <summary>
        /// Compares only red, green and blue; alpha is ignored.
        /// </summary>
        public static bool colorEquals(System.Drawing.Color a,
            System.Drawing.Color b)
        {
            bool bResult = false;
            if (a.R == b.R && a.G == b.G && a.B == b.B)
            {
                bResult = true;
            }
            return bResult;
        }
        /// <summary>
        /// Maps a palette colour to its code by exact RGB match, checked in the order red, green,
        /// blue, white, amber; black and any other colour give 0.
        /// </summary>
        public static int GetColor(System.Drawing.Color cDisplayColor)
        {
            int returnValue = 0;
            if (colorEquals(cDisplayColor, ColorMessageTools.LanteniaGraphics.COLOR_RED))
            {
                returnValue = 1;
            }
            else if (colorEquals(cDisplayColor, ColorMessageTools.LanteniaGraphics.COLOR_GREEN))
            {
                returnValue = 3;
            }
            else if (colorEquals(cDisplayColor, ColorMessageTools.LanteniaGraphics.COLOR_BLUE))
            {
                returnValue = 5;
            }
            else if (colorEquals(cDisplayColor, ColorMessageTools.LanteniaGraphics.COLOR_WHITE))
            {
                returnValue = 7;
            }
            else if (colorEquals(cDisplayColor, ColorMessageTools.LanteniaGraphics.COLOR_AMBER))
            {
                returnValue = 9;
            }

            return returnValue;
        }

        /// <summary>
        /// Inverse of the code mapping; an unknown code gives black.
        /// </summary>
        public static System.Drawing.Color GetColor(int nColor)
        {
            System.Drawing.Color c = ColorMessageTools.LanteniaGraphics.COLOR_BLACK;
            switch (nColor)
            {
                case 0:
                    c = ColorMessageTools.LanteniaGraphics.COLOR_BLACK;
                    break;
                case 1:
                    c = ColorMessageTools.LanteniaGraphics.COLOR_RED;
                    break;
                case 3:
                    c = ColorMessageTools.LanteniaGraphics.COLOR_GREEN;
                    break;
                case 5:
                    c = ColorMessageTools.LanteniaGraphics.COLOR_BLUE;
                    break;
                case 7:
                    c = ColorMessageTools.LanteniaGraphics.COLOR_WHITE;
                    break;
                case 9:
                    c = ColorMessageTools.LanteniaGraphics.COLOR_AMBER;
                    break;
                default:
                    c = ColorMessageTools.LanteniaGraphics.COLOR_BLACK;
                    break;
            }

            return c;
        }

        /// <summary>
        /// Returns the default foreground or background colour from s_nDefCF or s_nDefCB.
        /// </summary>
        public static System.Drawing.Color GetColor(bool bFore)
        {	//current Back/ForeGround color
            System.Drawing.Color c = ColorMessageTools.LanteniaGraphics.COLOR_BLACK;
            switch (bFore ? s_nDefCF : s_nDefCB)
            {
                case 0:
                    c = ColorMessageTools.LanteniaGraphics.COLOR_BLACK;
                    break;
                case 1:
                    c = ColorMessageTools.LanteniaGraphics.COLOR_RED;
                    break;
                case 3:
                    c = ColorMessageTools.LanteniaGraphics.COLOR_GREEN;
                    break;
                case 5:
                    c = ColorMessageTools.LanteniaGraphics.COLOR_BLUE;
                    break;
                case 7:
                    c = ColorMessageTools.LanteniaGraphics.COLOR_WHITE;
                    break;
                case 9:
                    c = ColorMessageTools.LanteniaGraphics.COLOR_AMBER;
                    break;
                default:
                    c = ColorMessageTools.LanteniaGraphics.COLOR_BLACK;
                    break;
            }
            return c;
        }	// end Colors

		/// <summary>
		/// Reads hex digits up to the closing marker and skips any other chars; for example "1F"
		/// gives 31.
		/// </summary>
		private char GetHex(string sIn, ref int ndx)
		{
			char c, cHex = '\0';
			while(true)
			{
				// Starts past the opening marker and stops on the closing one, leaving ndx there
				// so the caller's loop steps past it; the char arithmetic wraps past 0xFFFF.
				c = sIn[++ndx];
				if(_cMT == c) return cHex;
				switch(c)
				{	//strip out non-hex digits
				case '0':
				case '1':
				case '2':
				case '3':
				case '4':
				case '5':
				case '6':
				case '7':
				case '8':
				case '9':
					cHex = (char)
						((cHex * 16) + (c - '0'));
					break;
				case 'a':
				case 'b':
				case 'c':
				case 'd':
				case 'e':
				case 'f':
					cHex = (char)
						((cHex * 16) + (c - 'a' + 10));
					break;
				case 'A':
				case 'B':
				case 'C':
				case 'D':
				case 'E':
				case 'F':
					cHex = (char)
						((cHex * 16) + (c - 'A' + 10));
					break;
				}
			}
		}

		/// <summary>
		/// Reads a decimal number up to the closing marker, ignoring other chars, and returns nDef
		/// if no digit appears; a value over 255 wraps, so 300 gives 44. It also records in _bNL
		/// whether a digit was seen, which SaveLine copies to the line for an [nl] with a value.
		/// </summary>
		private byte GetNum(string sIn, ref int ndx, byte nDef)
		{
			byte nVal = 0;
			char c;
			byte nNum = nDef;
            _bNL = false;
			while(true)
			{
				c = sIn[++ndx];
				if(_cMT == c) return nNum;
				switch(c)
				{	//strip out non-digits
				case '0':
				case '1':
				case '2':
				case '3':
				case '4':
				case '5':
				case '6':
				case '7':
				case '8':
				case '9':
					nVal = (byte) ((nVal * 10) + (c - '0'));
					nNum = nVal;
                    _bNL = true;
					break;
				}
			}
		}	// end GetNum

		/// <summary>
		/// Reads exactly one digit right after the marker and one more two chars on, skipping one
		/// separator; a non-digit keeps its default. For "5,2" it gives 5 and 2 and leaves ndx on
		/// the '2', so the caller steps once more to reach the closing marker.
		/// </summary>
		private void Get2Num(string sIn, ref int ndx, 
			byte nDef1, byte nDef2, out byte nNum1, out byte nNum2)
		{
			char c;
			nNum1 = nDef1; nNum2 = nDef2;
			c = sIn[++ndx];
			switch (c)
			{
			case '0':
			case '1':
			case '2':
			case '3':
			case '4':
			case '5':
			case '6':
			case '7':
			case '8':
			case '9':
				nNum1 = (byte)(c - '0'); 
				break;
			}
			++ndx; 
			c = sIn[++ndx]; 
			switch (c)
			{
			case '0':
			case '1':
			case '2':
			case '3':
			case '4':
			case '5':
			case '6':
			case '7': 
			case '8':
			case '9':
				nNum2 = (byte)(c - '0');
				break;
			}
		}	// end Get2Num

        /// <summary>
        /// Parses page times: digits before 'o' set the on time, digits after it the off time, and
        /// each [pt] restarts from the defaults 26 and 2. "30o5" gives 30 and 5; "30o" keeps the
        /// off time 2.
        /// </summary>
        private void GetPT(string sIn, ref int ndx)
        {
            char c;
            bool bOnTime = true;
            byte nNum = 0;
            _nPT1 = s_nDefPT1; _nPT0 = s_nDefPT0;

            while (true)
            {
                c = sIn[++ndx];
                if (_cMT == c) return;
                switch (c)
                {
                    case 'o':
                        bOnTime = false; nNum = 0;
                        break;
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                        // Values over 255 wrap because nNum is a byte.
                        nNum = (byte)((nNum * 10) + (c - '0'));
                        if (bOnTime) _nPT1 = nNum;
                        else _nPT0 = nNum;
                        break;
                }
            }
        }	// end GetPT

		/// <summary>
		/// Parses flash times: digits after 't' set the on time, digits after 'o' the off time, and
		/// the letter order sets the phase order, 1 for on first and 2 for off first. "t5o2" gives
		/// 1, 5 and 2; "o2t5" gives 2, 5 and 2. With neither letter the defaults 6 and 3 stay and
		/// flashing is on; a zero time turns it off at the closing marker.
		/// </summary>
		private void GetFL(string sIn, ref int ndx)
		{
			char c;
			byte nNum = 0;
			bool bF1 = false, bF0 = false;
			_eFL = 1;
			_nFL1 = s_nDefFL1; _nFL0 = s_nDefFL0;

			while(true)
			{
				c = sIn[++ndx];
				if(_cMT == c)
				{	//end-brace
					//if either timing is 0, then no flashing
					if(0 == _nFL1 || 0 == _nFL0) _eFL = 0;
					//set flash characters
					_bFlash = (0 != _eFL);
					return;
				}
				switch(c)
				{	//strip out non-digits
				case '0':
				case '1':
				case '2':
				case '3':
				case '4':
				case '5':
				case '6':
				case '7':
				case '8':
				case '9':
					nNum = (byte) ((nNum * 10) + (c - '0'));
					if(bF1) _nFL1 = nNum;
					if(bF0) _nFL0 = nNum;
					break;
				case 't':
					_eFL = (byte)(bF0 ? 2 : 1);
					bF0 = false; bF1 = true; nNum = 0;
					break;
				case 'o':
					_eFL = (byte)(bF1 ? 1 : 2);
					bF1 = false; bF0 = true; nNum = 0;
					break;
				}
			}
		}	// end GetFL

		/// <summary>
		/// Parses [fN] or [fN,M]: digits before the comma give the field type, after it the second
		/// number. At the closing marker the field descriptor is looked up and the tag is dropped
		/// if none exists. Otherwise nFLen characters are saved with the current settings and
		/// OvrField turns them into a head and tails.
		/// </summary>
		private void GetFF(string sIn, ref int ndx)
		{
			byte nT = 0, nL = 0, nCh = 0;
			char c;
			bool bFld2 = false;
			while(true)
			{
				c = sIn[++ndx];
				if(cFF == c) // [f]
				{
					NorviTra.NTCIP.TMIB.CMFld oM = 
						bFld2 ? TMIB.FieldCode.GetMFld(nT, nL) 
						: TMIB.FieldCode.GetMFld(nT);
					if(null == oM) return;
					// nCh switches here from the digit accumulator to the position of the first
					// saved character.
					nCh = _nCh;
					for(byte i = 0; i < oM.nFLen; i++) SaveChar();
					OvrField(oM, 
						(CLine)((CPage)m_aPgs[_nPg]).aLines[_nLn], nCh);
					return;
				}
				switch(c)
				{	//strip out non-digits
				case '0':
				case '1':
				case '2':
				case '3':
				case '4':
				case '5':
				case '6':
				case '7':
				case '8':
				case '9':
					nCh = (byte) ((nCh * 10) + (c - '0'));
					if(bFld2) nL = nCh; else nT = nCh;
					break;
				case ',': //field 2 next
					bFld2 = true; nCh = 0;
					break;
				}
			}
		}	// end GetFF

		/// <summary>
		/// Stores _cMT and the current settings in the character at the parse cursor, creating
		/// pages, lines and characters as needed, and advances the cursor. Flash times are scaled
		/// by 1,000,000, so the defaults 6 and 3 give 6,000,000, 3,000,000 and a cycle of
		/// 9,000,000.
		/// </summary>
		private void SaveChar()
		{
			while(m_aPgs.Count <= _nPg) m_aPgs.Add(new CPage());
			CPage pg = (CPage)m_aPgs[_nPg];
			while(pg.aLines.Count <= _nLn) pg.aLines.Add(new CLine());
			CLine ln = (CLine)pg.aLines[_nLn];
			while(ln.aChars.Count <= _nCh) ln.aChars.Add(new CChar());
			CChar ch = (CChar)ln.aChars[_nCh];
			ch.cVal = _cMT; ch.bHC = _bHC;
			ch.eFL = _eFL; ch.iT1 = _nFL1 * 1000000; ch.iT0 = _nFL0 * 1000000;
			ch.iTT = ch.iT1 + ch.iT0; ch.bFL = _bFL;
			ch.nF0n = _nF0n; ch.nF0i = _nF0i; ch.bFO = _bFO;
			ch.nSCx = _nSCx; ch.bSC = _bSC; ch.nYY = _nF0y;
			ch.nCF = _nCF; ch.nCB = _nCB;
			++_nCh;
		}	// end SaveChar

		/// <summary>
		/// Reads the [ms5870,H] bitmap form. A head character is saved followed by seven tail
		/// characters spelling "Bitmap-", the same run PgBMPCur builds. After the marker come
		/// height, a one-byte data length and width, then data up to the closing marker; bytes past
		/// the length are skipped.
		/// </summary>
		private void SaveCBMP(string sIn, ref int ndx)
		{
			byte j = 0;
			byte nLen = 1;
			//create the char
			SaveChar();
			char c;

			CPage pg = (CPage)m_aPgs[_nPg];
			CLine ln = (CLine)pg.aLines[_nLn];
			CChar ch = (CChar)ln.aChars[_nCh - 1];
			ch.cVal = '-'; ch.nTyp = TMIB.FieldCode.MC_BITMAP; ch.nLen = 8;
			CChar cc;

			string strBitmap = "Bitmap-";
			foreach(char chi in strBitmap)
			{
				SaveChar();
				cc = (CChar)ln.aChars[_nCh - 1];
				cc.cVal = chi; cc.nTyp = 255; cc.nLen = nLen++;
			}

			ch.nYY = (byte)sIn[++ndx]; 
			byte nDataLen = (byte)sIn[++ndx];
			ch.nXX = (byte)sIn[++ndx];
			ch.aBMP = new byte[nDataLen];
			while(true)
			{
				c = sIn[++ndx];
				if(cMSH == c) return;
				if(j < nDataLen) ch.aBMP[j++] = (byte)c;
			}
		}	// end SaveCBMP

		/// <summary>
		/// Reads the [ms5870,B] and [ms5870,C] forms into the same head and tail run. The header is
		/// height, a two-byte length with the high byte first, then width, as MakeMulti writes when
		/// font 10 is valid; length bytes 0x01 and 0x2C give 300. Data runs until either closing
		/// marker and any excess is skipped.
		/// </summary>
		private void SaveWBMP(string sIn, ref int ndx, bool bColorBMP)
		{
			ushort j = 0;
			byte nLen = 1;
			//create the char
			SaveChar();
			char c;
			CPage pg = (CPage)m_aPgs[_nPg];
			CLine ln = (CLine)pg.aLines[_nLn];
			CChar ch = (CChar)ln.aChars[_nCh - 1];
			ch.cVal = '-'; 
			ch.nTyp = TMIB.FieldCode.MC_BITMAP; 
			ch.nLen = 8;
			ch.bColorBMP = bColorBMP;
			CChar cc;

			string strBitmap = "Bitmap-";
			foreach(char chi in strBitmap)
			{
				SaveChar();
				cc = (CChar)ln.aChars[_nCh - 1];
				cc.cVal = chi; cc.nTyp = 255; cc.nLen = nLen++;
			}

			ch.nYY = (byte)sIn[++ndx]; 
			ushort nDataLen = (byte)sIn[++ndx];
			nDataLen <<= 8;
			nDataLen += (byte)sIn[++ndx];
			ch.nXX = (byte)sIn[++ndx];
			ch.aBMP = new byte[nDataLen];
			while(true)
			{
				c = sIn[++ndx];
				if(cMSB == c) return;
				if(cMSC == c) return;
				if(j < nDataLen) ch.aBMP[j++] = (byte)c;
			}
		}	// end SaveWBMP

		/// <summary>
		/// Closes the current line: copies its justification and new-line settings from the working
		/// state, moves to the next line, and clears _bNL so the next line's spacing starts unset.
		/// </summary>
		private void SaveLine()
		{
			while(m_aPgs.Count <= _nPg) m_aPgs.Add(new CPage());
			CPage pg = (CPage)m_aPgs[_nPg];
			while(pg.aLines.Count <= _nLn) pg.aLines.Add(new CLine());
			CLine ln = (CLine)pg.aLines[_nLn];
			ln.nJL = _nJL; ln.nNLy = _nNLy; 
			ln.bJL = _bJL; ln.bNL = _bNL;
			++_nLn; _nCh = 0; _bNL = false;
		}	// end SaveLine

		/// <summary>
		/// Closes the current page. Times are scaled by 1,000,000; a page with on time 0 and a
		/// nonzero off time gets mode 1, otherwise the mode from the last [ms5870,O]. Flash timing
		/// is kept only in mode 0. Line and char indexes restart and mode and flash clear, while
		/// justification, page times and font carry over to the next page.
		/// </summary>
		private void SavePage()
		{
			while(m_aPgs.Count <= _nPg) m_aPgs.Add(new CPage());
			CPage pg = (CPage)m_aPgs[_nPg];
			pg.iT1 = _nPT1 * 1000000; pg.iT0 = _nPT0 * 1000000;
			pg.nJP = _nJP; pg.eMd = (0 >= _nPT1 && 0 != _nPT0) ? (byte)1 : _eMode;
			pg.bFlash = (0 == pg.eMd) ? _bFlash : false;
			pg.bJP = _bJP; pg.bPT = _bPT;
			//clear the line numbers for next multi-page
			_nLn = 0; _nCh = 0; _nPg++;
			_eMode = 0; _bFlash = false;
		}	// end SavePage

        /// <summary>
        /// Rebuilds _aMULTI from the page structure. Each page is re-rendered and trailing lines
        /// with no characters or not marked bOK are dropped. If no line begins with a visible
        /// character the result is empty. Otherwise a tag is written only when its value differs
        /// from the last one written, so a run of equal settings costs one tag.
        /// </summary>
        public void MakeMulti()
        {	/*save the page structure to _aMULTI string*/
            // remove the trailing empty lines of each page first
            foreach (CPage pg in m_aPgs)
            {
                pg.BMPInit();
                for (int iLn = pg.aLines.Count; 0 < iLn; --iLn)
                {
                    CLine ln = (CLine)pg.aLines[iLn - 1];
                    if (ln.bOK && 0 < ln.aChars.Count) break;
                    pg.aLines.RemoveAt(iLn - 1);
                }
            }

			// Don't save the file if it is an empty file
			bool bVisible = false;
			// Only the first character of each line is checked, and the scan of a page stops at
			// its first line not marked bOK.
			foreach (CPage pg in m_aPgs)
			{
				foreach (CLine ln in pg.aLines)
				{
					if (!ln.bOK) break;					// line not ok
					foreach (CChar ch in ln.aChars)
					{
						if (ch.bOK) bVisible = true;	// found a visible character
						break;
					}
					if (bVisible) break;
				}
				if (bVisible) break;
			}

			if (!bVisible)
			{	// Empty file, make it empty
				_aMULTI = new byte[0];
				return;
			}

            string sMulti = "";
            byte nFL = 0, nFL1 = 0, nFL0 = 0, nF0 = 0, nF = 0;
            // Start values for change tracking; colour 9 means amber text at the start gets no
            // [cf].
            byte nJL = 0, nJP = 0, nCF = 9, nSC = 255, nSCx = 0;
            byte nPgT1 = 0, nPgT0 = 255;
            bool bPrev = false; bool bFrstPage = true;
            byte nNL = 0;
			_bHC = false; _bSC = false; _bFL = false; _bFO = false;
			_bJL = false; _bNL = false; _bJP = false; _bPT = false;

            foreach (CPage pg in m_aPgs)
            {	//check for line changes
                if (bFrstPage) bFrstPage = false;
                else sMulti += "[np]";
                // Justification, page-time, font and flash tags are written only once an explicit
                // setting has been seen on this or an earlier page, line or character, since these
                // flags are ORed in and never cleared during the pass.
                _bJP |= pg.bJP;
                byte nJP1 = pg.nJP;
                if (nJP != nJP1)
                {
                    nJP = nJP1;
                    if (_bJP || pg.bJP) switch (nJP1)
                    {
                        case 2:
                        case 3:
                        case 4:
                            sMulti += "[jp" + nJP1.ToString() + ']';
                            break;
                        default:
                            sMulti += "[jp]"; break;
                    }
                }
                _bPT |= pg.bPT;
                byte nPT1 = (byte)(pg.iT1 / 1000000),
                    nPT0 = (byte)(pg.iT0 / 1000000);
                // Page times are written in tenths, "[pt26o2]" for 26,000,000 and 2,000,000,
                // leaving out an on time of 0 and an off time of 255.
                if (nPgT1 != nPT1 || nPgT0 != nPT0)
                {
                    nPgT1 = nPT1; nPgT0 = nPT0;
                    if (_bPT || pg.bPT)
                    {
                        sMulti += "[pt";
                        if (0 != nPT1) sMulti += nPT1.ToString();
                        sMulti = sMulti + 'o';
                        if (255 != nPT0) sMulti += nPT0.ToString();
                        sMulti = sMulti + ']';
                    }
                }
                bool bFirstLine = true;
                foreach (CLine ln in pg.aLines)
                {	//now the characters
                    if (!ln.bOK) break;
                    if (bFirstLine) bFirstLine = false;
                    else
                    {
                        // The [nl] before a line carries the spacing of the line before it,
                        // matching Init, where SaveLine stores an [nl] value on the line it
                        // closes.
                        if (_bNL) sMulti += "[nl" + nNL + ']';
                        else sMulti += "[nl]";
                    }
                    _bNL = ln.bNL; nNL = ln.nNLy;

                    _bJL |= ln.bJL;
                    byte nJL1 = ln.nJL;
                    if (nJL != nJL1)
                    {
                        nJL = nJL1;
                        if (_bJL || ln.bJL) switch (nJL1)
                        {
                            case 2:
                            case 3:
                            case 4:
                                sMulti += "[jl" + nJL1.ToString() + ']';
                                break;
                            default:
                                sMulti += "[jl]"; break;
                        }
                    }

                    foreach (CChar ch in ln.aChars)
                    {	//now an individual character
                        if (!ch.bOK) break;
                        // Tails are skipped; their head writes the whole field or bitmap.
                        if (255 == ch.nTyp) continue;
                        if (TMIB.FieldCode.MC_BITMAP == ch.nTyp)
                        {
                            // Font number 10 is valid only on a sign with 10 fonts or more; the
                            // bitmap header form depends on it.
                            if (N_Fonts.Font_Valid(10))
                            {
                                if (!ch.bColorBMP)
                                {
                                    sMulti += "[ms5870,B";
                                }
                                else
                                {
                                    sMulti += "[ms5870,C";
                                }
                                // Header values are written as raw chars; ch.aBMP.Length >> 8 and
                                // & 0xFF give the high and low byte, so 552 bytes is written as 2
                                // and 40.
                                sMulti += (char)ch.nYY;
                                sMulti += (char)(ch.aBMP.Length >> 8);
                            }
                            else
                            {
                                sMulti += "[ms5870,H";
                                sMulti += (char)ch.nYY;
                            }
                            sMulti += (char)(ch.aBMP.Length & 0xFF);
                            sMulti += (char)ch.nXX;
                            foreach (byte b in ch.aBMP)
                            {
                                char c = (char)b;
                                sMulti += c;
                            }
                            sMulti += ']';
                            continue;
                        }
                        //definitely a character
                        byte nCF1 = ch.nCF;
                        if (nCF != nCF1)
                        {
                            nCF = nCF1;
                            sMulti += "[cf" + nCF1 + "]";
                        }
                        nF0 = ch.nF0n;
                        if (nF != nF0)
                        {
                            nF = nF0;
                            if (_bFO || ch.bFO)
                            {
                                if (N_Fonts.Font_Invalid(nF0)) sMulti += "[fo]";
                                else sMulti += "[fo" + nF0 + "]";
                            }
                        }
                        _bFO |= ch.bFO;
                        _bFL |= ch.bFL;
                        // Flash timing is compared in tenths; "[flt6o3]" is written for on first
                        // with 6 and 3, "[flo3t6]" for off first, and [/fl] when flashing is off
                        // or a time is 0.
                        if (nFL != ch.eFL
                            || nFL1 != (ch.iT1 / 1000000)
                            || nFL0 != (ch.iT0 / 1000000))
                        {
                            nFL = ch.eFL;
                            nFL1 = (byte)(ch.iT1 / 1000000);
                            nFL0 = (byte)(ch.iT0 / 1000000);
                            if (_bFL)
                            {
                                if (0 == nFL || 0 == nFL1 || 0 == nFL0)
                                {
                                    sMulti += "[/fl]";
                                }
                                else if (2 == nFL)
                                {	//Flash "off" then "on"
                                    sMulti += "[flo";
                                    if (255 != nFL0) sMulti += nFL0;
                                    sMulti = sMulti + "t";
                                    if (255 != nFL1) sMulti += nFL1;
                                    sMulti = sMulti + "]";
                                }
                                else
                                {	//Flash "on" then "off"
                                    sMulti += "[flt";
                                    if (255 != nFL1) sMulti += nFL1;
                                    sMulti = sMulti + "o";
                                    if (255 != nFL0) sMulti += nFL0;
                                    sMulti = sMulti + "]";
                                }
                            }
                        }
                        nSCx = ch.nSCx;
                        // Leaving a spacing override writes [/sc]; entering one or changing its
                        // value writes [scN].
                        if (bPrev != ch.bSC || nSC != nSCx)
                        {
                            if (bPrev && !ch.bSC)
                                sMulti += "[/sc]";
                            bPrev = ch.bSC; nSC = nSCx;
                            if (ch.bSC)
                            {
                                sMulti += "[sc" + nSCx + "]";
                            }
                        }
                        // Per character: a field head becomes [fType,Len], a char above 0x7F a hex
                        // tag, a char flagged hex [hcXX] with its low byte in uppercase hex,
                        // anything else the char itself.
                        if (0 != ch.nTyp)
                        {	//output field type
                            sMulti += "[f" + ch.nTyp + ',' + ch.nLen + ']';
                        }
                        else if (0x7F < ch.cVal)
                        {	//output hex char
                            sMulti += N_Utils.unicodeToMULTIHex(ch.cVal);
                        }
                        else if (ch.bHC)
                        {	//output hex char
                            sMulti += "[hc" + ((byte)ch.cVal).ToString("X") + ']';
                        }
                        else sMulti += ch.cVal;
                    }
                }
            }
            //Convert sMulti to _aMULTI
            int iLen1 = sMulti.Length;
            // Each char keeps only its low byte; text chars above 0x7F were already turned into
            // hex tags and bitmap data chars are byte values.
            _aMULTI = new byte[iLen1];
            for (int i = 0; i < iLen1; i++)
            {
                _aMULTI[i] = (byte)sMulti[i];
            }
        }	// end MakeMulti


		/// <summary>
		/// Rewrites each binary bitmap tag starting with szPattern, matched case-insensitively, as
		/// cDelim, the tag body and cDelim, so the later regexes cannot misread data bytes that
		/// look like brackets. After the pattern it copies one char, then two chars read as a count
		/// with the high byte first, then count + 1 more chars, and replaces the closing char with
		/// cDelim. A count of 3 copies the width char and three data chars.
		/// </summary>
		static string replaceBitMaps(string szIn, string szPattern, char cDelim)
		{
			int ndx;
			string result = "";
			int ndxPrior = 0;
			int ndxOut = 0;
			ndx = szIn.IndexOf(szPattern, System.StringComparison.OrdinalIgnoreCase);
			if (ndx < 0)
			{
				result = szIn;
			}
			else
			{
				ndxPrior = ndx;
				while (0 <= ndxPrior)
				{
					for (; ndxOut < ndx; ++ndxOut)
					{
						result += szIn[ndxOut];
					}
					result += cDelim;
					ndx = ndx + szPattern.Length;
					result += szIn[ndx++];
					int i = szIn[ndx] * 256;
					result += szIn[ndx++];
					i += szIn[ndx];
					result += szIn[ndx++];
					// If the count runs past the end of the input, scanning stops and the result
					// ends here.
					if (i > szIn.Length - (ndx + 1)) {
						break;
					}
					for (; ndx < szIn.Length; ++ndx)
					{
						if (0 > i--)
						{
							result += cDelim;
							++ndx;
							break;
						}
						result += szIn[ndx];
					}
					// The next match is searched from ndx, so its offset is relative and is added
					// back to ndx.
					ndxPrior = szIn.Substring(ndx).IndexOf(szPattern, System.StringComparison.OrdinalIgnoreCase);
					if (0 > ndxPrior)
					{
						for (; ndx < szIn.Length; ++ndx)
						{
							result += szIn[ndx];
						}
					}
					else
					{
						ndxOut = ndx;
						ndx += ndxPrior;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Parses _aMULTI in two passes. The regex pass turns [[ and ]] into markers so they
		/// survive, rewrites each tag with arguments as marker, arguments, marker and tags without
		/// arguments as one marker, drops tags the editor ignores, then restores literal brackets.
		/// The scan walks the result, updating the working state on markers and saving every other
		/// char through SaveChar.
		/// </summary>
		private void Init(TMIB.MStatus nStatus, byte nMemTyp, ushort wMsgNum)
		{	//break apart the message into pages, lines, and characters
			string sMulti = ToString();
			ArrayList aFldOrg = new ArrayList();

			m_nStatus = nStatus;
			m_nMemTyp = nMemTyp;
			m_wMsgNum = wMsgNum;

			//replace the special function calls
			sMulti = Regex.Replace(sMulti, @"\]\]", Convert.ToString(cBR));
			sMulti = Regex.Replace(sMulti, @"\[\[", Convert.ToString(cBL));
			sMulti = Regex.Replace(sMulti, @"\[/fl\]", Convert.ToString(cF_), RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[/ms\]", "", RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[/sc\]", Convert.ToString(cS_), RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[cb(?<1>([0-9]+).*?)\]", Convert.ToString(cCB) + "$1" + Convert.ToString(cCB), RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[cf(?<1>([0-9]+).*?)\]", Convert.ToString(cCF) + "$1" + Convert.ToString(cCF), RegexOptions.IgnoreCase);
			// This pattern needs a digit after f, so [fl and [fo tags are left for their own
			// patterns below.
			sMulti = Regex.Replace(sMulti, @"\[f(?<1>([0-9]+).*?)\]", Convert.ToString(cFF) + "$1" + Convert.ToString(cFF), RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[fl(?<1>.*?)\]", Convert.ToString(cFL) + "$1" + Convert.ToString(cFL), RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[fo(?<1>([0-9]+).*?)\]", Convert.ToString(cFO) + "$1" + Convert.ToString(cFO), RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[hc(?<1>.*?)\]", Convert.ToString(cHC) + "$1" + Convert.ToString(cHC), RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[jl2.*?\]", Convert.ToString(cJL), RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[jl3.*?\]", Convert.ToString(cJC), RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[jl4.*?\]", Convert.ToString(cJR), RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[jp2.*?\]", Convert.ToString(cJT), RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[jp3.*?\]", Convert.ToString(cJM), RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[jp4.*?\]", Convert.ToString(cJB), RegexOptions.IgnoreCase);
			// Only jl2 to jl4 and jp2 to jp4 become markers; any other justification tag, such as
			// [jl] or [jl1], is dropped here and the default 2 applies.
			sMulti = Regex.Replace(sMulti, @"\[j.*?\]", "", RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[ms5870,V.*?\]", "", RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[ms5870,O(?<1>.*?)\]", Convert.ToString(cMSO), RegexOptions.IgnoreCase);
			// Binary bitmap tags are handled before the generic [ms and [...] patterns so their
			// data is not cut at a stray ']'.
			sMulti = replaceBitMaps(sMulti, "[ms5870,H", cMSH);
			sMulti = replaceBitMaps(sMulti, "[ms5870,B", cMSB);
			sMulti = replaceBitMaps(sMulti, "[ms5870,C", cMSC);		
			sMulti = Regex.Replace(sMulti, @"\[ms5870,I(?<1>.*?)\]", Convert.ToString(cMSI) + "$1" + Convert.ToString(cMSI), RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[ms.*?\]", "", RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[mv.*?\]", "", RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[nl(?<1>.*?)\]", Convert.ToString(cNL) + "$1" + Convert.ToString(cNL), RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[np.*?\]", Convert.ToString(cNP), RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[pt(?<1>.*?)\]", Convert.ToString(cPT) + "$1" + Convert.ToString(cPT), RegexOptions.IgnoreCase);
			sMulti = Regex.Replace(sMulti, @"\[sc(?<1>([0-9]+).*?)\]", Convert.ToString(cSC) + "$1" + Convert.ToString(cSC), RegexOptions.IgnoreCase);
			// Any tag still left, including unknown ones, is removed.
			sMulti = Regex.Replace(sMulti, @"\[.*?\]", "", RegexOptions.IgnoreCase); //all other function calls remove them

			// Literal brackets come back only now, after every tag pattern has run.
			sMulti = sMulti.Replace(cBL, '[');
			sMulti = sMulti.Replace(cBR, ']');
			//init all the working variables
			_nPg = 0; _nLn = 0; _nCh = 0;
			_bFlash = false; _bHC = false; _bSC = false; _bFL = false; _bFO = false;
			_bJL = false; _bNL = false; _bJP = false; _bPT = false;
			// Working state restarts from the shared defaults for each parse.
			_eFL = 0; _eMode = 0; _nFL1 = s_nDefFL1; _nFL0 = s_nDefFL0;
			_nF0n = s_nDefFOn;
			_nJL = s_nDefJL;
			_nJP = s_nDefJP;
			_nPT1 = s_nDefPT1; _nPT0 = s_nDefPT0;
			_nCF = s_nDefCF;
			_nCB = s_nDefCB;
			for (int i = 0; i <= 9; i++) _nI[i]  = 3;

			//and the current settings
			byte nF0i, nF0w, nF0y, nSCx, nNLy;
			string sF0;
			// Looks up the starting font; nSCx and nNLy keep that font's own spacing, used later
			// to undo [sc] and per-line [nl] overrides.
			if (!N_Fonts.Font_GetInfo(_nF0n, //font number
				out nF0i,			//extra pixels to insert
				out nF0w,			//proportional font
				out nF0y, 			//height
				out nSCx,			//space multiple
				out nNLy,			//new line multiple
				out sF0))			//font info string
			{	//on error use system default font
				_nF0n = 1; 
				nF0i = 0; 
				nF0w = s_nDefFOx;
				nF0y = s_nDefFOy; 
				nSCx = s_nDefSCx; 
				nNLy = s_nDefNLy;
			}
			//not Matrix use no movement settings
			if(!s_bMatrix)
			{
				nSCx = 1; 
				nNLy = 1;
			}
			_nF0i = nF0i; _nF0y = nF0y; _nSCx = nSCx; _nNLy = nNLy;

			m_aPgs = new ArrayList();
			for (int iNdx = 0; iNdx < sMulti.Length;iNdx++) 
			{	//move thru the message
				_cMT = sMulti[iNdx];
				switch (_cMT)
				{
					case cF_: //end of [fl]
						_eFL = 0;
						_nFL1 = s_nDefFL1;
						_nFL0 = s_nDefFL0;
						break;
					case cM_:
						break;
					case cS_: //end of [sc]
						_bSC = false;
						_nSCx = nSCx;
						break;
					case cCB: //[cbN]
						// GetNum leaves iNdx on the closing marker, which the loop then steps
						// past.
						_nCB = GetNum(sMulti, ref iNdx, s_nDefCB);
						break;
					case cCF: //[cfN]
						_nCF = GetNum(sMulti, ref iNdx, s_nDefCF);
						break;
					case cFF: //[fN(,M)]
						GetFF(sMulti, ref iNdx);
						break;
					case cFL: //[flt,o]
						_bFL = true;
						GetFL(sMulti, ref iNdx);
						break;
					case cFO: //[foN]
						_bFO = true;
						_nF0n = GetNum(sMulti, ref iNdx, s_nDefFOn);
						if (!N_Fonts.Font_GetInfo(_nF0n,		//font number
								out nF0i,		//extra pixels to insert
								out nF0w,		//proportional font
								out nF0y,		//height
								out nSCx,		//space multiple
								out nNLy,		//new line multiple
								out sF0))		//font info string
						{	//on error use system default font
						    _nF0n = 1;
							nF0i = 0;
							nF0w = s_nDefFOx;
							nF0y = s_nDefFOy;
							nSCx = s_nDefSCx;
							nNLy = s_nDefNLy;
						}
						//not Matrix use no movement settings
						if (!s_bMatrix)
						{
							nSCx = 1;
							nNLy = 1;
						}
						// A running [sc] override keeps its spacing across a font change.
						_nF0i = nF0i; _nF0y = nF0y; if(!_bSC) _nSCx = nSCx;
						_nNLy = nNLy;
						break;
				    case cHC: //hex-character
						_bHC = true;
						_cMT = GetHex(sMulti, ref iNdx);
						//all multib code are saved internally as utf-8 with a byte order (BOM)
						//this requires converting utf-8 to unicode or multibyte, and BOM determines byte order
						if (0x7F < _cMT && BitConverter.IsLittleEndian == true)
						{
							//convert to bytes
							byte[] bytes = BitConverter.GetBytes(_cMT);
                            if (2 == bytes.Length)
                            {
                                byte temp = bytes[0];
                                bytes[0] = bytes[1];
                                bytes[1] = temp;
                            }
							Decoder utf8Decoder = Encoding.UTF8.GetDecoder();
							char[] chars = new char[2];
							int charCount = utf8Decoder.GetChars(bytes, 0, bytes.Length, chars, 0);
							_cMT = chars[0];
							SaveChar();
						}
						else
						{
							SaveChar();
						}
						_bHC = false;
						break;
					case cJL: //[jl2]
						_bJL = true; _nJL = 2;
						break;
					case cJC: //[jl3]
						_bJL = true; _nJL = 3;
						break;
					case cJR: //[jl4]
						_bJL = true; _nJL = 4;
						break;
					case cJT: //[jp2]
						_bJP = true; _nJP = 2;
						break;
					case cJM: //[jp3]
						_bJP = true; _nJP = 3;
						break;
					case cJB: //[jp4]
						_bJP = true; _nJP = 4;
						break;
					case cMSi:
						break;
					case cMSo:
						_eMode = 1;
						break;
					case cMSO: //[ms5870,O]
						_eMode = 2;
						break;
					case cMSV:
						break;
					case cMSH: //bitmap reference[ms5870,H]
						SaveCBMP(sMulti, ref iNdx);
						break;
					case cMSB: //bitmap reference[ms5870,B]
						SaveWBMP(sMulti, ref iNdx, false);
						break;
					case cMSC: //bitmap reference[ms5870,C]
						SaveWBMP(sMulti, ref iNdx, true);
						break;
					case cMSI: //intensity adjustment [ms5870,I#]
						// Intensity needs the form digit, separator, digit; a level of 0 is
						// ignored.
						byte nColor = 0, nLevel = 3;
						Get2Num(sMulti, ref iNdx, 0, 3, out nColor, out nLevel);
						++iNdx;
						if (0 <= nColor && 9 >= nColor)
						{
							if (0 < nLevel)
							{	//max brightness
								_nI[nColor] = nLevel;
							}
						}
						break;
					case cMV:
						break;
					case cNL: //[nl]
						{
							// The value applies only to the line being closed; afterwards the
							// font's spacing comes back for the next line.
							byte nNLy1 = GetNum(sMulti, ref iNdx, nNLy);
							if (s_bMatrix) _nNLy = nNLy1;
							SaveLine();
							_nNLy = nNLy;
						}
						break;
					case cNP: //[np]
						// A new page first closes its last line.
						SaveLine();
						SavePage();
						break;
					case cPT: //[ptM]
						_bPT = true;
						GetPT(sMulti, ref iNdx);
						break;
					case cSC: //start of [sc]
						{
							// Starts a spacing override; without a value the font's spacing is
							// used.
							byte nSCx1 = GetNum(sMulti, ref iNdx, nSCx);
							if (s_bMatrix)
							{
								_nSCx = nSCx1;
								_bSC = true;
							}
						}
						break;
				default:
						SaveChar();
						break;
				}
			}
			// Closes the last line and page, which always leaves at least one page.
			SaveLine(); SavePage();
			if (0 == m_aPgs.Count)
			{
				m_aPgs.Add(new CPage());
			}
			// A single page gets no timing, so DoTimer never blanks or cycles it.
			if (1 == m_aPgs.Count)
			{
				CPage pgO = (CPage)m_aPgs[0];
				pgO.iT1 = 0; pgO.iT0 = 0;
			}
			//now put everything back into pixel and flash maps
			foreach (CPage pg1 in m_aPgs)
			{
				pg1.BMPInit();
			}
		}
    }
}
