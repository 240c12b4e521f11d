/*
 * Checks text drawing on sign pixel maps. DrawText renders into a byte array indexed [x, y] and
 * reports bounds multiplied by the toolbox's graphics scale, while N_Fonts supplies font metrics.
 * ContextualTranslate picks Arabic letter forms by position, and the last test drives the text
 * tool through the page and the toolbox panel. Most tests call App.Start first, because the scale
 * and the text tool come from the running toolbox.
 */
using System.Drawing;
using NorviTra.NTCIP;
using Xunit;

namespace ColorMessageTools.Tests
{
	public class TextTests
	{
		/// <summary>
		/// Draws the text at the top left of a byte map of sign pixels and gives its bounds.
		/// </summary>
		private static Rectangle Draw(string szText, int nFont, byte[,] bm)
		{
			// Drawing at the origin puts the first lit pixels at map index 0, which the width and
			// height checks on lit pixels rely on.
			DrawText text = new DrawText(szText, nFont, 0, 0);
			text.Draw(bm, 0, 0, 1);
			return text.Bounds;
		}

		[Fact]
		public void EachFontDrawsAInsideItsCell()
		{
			int nScale = App.Start().getGraphicsScale();
			// Thirteen fonts are expected; the loop uses indices 0 to 12, while Font_GetInfo takes
			// the 1-based number nFont + 1.
			Assert.Equal(13, N_Fonts.Font_GetCnt());
			// The smallest font, 04x05 with line spacing 2, fits 4 lines on a sign 32 high.
			N_MULTI.s_iSignPy = 32;
			byte nChrHorz, nChrVert;
			N_Fonts.GetChCnt(true, out nChrHorz, out nChrVert);
			Assert.Equal(4, nChrVert);
			for (int nFont = 0; nFont < 13; nFont++)
			{
				byte nNdx, nWid, nHgt, nCharSp, nLineSp;
				string szName;
				N_Fonts.Font_GetInfo((byte)(nFont + 1), out nNdx, out nWid, out nHgt, out nCharSp, out nLineSp, out szName);
				// The first two characters of a font name give its cell width, 4 for the 04x05
				// font.
				int nCellW = int.Parse(szName.Substring(0, 2));
				int nCharW = N_Fonts.Char_GetWidth(nFont, 'A');
				byte[,] bm = new byte[20, 30];
				Rectangle r = Draw("A", nFont, bm);
				Assert.Equal(nCharW * nScale, r.Width);
				Assert.Equal(nHgt * nScale, r.Height);
				// Only fonts named Prop may draw a character narrower than its cell; fixed fonts
				// must fill the cell width exactly.
				Assert.True(nCharW <= nCellW && (szName.Contains("Prop") || nCharW == nCellW), szName);
				int nLit = 0;
				for (int x = 0; x < 20; x++)
					for (int y = 0; y < 30; y++)
						if (0 != bm[x, y])
						{
							nLit++;
							// Every lit pixel must lie within the character's width and the font's
							// height from the top left.
							Assert.True(x < nCharW && y < nHgt, szName);
						}
				// More than four lit pixels are required, so a blank cell fails.
				Assert.True(nLit > 4, szName);
			}
		}

		[Fact]
		public void ProportionalFontGivesINarrowerThanW()
		{
			App.Start();
			Assert.True(Draw("I", 2, new byte[20, 20]).Width < Draw("W", 2, new byte[20, 20]).Width);
		}

		[Fact]
		public void CharOutsideTableDrawsFontZeroQuestionMarkInFontWidth()
		{
			int nScale = App.Start().getGraphicsScale();
			byte[,] bmE = new byte[20, 20], bmQ = new byte[20, 20];
			// 07x12 holds ' '..0x7F; its 12 rows hold the 7 rows of font 0's '?' at the bottom.
			Assert.Equal(7 * nScale, Draw("\u00C9", 7, bmE).Width);
			Draw("?", 0, bmQ);
			// Rows 0 to 4 must stay empty, and each row y must match row y - 5 of the '?'; for
			// example, row 11 matches row 6.
			for (int x = 0; x < 7; x++)
				for (int y = 0; y < 12; y++)
					Assert.Equal(y < 5 ? 0 : bmQ[x, y - 5], bmE[x, y]);
		}

		[Fact]
		public void ArabicLettersTakeFormsByPositionLatinStays()
		{
			CLine line = new CLine();
			foreach (char c in "\u0628\u0628\u0628A")
				line.aChars.Add(new CChar() { cVal = c });
			ContextualTranslate translator = new ContextualTranslate();
			bool bFinal;
			// The three letters take initial, medial and final forms by position, and the third
			// sets bFinal.
			Assert.Equal('\uFE91', translator.translate('\u0628', line, 0, out bFinal));
			Assert.Equal('\uFE92', translator.translate('\u0628', line, 1, out bFinal));
			Assert.Equal('\uFE90', translator.translate('\u0628', line, 2, out bFinal));
			Assert.True(bFinal);
			// A Latin letter comes back unchanged and clears bFinal.
			Assert.Equal('A', translator.translate('A', line, 3, out bFinal));
			Assert.False(bFinal);
		}

		[Fact]
		public void TextToolAndToolboxPanelWriteText()
		{
			ToolBox toolBox = App.Start();
			MessageForm form = App.NewMessage(0);
			PageEditor page = form.getSelectedPageEditor();
			int nScale = toolBox.getGraphicsScale();
			toolBox.setCurrentTool(ToolSelector.ToolType.Text);
			App.Mouse(page, "Down", 10, 10);
			App.Mouse(page, "Up", 10, 10);
			DrawText first = (DrawText)page.GraphicsList[0];
			// A key on the page after the click is not the text's: the toolbox's text box takes it.
			App.Key(page, "Press", new System.Windows.Forms.KeyPressEventArgs('x'));
			Assert.Equal("", first.getText());
			toolBox.setText("open");
			toolBox.setFontIndex(7);
			// Setting the panel's text and font changes the clicked DrawText at once, and the text
			// is stored in upper case.
			Assert.Equal("OPEN", first.getText());
			// The box starts one pixel up and left of the click at 10,10. Its width is four 7-wide
			// characters plus 3, 31 sign pixels, and its height is the 12-row font, each times the
			// scale.
			Assert.Equal(new Rectangle(9, 9, (4 * 7 + 3) * nScale, 12 * nScale), first.Bounds);
			toolBox.setText("AB\r\nC");
			toolBox.setJustificationIndex(1);
			toolBox.setLineSpacing(2);
			// AB over C with line spacing 2 is 26 rows, two 12-row lines plus 2, and 15 wide, the
			// AB line's 2 × 7 plus 1.
			Assert.Equal(new Size(15 * nScale, 26 * nScale), first.Bounds.Size);

			// A new text empties the panel without touching the first; selecting the first fills it.
			App.Mouse(page, "Down", 90, 60);
			App.Mouse(page, "Up", 90, 60);
			Assert.Equal("", toolBox.getText());
			Assert.Equal(0, toolBox.getFontIndex());
			Assert.Equal("AB\r\nC", first.getText());
			page.GraphicsList.UnselectAll();
			first.Selected = true;
			// The form is told of the new selection, so the panel reloads the first text's font,
			// justification and line spacing.
			form.selectionChanged();
			Assert.Equal("AB\r\nC", toolBox.getText());
			Assert.Equal(7, toolBox.getFontIndex());
			Assert.Equal(1, toolBox.getJustificationIndex());
			Assert.Equal(2, toolBox.getLineSpacing());
		}
	}
}
