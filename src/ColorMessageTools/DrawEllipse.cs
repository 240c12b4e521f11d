/*
 * Ellipse shape built on the rectangle shape: it keeps a bounding Rectangle, clones it with the
 * base fields, and draws it either on a Graphics or into a byte grid through drawEllipse after the
 * same scaling and offset.
 */
using System.Drawing;

namespace ColorMessageTools
{
    class DrawEllipse : DrawRectangle
    {
        public DrawEllipse()
            : this(0, 0, 1, 1)
        {
        }

        public DrawEllipse(
            int x, int y, int width, int height)
        {
            Rectangle = new Rectangle(
                x, y, width, height);
            Initialize();
        }

        public override DrawObject Clone()
        {
            DrawEllipse  newEllipse = new DrawEllipse();
            // Rectangle is a struct, so the clone gets its own copy of the bounds.
            newEllipse.Rectangle = Rectangle;

            // Copy base object data into the clone
            // before returning it.            
            FillDrawObjectFields(newEllipse);
            return newEllipse;
        }

        public override void Draw(Graphics g)
        {
            Draw(g, 0, 0, 1);
        }

        public override void Draw(Graphics g, int nOffsetX, int nOffsetY, int nScale)
        {
            Rectangle rect = Rectangle;

            // Integer division shrinks each value by the scale and truncates; for example X=15 and
            // Width=7 with nScale 2 and nOffsetX 4 give X=11 and Width=3. An nScale of 0 throws.
            rect.X /= nScale;
            rect.Y /= nScale;
            rect.Width /= nScale;
            rect.Height /= nScale;

            rect.X += nOffsetX;
            rect.Y += nOffsetY;

            drawEllipse(g, GetNormalizedRectangle(rect), eBorderColor);
        }

        public override void Draw(byte[,] bm)
        {
            Draw(bm, 0, 0, 1);
        }

        public override void Draw(byte[,] bm, int nOffsetX, int nOffsetY, int nScale)
        {
            // Same steps as the Graphics overload, so both outputs place the ellipse the same way.
            Rectangle rect = Rectangle;

            rect.X /= nScale;
            rect.Y /= nScale;
            rect.Width /= nScale;
            rect.Height /= nScale;

            rect.X += nOffsetX;
            rect.Y += nOffsetY;

            drawEllipse(bm, GetNormalizedRectangle(rect), eBorderColor);
        }
    }
}
