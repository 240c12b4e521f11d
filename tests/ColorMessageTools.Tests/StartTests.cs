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
