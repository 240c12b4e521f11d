/*
 * Octagon tool that reuses the rectangle tool's drag and release handling but starts a
 * DrawOctagon, with its own cursor and type.
 */
using System.Windows.Forms;

namespace ColorMessageTools
{
  internal class ToolOctagon : ToolRectangle
  {
    public ToolOctagon() => Cursor = new Cursor(GetType(), "Octagon.cur");

    public override ToolSelector.ToolType getTypeEnum() => ToolSelector.ToolType.Octagon;

    public override void OnMouseDown(PageEditor drawArea, MouseEventArgs e)
    {
      int x = LanteniaGraphics.snapToPixel(e.X);
      int y = LanteniaGraphics.snapToPixel(e.Y);
      AddNewObject(drawArea, new DrawOctagon(x, y, 1, 1));
    }
  }
}
