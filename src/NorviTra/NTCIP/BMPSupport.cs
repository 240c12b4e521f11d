  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Collections;
  using ColorMessageTools;

  namespace NorviTra.NTCIP
  {
    public static class BMPParms
    {
      public static int NScale = 2;
      public static void setScale( int nScale) {
        NScale = nScale;
      }
      public static int getScale() {
        return NScale;
      }
    }

    public class FlashTyp
    {
      // Flash Types
      public const Byte FL_NONE = 0;              // no flash
      public const Byte FL_ON_OFF = 1;  // steady off then flash on
      public const Byte FL_OFF_ON = 2;  // steady on then flash off

    }; /* FlashTyp */

    // CChar is structure describing a single character
    public class CChar
    {
      // data
      public byte[] aBMP;                       // user defined bitmap

      public char cVal = ' ';                     // the character
      public bool bHC = false;                   // Upper (vs Lower) case

      public Byte eFL = FlashTyp.FL_NONE;         // Flashing code
      public int iT1 = 0;                         // T1 in mS
      public int iT0 = 0;                         // T0 in mS
      public int iTT = 0;                         // T0+T1 in mS
      public bool bFL = false;                   // True <== Render Flashing

      public Byte nF0n = 1;                       // F0 font number = (nF0n - 1)
      public Byte nF0i = 0;                       // F0 font index = f0n - 1
      public bool bFO = false;                   // True <== F0 Font Overide

      public Byte nSCx = 1;                       // X Offset of one char to next
      public bool bSC = false;                   // True <== Char Spacing Override

      public Byte nYY = 7;                        // Y - Char height in pixels 7,15, or Sign height
      public Byte nCF = 9;                        // Color of Character Foreground 0..9
      public Byte nCB = 0;
      public Byte nXX = 5;                        // X - Char Width in pixels
      public bool bOK = false;                   // Char Fails Test; can't be printed !!

      public Byte nTyp = 0;     // If this is a FieldCode then contains the FieldCode Object Index.
      public Byte nLen = 1;                        // 1 for simple Characters or the length of a FieldCode
      public bool bColorBMP = false;

      public CChar()
      {
      } /* CChar */

      public CChar(CChar ch)
        : this()
      {
        eFL = ch.eFL;
        iT1 = ch.iT1;
        iT0 = ch.iT0;
        iTT = ch.iTT;
        bFL = ch.bFL;

        nF0n = ch.nF0n;
        nF0i = ch.nF0i;
        bFO = ch.bFO;

        nSCx = ch.nSCx;
        bSC = ch.bSC;

        nYY = ch.nYY;
        nCF = ch.nCF;
        nCB = ch.nCB;
      } /* CChar copy constructor */

      /// <summary>
      /// nHalf 0 takes the high nibble and any other value the low one. Only the indices 0, 1, 3,
      /// 5, 7 and 9 are passed on, and every other value maps to color 0.
      /// </summary>
      private Color classicColorMap(byte nData, int nHalf ) {
        int nColor = 0;
        int nIndex = nData;
        if ( 0 == nHalf ) {
          nIndex = nData >> 4;
        }
        nIndex &= 15;
        switch ( nIndex ) {
          case  0: case  1: case  3: case  5: case  7: case  9: nColor = nIndex; break;
        }
        return N_MULTI.GetColor(nColor);
      }

      /// <summary>
      /// Copies layout data as well as format, so the copy can be drawn with a replaced cVal and
      /// the stored char is left unchanged. aBMP is shared with the source, not copied.
      /// </summary>
      public CChar( CChar ch, bool bConvert)
        : this() {

          eFL = ch.eFL;
          iT1 = ch.iT1;
          iT0 = ch.iT0;
          iTT = ch.iTT;
          bFL = ch.bFL;

          nF0n = ch.nF0n;
          nF0i = ch.nF0i;
          bFO = ch.bFO;

          nSCx = ch.nSCx;
          bSC = ch.bSC;

          nYY = ch.nYY;
          nCF = ch.nCF;
          nCB = ch.nCB;

          nXX = ch.nXX;
          bOK = ch.bOK;

          nTyp = ch.nTyp;
          nLen = ch.nLen;

          aBMP = ch.aBMP;
      } /* CChar conversion constructor */

      /// <summary>
      /// Draws one character or field code at the baseline nBtm, with the left edge at nLft in sign
      /// pixels, into oBMP scaled by BMPParms.NScale. Returns false when the char failed layout or
      /// runs past the left edge in right-to-left mode, and the caller then stops the line.
      /// </summary>
      public bool DoBMP(ref int nLft, ref int nBtm, ref Bitmap oBMP, long tPg, ref long tNext, bool bRTL, bool bColorBMP) {
        // draw character bitmap on screen at nLft, nBtm
        // tPg is the page clock
        // tNext is updated so calling routine schedules an update
        // at next text transition time.
        // Successive chars have nX = upper left. When they have (CChar)nXX set to nSCx
        // nSCx is for spacing - otherwise char width is sufficient.

        int nX, nY, nXX_Temp, nYY_Temp, nGlyphs, nC1, nMask;
        int ii, jj, kk;
        int nXAdj = 0;           /* Advance of the glyph */
        int nTopAdj = 0;         /* TopAdj is ASCent of VMToolKit Fonts. */
        Byte[] aGLYP;
        string cTyp;
        Color cFG;
        int nScale = BMPParms.getScale();

        // Preliminary ...
        if (!bOK) { return false; /* OOPS !! We will not be able to get here ... */ }
        if (255 == nTyp) return true;          /* Space Only Line */

        // Right to Left
        // nX is the character left edge, since draw in CChar is from the left edge,
        // subtract the charcter width before drawing.
        if (bRTL) {
          // In right-to-left mode nLft is the right edge, so the width comes off before drawing
          // and nLft is left at the new left edge for the next char. Going below zero means the
          // line has no room left.
          nLft -= nXX;
          if (nLft < 0) {
            return false;
          }
        }
        nX = nScale * nLft;
        nY = nScale * (nBtm - nYY);                     /* nBtm is now quoted as baseline */
        nXX_Temp = nScale * nXX;
        nYY_Temp = nScale * nYY;

        // The scaled box must lie wholly inside the bitmap, because SetPixel throws outside it.
        // Layout in CPage.BMPInit is meant to keep this from failing.
        bool bFits = nY < oBMP.Height && (nY + nYY_Temp) <= oBMP.Height && nX < oBMP.Width && (nX + nXX_Temp) <= oBMP.Width;
        if ( !bFits ) throw new System.Exception("ch too big, can't get here");
 
        /* OK to flash the placeholder line of space */
        if (0 != eFL) {
          long tInCycle,tChange;
          bool bHide;
          // tInCycle is the position inside the flash cycle and tChange is the start of that
          // cycle.
          // iTT must be non-zero here or the modulo throws. For example, with T0=300, T1=200,
          // TT=500 and tPg=1200: tInCycle=200 and tChange=1000.
          tInCycle = tPg % iTT;
          tChange = tPg - tInCycle;
          bHide = true;
          switch ( eFL ) {
            // During the first iT0 of the cycle bHide stays true and the next change is at the
            // cycle start plus iT0. After that it is the next cycle start. In the example above
            // the next change is 1300.
            case FlashTyp.FL_OFF_ON: if ( tInCycle < iT0 ) { bHide = true;  tChange += iT0; }
                                     else                  { bHide = false; tChange += iTT; }
                                     break;
            case FlashTyp.FL_ON_OFF: if ( tInCycle < iT1 ) { bHide = false; tChange += iT1; }
                                     else                  { bHide = true;  tChange += iTT; }
                                     break;
          }
          // If wrong phase, skip draw and schedule update.
          if (0 == tNext || tChange < tNext) tNext = tChange;
          // When bHide is true the glyph is skipped for this phase. nLft still moves on at ChExit,
          // so the rest of the line keeps its spacing.
          if (bHide) goto ChExit;
        }

        // Generate bitmap for this character
        switch (nTyp) {
            case TMIB.FieldCode.MC_BITMAP: /* User Defined Graphic */
                             cTyp            = null;
                             nGlyphs         = 1;
                             break;
            case 0: cTyp = null;
                    nGlyphs = 1;    /* Loop Once */
                    break;
            default:
              {
                // A field code draws as its display string, one glyph per char. The loop runs nLen
                // times and indexes cTyp, so that string must hold at least nLen chars.
                cTyp = TMIB.FieldCode.GetDisp(nTyp, nLen);
                nGlyphs = nLen; /* Loop the Code Length */
                break;
              }
        };
        cFG = N_MULTI.GetColor(nCF);
        for ( int n = 0; n < nGlyphs; n++ ) {

          /* get glyphmap */
          int nFl = 0;
          switch (nTyp) {
            case TMIB.FieldCode.MC_BITMAP: aGLYP = aBMP; break; /* Image Maps can Flash, ON at least ! */
            case 0:     nFl =  nF0i; aGLYP = N_Fonts.Char_GetBMP(nFl,cVal);    /* GetBMP( F0 bitmap ) */
                        // A char the font lacks falls back to '?' from font 0. cVal is
                        // overwritten, so the substitution stays on this copy.
                        if (null == aGLYP)
                        { /* Unsupported char */
                          /* gave up on question marks ! */
                          cVal = '?';
                          nFl = 0;
                          aGLYP = N_Fonts.Char_GetBMP(nFl, cVal);
                        }
                        nXX_Temp = nScale * N_Fonts.Char_GetWidth(nFl, cVal);   /* Character width - proportional */
                        nYY_Temp = nScale * N_Fonts.Char_GetHeight(nFl, cVal);   /* Character height */
                        nTopAdj = nScale * N_Fonts.Char_GetAscent(nFl, cVal);  /* Ascent for Vert Top */
                        nXAdj = nScale * N_Fonts.Char_GetAdvance(nFl, cVal);    /* Advance for Horiz position */
                        break;
            default:    nFl  = nF0i;
                        char cGlyph = cTyp[n];
                        aGLYP = N_Fonts.Char_GetBMP(nFl, cGlyph);
                        if ( null == aGLYP ) {
                          /* Unsupported char */
                          /* gave up on question marks ! */
                          cGlyph = '?';
                          nFl = 0;
                          aGLYP = N_Fonts.Char_GetBMP(nFl, '?');
                        }
                        nXX_Temp = nScale * N_Fonts.Char_GetWidth(nFl, cGlyph);    /* Character width - proportional */
                        nYY_Temp = nScale * N_Fonts.Char_GetHeight(nFl, cGlyph);    /* Character height */
                        nTopAdj = nScale * N_Fonts.Char_GetAscent(nFl, cGlyph);   /* Ascent for Vert Top */ 
                        nXAdj = nScale * N_Fonts.Char_GetAdvance(nFl, cGlyph);     /* Advance for Horiz position */
                        break;
          }

          nC1 = 0;
          nMask = 128;                     /* Top Left Corner is MSB of byte 0 */

          // This uses the literal 2 and not nScale, so it matches the scaled nY only while the
          // scale is 2. BMPInit always sets it to 2.
          nY = 2 * (nBtm - nYY);

          /* Calculate char top left pixel value */
          nY += nScale * N_Fonts.Font_GetAscent(nF0i);
          // Aligns glyphs of different heights by their ascent so that the baselines line up
          // inside the nYY cell.
          nY += nScale * nYY - nYY_Temp;
          nY -= nTopAdj;

          nX += nScale * N_Fonts.Font_GetAdvance(nF0i);
          nX += nXAdj;
          if (0 > nX) {
            nX = 0;
          }
          /* Calculate raster array bitmap ... */

          try {
            // The glyph is packed 1 bit per pixel with the MSB first. Each set bit fills an nScale
            // by nScale square.
            for (ii = 0; ii < nYY_Temp; ii += nScale) {
              if (nC1 > aGLYP.GetUpperBound(0)) {
                break;                              // Prevent overrun.
              }
              if ( !bColorBMP ) {
                for (jj = 0; jj < nXX_Temp; jj += nScale) {
                  if (0 != (aGLYP[nC1] & nMask)) {
                    oBMP.SetPixel(nX + jj, nY + ii, cFG);
                    for (kk = 1; kk < nScale; kk++) {
                      oBMP.SetPixel(nX + jj + kk, nY + ii, cFG);
                      oBMP.SetPixel(nX + jj, nY + ii + kk, cFG);
                      oBMP.SetPixel(nX + jj + kk, nY + ii + kk, cFG);
                    }
                  } /* draw one pixel hilited area enlarged by scale factor */
                  if (1 < nMask) {
                    nMask >>= 1;
                  } else { /* Next Byte of GlyphMap */
                    nMask = 128;
                    nC1++;
                    if (nC1 > aGLYP.GetUpperBound(0)) {
                      break;                      // Prevent overrun.
                    }
                  }
                } /* for jj */

                // User graphic rows start on a byte boundary, so a part-used byte is skipped at
                // the end of each row.
                if ( TMIB.FieldCode.MC_BITMAP == nTyp && 128 != nMask ) {
                  nMask = 128;
                  nC1++;
                } /* User Defined Graphics always have even width */
              } else {          /* Color BMP */
                      // In a color bitmap each byte holds two pixels in nibbles, the high nibble
                      // first. The second pixel goes 2 bitmap pixels to the right, which equals
                      // one sign pixel only at scale 2.
                      for (jj = 0; jj < nXX_Temp; jj += nScale*2) {
                          cFG = classicColorMap(aGLYP[nC1], 0);
                          int nJ = jj;
                          oBMP.SetPixel(nX + nJ, nY + ii, cFG);
                          for (kk = 1; kk < nScale; kk++) {
                              oBMP.SetPixel(nX + nJ + kk, nY + ii, cFG);
                              oBMP.SetPixel(nX + nJ, nY + ii + kk, cFG);
                              oBMP.SetPixel(nX + nJ + kk, nY + ii + kk, cFG);
                          }
                          cFG = classicColorMap(aGLYP[nC1], 1);
                          nJ += 2;
                          oBMP.SetPixel(nX + nJ, nY + ii, cFG);
                          for (kk = 1; kk < nScale; kk++) {
                              oBMP.SetPixel(nX + nJ + kk, nY + ii, cFG);
                              oBMP.SetPixel(nX + nJ, nY + ii + kk, cFG);
                              oBMP.SetPixel(nX + nJ + kk, nY + ii + kk, cFG);
                          }
                          nC1++;
                          if (nC1 > aGLYP.GetUpperBound(0)) {
                              break;                      // Prevent overrun.
                          }
                      } /* for jj */


                  } /* draw one pixel hilited area enlarged by scale factor */
                  
             } // for i
          } catch (System.Exception e) {
            System.Console.WriteLine( e.ToString());
            break;
          }
          // Moves past each glyph of a multi-char field code, by the glyph width plus the spacing,
          // both scaled.
          nX += nScale * nSCx + nXX_Temp; // Move onto the next character
        } /* for */
      ChExit:;
        if (!bRTL) {
          // The cast to byte wraps positions past 255. In right-to-left mode the width came off
          // before drawing, and the spacing to the next char comes off here.
          nLft += (byte)(nXX + nSCx);                // Move onto the next character
        } else {
          nLft -= nSCx;
        }
        return true;
      } /* DoBMP */
    }; /* CChar */

    // CLine is a structure describing a complete text line
    public class CLine
    {
      // data
      public ArrayList aChars;                  // List of CChars, size()==0 means blank line
      public Byte nJL;                            // Line Justification

      public Byte nNLy = 0;                       // Number of Lines after this one ...
      public Byte nYY = 0;                        // Cursor Height in pixels
      public Byte nXX = 0;                        // Cursor Width in Pixels
      public Byte nX0 = 0;                        // left Start of cursor in pixels

      public bool bJL = false;                   // True <== Justification Specified
      public bool bNL = false;                   // True <== Specified # Lines
      public bool bOK = false;                   // False=======> can't display this !!
      public bool bRTL = false;                 // Right to left

      // this is a cheap hack. It should be done some other way, the chars should not be self-aware
      // that they are  in an Arabic string
      ContextualTranslate cTranslator = new ContextualTranslate();

      public
      CLine() {
        aChars = new ArrayList();
        bRTL = false;
        nJL = N_MULTI.s_nDefJL;
      } /* CLine */

      public
      CLine( CLine ln) {
                                    // and initialize good bits ...
        aChars = new ArrayList();
        nJL = ln.nJL;
        nNLy = ln.nNLy;
        bJL = ln.bJL;
        bNL = ln.bNL;
        bRTL= false;
      } /* CLine copy constructor */

      public bool
      DoBMP(ref byte nTop, ref Bitmap oBMP, long tPg, ref long tNext) {

        if (!bOK) return false;

        // draw Line bitmap on screen at nBtm.
        // tPg is the page clock
        // tNext is updated so calling routine schedules an update
        // at next text transition time.

        int nBtm = (byte)(nTop       + nYY);
        int nLft = nX0;
        // right to left -------------------------------
        int charcount = 0;
        bool bFinalized;
        foreach (CChar ch in aChars) {
          // right to left
          try {
            CChar chShaped = new CChar(ch, true);
            // Arabic shaping needs the char's position in the line, so charcount counts every
            // char, the drawn ones included.
            chShaped.cVal = cTranslator.translate(ch.cVal, this, charcount++, out bFinalized);
            if (!chShaped.DoBMP(
                ref nLft,
                ref nBtm,
                ref oBMP,
                tPg,
                ref tNext,
                bRTL,
                ch.bColorBMP)) {
              break;
            }
          } catch (System.Exception e) {
            System.Console.WriteLine(e.ToString());
            break;
          }
        };
        nTop = (byte)(nTop + (byte)(nYY + nNLy));      /* so we can do next Line */
        return true;
      } /* DoBMP */

      // BuildString will give you the user-typed character string from the msg. (Used in Color version)
      public override string ToString() {
        int nSize = aChars.Count;
        int n = 0;
        char[] ac = new char[nSize+1];
        foreach (CChar ch in aChars) {
          ac[n++] = ch.cVal;
        }
        // The terminator is written but left out of the string, which has exactly nSize chars.
        ac[nSize] = '\0';
        return new string(ac, 0, nSize);
      }
    }; /* CLine */

    // CPage is a structure describing a complete text Page
    public class CPage
    {
      // Update Clock ...
      long _tInit = 0;                      // Clock at start of test
      long _tPage = 0;                       // How long we have been running
      long _tNext = 0;                      // tPage when next update is needed ...

      // Data
      public ArrayList aLines = new ArrayList();                  // List of CLines
      public Bitmap oBMP = null;                                 // new ...

      public bool bOn = false;                    // This is for Phase 2; do not use yet

      public Byte nJP;                            // Page Justification

      public Byte eMd = CPage.MODE_NORM;          // Page Mode
      public int iT1;
      public int iT0;

      public Byte nYY = 0;                        // Height of text in pixels.
      public Byte nY0 = 0;                        // Top of text on Sign = Center Vertical Justification

      public bool bFlash = false;                   // True <== Some Characters Flash
      public bool bJP = false;                   // True <== Justification Specified
      public bool bPT = false;                   // True <== Display Time Specified

      // page modes
      public const Byte MODE_NORM = 0; // Normal Page
      public const Byte MODE_OFF = 1; // ALL Off
      public const Byte MODE_ON = 2; // ALL ON

      public
      CPage() {
        nJP = N_MULTI.s_nDefJP;
        // Page times are stored as the defaults scaled by 1,000,000.
        iT1 = N_MULTI.s_nDefPT1 * 1000000;
        iT0 = N_MULTI.s_nDefPT0 * 1000000;
      } /* CPage */

      public
      CPage( CPage PgIn) {
                                    // and initialize good bits ...

        iT1 = PgIn.iT1;
        iT0 = PgIn.iT0;
        nJP = PgIn.nJP;
        eMd = PgIn.eMd;

        bFlash = PgIn.bFlash;
        bJP    = PgIn.bJP;
        bPT    = PgIn.bPT;

                                // Hey, creating a structure does not create the insides !!
        BMPInit();
      } /* CPage copy constructor */

      public void
      CopyFrom( CPage PgIn) {
      // Copy over unused items from another structure

        if (!bPT && PgIn.bPT) {
          bPT = true;                       // Set Page Time
          iT1 = PgIn.iT1;
          iT0 = PgIn.iT0;
          eMd = PgIn.eMd;
          bFlash = PgIn.bFlash;
        }

        if (!bJP && PgIn.bJP) {             // Set Page Justification
          bJP = true;
          nJP = PgIn.nJP;
        }

        // For those lines which do not have Justification, copy it over ...
        foreach (CLine aLine in aLines) {
          // Only the leading run of lines that have no justification gets marked. The loop stops
          // at the first line that already has one.
          if (aLine.bJL) break;
          aLine.bJL = true;
        }
        // Init after copying
        BMPInit();
      }   /* CopyFrom */

      public void
      BMPInit() {
        byte nQtrX = 5;                         /* Defaults for Larger Signs */
        byte nQtrY = 7;
        byte nSpcX = 1;                         /* Intercharacter spacing 1 pixel. */
        byte nSpcY = 1;                         /* Interline Spacing 1 pixel */

        // Always resets the global scale to 2, and the glyph y maths in CChar.DoBMP relies on
        // that.
        BMPParms.setScale(2);

        ContextualTranslate cTranslator = new ContextualTranslate();

        if ( null == oBMP ) BMPCreate( N_MULTI.s_iSignPx,  N_MULTI.s_iSignPy);

        if ( !N_MULTI.s_bMatrix) { N_Fonts.Font_GetInfo( out nQtrX,out nQtrY);}

        //处理换行
        int i, nSig;
        bool bFinalized;
        byte nXOk,                              // Spacing after last character
        nLine,                                  // Spacing after last line
        nWidth,                                 // Line Width
        nHeight;                                // Line Height
        switch ( eMd) {
          case MODE_NORM: {
            nYY = 0;
            nY0 = 0;
            // nSig tracks the content kind seen on the page: 0xFF for none yet, 254 for an image,
            // 0 for text. Text and images mixed on one page fail the layout.
            nSig = 0xFF;                 // 模式未定
            bool bFits = true;          // 适合显示

            if (0 < (i = aLines.Count)) {
              nLine = 0;
              foreach (CLine aLine in aLines) {
                                       // do not bother if will not work
                if (!bFits) { aLine.bOK = false; continue; }

                aLine.nYY =
                aLine.nXX =
                aLine.nX0 = 0;              // Standard Cursor heights

                if (0 < (i = aLine.aChars.Count)) {
                                            // Handle a bunch of characters

                  nXOk = 0;

                  int charCounter = -1;
                                                         // Do each character
                  foreach (CChar ch in aLine.aChars) {
                    charCounter++;
                    // Any char in the Arabic block U+0600 to U+06FF makes the whole line
                    // right-to-left.
                    if ( 0x600 <= ch.cVal && 0x6ff >= ch.cVal ) {
                      aLine.bRTL = true;
                    }

                    // handle simple character ...
                    switch (ch.nTyp) {
                    // 简单字符 -----------------------------
                     case TMIB.FieldCode.MC_BITMAP: /* User Defined Image... */
                       switch (nSig) {
                         case 254: break;
                         case 255: nSig = 254;
                             break;
                         default:
                                             // mixed simple Characters and image Maps
                                             // on same line. can't handle this !!
                             ch.bOK =
                             bFits = false;  goto NextCh;
                       }; /* switch */
                       break;
                     case 0:   /* Single Ordinary Character with format */
                       switch (nSig) {
                         case 255: nSig = 0; break;
                       case 254: ch.bOK =
                                   bFits = false;   goto NextCh;
                       }; /* switch */

                       try {
                         CChar chShaped = new CChar(ch, true);
                         chShaped.cVal = cTranslator.translate(ch.cVal, aLine, charCounter, out bFinalized);
                         // The width is measured on the shaped form, because Arabic contextual
                         // forms can differ in width.
                         ch.nXX = (byte)N_Fonts.Char_GetWidth(ch.nF0i, chShaped.cVal);
                       } catch (System.Exception e) {
                         System.Console.WriteLine(e.ToString());
                       } // Ph.2 Prop Spcg
                       break;
                     // 空行 ----------------------------------------------------
                     case 255:  /* Blank Line */
                       ch.nXX = 0;
                       ch.bOK = true;
                     continue;
                     default:  /* Non-Zero Field Code */
                       switch( nSig ) {
                       case 255: nSig =   0; break;
                       case 254: ch.bOK =
                                   bFits = false;   goto NextCh;
                       } /* switch */
                       ch.nXX = 0;
                       string sFieldCode = TMIB.FieldCode.GetDisp( ch.nTyp, ch.nLen );
                       foreach( char cg in sFieldCode ) {
                         char charTouse = cg;
                         try {
                           charTouse = cg;
                           charTouse = cTranslator.translate(cg, aLine, charCounter, out bFinalized);
                           ch.nXX += (byte)N_Fonts.Char_GetWidth(
                                       ch.nF0i,
                                       charTouse );
                         } catch (System.Exception e) {
                           System.Console.WriteLine(e.ToString());
                           break;
                         }
                       } // foreach char
                       if ( 1 < sFieldCode.Length )
                            ch.nXX += (byte)( ( sFieldCode.Length - 1 ) * ch.nSCx );
                       break;
                    } //  以上为模式的变更检查

                    if ( aLine.nYY < ch.nYY ) aLine.nYY = ch.nYY;

                    // first check if the width check is okay...
                    nWidth = (byte)(aLine.nXX + ch.nXX);
                    // Widths are byte sums, so they wrap above 255.
                    ch.bOK = (nWidth <=  N_MULTI.s_iSignPx);  /* 可以成功插入一个字符 */
                    if ( ch.bOK ) {
                      aLine.nXX = nWidth;
                      nXOk = ch.nSCx;
                      aLine.nXX += nXOk;
                    }else break;
                  }             // for each char
                  // Takes off the spacing that was added after the last char that fit.
                  aLine.nXX -=  nXOk;    /* non of this Last Char Crap */
                } else {
                  if ( !N_MULTI.s_bMatrix) {
                                     aLine.nYY = nQtrY;
                  }
                }
NextCh:;
                nHeight = (byte)(nYY + aLine.nYY);
                aLine.bOK = (nHeight <=  N_MULTI.s_iSignPy);  /* We can stuff it in */
                if (!aLine.bOK) {          /* DONE !! */
                  break;                                   /* Cannot stuff another line */
                }
                nYY = nHeight;        /* Grow the page (vertically) */

                nLine = aLine.nNLy;
                nYY += nLine;        /* clear space between lines */
                if (N_MULTI.s_iSignPx < aLine.nXX) /* Line too wide */
                  throw new System.Exception( "X too big, ?can't get here");   /* Character too wide for the Sign !! */

                if (0 < aLine.nXX) { /* set X0 for this line */
                  switch (aLine.nJL) {
                    case 2:   /* Left */
                      // For right-to-left lines nX0 is the right edge, because drawing goes
                      // leftward from it.
                      if( aLine.bRTL) aLine.nX0 = (byte)N_MULTI.s_iSignPx;  // justify right if arabic
                      break;  /* default */
                    case 3:   /* Center */
                      aLine.nX0 = (byte)((N_MULTI.s_iSignPx - aLine.nXX) / 2); /* should be less than width ... */
                      if ( aLine.bRTL ) aLine.nX0 += aLine.nXX;
                      break;            /* Best at 1 + character width boundry */
                    case 4:   /* Right */
                      if ( aLine.bRTL) aLine.nX0 = aLine.nXX;
                      else aLine.nX0 = (byte)(N_MULTI.s_iSignPx - aLine.nXX);
                      break;              /* Flush each Page */
                  } /* switch */
                  if ( !N_MULTI.s_bMatrix) {
                                  // Snaps the start to a character cell grid of (cell width +
                                  // spacing) on non-matrix signs.
                                  aLine.nX0 -= (byte)( aLine.nX0 % (nQtrX + nSpcX));
                  }
                }
              } /* for i */
              // Removes the gap that was added after the last line that was laid out.
              nYY -= nLine;          /* undo ending Line CR LF trailer */
              if (N_MULTI.s_iSignPy < nYY) /* Line too wide */ {
                throw new System.Exception("Y too big, ?can't get here");   /* Character too wide for the Sign !! */
              }
              if (0 < nYY) {
                switch ( nJP) {
                  case 3:   /* Middle */ nY0 = (byte)((N_MULTI.s_iSignPy - nYY) / 2); break;
                  case 4:   /* Bottom */ nY0 = (byte)(N_MULTI.s_iSignPy - nYY); break;
                } /* switch */
                if ( !N_MULTI.s_bMatrix) {
                  // Snaps the page top to the row grid of (cell height + spacing) on non-matrix
                  // signs.
                  nY0 -= (byte)( nY0 % (nQtrY + nSpcY));
                }
              } /* if nYY */
            } /* if lines */
          }
          break;
        case MODE_OFF:
          break;
        case MODE_ON:
          break;
      };
    } /* CPage::BMPInit */

    public void
    BMPCreate( int wid, int hgt) {
      int Scale = BMPParms.getScale();
        wid *= Scale;
        hgt *= Scale;
          oBMP = new Bitmap(
            wid,
            hgt,
            System.Drawing.Imaging.PixelFormat.Format24bppRgb);
    } /* BMPCreate */

    void
    BMPClear( bool bFore) {
      Color c = N_MULTI.GetColor(bFore);
      for ( int i = 0; i < oBMP.Height; i++) {
        for ( int j = 0; j < oBMP.Width; j++) oBMP.SetPixel( j, i, c);
      }
    } /* BMPClear */

    void
    DoBMP() {
      byte nTop = nY0;

      _tNext = 0;                  // Clock on next update
      BMPClear( false);
      foreach (CLine aLine in aLines) {
        if (!aLine.DoBMP(ref nTop, ref oBMP, _tPage, ref _tNext)) {
          break;
        }
      }
    } /* DoBMP */

    public bool
    BMPUpdate( bool bInit) {

      if ( bInit) {
        _tNext = 0;
        _tPage = 0;

        switch( eMd) {
          case 2: BMPClear( true); break;
          case 1: BMPClear( false); break;
          case 0: // this is the norm....
            DoBMP();
            _tInit = DateTime.Now.Ticks;
          break;
        }
        return true;
      }else if ( !bFlash || 0 == _tNext ) return false;

                                    // tNext !=0 and bFlash !=0, do event ...
      _tPage = DateTime.Now.Ticks - _tInit;
      if (_tPage < _tNext) return false;   /* Not time to go */
      DoBMP();
      return true;
    } /* BMPUpdate */

    // IsGraphic returns true if the page object is has an image instead of text. (Used in Color version)
    public bool IsGraphic() {
      // Looks only at the first char of the first line, and throws when the page or line is empty.
      return TMIB.FieldCode.MC_BITMAP == ((CChar)((CLine)aLines[0]).aChars[0]).nTyp;
    }
  }; /* CPage */
}
