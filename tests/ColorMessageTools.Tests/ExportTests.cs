using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;
using ColorMessageTools;
using Xunit;

namespace ColorMessageTools.Tests
{
	public class ExportTests
	{
		[Fact]
		public void ExportGivesMultiOfEachPage()
		{
			MessageForm form = App.NewMessage(1);
			PageEditor page = form.getSelectedPageEditor();
			page.getPageProperties().PageOnTime = 3.5M;
			DrawRectangle rectangle = new DrawRectangle(0, 0, 30, 15);
			rectangle.setColor(LanteniaGraphics.ColorSelection.eCOLOR_AMBER);
			page.GraphicsList.Add(rectangle);
			form.pageEditors.addPage().getPageProperties().PageOffTime = 1.2M;
			string szMulti = Encoding.GetEncoding(28591).GetString(form.exportMessage().ToArray());
			Assert.StartsWith("[pt35o6][ms5870,B", szMulti);
			Assert.Contains("[np][pt26o12][ms5870,B", szMulti);
			// Page 1's first row: the rectangle's top edge lights pixels 0 to 10 of 48.
			int nBitmap = szMulti.IndexOf("[ms5870,B") + 13;
			Assert.Equal(new[] { 0xFF, 0xE0, 0, 0, 0, 0 }, Array.ConvertAll(szMulti.Substring(nBitmap, 6).ToCharArray(), c => (int)c));
		}
	
		[Fact]
		public void ExportToPipeWritesTheMessage()
		{
			MessageForm form = App.NewMessage(11);
			string szPipe = "cmt" + Guid.NewGuid().ToString("N");
			using (NamedPipeServerStream server = new NamedPipeServerStream(szPipe, PipeDirection.In))
			{
				Task export = Task.Run(() => form.exportToPipe(szPipe));
				server.WaitForConnection();
				MemoryStream received = new MemoryStream();
				server.CopyTo(received);
				export.Wait();
				Assert.Equal(form.exportMessage().ToArray(), received.ToArray());
			}
		}
	}
}
