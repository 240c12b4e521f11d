/*
 * Drives the message form's background editor end to end and compares the resulting pixels with
 * the sign colour constants from LanteniaGraphics. Test pictures are drawn in code, saved as PNG
 * files in the temp folder and handed to the editor through its drop handler, as a dropped file
 * would be. Results are read either from the editor's mapped bitmap or from the page's generated
 * bitmap after acceptBackground. Controls are reached by name through Find, so renaming a control
 * such as btnOK or sliderScale breaks these tests. Several tests also check that Ctrl-Z inside the
 * editor or page.Undo afterwards brings back the earlier state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ColorMessageTools;
using Xunit;
using static ColorMessageTools.LanteniaGraphics;

namespace ColorMessageTools.Tests
{
	public class BackgroundTests
	{
		/// <summary>
		/// A photo-like picture: hues across, light to dark down, saved as a PNG file.
		/// </summary>
		static string MakePhoto(int nWidth, int nHeight)
		{
			// Each column gets a hue sextant h from 0 to 6 and each row a brightness v from 1 at
			// the top towards 0 at the bottom. The fixed seed 7 makes the noise, and so the
			// picture, the same on every run.
			Bitmap bm = new Bitmap(nWidth, nHeight);
			Random rnd = new Random(7);
			for (int x = 0; x < nWidth; x++)
				for (int y = 0; y < nHeight; y++)
				{
					double h = 6.0 * x / nWidth, v = 1.0 - (double)y / nHeight, f = h - Math.Floor(h);
					// c holds the six values a hue wheel cycles through, and the channels read it
					// at offsets 0, 4 and 2. For example, at x = 0 we have h = 0, f = 0 and i = 0,
					// which gives red v, green c[4] = 0 and blue c[2] = 0, so pure red dimmed by
					// v.
					double[] c = { v, v * (1 - f), 0, 0, v * f, v };
					int i = (int)h;
					// A single noise value n, from -20 to 19, is added to all three channels of
					// the pixel and the result is clamped to 0..255.
					int n = rnd.Next(-20, 20);
					Func<double, int> b = d => Math.Max(0, Math.Min(255, (int)(d * 255) + n));
					bm.SetPixel(x, y, Color.FromArgb(b(c[i % 6]), b(c[(i + 4) % 6]), b(c[(i + 2) % 6])));
				}
			return Save(bm, "photo");
		}

		/// <summary>
		/// Two colours side by side, the left one up to x = nSplit, saved as a PNG file.
		/// </summary>
		static string Halves(int nWidth, int nHeight, int nSplit, Color cLeft, Color cRight)
		{
			Bitmap bm = new Bitmap(nWidth, nHeight);
			using (Graphics g = Graphics.FromImage(bm))
			{
				g.Clear(cLeft);
				g.FillRectangle(new SolidBrush(cRight), nSplit, 0, nWidth - nSplit, nHeight);
			}
			// The width is part of the name, so Halves pictures of different widths do not
			// overwrite each other's temp file.
			return Save(bm, "halves" + nWidth);
		}

		static string Save(Bitmap bm, string szName)
		{
			string szFile = Path.Combine(Path.GetTempPath(), szName + ".png");
			bm.Save(szFile, System.Drawing.Imaging.ImageFormat.Png);
			return szFile;
		}

		static TrackBar Slider(BackgroundEditor editor, string szSelector)
		{
			return Find<TrackBar>(Find<PercentSelector>(editor, szSelector), "sliderScale");
		}

		static int Argb(Bitmap bm, int x, int y)
		{
			return bm.GetPixel(x, y).ToArgb();
		}

		static T Find<T>(Control c, string szName) where T : Control
		{
			// Searches all nested controls and takes the first match; a missing name makes the [0]
			// index throw.
			return (T)c.Controls.Find(szName, true)[0];
		}

		static BackgroundEditor OpenWithPhoto(MessageForm form, string szFile)
		{
			BackgroundEditor editor = form.createBackgroundEditor();
			editor.Show();
			Application.DoEvents();
			DataObject data = new DataObject(DataFormats.FileDrop, new string[] { szFile });
			// The handler is called directly with a DataObject whose FileDrop data is a string
			// array holding one path, the same form a real file drop delivers.
			editor.pnlOriginalImage_DragDrop(Find<Panel>(editor, "pnlOriginalImage"), new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
			Application.DoEvents();
			return editor;
		}

		static HashSet<Color> Colours(Bitmap bm)
		{
			HashSet<Color> colours = new HashSet<Color>();
			for (int x = 0; x < bm.Width; x++)
				for (int y = 0; y < bm.Height; y++)
					colours.Add(Color.FromArgb(bm.GetPixel(x, y).ToArgb()));
			return colours;
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		public void PhotoIsMappedToTheSignColoursOnly(int nModel)
		{
			MessageForm form = App.NewMessage(nModel);
			BackgroundEditor editor = OpenWithPhoto(form, MakePhoto(400, 300));
			Slider(editor, "scaleSelector").Value = 20;
			Find<Button>(editor, "btnOK").PerformClick();
			form.acceptBackground(editor.getMappedBitmap());
			editor.Close();
			Bitmap bm = form.getSelectedPageEditor().generateBitmap();
			Assert.Equal(form.getSignModel().PixWidth, bm.Width);
			List<Color> sign = new List<Color> { COLOR_BLACK, COLOR_AMBER };
			// With 5 from getSignColors the palette has six colours; otherwise it has only black
			// and amber.
			if (5 == form.getSignColors())
				sign.AddRange(new Color[] { COLOR_RED, COLOR_GREEN, COLOR_BLUE, COLOR_WHITE });
			// Set equality requires every palette colour to appear at least once and no other
			// colour to appear at all.
			Assert.Equal(new HashSet<Color>(sign), Colours(bm));
		}

		[Fact]
		public void ScaleAndCropGiveTheSignSize()
		{
			BackgroundEditor editor = OpenWithPhoto(App.NewMessage(0), Halves(400, 200, 200, Color.FromArgb(200, 30, 20), Color.FromArgb(20, 40, 220)));
			Assert.Equal(new HashSet<Color> { COLOR_RED }, Colours(editor.getMappedBitmap()));
			Slider(editor, "scaleSelector").Value = 50;
			// The 300 x 150 preview at 50 percent is 150 x 75, blue from x = 75; the crop box is
			// dragged from (0, 0) to (90, 20).
			App.Drag(Find<Panel>(editor, "pnlOriginalImage"), 10, 10, 100, 30);
			Application.DoEvents();
			Bitmap bmMapped = editor.getMappedBitmap();
			// Whatever the crop box, the mapped bitmap is expected at 60 x 32.
			Assert.Equal(new Size(60, 32), bmMapped.Size);
			Assert.Equal(new HashSet<Color> { COLOR_BLUE }, Colours(bmMapped));
			editor.Close();
		}

		[Fact]
		public void FillIsUndoneByCtrlZAndAcceptedFillGoesToThePage()
		{
			MessageForm form = App.NewMessage(0);
			PageEditor page = form.getSelectedPageEditor();
			Bitmap bmLine = new Bitmap(60, 32);
			clearBitmap(bmLine);
			// The one-pixel green column at x = 30 splits the black bitmap into two regions, so a
			// fill stops at it.
			for (int y = 0; y < 32; y++)
				bmLine.SetPixel(30, y, COLOR_GREEN);
			form.acceptBackground(bmLine);
			BackgroundEditor editor = form.createBackgroundEditor();
			editor.Show();
			Find<Button>(editor, "btnEditBitmap").PerformClick();
			Find<Button>(editor, "btnFillBrush").PerformClick();
			// Shown 5 times magnified: (20, 20) is left of the green line, (200, 20) right of it.
			Panel pnlMapped = Find<Panel>(editor, "pnlMappedImage");
			App.Mouse(pnlMapped, "Down", 20, 20);
			App.Mouse(pnlMapped, "Up", 20, 20);
			// The Ctrl-Z undoes the fill of the left region just made at panel (20, 20); the
			// second fill then goes to the right region.
			App.Key(editor, "Down", new KeyEventArgs(Keys.Control | Keys.Z));
			App.Mouse(pnlMapped, "Down", 200, 20);
			App.Mouse(pnlMapped, "Up", 200, 20);
			Find<Button>(editor, "btnOK").PerformClick();
			form.acceptBackground(editor.getMappedBitmap());
			editor.Close();
			Bitmap bm = page.generateBitmap();
			// The left side is black again because the first fill was undone, the line itself is
			// still green, and the right side came out amber from the second fill.
			Assert.Equal(COLOR_BLACK.ToArgb(), Argb(bm, 29, 5));
			Assert.Equal(COLOR_GREEN.ToArgb(), Argb(bm, 30, 5));
			Assert.Equal(COLOR_AMBER.ToArgb(), Argb(bm, 59, 31));
			// The page's own undo takes back the accepted background, which turns the filled right
			// side black again.
			page.Undo();
			Assert.Equal(COLOR_BLACK.ToArgb(), Argb(page.generateBitmap(), 59, 31));
		}

		/// <summary>
		/// Fills in an edit that is then discarded are not brought back by Ctrl-Z in the next edit.
		/// </summary>
		[Fact]
		public void DiscardedEditIsNotUndoneIntoTheNextEdit()
		{
			MessageForm form = App.NewMessage(0);
			BackgroundEditor editor = form.createBackgroundEditor();
			editor.Show();
			Panel pnlMapped = Find<Panel>(editor, "pnlMappedImage");
			Find<Button>(editor, "btnEditBitmap").PerformClick();
			Find<Button>(editor, "btnFillBrush").PerformClick();
			// The fill is applied twice at the same point, so the undo history holds two entries
			// before the edits are discarded.
			for (int i = 0; i < 2; i++)
			{
				App.Mouse(pnlMapped, "Down", 20, 20);
				App.Mouse(pnlMapped, "Up", 20, 20);
			}
			Find<Button>(editor, "btnDiscardEdits").PerformClick();
			Find<Button>(editor, "btnEditBitmap").PerformClick();
			App.Key(editor, "Down", new KeyEventArgs(Keys.Control | Keys.Z));
			Find<Button>(editor, "btnOK").PerformClick();
			// Neither of the discarded fills may come back: the pixel at (5, 5) stays black after
			// the Ctrl-Z.
			Assert.Equal(COLOR_BLACK.ToArgb(), Argb(editor.getMappedBitmap(), 5, 5));
			editor.Close();
		}

		[Fact]
		public void CopiedBackgroundGoesToTheNextPageClicked()
		{
			MessageForm form = App.NewMessage(10);
			PageEditor page1 = form.getSelectedPageEditor();
			PageEditor page2 = form.pageEditors.addPage();
			// addPageEditor is not public, so it is reached by reflection to register the second
			// page with the form.
			typeof(MessageForm).GetMethod("addPageEditor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.Invoke(form, new object[] { page2 });
			Bitmap bm = new Bitmap(40, 24);
			clearBitmap(bm);
			bm.SetPixel(3, 4, COLOR_BLUE);
			form.acceptBackground(bm);
			form.backGroundCopy();
			// After backGroundCopy the other page shows a non-default cursor while the copy waits
			// for a click.
			Assert.NotEqual(Cursors.Default, page2.Cursor);
			App.Mouse(page2, "Down", 10, 10);
			App.Mouse(page2, "Up", 10, 10);
			Assert.Same(page2, form.getSelectedPageEditor());
			Assert.Equal(COLOR_BLUE.ToArgb(), Argb(page2.generateBitmap(), 3, 4));
			// The copy is used up by one paste, and the first page's cursor is back to normal.
			Assert.Null(Singleton.TOOLBOX.getCopyBackground());
			Assert.Equal(Cursors.Default, page1.Cursor);
		}

		[Fact]
		public void ShapesGoIntoTheBackgroundAndComeBackOnUndo()
		{
			MessageForm form = App.NewMessage(0);
			PageEditor page = form.getSelectedPageEditor();
			int nScale = Singleton.TOOLBOX.getGraphicsScale();
			Singleton.TOOLBOX.setCurrentTool(ToolSelector.ToolType.Rectangle);
			// The coordinates are multiplied by the graphics scale, so the rectangle spans sign
			// pixels (2, 2) to (10, 8).
			App.Drag(page, 2 * nScale, 2 * nScale, 10 * nScale, 8 * nScale);
			Singleton.TOOLBOX.setCurrentTool(ToolSelector.ToolType.Pointer);
			Bitmap bmShapes = page.generateBitmap(false);
			form.backGroundFromShapes();
			Assert.Equal(0, page.GraphicsList.Count);
			// The rectangle's corner pixel is now part of the background, while the composed
			// picture looks the same as it did with the shape.
			Assert.NotEqual(COLOR_BLACK.ToArgb(), Argb(page.getBackground(), 2, 2));
			Assert.Equal(bmShapes.GetPixel(2, 2), page.generateBitmap().GetPixel(2, 2));
			page.Undo();
			Assert.Equal(1, page.GraphicsList.Count);
			Assert.Equal(COLOR_BLACK.ToArgb(), Argb(page.getBackground(), 2, 2));
		}

		[Fact]
		public void NearestSignColourIsTakenAndLowerContrastTurnsDimColoursBlack()
		{
			// Nearest by RGB distance: amber for the dim orange, blue for the blue; at half contrast
			// the distance to black counts half and the dim orange goes black.
			BackgroundEditor editor = OpenWithPhoto(App.NewMessage(0), Halves(60, 32, 30, Color.FromArgb(150, 120, 40), Color.FromArgb(40, 60, 200)));
			Assert.Equal(COLOR_AMBER.ToArgb(), Argb(editor.getMappedBitmap(), 5, 5));
			Assert.Equal(COLOR_BLUE.ToArgb(), Argb(editor.getMappedBitmap(), 50, 5));
			Slider(editor, "contrastSelector").Value = 50;
			Assert.Equal(COLOR_BLACK.ToArgb(), Argb(editor.getMappedBitmap(), 5, 5));
			Assert.Equal(COLOR_BLUE.ToArgb(), Argb(editor.getMappedBitmap(), 50, 5));
			editor.Close();
		}
	}
}
