/*
 * Rectangle tool: mouse-down adds a 1x1 DrawRectangle at the snapped pointer, and a left-button
 * drag moves one of its handles to the snapped pointer, sizing the shape until ToolObject's
 * mouse-up finishes it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ColorMessageTools
{
  internal class ToolRectangle : ToolObject
  {
    public ToolRectangle() => Cursor = new Cursor(GetType(), "Rectangle.cur");

    public override void OnMouseDown(PageEditor drawArea, MouseEventArgs e)
    {
      int x = LanteniaGraphics.snapToPixel(e.X);
      int y = LanteniaGraphics.snapToPixel(e.Y);
      AddNewObject(drawArea, new DrawRectangle(x, y, 1, 1));
    }

    public override void OnMouseMove(PageEditor drawArea, MouseEventArgs e)
    {
      // The cursor is set on every move, whether or not a button is pressed.
      drawArea.Cursor = Cursor;
      if (e.Button != MouseButtons.Left)
        return;
      Point point = new Point(LanteniaGraphics.snapToPixel(e.X), LanteniaGraphics.snapToPixel(e.Y));
      drawArea.GraphicsList[0].MoveHandleTo(point, 5, Singleton.TOOLBOX.isShiftKey());
      drawArea.Refresh();
    }

    public override void OnDragDrop(PageEditor drawArea, DragEventArgs e)
    {
    }
  }
}
