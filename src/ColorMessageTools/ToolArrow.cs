/*
 * Drawing tool that places an arrow. Pressing the mouse adds a one-pixel arrow at the snapped
 * pointer position. Dragging with the left button moves handle 2 of the first object in the page's
 * graphics list to the snapped pointer, passing the shift-key state along, and then repaints the
 * page.
 */
using System.Windows.Forms;

namespace ColorMessageTools {
    internal class ToolArrow : ToolObject {
        public ToolArrow() {
            Cursor = new Cursor(GetType(), "Arrow.cur");
        }

        public override ToolSelector.ToolType getTypeEnum() {
            return ToolSelector.ToolType.Arrow;
        }

        public override void OnMouseDown(PageEditor drawArea, MouseEventArgs e) {
            int x = LanteniaGraphics.snapToPixel(e.X);
            int y = LanteniaGraphics.snapToPixel(e.Y);
            DrawObject d = new DrawArrow(x, y, x + 1, y + 1);
            AddNewObject(drawArea, d);
        }

        public override void OnMouseMove(PageEditor drawArea, MouseEventArgs e) {
            drawArea.Cursor = base.Cursor;
            if (e.Button == MouseButtons.Left) {
                System.Drawing.Point corner = new System.Drawing.Point(
                    LanteniaGraphics.snapToPixel(e.X),
                    LanteniaGraphics.snapToPixel(e.Y));
                drawArea.GraphicsList[0].MoveHandleTo(corner,
                    2, Singleton.TOOLBOX.isShiftKey());
                drawArea.Refresh();
            }
        }
    }
}
