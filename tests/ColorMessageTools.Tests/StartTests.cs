using System;
using System.Windows.Forms;
using ColorMessageTools;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ColorMessageTools.Tests
{
	/// <summary>
	/// The toolbox started as Program starts it, shared by the tests that need a running program.
	/// </summary>
	public static class App
	{
		private static ToolBox toolBox;
		public static MessageForm FirstForm;

		public static ToolBox Start()
		{
			if (null == toolBox)
			{
				new Singleton("", "");
				toolBox = Singleton.TOOLBOX;
				toolBox.Show();
				Application.DoEvents();
				FirstForm = toolBox.getActiveForm();
			}
			return toolBox;
		}

		/// <summary>
		/// Sends a mouse event ("Down", "Move", "Up") to the page as a user's mouse would.
		/// </summary>
		public static void Mouse(Control control, string szEvent, int x, int y, int nClicks = 1, MouseButtons button = MouseButtons.Left)
		{
			typeof(Control).GetMethod("OnMouse" + szEvent, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.Invoke(control, new object[] { new MouseEventArgs(button, nClicks, x, y, 0) });
		}

		/// <summary>
		/// Sends a key event ("Down", "Up", "Press") to a control as the keyboard would.
		/// </summary>
		public static void Key(Control control, string szEvent, EventArgs e)
		{
			typeof(Control).GetMethod("OnKey" + szEvent, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.Invoke(control, new object[] { e });
		}

		/// <summary>
		/// A drag with the left button from one point to another, as the current tool sees it.
		/// </summary>
		public static void Drag(Control control, int x1, int y1, int x2, int y2)
		{
			Mouse(control, "Down", x1, y1);
			Mouse(control, "Move", (x1 + x2) / 2, (y1 + y2) / 2);
			Mouse(control, "Move", x2, y2);
			Mouse(control, "Up", x2, y2);
		}

		/// <summary>
		/// A private field of a form, such as a control that a user clicks or reads.
		/// </summary>
		public static object Field(object o, string szName)
		{
			return o.GetType().GetField(szName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(o);
		}

		public static MessageForm NewMessage(int nModel)
		{
			MessageForm form = Start().newMessage(nModel, false);
			Singleton.TOOLBOX.setActiveMessageForm(form);
			return form;
		}
	}

	public class StartTests
	{
		[Fact]
		public void ToolboxStartsWithMessageWindowForFirstModel()
		{
			ToolBox toolBox = App.Start();
			Assert.Contains("Version", toolBox.Text);
			MessageForm form = App.FirstForm;
			Assert.Equal("WVTM-5C", form.getSignModel().Model);
			Assert.Equal(5, form.getSignColors());
			Assert.Equal(1, form.pageEditors.getCount());
			PageEditor page = form.getSelectedPageEditor();
			Assert.Same(form.pageEditors.getByIndex(0), page);
			Assert.Equal(60 * 3, page.Width);
			Assert.Equal(32 * 3, page.Height);
		}

		[Fact]
		public void NewMessageOpensWindowOfModelSize()
		{
			MessageForm wemb = App.NewMessage(3);
			MessageForm spdt = App.NewMessage(11);
			int nScale = Singleton.TOOLBOX.getGraphicsScale();
			Assert.Equal(72 * nScale, wemb.getSelectedPageEditor().Width);
			Assert.Equal(40 * nScale, wemb.getSelectedPageEditor().Height);
			Assert.Equal(1, wemb.getSignColors());
			Assert.Equal(24 * nScale, spdt.getSelectedPageEditor().Width);
			Assert.Equal("WSPDT", spdt.Text);
		}

		/// <summary>
		/// No window manager here, so no window is activated: the toolbox follows new windows and clicks.
		/// </summary>
		[Fact]
		public void ToolboxFollowsNewWindowAndClickedPageAndPlacesWindowsBesideIt()
		{
			ToolBox toolBox = App.Start();
			MessageForm five = toolBox.newMessage(0);
			toolBox.setPageData(1, 4.5M, 0.6M);
			MessageForm one = toolBox.newMessage(1);
			Assert.Same(one, toolBox.getActiveForm());
			Assert.Equal(2.6M, ((NumericUpDown)App.Field(toolBox, "numericUpDownPageOnTime")).Value);
			Assert.False(((Button)App.Field(toolBox.getColorSelector(), "btRedSelect")).Enabled);
			Assert.Equal(toolBox.Top, one.Top);
			Assert.False(one.Bounds.IntersectsWith(toolBox.Bounds));
			App.Mouse(five.getSelectedPageEditor(), "Down", 3, 3);
			App.Mouse(five.getSelectedPageEditor(), "Up", 3, 3);
			Assert.Same(five, toolBox.getActiveForm());
			Assert.Equal(4.5M, ((NumericUpDown)App.Field(toolBox, "numericUpDownPageOnTime")).Value);
			Assert.True(((Button)App.Field(toolBox.getColorSelector(), "btRedSelect")).Enabled);
		}

		[Fact]
		public void IntensityPerColorSelectorReportsChangedChoice()
		{
			IntensityPerColorSelector selector = new IntensityPerColorSelector();
			LanteniaGraphics.ColorSelection eColor = LanteniaGraphics.ColorSelection.eCOLOR_NONE;
			int nIndex = -1;
			selector.setIntensities(3, 3, 3, 3, 3);
			selector.setIntensityPerColorSelectorCallback((c, n) => { eColor = c; nIndex = n; });
			selector.setIntensities(3, 3, 3, 3, 1);
			Assert.Equal(LanteniaGraphics.ColorSelection.eCOLOR_BLUE, eColor);
			Assert.Equal(2, nIndex);
		}
	}
}
