/*
 * A press adds a DrawPolygon whose first two points are the same snapped point. While the left
 * button is held, each move appends a snapped point to the object at index 0 of the list.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ColorMessageTools
{
  /// <summary>
  /// Free-form polygon: each mouse move while the button is down adds a point.
  /// </summary>
  internal class ToolPolygon : ToolObject
  {
    public ToolPolygon() => Cursor = Cursors.Cross;

    public override ToolSelector.ToolType getTypeEnum() => ToolSelector.ToolType.Polygon;

    public override void OnMouseDown(PageEditor drawArea, MouseEventArgs e)
    {
      int x = LanteniaGraphics.snapToPixel(e.X);
      int y = LanteniaGraphics.snapToPixel(e.Y);
      AddNewObject(drawArea, new DrawPolygon(x, y, x, y));
    }

    public override void OnMouseMove(PageEditor drawArea, MouseEventArgs e)
    {
      drawArea.Cursor = Cursor;
      // Points go to whatever sits at index 0 of the list; if that is not a polygon, nothing is
      // added.
      if (e.Button != MouseButtons.Left || !(drawArea.GraphicsList[0] is DrawPolygon polygon))
        return;
      polygon.AddPoint(new Point(LanteniaGraphics.snapToPixel(e.X), LanteniaGraphics.snapToPixel(e.Y)));
      drawArea.Refresh();
    }
  }
}
