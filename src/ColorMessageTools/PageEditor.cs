using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using static ColorMessageTools.LanteniaGraphics;

namespace ColorMessageTools
{
	/// <summary>
	/// One page of a message: its shapes, its background image and its page times. It is shown at
	/// the graphics scale, so a sign pixel is scale x scale display pixels, and it hands mouse and
	/// key events to the tool selected in the toolbox.
	/// </summary>
	public class PageEditor : UserControl
	{
		private const string entryBackground = "Background";
		private GraphicsList graphicsList;
		private PageProperties pageProperties;
		private Bitmap bmBackground;
		private int nSignWidth, nSignHeight;
		private List<Command> historyList;
		private int nNextUndo;
		private bool bMouseDown = false;

		public ColorSelection eActiveColor = ColorSelection.eCOLOR_AMBER;
		public int nActivePenWidth = 1;
		public bool bActiveFill = false;
		public ColorSelection eBorderColor = ColorSelection.eCOLOR_NONE;
		public int nArrowSize = 1;
		public TriangleDirection eTriangleType = TriangleDirection.eDOWN;
		/// <summary>
		/// The rubber band of a selection by rectangle, empty when none is drawn.
		/// </summary>
		public Rectangle NetRectangle = Rectangle.Empty;

		public PageEditor(int nWidth, int nHeight, int nSignWidth, int nSignHeight, int nColors, int nPageIndex)
		{
			this.nSignWidth = nSignWidth;
			this.nSignHeight = nSignHeight;
			graphicsList = new GraphicsList();
			pageProperties = new PageProperties();
			bmBackground = new Bitmap(nSignWidth, nSignHeight);
			LanteniaGraphics.clearBitmap(bmBackground);
			historyList = new List<Command>();
			nNextUndo = 0;
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			BackColor = Color.Black;
			reSize(nWidth, nHeight);
		}

		public GraphicsList GraphicsList
		{
			get
			{
				return graphicsList;
			}
		}

		public PageProperties getPageProperties()
		{
			return pageProperties;
		}

		public decimal getPageOnTime()
		{
			return pageProperties.PageOnTime;
		}

		public decimal getPageOffTime()
		{
			return pageProperties.PageOffTime;
		}

		public Bitmap getBackground()
		{
			return bmBackground;
		}

		public void setBackground(Bitmap bm)
		{
			bmBackground = new Bitmap(bm);
			Invalidate();
		}

		public void reSize(int nWidth, int nHeight)
		{
			Width = nWidth;
			Height = nHeight;
		}

		public void setCursor(Cursor cursor)
		{
			Cursor = cursor;
		}

		public void clearSelection()
		{
			graphicsList.UnselectAll();
		}

		/// <summary>
		/// Marks the message as changed, so closing it asks to save.
		/// </summary>
		public void SetDirty()
		{
			MessageForm form = FindForm() as MessageForm;
			if (null != form && null != form.getDocManager())
			{
				form.getDocManager().Dirty = true;
			}
		}

		#region Undo and redo
		/// <summary>
		/// A new command drops the commands that were undone and not redone.
		/// </summary>
		public void AddCommandToHistory(Command command)
		{
			if (nNextUndo < historyList.Count)
			{
				historyList.RemoveRange(nNextUndo, historyList.Count - nNextUndo);
			}
			historyList.Add(command);
			nNextUndo = historyList.Count;
		}

		public void Undo()
		{
			if (0 == nNextUndo)
				return;
			historyList[--nNextUndo].Undo(graphicsList);
			SetDirty();
			Refresh();
		}

		public void Redo()
		{
			if (historyList.Count == nNextUndo)
				return;
			historyList[nNextUndo++].Redo(graphicsList);
			SetDirty();
			Refresh();
		}
		#endregion

		#region Painting
		protected override void OnPaint(PaintEventArgs e)
		{
			int nScale = Singleton.TOOLBOX.getGraphicsScale();
			e.Graphics.Clear(COLOR_BLACK);
			// Each background pixel is drawn as a dot, like the shapes.
			for (int x = 0; x < bmBackground.Width; x++)
			{
				for (int y = 0; y < bmBackground.Height; y++)
				{
					Color c = bmBackground.GetPixel(x, y);
					if (!colorEquals(c, COLOR_BLACK))
					{
						using (SolidBrush brush = new SolidBrush(c))
						{
							e.Graphics.FillEllipse(brush, x * nScale, y * nScale, nScale, nScale);
						}
					}
				}
			}
			graphicsList.Draw(e.Graphics);
			if (!NetRectangle.IsEmpty)
			{
				using (Pen pen = new Pen(Color.White))
				{
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
					e.Graphics.DrawRectangle(pen, NetRectangle);
				}
			}
			MessageForm form = FindForm() as MessageForm;
			if (null != form && this == form.getSelectedPageEditor())
			{
				using (Pen pen = new Pen(Color.Yellow, 2))
				{
					e.Graphics.DrawRectangle(pen, 1, 1, Width - 2, Height - 2);
				}
			}
		}

		/// <summary>
		/// The page at sign size: the background, then the shapes drawn into sign pixels and mapped
		/// to the sign's colours. Without bSelection the selection marks are left out.
		/// </summary>
		public Bitmap generateBitmap()
		{
			return generateBitmap(true);
		}

		public Bitmap generateBitmap(bool bSelection)
		{
			Bitmap bm = new Bitmap(bmBackground);
			byte[,] aPixels = new byte[nSignWidth, nSignHeight];
			List<DrawObject> selected = new List<DrawObject>();
			if (!bSelection)
			{
				foreach (DrawObject o in graphicsList.Selection)
					selected.Add(o);
				graphicsList.UnselectAll();
			}
			graphicsList.Draw(aPixels, 0, 0, Singleton.TOOLBOX.getGraphicsScale());
			foreach (DrawObject o in selected)
				o.Selected = true;
			for (int x = 0; x < nSignWidth; x++)
			{
				for (int y = 0; y < nSignHeight; y++)
				{
					if (0 != aPixels[x, y])
						bm.SetPixel(x, y, colorSelectionToRGB((ColorSelection)aPixels[x, y]));
				}
			}
			return bm;
		}
		#endregion

		#region Mouse and keys
		private Tool getTool()
		{
			return ToolSelector.getToolByType(Singleton.TOOLBOX.getCurrentTool());
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			MessageForm form = FindForm() as MessageForm;
			// Without a window manager no Activated event tells the toolbox which window is in use.
			if (null != form && (this != form.getSelectedPageEditor() || form != Singleton.TOOLBOX.getActiveForm()))
			{
				Singleton.TOOLBOX.setActiveMessageForm(form);
				form.setSelectedPageEditor(this);
			}
			// A background taken by the copy-background button goes to the next page clicked.
			Bitmap bmCopy = Singleton.TOOLBOX.getCopyBackground();
			if (null != bmCopy)
			{
				setBackground(bmCopy);
				Singleton.TOOLBOX.setCopyBackground(null);
				if (null != form)
					form.pageEditors.setCursors(Cursors.Default);
				SetDirty();
				return;
			}
			if (MouseButtons.Left == e.Button && null != getTool())
			{
				bMouseDown = true;
				getTool().OnMouseDown(this, e);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (null != getTool() && null == Singleton.TOOLBOX.getCopyBackground())
			{
				getTool().OnMouseMove(this, e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (MouseButtons.Left == e.Button && bMouseDown && null != getTool())
			{
				getTool().OnMouseUp(this, e);
			}
			bMouseDown = false;
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (null != getTool())
			{
				getTool().OnKeyPress(this, e);
			}
		}
		#endregion

		#region Serialization
		/// <summary>
		/// The page properties, the background and the shapes, each under the running number.
		/// </summary>
		public void SaveToStream(SerializationInfo info, ref int orderNumber)
		{
			pageProperties.SaveToStream(info, orderNumber);
			MemoryStream ms = new MemoryStream();
			bmBackground.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryBackground, orderNumber), ms.ToArray());
			orderNumber++;
			graphicsList.SaveToStream(info, ref orderNumber);
		}

		public void LoadFromStream(SerializationInfo info, ref int orderNumber)
		{
			pageProperties.LoadFromStream(info, orderNumber);
			byte[] aImage = (byte[])info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryBackground, orderNumber), typeof(byte[]));
			bmBackground = new Bitmap(new Bitmap(new MemoryStream(aImage)));
			orderNumber++;
			graphicsList.LoadFromStream(info, ref orderNumber);
		}
		#endregion
	}
}
