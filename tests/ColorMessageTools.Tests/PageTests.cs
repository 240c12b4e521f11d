/*
 * Exercises the Page menu of a message window: adding pages up to the model's grid, deleting them,
 * page times from the toolbox and the properties dialog, playback, and magnification. Commands are
 * run through Command, which clicks a Page menu item by its exact text. Most Facts start from
 * ThreePages, whose rectangle sits in a different place on each page, so pixels and positions show
 * which page is which.
 */
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ColorMessageTools;
using Xunit;

namespace ColorMessageTools.Tests
{
	public class PageTests
	{
		private static void Command(MessageForm form, string szText)
		{
			// First throws if the menu or the item text, with its ampersand, is not found.
			ToolStripMenuItem menu = (ToolStripMenuItem)form.MainMenuStrip.Items.Cast<ToolStripItem>().First(i => "&Page" == i.Text);
			menu.DropDownItems.Cast<ToolStripItem>().First(i => szText == i.Text).PerformClick();
		}

		/// <summary>
		/// A WVMBM-10 (48 wide) message of three pages, a rectangle on each page at a different place.
		/// </summary>
		private static MessageForm ThreePages()
		{
			MessageForm form = App.NewMessage(4);
			Command(form, "&Add Page");
			Command(form, "&Add Page");
			for (int i = 0; i < 3; i++)
			{
				// The rectangles are at x 9, 39 and 69, 30 apart, so a pixel at one page's spot is
				// black on the other pages.
				DrawRectangle rect = new DrawRectangle(9 + 30 * i, 9, 15, 15);
				rect.setColor(LanteniaGraphics.ColorSelection.eCOLOR_AMBER);
				form.pageEditors.getByIndex(i).GraphicsList.Add(rect);
			}
			return form;
		}

		[Fact]
		public void PagesAreAddedUpToTheGridAndNoFurther()
		{
			// Each pair is a model index and the most pages it holds: 10 for model 4 and 6 for
			// model 3. Twelve Add Page commands go past both.
			foreach (int[] model in new[] { new[] { 4, 10 }, new[] { 3, 6 } })
			{
				MessageForm form = App.NewMessage(model[0]);
				for (int i = 0; i < 12; i++)
					Command(form, "&Add Page");
				Assert.Equal(model[1], form.pageEditors.getCount());
				PageEditor last = form.pageEditors.getByIndex(model[1] - 1);
				Assert.Same(last, form.getSelectedPageEditor());
				// Pages sit in two rows of n/2, 3 pixels apart. The last page is at column n/2-1
				// of the second row, so x = 3 + (n/2-1)(Width+3), which equals Width(n/2-1) +
				// 3n/2; for n = 10 this is 4 Widths + 15. y is 18 + Height + 3.
				Assert.Equal(new Point(last.Width * (model[1] / 2 - 1) + 3 * model[1] / 2, last.Height + 21), last.Location);
			}
		}

		[Fact]
		public void DeletedPagesNeighboursMoveUpAndOnePageStays()
		{
			MessageForm form = ThreePages();
			PageEditor second = form.pageEditors.getByIndex(1), third = form.pageEditors.getByIndex(2);
			Point cell = second.Location;
			// Clicking a page selects it, so Delete Page removes the second page.
			App.Mouse(second, "Down", 1, 1);
			App.Mouse(second, "Up", 1, 1);
			Command(form, "&Delete Page");
			Assert.Equal(2, form.pageEditors.getCount());
			Assert.Same(third, form.pageEditors.getByIndex(1));
			// The third page moves into the deleted page's cell, and the selection goes to the
			// first page.
			Assert.Equal(cell, third.Location);
			Assert.Same(form.pageEditors.getByIndex(0), form.getSelectedPageEditor());
			Command(form, "&Delete Page");
			Command(form, "&Delete Page");
			// The last two deletes leave one page; a message keeps at least one.
			Assert.Equal(1, form.pageEditors.getCount());
		}

		[Fact]
		public void SelectedPageTakesTimesFromToolboxAndPageProperties()
		{
			MessageForm form = ThreePages();
			PageEditor second = form.pageEditors.getByIndex(1), third = form.pageEditors.getByIndex(2);
			form.setSelectedPageEditor(second);
			// Sets the times of the page that is selected now, the second. Selecting the third
			// page afterwards must not carry those times over.
			Singleton.TOOLBOX.setPageData(2, 5.0M, 1.0M);
			form.setSelectedPageEditor(third);
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += (o, e) =>
			{
				Form dlg = Application.OpenForms.OfType<PagePropertiesDialog>().FirstOrDefault();
				if (null == dlg) return;
				// Stopped before anything else so the dialog is filled and confirmed only once.
				timer.Stop();
				((Control)App.Field(dlg, "textBoxPageOn")).Text = "4.5";
				((Control)App.Field(dlg, "textBoxPageOff")).Text = "0";
				((Button)App.Field(dlg, "btPagePropertiesOK")).PerformClick();
			};
			timer.Start();
			Command(form, "Page &Properties...");
			Assert.Equal(5.0M, second.getPageOnTime());
			Assert.Equal(1.0M, second.getPageOffTime());
			Assert.Equal(4.5M, third.getPageOnTime());
			Assert.Equal(0M, third.getPageOffTime());
			// The first page was never changed and keeps the default on time of 2.6.
			Assert.Equal(2.6M, form.pageEditors.getByIndex(0).getPageOnTime());
			form.setSelectedPageEditor(second);
			Assert.Equal(5.0M, second.getPageOnTime());
			// Another message window opening leaves this one's page times alone.
			Singleton.TOOLBOX.newMessage(1, false);
			Assert.Equal(5.0M, second.getPageOnTime());
		}

		[Fact]
		public void PlayShowsEachRenderedPageWithItsTimesAndSteps()
		{
			MessageForm form = ThreePages();
			form.pageEditors.getByIndex(1).getPageProperties().PageOnTime = 5.0M;
			// btnPlay_Click is private, so it is invoked through reflection with null sender and
			// arguments.
			typeof(ToolBox).GetMethod("btnPlay_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Singleton.TOOLBOX, new object[] { null, null });
			PlaybackDialog dlg = Application.OpenForms.OfType<PlaybackDialog>().Last();
			ArrayList bmPages = (ArrayList)App.Field(dlg, "bmPages");
			Assert.Equal(3, bmPages.Count);
			for (int i = 0; i < 3; i++)
			{
				Bitmap bm = (Bitmap)bmPages[i];
				// The frames are the full page at scale 3: 48*3 by 30*3.
				Assert.Equal(new Size(48 * 3, 30 * 3), bm.Size);
				Assert.NotEqual(Color.Black.ToArgb(), bm.GetPixel(9 + 30 * i, 9).ToArgb());
				Assert.Equal(Color.Black.ToArgb(), bm.GetPixel(9 + 30 * ((i + 1) % 3), 9).ToArgb());
			}
			// On times are 2.6, the page set to 5.0, 2.6; all off times keep the default 0.6.
			Assert.Equal(new[] { 2.6M, 5.0M, 2.6M }, (decimal[])App.Field(dlg, "nOnTimes"));
			Assert.Equal(new[] { 0.6M, 0.6M, 0.6M }, (decimal[])App.Field(dlg, "nOffTimes"));
			((Button)App.Field(dlg, "btnBackStep")).PerformClick();
			// Stepping back from the first frame wraps to the last, and stepping on from there
			// wraps back to the first.
			Assert.Same(bmPages[2], App.Field(dlg, "bmCurrentPage"));
			((Button)App.Field(dlg, "btnSingleStep")).PerformClick();
			Assert.Same(bmPages[0], App.Field(dlg, "bmCurrentPage"));
			// A page shown for no time at all still plays.
			form.pageEditors.getByIndex(0).getPageProperties().PageOnTime = 0M;
			((Button)App.Field(dlg, "btnPlay")).PerformClick();
			Assert.True(((Button)App.Field(dlg, "btnStop")).Enabled);
			((Button)App.Field(dlg, "btnStop")).PerformClick();
			dlg.Close();
		}

		[Fact]
		public void MagnificationResizesPagesAndMovesShapes()
		{
			MessageForm form = ThreePages();
			form.Show();
			MagnificationSelector selector = form.Controls.OfType<MagnificationSelector>().Single();
			PageEditor third = form.pageEditors.getByIndex(2);
			PageEditor first = form.pageEditors.getByIndex(0);
			form.setSelectedPageEditor(first);
			first.GraphicsList.SelectAll();
			DrawGroup group = form.CommandCreateGroup();
			Singleton.TOOLBOX.setCurrentTool(ToolSelector.ToolType.Pointer);
			// Drags the group of the first page's rectangle 30 to the right, so it starts at x 39.
			App.Drag(first, 12, 12, 42, 12);
			Assert.Equal(new Rectangle(39, 9, 15, 15), group.Bounds);
			int nHeight = form.ClientSize.Height;
			// Going from scale 3 to 2 multiplies coordinates by 2/3: 39 becomes 26, 9 becomes 6
			// and 15 becomes 10.
			selector.setMagnification(2);
			Assert.Equal(new Rectangle(26, 6, 10, 10), group.Bounds);
			Assert.Equal(2, Singleton.TOOLBOX.getGraphicsScale());
			Assert.Equal(2, form.getGraphicsScale());
			// At scale 2 a page is 96 by 60. The third page is in column 2: x = 3 + 2 * (96 + 3) =
			// 201 = 4*48 + 9.
			Assert.Equal(new Rectangle(4 * 48 + 9, 18, 2 * 48, 2 * 30), third.Bounds);
			Assert.Equal(new Rectangle(46, 6, 10, 10), ((DrawRectangle)third.GraphicsList[0]).Rectangle);
			// With only three pages there is one row, whose height drops from 30*3 = 90 to 30*2 =
			// 60, so the window is 30 pixels shorter.
			Assert.Equal(nHeight - 30, form.ClientSize.Height);
			selector.setMagnification(3);
			Assert.Equal(new Rectangle(69, 9, 15, 15), ((DrawRectangle)third.GraphicsList[0]).Rectangle);
			Assert.Equal(3 * 48, third.Width);
			// The row of buttons shown has no 6X: the value is kept, the scale stays.
			selector.setMagnification(6);
			Assert.Equal(6, selector.getMagnification());
			Assert.Equal(3, form.getGraphicsScale());
			form.Hide();
		}
	}
}
