/*
 * Sets up the window for one message. The constructor reads the toolbox's scale before the menus
 * and magnification selector are built, then makes the page list and its first page, selects that
 * page and sizes the window to the page grid. Activation makes the window the toolbox's active
 * message and sends the selected page's data again. Shift key state is passed to the toolbox, and
 * a close by the user asks the DocManager first.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DocToolkit;
using static ColorMessageTools.LanteniaGraphics;

namespace ColorMessageTools
{
	/// <summary>
	/// The window of one message: the pages of one sign model laid out in a grid, with the
	/// commands that act on the selected page. The toolbox talks to the active one.
	/// </summary>
	[Serializable]
	public partial class MessageForm : Form, ISerializable
	{
		/// <summary>
		/// The gap between pages in the grid, which fitToPages also uses as the window's margin.
		/// </summary>
		private const int nMessagePanelSeparator = 3;
		private SignModel signModel;
		private int nSignIndex;
		private int nGraphicsScale;
		private bool bShiftKeyPressed;
		private DocManager docManager;
		public PageEditorList pageEditors;
		public PageEditor selectedPageEditor;
		private MenuStrip menuStrip;
		protected ToolStripMenuItem menuMessage;
		protected ToolStripMenuItem menuEdit;
		protected ToolStripMenuItem menuPage;
		private Panel pnlPages;

		public MessageForm(SignModel model)
		{
			signModel = model;
			nGraphicsScale = Singleton.TOOLBOX.getGraphicsScale();
			// Must run before any page is added, since it builds the selector that fitToPages
			// measures and hooks pnlPages.ControlAdded, which gives each new page the toolbox
			// settings.
			InitializeComponent();
			// A sign 48 pixels wide allows 10 pages, and one 96 wide allows 6.
			nMaxPages = (model.PixWidth <= 48) ? 10 : 6;
			pageEditors = new PageEditorList(model.PixWidth, model.PixHeight, model.Colors, nMaxPages, nMessagePanelSeparator);
			// The new list is at scale 1, so it is rescaled to the current scale.
			pageEditors.reScale(1, nGraphicsScale);
			addPageEditor(pageEditors.addPage());
			setSelectedPageEditor(pageEditors.getByIndex(0));
			fitToPages();
		}

		/// <summary>
		/// The fill panel is added before the menu strip, so the menu docks first and the panel
		/// takes the space that is left.
		/// </summary>
		private void InitializeComponent()
		{
			menuStrip = new MenuStrip();
			menuMessage = new ToolStripMenuItem("&Message");
			menuEdit = new ToolStripMenuItem("&Edit");
			menuPage = new ToolStripMenuItem("&Page");
			menuStrip.Items.AddRange(new ToolStripItem[] { menuMessage, menuEdit, menuPage });
			pnlPages = new Panel();
			pnlPages.Dock = DockStyle.Fill;
			pnlPages.AutoScroll = true;
			pnlPages.BackColor = SystemColors.ControlDark;
			Controls.Add(pnlPages);
			Controls.Add(menuStrip);
			MainMenuStrip = menuStrip;
			KeyPreview = true;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Text = signModel.Model;
			initializeEditCommands();
			initializePageCommands();
			initializeMessageCommands();
			initializeMessageExport();
			Activated += (o, e) => { Singleton.TOOLBOX.setActiveMessageForm(this); setSelectedPageEditor(selectedPageEditor); };
			KeyDown += (o, e) => { bShiftKeyPressed = e.Shift; Singleton.TOOLBOX.setShiftKeyState(e.Shift); };
			KeyUp += (o, e) => { bShiftKeyPressed = e.Shift; Singleton.TOOLBOX.setShiftKeyState(e.Shift); };
		}

		partial void initializeEditCommands();
		partial void initializePageCommands();
		partial void initializeMessageCommands();
		partial void initializeMessageExport();

		protected void addPageEditor(PageEditor pe)
		{
			pnlPages.Controls.Add(pe);
		}

		/// <summary>
		/// Sizes the window to hold the grid of pages at the current scale.
		/// </summary>
		protected void fitToPages()
		{
			int nRight = 0, nBottom = 0;
			for (int i = 0; i < pageEditors.getCount(); i++)
			{
				nRight = Math.Max(nRight, pageEditors.getByIndex(i).Right);
				nBottom = Math.Max(nBottom, pageEditors.getByIndex(i).Bottom);
			}
			// Example: pages reaching 300 right and 100 bottom, with a 24 high menu and a 40 high
			// selector, give a client area of 303 by 170. The width is never below 200.
			ClientSize = new Size(Math.Max(nRight + nMessagePanelSeparator, 200), nBottom + nMessagePanelSeparator * 2 + menuStrip.Height + magnificationSelector.Height);
		}

		public SignModel getSignModel()
		{
			return signModel;
		}

		public void setSignIndex(int nIndex)
		{
			nSignIndex = nIndex;
		}

		public int getSignIndex()
		{
			return nSignIndex;
		}

		public int getSignColors()
		{
			return signModel.Colors;
		}

		public DocManager getDocManager()
		{
			return docManager;
		}

		public void setDocManager(DocManager manager)
		{
			docManager = manager;
		}

		public int getGraphicsScale()
		{
			return nGraphicsScale;
		}

		public bool isShiftKeyPressed()
		{
			return bShiftKeyPressed;
		}

		public PageEditor getSelectedPageEditor()
		{
			return selectedPageEditor;
		}

		/// <summary>
		/// Selects the page and, in the active window, shows its number and times in the toolbox,
		/// whose time boxes write to the active window's page.
		/// </summary>
		public void setSelectedPageEditor(PageEditor pe)
		{
			selectedPageEditor = pageEditors.setSelectedPageEditor(pe);
			// Only the active window writes to the toolbox's page number and time boxes.
			if (this == Singleton.TOOLBOX.getActiveForm())
				Singleton.TOOLBOX.setPageData(pageEditors.getSelectedEditorPageNumber(), pe.getPageOnTime(), pe.getPageOffTime());
			pageEditors.refresh();
		}

		public void unSelectAll()
		{
			for (int i = 0; i < pageEditors.getCount(); i++)
			{
				pageEditors.getByIndex(i).clearSelection();
			}
			pageEditors.refresh();
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			// Only a close by the user asks here. If CloseDocument returns false, the window stays
			// open.
			if (e.CloseReason == CloseReason.UserClosing && null != docManager && !docManager.CloseDocument())
			{
				e.Cancel = true;
			}
		}
	}
}
