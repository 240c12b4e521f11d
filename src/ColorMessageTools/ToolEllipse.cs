/*
 * A left press adds a 1 x 1 DrawEllipse at the point passed through snapToPixel; all other events
 * keep ToolRectangle's handling.
 */
using System.Windows.Forms;

namespace ColorMessageTools
{
  internal class ToolEllipse : ToolRectangle
  {
    public override ToolSelector.ToolType getTypeEnum() => ToolSelector.ToolType.Ellipse;

    public override void OnMouseDown(PageEditor drawArea, MouseEventArgs e)
    {
      int x = LanteniaGraphics.snapToPixel(e.X);
      int y = LanteniaGraphics.snapToPixel(e.Y);
      AddNewObject(drawArea, new DrawEllipse(x, y, 1, 1));
    }
  }
}
