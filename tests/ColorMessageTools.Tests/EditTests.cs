/*
 * Drives one message window's page through the toolbox and the Edit menu, then checks the shapes
 * in the selected page's graphics list, their settings, and how Undo and Redo restore them. Each
 * Fact starts from a toolbox from App.Start and a window from App.NewMessage(0). Shapes are drawn
 * by Draw, which picks a tool, drags across the page and goes back to the pointer. Menu commands
 * go through Edit. The list keeps the newest object at index 0: after two rectangles are drawn,
 * RectangleOf(0) is the second one.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ColorMessageTools;
using Xunit;
using static ColorMessageTools.LanteniaGraphics;
using Tools = ColorMessageTools.ToolSelector.ToolType;

namespace ColorMessageTools.Tests
{
	/// <summary>
	/// Drawing with the toolbox's tools and settings, and the Edit menu, on a WVTM-5C page (scale 3).
	/// </summary>
	public class EditTests
	{
		/// <summary>
		/// xUnit builds a new instance of the class for every Fact, so each Fact gets its own
		/// toolbox and message window through these initialisers.
		/// </summary>
		private readonly ToolBox toolBox = App.Start();
		private readonly MessageForm form = App.NewMessage(0);
		/// <summary>
		/// Both are properties, read again on every use, so they follow whichever page is selected
		/// at that moment.
		/// </summary>
		private PageEditor Page => form.getSelectedPageEditor();
		private GraphicsList List => Page.GraphicsList;

		private void Edit(string szItem)
		{
			// Matches the top-level menu and its item by their exact text, mnemonic ampersand
			// included. First throws when nothing matches, which fails the Fact instead of
			// clicking the wrong item.
			ToolStripMenuItem menu = form.MainMenuStrip.Items.Cast<ToolStripMenuItem>().First(m => "&Edit" == m.Text);
			menu.DropDownItems.Cast<ToolStripItem>().First(i => szItem == i.Text).PerformClick();
		}

		private void Draw(Tools eTool, int x1, int y1, int x2, int y2)
		{
			// The tool is put back to Pointer afterwards so that a later App.Drag selects, moves
			// or resizes instead of drawing another shape.
			toolBox.setCurrentTool(eTool);
			App.Drag(Page, x1, y1, x2, y2);
			toolBox.setCurrentTool(Tools.Pointer);
		}

		/// <summary>
		/// The cast throws InvalidCastException if the object at that index is not a DrawRectangle,
		/// for example a group or an ellipse.
		/// </summary>
		private Rectangle RectangleOf(int nIndex) => ((DrawRectangle)List[nIndex]).Rectangle;

		[Fact]
		public void EachToolAddsItsShapeWithToolboxSettings()
		{
			toolBox.getColorSelector().setSelectedColor(ColorSelection.eCOLOR_RED);
			toolBox.setPenWidth(2);
			toolBox.setFilled(true);
			toolBox.setBorderColor(ColorSelection.eCOLOR_GREEN);
			toolBox.setArrowSize(3);
			toolBox.setTriangleType(TriangleDirection.eUP);
			// All eight tools draw over the same span. Delete All at the end of each pass empties
			// the list, so the new shape is always List[0].
			Tools[] aTools = { Tools.Rectangle, Tools.Ellipse, Tools.Line, Tools.Arrow, Tools.Polygon, Tools.Octagon, Tools.Diamond, Tools.Triangle };
			foreach (Tools eTool in aTools)
			{
				Draw(eTool, 30, 15, 120, 75);
				DrawObject o = List[0];
				// The shape's class name holds the tool's name, for example Rectangle in
				// DrawRectangle.
				Assert.Contains(eTool.ToString(), o.GetType().Name);
				Assert.Equal(ColorSelection.eCOLOR_RED, o.getColor());
				Assert.Equal(2, o.getPenWidth());
				Assert.True(o.isFilled());
				Assert.Equal(ColorSelection.eCOLOR_GREEN, o.getBorderColor());
				Assert.Equal(3, o.getArrowSize());
				Assert.Equal(TriangleDirection.eUP, o.getTriangleType());
				Bitmap bm = Page.generateBitmap();
				// Walks the 60 by 32 area one row after another: x is n % 60 and y is n / 60, so n
				// = 61 is pixel (1, 1). At least one pixel must be the fill or the border colour.
				Assert.Contains(Enumerable.Range(0, 60 * 32).Select(n => bm.GetPixel(n % 60, n / 60)),
					c => colorEquals(COLOR_RED, c) || colorEquals(COLOR_GREEN, c));
				Edit("Delete A&ll");
			}
			toolBox.setCurrentTool(Tools.Rectangle);
			// Escape pressed while the Rectangle tool is current must return the toolbox to
			// Pointer.
			App.Key(form, "Down", new KeyEventArgs(Keys.Escape));
			Assert.Equal(Tools.Pointer, toolBox.getCurrentTool());
		}

		/// <summary>
		/// With Shift an arrow snaps to the nearest of the eight directions: just above horizontal
		/// to horizontal, steeply up to straight up. At a new scale it is hit where it is now.
		/// </summary>
		[Fact]
		public void ArrowSnapsToCompassWithShiftAndIsHitAtNewScale()
		{
			App.Key(form, "Down", new KeyEventArgs(Keys.ShiftKey | Keys.Shift));
			// From (30,60) to (120,51) the drag rises 9 over a run of 90, which snaps to
			// horizontal, so the end handle is (120,60). The next drag rises 87 over a run of 3,
			// which snaps to straight up, so it ends at (150,3).
			Draw(Tools.Arrow, 30, 60, 120, 51);
			Draw(Tools.Arrow, 150, 90, 153, 3);
			App.Key(form, "Up", new KeyEventArgs(Keys.ShiftKey));
			// Index 1 is the older, first arrow. Handle 2 is its end point.
			Assert.Equal(new Point(120, 60), List[1].GetHandle(2));
			Assert.Equal(new Point(150, 3), List[0].GetHandle(2));
			// Drawn as the page paints it, then hit.
			using (Graphics g = Graphics.FromImage(new Bitmap(Page.Width, Page.Height)))
				List.Draw(g);
			Assert.Equal(0, List[1].HitTest(new Point(60, 60)));
			// Going from scale 3 to 6 doubles the coordinates: the arrow runs from (60,120) to
			// (240,120). (200,120) lies on it only if the hit region moved with the arrow, since
			// at scale 3 that point is off the line.
			List.reScale(3, 6);
			Assert.Equal(0, List[1].HitTest(new Point(200, 120)));
		}

		[Fact]
		public void PointerSelectsByRectangleMovesAndResizesWithUndo()
		{
			Draw(Tools.Rectangle, 9, 9, 30, 30);
			Draw(Tools.Rectangle, 90, 9, 120, 30);
			// A drag that starts on empty page is a selection rectangle. Only the rectangle at
			// 9..30 lies inside (0,0)-(60,60); the one at 90..120 does not.
			App.Drag(Page, 0, 0, 60, 60);
			Assert.Equal(1, List.SelectionCount);
			Assert.True(List[1].Selected);
			// Starting inside the selected rectangle moves it by (+30,+6): (9,9) becomes (39,15).
			App.Drag(Page, 15, 15, 45, 21);
			Assert.Equal(new Rectangle(39, 15, 21, 21), RectangleOf(1));
			// (60,36) is the moved rectangle's bottom-right corner (39+21, 15+21). Dragging it to
			// (75,45) gives width 75-39 = 36 and height 45-15 = 30.
			App.Drag(Page, 60, 36, 75, 45);
			Assert.Equal(new Rectangle(39, 15, 36, 30), RectangleOf(1));
			// Two undo steps: the first reverts the resize, the second the move.
			Edit("&Undo");
			Edit("&Undo");
			Assert.Equal(new Rectangle(9, 9, 21, 21), RectangleOf(1));
			Assert.Equal(new Rectangle(90, 9, 30, 21), RectangleOf(0));
		}

		[Fact]
		public void GroupMovedThenUngroupedKeepsTheMoveAndUndoes()
		{
			Draw(Tools.Rectangle, 9, 9, 30, 30);
			Draw(Tools.Ellipse, 90, 9, 120, 30);
			Edit("Select &All");
			Edit("&Group");
			DrawGroup group = Assert.IsType<DrawGroup>(List[0]);
			Assert.Equal(1, List.Count);
			Assert.Equal(2, group.NObjects);
			// Moves the group 30 pixels right. After Ungroup the rectangle keeps the move: x goes
			// from 9 to 39.
			App.Drag(Page, 15, 15, 45, 15);
			Edit("U&ngroup");
			Assert.Equal(2, List.SelectionCount);
			Assert.Equal(new Rectangle(39, 9, 21, 21), RectangleOf(1));
			// The three undo steps revert, in order, the ungroup, the move and the grouping.
			Edit("&Undo");
			Assert.IsType<DrawGroup>(List[0]);
			Edit("&Undo");
			Edit("&Undo");
			Assert.Equal(2, List.Count);
			Assert.Equal(new Rectangle(9, 9, 21, 21), RectangleOf(1));
			Edit("&Redo");
			Assert.IsType<DrawGroup>(List[0]);
			Edit("&Redo");
			Assert.Equal(39, List[0].Bounds.X);
			// At scale 3 the moved corner (39,9) becomes (13,3) in the bitmap, and that pixel must
			// not be black.
			Assert.False(colorEquals(COLOR_BLACK, Page.generateBitmap().GetPixel(13, 3)));
		}

		[Fact]
		public void CopyPasteAddsNewObjectsThatUndoRemoves()
		{
			Draw(Tools.Rectangle, 9, 9, 30, 30);
			int nID = List[0].ID;
			Edit("Select &All");
			Edit("&Copy");
			Edit("&Paste");
			Assert.Equal(2, List.Count);
			Assert.True(List[0].Selected);
			// The pasted copy goes to index 0, selected, with an ID of its own and the same
			// rectangle as the original.
			Assert.NotEqual(nID, List[0].ID);
			Assert.Equal(RectangleOf(1), RectangleOf(0));
			Edit("&Undo");
			Assert.Equal(1, List.Count);
			Assert.Equal(nID, List[0].ID);
		}

		/// <summary>
		/// The dialog opens once the double click's button is up; the timer picks red and presses OK.
		/// </summary>
		[Fact]
		public void DoubleClickOpensPropertiesOnReleaseAndOkAppliesWithUndo()
		{
			toolBox.getColorSelector().setSelectedColor(ColorSelection.eCOLOR_AMBER);
			Draw(Tools.Rectangle, 9, 9, 30, 30);
			string szEvent = null;
			string szOpenedIn = null;
			// A Windows Forms timer ticks only while a message loop runs, so it finds the dialog
			// inside the dialog's own modal loop. szEvent then still names the mouse event that
			// opened it.
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (o, e) =>
			{
				ImagePropertiesDialog dlg = Application.OpenForms.OfType<ImagePropertiesDialog>().FirstOrDefault();
				if (null == dlg)
					return;
				szOpenedIn = szEvent;
				((ComboBox)App.Field(dlg, "cmbColor")).SelectedIndex = 4;
				((Button)App.Field(dlg, "btnOK")).PerformClick();
			};
			timer.Start();
			// A single click followed by a double click at the same point. Only the release of the
			// double click may open the dialog, so szOpenedIn must read "Up2".
			foreach (int nClicks in new[] { 1, 2 })
			{
				szEvent = "Down" + nClicks;
				App.Mouse(Page, "Down", 15, 15, nClicks);
				szEvent = "Up" + nClicks;
				App.Mouse(Page, "Up", 15, 15, nClicks);
			}
			timer.Stop();
			Assert.Equal("Up2", szOpenedIn);
			Assert.Equal(ColorSelection.eCOLOR_RED, List[0].getColor());
			Edit("&Undo");
			Assert.Equal(ColorSelection.eCOLOR_AMBER, List[0].getColor());
		}

		[Fact]
		public void DeleteAndDeleteAllUndo()
		{
			Draw(Tools.Rectangle, 9, 9, 30, 30);
			Draw(Tools.Ellipse, 90, 9, 120, 30);
			int nFront = List[0].ID;
			Edit("Delete A&ll");
			Assert.Equal(0, List.Count);
			Edit("&Undo");
			Assert.Equal(2, List.Count);
			// Undo brings back the stacking order as well as the objects.
			Assert.Equal(nFront, List[0].ID);
			// The click at (15,15) selects the rectangle, which is at index 1 behind the ellipse.
			// Deleting it leaves the ellipse, still at the front.
			App.Mouse(Page, "Down", 15, 15);
			App.Mouse(Page, "Up", 15, 15);
			Edit("&Delete");
			Assert.Equal(nFront, List[0].ID);
			Assert.Equal(1, List.Count);
		}

		[Fact]
		public void BringToFrontAndSendToBackWithUndo()
		{
			Draw(Tools.Rectangle, 9, 9, 30, 30);
			Draw(Tools.Rectangle, 60, 9, 90, 30);
			Draw(Tools.Rectangle, 120, 9, 150, 30);
			// Front to back: index 0 is the rectangle drawn last (x 120) and index 2 is the first
			// (x 9).
			int[] aOrder = { List[0].ID, List[1].ID, List[2].ID };
			// Selects the first-drawn rectangle, at the back. Bring to Front moves it to index 0.
			App.Mouse(Page, "Down", 15, 15);
			App.Mouse(Page, "Up", 15, 15);
			Edit("Bring to &Front");
			Assert.Equal(aOrder[2], List[0].ID);
			Edit("&Undo");
			Assert.Equal(aOrder, new[] { List[0].ID, List[1].ID, List[2].ID });
			// Selects the front rectangle, aOrder[0]. Send to Back puts it at index 2.
			App.Mouse(Page, "Down", 125, 15);
			App.Mouse(Page, "Up", 125, 15);
			Edit("Send to &Back");
			Assert.Equal(aOrder[0], List[2].ID);
			// The clone must keep the same objects in the same front-to-back order.
			GraphicsList copy = List.clone();
			Assert.Equal(new[] { List[0].ID, List[1].ID, List[2].ID }, new[] { copy[0].ID, copy[1].ID, copy[2].ID });
		}

		/// <summary>
		/// The dialog shows the text's font and a shape's fill as they are; Cancel brings back the
		/// font and the text as typed, in mixed case.
		/// </summary>
		[Fact]
		public void PropertiesDialogShowsObjectAsItIsAndCancelRestoresIt()
		{
			// The second constructor argument is the font index that the font combo shows.
			DrawText text = new DrawText("", 7, 9, 9);
			text.setUpperCase(false);
			text.Replace("Mixed");
			List.Add(text);
			ImagePropertiesDialog dlg = new ImagePropertiesDialog(text, Page);
			dlg.Show();
			ComboBox cmbFont = (ComboBox)App.Field(dlg, "cmbFont");
			Assert.Equal(7, cmbFont.SelectedIndex);
			// A change in the dialog reaches the text at once, before OK or Cancel.
			cmbFont.SelectedIndex = 2;
			Assert.Equal(2, text.getFont());
			((Button)App.Field(dlg, "btnCancel")).PerformClick();
			dlg.Close();
			Assert.Equal(7, text.getFont());
			Assert.Equal("Mixed", text.getText());
			DrawRectangle rect = new DrawRectangle(30, 9, 15, 15);
			rect.setFilled(false);
			// This dialog is never shown; the checkbox already holds the shape's fill from
			// construction.
			dlg = new ImagePropertiesDialog(rect, Page);
			Assert.False(((CheckBox)App.Field(dlg, "checkFilled")).Checked);
			Assert.False(dlg.isFilled());
			dlg.Dispose();
		}

		[Fact]
		public void SelectionShowsInToolboxAndToolboxChangesItWithUndo()
		{
			toolBox.getColorSelector().setSelectedColor(ColorSelection.eCOLOR_AMBER);
			toolBox.setPenWidth(1);
			toolBox.setTriangleType(TriangleDirection.eDOWN);
			Draw(Tools.Triangle, 9, 9, 60, 30);
			// No shape is selected here, so the new width 4 must not reach the triangle drawn with
			// width 1.
			toolBox.setPenWidth(4);
			App.Mouse(Page, "Down", 30, 18);
			App.Mouse(Page, "Up", 30, 18);
			// Selecting the triangle loads its width 1 into the toolbox, and the shape keeps that
			// width.
			Assert.Equal(1, toolBox.getPenWidth());
			Assert.Equal(1, List[0].getPenWidth());
			// Clearing Dirty first lets the check below prove that the toolbox changes marked the
			// document.
			form.getDocManager().Dirty = false;
			toolBox.getColorSelector().setSelectedColor(ColorSelection.eCOLOR_BLUE);
			toolBox.setTriangleType(TriangleDirection.eUP);
			Assert.Equal(ColorSelection.eCOLOR_BLUE, List[0].getColor());
			Assert.Equal(TriangleDirection.eUP, List[0].getTriangleType());
			Assert.True(form.getDocManager().Dirty);
			// The colour and the direction were recorded as two separate undo steps. Undo reverts
			// the later one, the direction; a second Undo after the Redo is needed to reach the
			// colour.
			Edit("&Undo");
			Assert.Equal(TriangleDirection.eDOWN, List[0].getTriangleType());
			Edit("&Redo");
			Assert.Equal(TriangleDirection.eUP, List[0].getTriangleType());
			Edit("&Undo");
			Edit("&Undo");
			Assert.Equal(ColorSelection.eCOLOR_AMBER, List[0].getColor());
		}
	}
}
