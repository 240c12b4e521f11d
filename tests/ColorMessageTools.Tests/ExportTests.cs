/*
 * Checks each way a message leaves the editor: as MULTI bytes parsed back by N_MULTI, as files
 * written through the export dialog, to a sign process over TCP, and through a named pipe.
 * Wherever the output is compared, it must match exportMessage byte for byte. The IP sends go
 * through SendThroughDialog, which fills the dialog's fields and pumps the message loop until the
 * connection status shows the expected ending.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using ColorMessageTools;
using NorviTra.NTCIP;
using Xunit;

namespace ColorMessageTools.Tests
{
	public class ExportTests
	{
		[Fact]
		public void ExportedMultiParsesBackToPagesAndTimes()
		{
			// A sign 60 wide: each row ends in a byte of only 4 pixels, lit here on the right.
			MessageForm form = App.NewMessage(6);
			PageEditor page = form.getSelectedPageEditor();
			// 3.5 seconds is written as 35 tenths, hence [pt35. The first page keeps the default
			// off time of 0.6, hence o6.
			page.getPageProperties().PageOnTime = 3.5M;
			foreach (int x in new[] { 0, 156 })
			{
				DrawRectangle rectangle = new DrawRectangle(x, 0, 30, 15);
				rectangle.setColor(LanteniaGraphics.ColorSelection.eCOLOR_AMBER);
				page.GraphicsList.Add(rectangle);
			}
			// Gives the second page an off time of 1.2 s, which is checked after PgNext.
			form.pageEditors.addPage().getPageProperties().PageOffTime = 1.2M;
			byte[] aMulti = form.exportMessage().ToArray();
			// Code page 28591 (ISO-8859-1) maps every byte to one character, so the bytes can be
			// compared as text.
			Assert.StartsWith("[pt35o6][ms5870,B", Encoding.GetEncoding(28591).GetString(aMulti));

			N_MULTI multi = new N_MULTI(aMulti, new TMIB.MStatus(1), TMIB.MType.CHANGE, 1);
			Assert.Equal(2, multi.m_aPgs.Count);
			multi.PgFirst();
			// The on time comes back scaled by ten million: 3.5 becomes 35000000, and the 1.2 s
			// off time below becomes 12000000.
			Assert.Equal(35000000, multi.m_oPgCur.iT1);
			// Each sign pixel shows 2 by 2 on the page image, lit where the page's own bitmap is.
			Bitmap bmpPage = page.generateBitmap(false), bmpShown = multi.GetCurrentPageImage(2);
			for (int x = 0; x < bmpPage.Width; x++)
				for (int y = 0; y < bmpPage.Height; y++)
					Assert.Equal(Color.Black.ToArgb() != bmpPage.GetPixel(x, y).ToArgb(), 1 == MultiTests.LitPixels(bmpShown, new Rectangle(2 * x, 2 * y, 1, 1)));
			multi.PgNext();
			Assert.Equal(12000000, multi.m_oPgCur.iT0);
		}

		[Fact]
		public void ExportToFileWritesCMessageAndPageImages()
		{
			MessageForm form = App.NewMessage(0);
			form.pageEditors.addPage();
			ExportToFileDialog dialog = new ExportToFileDialog();
			dialog.Show();
			((NumericUpDown)dialog.Controls["numericUpDownMessageNumber"]).Value = 7;
			((CheckBox)dialog.Controls["cbSaveToJPEG"]).Checked = true;
			((Button)dialog.Controls["butMessageNumOK"]).PerformClick();
			// A folder named by a new GUID keeps runs from reading each other's files.
			string szFolder = Path.Combine(Path.GetTempPath(), "export" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(szFolder);
			form.exportToFile(szFolder, dialog.getMessageNum(), dialog.getSaveAsCMessage(), dialog.getSaveAsJPEG());
			// Message number 7 becomes C007 in the file name. A page image is named with its page
			// number after an underscore and has the sign's size of 60 by 32.
			Assert.Equal(form.exportMessage().ToArray(), File.ReadAllBytes(Path.Combine(szFolder, "C007.multi")));
			Assert.Equal(new Size(60, 32), Image.FromFile(Path.Combine(szFolder, "C007_2.jpg")).Size);
		}

		/// <summary>
		/// Fills in the Export via IP dialog as a user does, sends as message 7 and waits for the connection state.
		/// </summary>
		private static ExportViaIPDialog SendThroughDialog(List<byte> message, int nPort, string szConnection)
		{
			// The address and port given here are overwritten by the fields below.
			ExportViaIPDialog dialog = new ExportViaIPDialog("", 5102, message);
			dialog.Show();
			dialog.Controls["textBoxIPAddress"].Text = "127.0.0.1";
			dialog.Controls["textBoxTCPPort"].Text = nPort.ToString();
			dialog.Controls["textBoxMessageNum"].Text = "7";
			((Button)dialog.Controls["butSendMessage"]).PerformClick();
			// Waits up to 60 seconds, handling UI messages so that the dialog's status updates
			// run. On timeout it returns anyway, and the label checks then fail.
			DateTime dtEnd = DateTime.Now.AddSeconds(60);
			while (!dialog.Controls["lblConnectionStatus"].Text.EndsWith(szConnection) && DateTime.Now < dtEnd)
				Application.DoEvents();
			return dialog;
		}

		[Fact]
		public void ExportViaIpStoresAndActivatesOnSign()
		{
			List<byte> message = App.NewMessage(0).exportMessage();
			int nPort;
			Process sign = ProtocolTests.StartSign(out nPort);
			ExportViaIPDialog dialog;
			try
			{
				dialog = SendThroughDialog(message, nPort, "Connection closed");
			}
			finally
			{
				// The sign process is killed in finally so that it ends even when the send throws.
				sign.Kill();
			}
			Assert.Equal("Status: Message C007 Activated", dialog.Controls["lblMessageStatus"].Text);
			string szLines = sign.StandardOutput.ReadToEnd();
			// BitConverter.ToString writes the message as two-digit hex bytes joined by dashes,
			// which is the form the sign prints.
			Assert.Contains("SET dmsMessageMultiString C007 " + BitConverter.ToString(message.ToArray()), szLines);
			Assert.Contains("ACTIVATE C007 ok", szLines);
		}

		[Fact]
		public void ExportViaIpShowsConnectionFailure()
		{
			// An address alone does not make Send ready; it waits for a slot number.
			Assert.False(new ExportViaIPDialog("127.0.0.1", 5102, new List<byte>()).Controls["butSendMessage"].Enabled);
			// A port with nothing listening makes the connection fail, and the error text must say
			// "refused".
			int nPort = ProtocolTests.FreePort();
			ExportViaIPDialog dialog = SendThroughDialog(App.NewMessage(0).exportMessage(), nPort, "Failed");
			Assert.Equal("Connection: Connection to 127.0.0.1:" + nPort + " Failed", dialog.Controls["lblConnectionStatus"].Text);
			Assert.True(dialog.Controls["lblError"].Visible);
			Assert.Contains("refused", dialog.Controls["lblError"].Text);
		}

		[Fact]
		public void ExportToPipeWritesTheMessage()
		{
			MessageForm form = App.NewMessage(11);
			string szPipe = "cmt" + Guid.NewGuid().ToString("N");
			using (NamedPipeServerStream server = new NamedPipeServerStream(szPipe, PipeDirection.In))
			{
				// The export runs on another task because WaitForConnection and CopyTo block this
				// thread. CopyTo reads until the client closes the pipe, and Wait rethrows any
				// exception from exportToPipe.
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
