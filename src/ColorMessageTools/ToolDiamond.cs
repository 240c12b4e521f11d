using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace ColorMessageTools
{
    /// <summary>
    /// Drawer tool for drawing Diamond on the PageEditor
    /// </summary>
    class ToolDiamond : ToolRectangle
    {
        #region Constructors
        public ToolDiamond() : base()
        {
            // The cursor is looked up as a resource relative to this type. Moving the class or
            // renaming the resource breaks construction.
            this.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "Diamond.cur");
        }
        #endregion

        /// <summary>
        /// What type of tool?
        /// </summary>
        /// <returns>The type of tool in ToolSelector.ToolChoice</returns>
        public override ToolSelector.ToolType getTypeEnum()
        {
            return ToolSelector.ToolType.Diamond;
        }

        public override void OnMouseDown(PageEditor drawArea, MouseEventArgs e)
        {
            // Both coordinates are snapped first so the new diamond starts 1x1 on the pixel grid.
            int x = LanteniaGraphics.snapToPixel(e.X);
            int y = LanteniaGraphics.snapToPixel(e.Y);

            AddNewObject(drawArea, new DrawDiamond(x, y, 1, 1));
        }
    }
}
