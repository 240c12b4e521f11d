/*
 * A drawing tool that uses the triangle cursor and, on mouse-down, adds a 1 by 1 triangle at the
 * snapped cursor point; the rest of its mouse handling comes from ToolRectangle.
 */
using System.Windows.Forms;

namespace ColorMessageTools
{
	class ToolTriangle : ToolRectangle
	{
		public ToolTriangle()
			: base()
		{
			Cursor = new System.Windows.Forms.Cursor(GetType(), "Triangle.cur");
		}


		//========================================================================
		public override ToolSelector.ToolType getTypeEnum()
		{
			return ToolSelector.ToolType.Triangle;
		}

		//========================================================================
		public override void OnMouseDown(PageEditor drawArea, MouseEventArgs e)
		{
			int nX = (LanteniaGraphics.snapToPixel(e.X));
			int nY = (LanteniaGraphics.snapToPixel(e.Y));

			AddNewObject(drawArea, new DrawTriangle(nX, nY, 1, 1));
		}

	}
}
