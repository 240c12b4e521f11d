using System;
using System.Drawing;
using NorviTra.NTCIP;

namespace ColorMessageTools
{
	public partial class LanteniaGraphics
	{
		protected void drawText(Graphics g, int nJustification, int nLineSpacing, int x, int y, string szText, int nFont, ref int nWidth, ref int nHeight)
		{
			drawTextIn(g, nJustification, nLineSpacing, x, y, szText, nFont, ref nWidth, ref nHeight);
		}

		protected void drawText(byte[,] bm, int nJustification, int nLineSpacing, int x, int y, string szText, int nFont, ref int nWidth, ref int nHeight)
		{
			drawTextIn(bm, nJustification, nLineSpacing, x, y, szText, nFont, ref nWidth, ref nHeight);
		}

		/// <summary>
		/// Lays the text out as a page of the sign's fonts (one CLine a '\n', nJustification 0 left,
		/// 1 centre, 2 right within the widest line, nLineSpacing sign pixels between lines, the
		/// font's own char spacing), renders it as CPage does and plots its lit pixels in the
		/// object's colour from (x, y). The size is reported scaled up to display pixels.
		/// </summary>
		private void drawTextIn(object target, int nJustification, int nLineSpacing, int x, int y, string szText, int nFont, ref int nWidth, ref int nHeight)
		{
			byte nFontNdx, nFontWid, nFontHgt, nCharSp, nLineSp;
			string szName;
			N_Fonts.Font_GetInfo((byte)(nFont + 1), out nFontNdx, out nFontWid, out nFontHgt, out nCharSp, out nLineSp, out szName);
			CPage pg = new CPage();
			foreach (string szLine in szText.Replace("\r", "").Split('\n'))
			{
				CLine ln = new CLine();
				ln.nJL = (byte)(nJustification + 2);
				ln.nNLy = (byte)nLineSpacing;
				// A blank line keeps its height as a space.
				foreach (char c in (0 == szLine.Length) ? " " : szLine)
				{
					CChar ch = new CChar();
					ch.cVal = c;
					ch.nF0i = nFontNdx;
					ch.nYY = nFontHgt;
					ch.nSCx = nCharSp;
					ln.aChars.Add(ch);
				}
				pg.aLines.Add(ln);
			}
			// CPage lays out within the sign size: first measure in the largest one, then justify
			// within the text's own size.
			int nSignPx = N_MULTI.s_iSignPx, nSignPy = N_MULTI.s_iSignPy;
			N_MULTI.s_iSignPx = N_MULTI.s_iSignPy = 255;
			pg.BMPCreate(1, 1);
			pg.BMPInit();
			int nPixW = 0;
			foreach (CLine ln in pg.aLines)
				nPixW = Math.Max(nPixW, ln.nXX);
			N_MULTI.s_iSignPx = nPixW;
			N_MULTI.s_iSignPy = pg.nYY;
			pg.BMPCreate(nPixW, pg.nYY);
			pg.BMPInit();
			pg.BMPUpdate(true);
			N_MULTI.s_iSignPx = nSignPx;
			N_MULTI.s_iSignPy = nSignPy;

			int nScale = BMPParms.getScale();
			Color cBack = N_MULTI.GetColor(false);
			int x0 = toPixel(target, x), y0 = toPixel(target, y);
			for (int i = 0; i < nPixW; i++)
				for (int j = 0; j < pg.nYY; j++)
					if (!colorEquals(pg.oBMP.GetPixel(i * nScale, j * nScale), cBack))
						plot(target, x0 + i, y0 + j, color);
			nWidth = nPixW * getScale();
			nHeight = pg.nYY * getScale();
		}
	}
}
