using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using NorviTra.NTCIP;
using Xunit;

namespace ColorMessageTools.Tests
{
	public class MultiTests
	{
		internal static int LitPixels(Bitmap bmp, Rectangle area)
		{
			int nLit = 0;
			for (int x = area.Left; x < area.Right; x++)
				for (int y = area.Top; y < area.Bottom; y++)
					if (bmp.GetPixel(x, y).ToArgb() != N_MULTI.GetColor(false).ToArgb())
						nLit++;
			return nLit;
		}

		[Fact]
		public void MultiStringShowsPagesAndWritesEditsBack()
		{
			N_MULTI.s_iSignPx = 60;
			N_MULTI.s_iSignPy = 32;
			N_MULTI multi = new N_MULTI(Encoding.ASCII.GetBytes("[pt30o5][jl3]HELLO[nl][fo2]AB[np][jp3]FOG"), new TMIB.MStatus(1), TMIB.MType.CHANGE, 1);
			PictureBox box = new PictureBox();
			N_MULTI.InitDisplay(box);
			multi.PgFirst();
			multi.DoDisplay(box);
			Assert.Equal("Pg 1/2", multi.PgNumTxt());
			// Centred on a 120 pixel wide display: the middle is lit, the left and right edges are not.
			Bitmap page = (Bitmap)box.Image;
			Assert.True(0 < LitPixels(page, new Rectangle(40, 0, 40, 20)));
			Assert.Equal(0, LitPixels(page, new Rectangle(0, 0, 20, page.Height)) + LitPixels(page, new Rectangle(100, 0, 20, page.Height)));
			Assert.True(multi.PgNext());
			Assert.Equal("Pg 2/2", multi.PgNumTxt());
			Assert.True(0 < LitPixels(multi.GetCurrentPageImage(2), new Rectangle(0, 0, 120, 64)));
			Assert.True(multi.PgPrev());

			Assert.True(multi.LnText("STOP", 0, 0));
			multi.LnFontUp(1, 0, 2);
			multi.PgLJCur(2);
			multi.MakeMulti();
			string szMulti = multi;
			Assert.StartsWith("[pt30o5][jl2]", szMulti);
			Assert.Contains("STOP[nl][fo3]AB[np]", szMulti);
			Assert.EndsWith("FOG", szMulti);
			Assert.True(multi.PgAddNew());
			Assert.Equal("Pg 2/3", multi.PgNumTxt());
			multi.PgDelCur();
			Assert.Equal("Pg 1/2", multi.PgNumTxt());

			// Colour up moves the line one colour on; deleting a page hands its justification on.
			CChar ch = (CChar)((CLine)multi.m_oPgCur.aLines[0]).aChars[0];
			int nColour = ch.nCF;
			multi.LnCFxUp(0, 0);
			Assert.Equal(N_MULTI.IncColor(nColour), ch.nCF);
			multi = new N_MULTI(Encoding.ASCII.GetBytes("A[np]B"), new TMIB.MStatus(1), TMIB.MType.CHANGE, 1);
			multi.PgFirst();
			multi.PgPJCur(3);
			multi.PgDelCur();
			Assert.Equal(3, multi.m_oPgCur.nJP);
		}

		[Fact]
		public void FlashingTextIsOffInItsOffPhase()
		{
			App.Start();
			N_MULTI.s_iSignPx = 60;
			N_MULTI.s_iSignPy = 32;
			N_MULTI multi = new N_MULTI(Encoding.ASCII.GetBytes("[flo5t5]AB"), new TMIB.MStatus(1), TMIB.MType.CHANGE, 1);
			multi.PgFirst();
			Assert.Equal(0, LitPixels(multi.GetCurrentPageImage(2), new Rectangle(0, 0, 120, 64)));
		}

		/// <summary>
		/// On a colour sign an image is packed two pixels a byte, an odd width too, and one larger
		/// than the sign is shrunk until it fits.
		/// </summary>
		[Fact]
		public void ImageIsPackedAndShrunkToFitAColourSign()
		{
			App.NewMessage(0);
			N_MULTI.s_iSignPx = 47;
			N_MULTI.s_iSignPy = 23;
			N_MULTI multi = new N_MULTI(null, new TMIB.MStatus(1), TMIB.MType.CHANGE, 1);
			multi.PgFirst();
			foreach (int nWidth in new[] { 47, 50 })
			{
				Bitmap bmp = new Bitmap(nWidth, 23);
				using (Graphics g = Graphics.FromImage(bmp))
					g.Clear(Color.Red);
				multi.PgBMPCur(bmp);
				CChar ch = (CChar)((CLine)multi.m_oPgCur.aLines[0]).aChars[0];
				Assert.True(ch.nXX <= 47 && ch.nYY <= 23, nWidth + " wide");
				int nRow = (ch.nXX + 1) / 2;
				Assert.Equal(ch.nYY * nRow, ch.aBMP.Length);
				// The last byte of a row holds the last pixel in its high half.
				Assert.NotEqual(0, ch.aBMP[nRow - 1]);
				Assert.Equal(ch.aBMP[0] & 0xF0, ch.aBMP[nRow - 1]);
			}
		}

		[Fact]
		public void LanguagePackageFontIsImportedDrawnAndRemoved()
		{
			string szDir = Path.Combine(Path.GetTempPath(), "packages" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(szDir);
			// A package unpacks itself into the folder given after -d: a .fnt without a font number,
			// one with, and its BDF font of a space with no rows, an A and a B.
			string szPackage = Path.Combine(szDir, "Test-V1.pkg");
			File.WriteAllText(szPackage, "#!/bin/sh\nd=\"$2/Test/V1/PermFonts\"\nmkdir -p \"$d\"\n"
				+ "printf 'COMMENT notes only\\n' > \"$d/notes.fnt\"\n"
				+ "printf 'FONTNUMBER 1\\nDESCRIPTION Block font\\nFONT block.bdf\\n' > \"$d/block.fnt\"\n"
				+ "printf 'FONTBOUNDINGBOX 5 7 0 7\\nCHARS 3\\nSTARTCHAR space\\nENCODING 32\\nBBX 3 7 0 7\\nBITMAP\\nENDCHAR\\n"
				+ "STARTCHAR A\\nENCODING 65\\nBBX 5 7 0 7\\nBITMAP\\n20\\n50\\n88\\n88\\nF8\\n88\\n88\\nENDCHAR\\n"
				+ "STARTCHAR B\\nENCODING 66\\nBBX 5 7 0 7\\nBITMAP\\nF0\\n88\\nF0\\n88\\n88\\n88\\nF0\\nENDCHAR\\n' > \"$d/block.bdf\"\n");
			Process.Start("chmod", "+x " + szPackage).WaitForExit();
			N_Fonts.languagePackage.setPath(Path.Combine(szDir, "installed"));
			try
			{
				Assert.True(N_Fonts.languagePackage.import(szPackage));
				Assert.Equal(new[] { "Standard", "Test-V1" }, N_Fonts.languagePackage.getList());
				N_Fonts.Font_SetCnt(N_Fonts.languagePackage.locate("Test", "v1"));
				Assert.Equal(1, N_Fonts.Font_GetCnt());
				Assert.Equal("Block", N_Fonts.Font_GetName(1));
				Assert.Equal(3, N_Fonts.Char_GetWidth(0, ' '));
				N_MULTI.s_iSignPx = 60;
				N_MULTI.s_iSignPy = 32;
				N_MULTI multi = new N_MULTI(Encoding.ASCII.GetBytes("[fo1]a"), new TMIB.MStatus(1), TMIB.MType.CHANGE, 1);
				multi.PgFirst();
				// A lower-case a the font lacks draws as its A, of 16 pixels, each drawn 2 by 2.
				Assert.Equal(16 * 4, LitPixels(multi.GetCurrentPageImage(2), new Rectangle(0, 0, 120, 64)));
				Assert.True(N_Fonts.languagePackage.remove("Test-V1"));
				Assert.Equal(new[] { "Standard" }, N_Fonts.languagePackage.getList());
			}
			finally
			{
				N_Fonts.Font_SetCnt(13);
			}
		}
	}
}
