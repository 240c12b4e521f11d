/*
 * Rectangle-based tool reporting the ColorBar type: on mouse down it passes the pointer position
 * through snapToPixel and adds a 1-by-1 DrawColorBar at that point, using the rectangle cursor
 * resource.
 */
using System.Drawing;

namespace ColorMessageTools
{
    internal class ToolColorBar : ToolRectangle
    {
        public ToolColorBar()
        {
            this.Cursor = new System.Windows.Forms.Cursor(GetType(), "Rectangle.cur");
        }

        public override ToolSelector.ToolType getTypeEnum()
        {
            return ToolSelector.ToolType.ColorBar;
        }

        public override void OnMouseDown(PageEditor drawArea, System.Windows.Forms.MouseEventArgs e)
        {
            int x = LanteniaGraphics.snapToPixel(e.X);
            int y = LanteniaGraphics.snapToPixel(e.Y);

            // create a new rectangle
            AddNewObject(drawArea, new DrawColorBar(x, y, 1, 1));
        }
    }
}
