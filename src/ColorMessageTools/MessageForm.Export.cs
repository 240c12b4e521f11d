using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Windows.Forms;
using NorviTra.NTCIP;

namespace ColorMessageTools
{
	public partial class MessageForm
	{
		/// <summary>
		/// The message as a MULTI string for the sign: one bitmap page a page, with its times.
		/// </summary>
		public List<byte> exportMessage()
		{
			Singleton.TOOLBOX.setActiveMessageForm(this);
			N_MULTI.s_iSignPx = signModel.PixWidth;
			N_MULTI.s_iSignPy = signModel.PixHeight;
			N_MULTI multi = new N_MULTI(null, new TMIB.MStatus(1), TMIB.MType.CHANGE, 1);
			multi.PgFirst();
			for (int i = 0; i < pageEditors.getCount(); i++)
			{
				PageEditor pe = pageEditors.getByIndex(i);
				if (0 < i)
				{
					multi.PgAddNew();
				}
				multi.PgBMPCur(pe.generateBitmap(false));
				// Page times are kept in tenths of a second, times 1000000.
				multi.m_oPgCur.iT1 = (int)(pe.getPageOnTime() * 10) * 1000000;
				multi.m_oPgCur.iT0 = (int)(pe.getPageOffTime() * 10) * 1000000;
				multi.m_oPgCur.bPT = true;
			}
			multi.MakeMulti();
			return new List<byte>((byte[])multi);
		}

		/// <summary>
		/// Writes the message to the named pipe that started the program with a file to export.
		/// </summary>
		public void exportToPipe(string szPipeName)
		{
			byte[] aMessage = exportMessage().ToArray();
			using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", szPipeName, PipeDirection.Out))
			{
				pipe.Connect(10000);
				pipe.Write(aMessage, 0, aMessage.Length);
				pipe.Flush();
			}
		}

		/// <summary>
		/// Saves Cxxx.multi in the folder the user picks and, if asked, a JPEG of each page beside it.
		/// </summary>
		public void exportToFile(string szFolder, string szMessageNum, bool bMulti, bool bJPEG)
		{
			if (bMulti)
				File.WriteAllBytes(Path.Combine(szFolder, "C" + szMessageNum + ".multi"), exportMessage().ToArray());
			for (int i = 0; bJPEG && i < pageEditors.getCount(); i++)
			{
				pageEditors.getByIndex(i).generateBitmap(false).Save(Path.Combine(szFolder, "C" + szMessageNum + "_" + (i + 1) + ".jpg"),
					System.Drawing.Imaging.ImageFormat.Jpeg);
			}
		}

		partial void initializeMessageExport()
		{
			menuMessage.DropDownItems.Add("Export to File...", null, (o, e) =>
			{
				ExportToFileDialog dlg = new ExportToFileDialog();
				if (DialogResult.OK != dlg.ShowDialog(this))
					return;
				FolderBrowserDialog folder = new FolderBrowserDialog();
				if (DialogResult.OK == folder.ShowDialog(this))
					exportToFile(folder.SelectedPath, dlg.getMessageNum(), dlg.getSaveAsCMessage(), dlg.getSaveAsJPEG());
			});
			menuMessage.DropDownItems.Add("Export via IP...", null, (o, e) =>
				new ExportViaIPDialog("", 5102, exportMessage()).ShowDialog(this));
		}
	}
}
