/*
 * A drawing tool that creates a line on mouse-down at the snapped cursor point and then, while the
 * left button is held, drags handle 2 to the snapped cursor position, repainting each time.
 */
using System.Drawing;
using System.Windows.Forms;


namespace ColorMessageTools
{
	/// <summary>
	/// Summary description for LineTool.
	/// </summary>
	class ToolLine : ToolObject
	{
		public ToolLine()
			: base()
		{
			Cursor = new System.Windows.Forms.Cursor(GetType(), "Line.cur");
		}

		//========================================================================
		public override ToolSelector.ToolType getTypeEnum()
		{
			return ToolSelector.ToolType.Line;
		}

		//========================================================================
		public override void OnMouseDown(PageEditor drawArea, MouseEventArgs e)
		{
			int nX = (LanteniaGraphics.snapToPixel(e.X));
			int nY = (LanteniaGraphics.snapToPixel(e.Y));

			// The end point is offset by one from the start on both axes, so the new line never
			// begins with zero length.
			AddNewObject(drawArea, new DrawLine(nX, nY, nX + 1, nY + 1));
		}

		//========================================================================
		public override void OnMouseMove(PageEditor drawArea, MouseEventArgs e)
		{
			drawArea.Cursor = Cursor;

			if (e.Button == MouseButtons.Left)
			{
				Point pt = new Point(LanteniaGraphics.snapToPixel(e.X), LanteniaGraphics.snapToPixel(e.Y));
				// Acts on GraphicsList[0], and passes the Shift state on to MoveHandleTo.
				drawArea.GraphicsList[0].MoveHandleTo(pt, 2, Singleton.TOOLBOX.isShiftKey());

				drawArea.Refresh();
			}
		}
	}

}
