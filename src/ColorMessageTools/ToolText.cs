using System.Windows.Forms;

namespace ColorMessageTools
{
    class ToolText : ToolObject
    {
        private int lastX;
        private int lastY;

        DrawText newText;

        public ToolText()
        {
            base.Cursor = Cursors.IBeam;
        }

        public override ToolSelector.ToolType getTypeEnum()
        {
            return ToolSelector.ToolType.Text;
        }

        public override void OnKeyPress(PageEditor drawArea, KeyPressEventArgs e)
        {
                // Keys reach the text only while it is being placed; after mouse up newText is null
                // and the text is typed in the toolbox.
                if (null != newText)
                    newText.Add(e.KeyChar);
        }

        public override void OnMouseDown(PageEditor drawArea, MouseEventArgs e)
        {
            // Snaps the click so text starts on a grid pixel.
            int snappedX = LanteniaGraphics.snapToPixel(e.X);
            int snappedY = LanteniaGraphics.snapToPixel(e.Y);

            // Starts an empty text object at the click; typed characters are appended to it.
            newText = new DrawText("", 0, snappedX, snappedY);
            AddNewObject(drawArea, newText);

            Singleton.TOOLBOX.getActiveForm().selectionChanged();
            lastX = snappedX;
            lastY = snappedY;
        }

        public override void OnMouseMove(PageEditor drawArea, MouseEventArgs e)
        {
            drawArea.Cursor = base.Cursor;

            // If we're not drawing, we have nothing to do.
            if (e.Button != MouseButtons.Left) return;

            // Only refreshes while a text object is being placed.
            if (newText == null) return;
            drawArea.Refresh();
        }

        public override void OnMouseUp(PageEditor drawArea, MouseEventArgs e)
        {
            // Ends input for this object; the next click starts a new one.
            newText = null;
            base.OnMouseUp(drawArea, e);
        }
    }
}
