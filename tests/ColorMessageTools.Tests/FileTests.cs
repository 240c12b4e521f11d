/*
 * Saves message windows with BinaryFormatter and opens them again through the toolbox, then checks
 * that every page comes back alike. Describe turns a page into one string so that a single
 * equality check covers times, background and shapes. Also checks that an unreadable file is
 * reported without changing the active window, and that templates hold only the selected shapes
 * and insert them as one group.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using ColorMessageTools;
using Xunit;
using static ColorMessageTools.LanteniaGraphics;

namespace ColorMessageTools.Tests
{
	public class FileTests
	{
		private static string Describe(PageEditor pe)
		{
			// Page times first, then each background pixel's ARGB value column by column, then one
			// entry per object: its type, bounds, colour, pen, fill, border, arrow size and
			// triangle direction. Text and font are added only for a DrawText; t?. yields null for
			// other objects.
			StringBuilder sb = new StringBuilder(pe.getPageOnTime() + " " + pe.getPageOffTime() + ";");
			Bitmap bm = pe.getBackground();
			for (int x = 0; x < bm.Width; x++)
				for (int y = 0; y < bm.Height; y++)
					sb.Append(bm.GetPixel(x, y).ToArgb()).Append(',');
			for (int i = 0; i < pe.GraphicsList.Count; i++)
			{
				DrawObject o = pe.GraphicsList[i];
				DrawText t = o as DrawText;
				sb.Append(string.Join(" ", o.GetType().Name, o.Bounds, o.getColor(), o.getPenWidth(), o.isFilled(), Field(o, "eBorderColor"),
					o.getArrowSize(), Field(o, "eTriangleDirection"), t?.getText(), t?.getFont())).Append(';');
			}
			return sb.ToString();
		}

		private static object Field(DrawObject o, string szName)
		{
			// Reads a non-public instance field declared on LanteniaGraphics, so o must be of that
			// type. GetField returns null for an unknown name, and GetValue then throws.
			return typeof(LanteniaGraphics).GetField(szName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
		}

		[Fact]
		public void SavedMessageOpensWithSamePagesShapesAndBackground()
		{
			ToolBox toolBox = App.Start();
			MessageForm form = App.NewMessage(1);
			PageEditor page2 = form.pageEditors.addPage();
			page2.getPageProperties().PageOnTime = 4.5M;
			page2.getPageProperties().PageOffTime = 0.2M;
			Bitmap bm = page2.getBackground();
			bm.SetPixel(5, 7, COLOR_AMBER);
			PageEditor page1 = form.getSelectedPageEditor();
			// These page settings are set before the drag, so the rectangle is drawn filled with
			// an amber border. The arrow that follows gets arrow size 3 and pen width 2.
			page1.bActiveFill = true;
			page1.eBorderColor = ColorSelection.eCOLOR_AMBER;
			toolBox.setCurrentTool(ToolSelector.ToolType.Rectangle);
			App.Drag(page1, 3, 6, 33, 27);
			page1.nArrowSize = 3;
			page1.nActivePenWidth = 2;
			toolBox.setCurrentTool(ToolSelector.ToolType.Arrow);
			App.Drag(page1, 60, 30, 120, 30);
			page2.eTriangleType = TriangleDirection.eUP;
			page2.eActiveColor = ColorSelection.eCOLOR_RED;
			toolBox.setCurrentTool(ToolSelector.ToolType.Triangle);
			App.Drag(page2, 9, 36, 39, 66);
			page2.GraphicsList.Add(new DrawText("HI", 2, 90, 45));
			// A fixed name in the temp folder. The opened window takes it as its title.
			string szFile = Path.Combine(Path.GetTempPath(), "FileTests.wgr");
			using (Stream stream = File.Create(szFile))
			{
				new BinaryFormatter().Serialize(stream, form);
			}

			// Opens the saved file into a new window rather than reusing form, hence the NotSame
			// check.
			toolBox.OpenDocument(szFile);

			MessageForm opened = toolBox.getActiveForm();
			Assert.NotSame(form, opened);
			Assert.Equal("WMMB", opened.getSignModel().Model);
			Assert.Equal(1, opened.getSignIndex());
			Assert.Equal("FileTests.wgr", opened.Text);
			// The opened window must be placed clear of the toolbox.
			Assert.False(opened.Bounds.IntersectsWith(toolBox.Bounds));
			Assert.Same(opened.pageEditors.getByIndex(0), opened.getSelectedPageEditor());
			Assert.Equal(2, opened.pageEditors.getCount());
			for (int i = 0; i < 2; i++)
			{
				Assert.Equal(Describe(form.pageEditors.getByIndex(i)), Describe(opened.pageEditors.getByIndex(i)));
			}
			opened.Close();

			// The page list alone comes back through its own constructor with its colours and grid.
			MemoryStream pages = new MemoryStream();
			new BinaryFormatter().Serialize(pages, form.pageEditors);
			pages.Position = 0;
			PageEditorList list = (PageEditorList)new BinaryFormatter().Deserialize(pages);
			Assert.Equal(form.pageEditors.getByIndex(1).Location, list.getByIndex(1).Location);
			Assert.Equal(1, App.Field(list, "nColors"));
		}

		/// <summary>
		/// The failure is reported in a message box; the timer closes it as a user would.
		/// </summary>
		[Fact]
		public void FileThatIsNotAMessageReportsOpenFailure()
		{
			ToolBox toolBox = App.Start();
			MessageForm active = App.NewMessage(0);
			// The window count is taken before opening, so the check at the end shows that the
			// failed open leaves no window behind.
			int nForms = Application.OpenForms.Count;
			string szFile = Path.Combine(Path.GetTempPath(), "NotAMessage.wgr");
			File.WriteAllText(szFile, "not a message");
			string szShown = null;
			Timer timer = new Timer { Interval = 200 };
			// The message box runs its own modal loop, in which this Windows Forms timer still
			// ticks. It records the box's title and closes it so that OpenDocument can return.
			timer.Tick += (o, e) =>
			{
				foreach (Form f in Application.OpenForms)
				{
					if (f.Modal)
					{
						szShown = f.Text;
						f.Close();
						break;
					}
				}
			};
			timer.Start();

			toolBox.OpenDocument(szFile);

			timer.Stop();
			Assert.NotNull(szShown);
			Assert.Same(active, toolBox.getActiveForm());
			Assert.Equal(nForms, Application.OpenForms.Count);
		}

		[Fact]
		public void TemplateHoldsSelectionAndInsertsAsGroupUntilUndone()
		{
			ToolBox toolBox = App.Start();
			MessageForm form = App.NewMessage(1);
			PageEditor page = form.getSelectedPageEditor();
			toolBox.setCurrentTool(ToolSelector.ToolType.Rectangle);
			App.Drag(page, 3, 3, 15, 12);
			App.Drag(page, 18, 3, 30, 15);
			App.Drag(page, 60, 30, 90, 60);
			// The newest object is at index 0, so indexes 1 and 2 are the second and first
			// rectangles drawn; the one at (60,30) stays unselected.
			page.GraphicsList[1].Selected = true;
			page.GraphicsList[2].Selected = true;
			MemoryStream stream = new MemoryStream();
			// Only the selected shapes are written while the flag is set. It is cleared right
			// after so that later saves write whole pages.
			toolBox.saveOnlySelectedGraphics = true;
			new BinaryFormatter().Serialize(stream, form);
			toolBox.saveOnlySelectedGraphics = false;
			stream.Position = 0;
			MessageForm template = (MessageForm)new BinaryFormatter().Deserialize(stream);
			Assert.Equal(1, template.pageEditors.getCount());
			GraphicsList list = template.selectedPageEditor.GraphicsList;
			Assert.Equal(2, list.Count);
			// The template keeps the two shapes in their page order.
			Assert.Equal(page.GraphicsList[1].Bounds, list[0].Bounds);
			Assert.Equal(page.GraphicsList[2].Bounds, list[1].Bounds);
			string szDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(szDir);
			File.WriteAllBytes(Path.Combine(szDir, "two.wgt"), stream.ToArray());
			TemplateSelectionForm.saveTemplateDirectory(szDir);
			toolBox.showTemplateSelectionForm();
			TemplateSelectionForm.Instance.refresh();
			Assert.NotNull(TemplateSelectionForm.Instance.templateButtons[0].Image);
			// Writing the same file again and refreshing must still give the first button an
			// image.
			File.WriteAllBytes(Path.Combine(szDir, "two.wgt"), stream.ToArray());
			TemplateSelectionForm.Instance.refresh();
			Assert.NotNull(TemplateSelectionForm.Instance.templateButtons[0].Image);
			// Clicking a template button selects the Template tool; the next mouse down on a page
			// places the template there.
			TemplateSelectionForm.Instance.templateButtons[0].PerformClick();
			TemplateSelectionForm.Instance.Hide();
			Assert.Equal(ToolSelector.ToolType.Template, toolBox.getCurrentTool());
			int nBefore = page.GraphicsList.Count;

			App.Mouse(page, "Down", 61, 31);

			DrawGroup inserted = Assert.IsType<DrawGroup>(page.GraphicsList[0]);
			Assert.Equal(nBefore + 1, page.GraphicsList.Count);
			Assert.Equal(2, inserted.NObjects);
			// The two rectangles span x 3..30 and y 3..15, giving 27 by 12. A press at (61,31)
			// puts the group's corner at (60,30).
			Assert.Equal(new Rectangle(60, 30, 27, 12), inserted.Bounds);
			// Inserting the template takes two undo steps before the page is back to its earlier
			// count.
			page.Undo();
			page.Undo();
			Assert.Equal(nBefore, page.GraphicsList.Count);

			// A file in the folder that holds anything but a message window is refused unread.
			string szOther = Path.Combine(szDir, "other.wgt");
			using (Stream other = File.Create(szOther))
			{
				new BinaryFormatter().Serialize(other, new StringBuilder("not a template"));
			}
			try
			{
				// The file is deleted in finally so that the shared template folder holds only
				// valid templates for later refreshes.
				Assert.Throws<SerializationException>(() => TemplateSelectionForm.Instance.refresh());
			}
			finally
			{
				File.Delete(szOther);
			}
		}
	}
}
