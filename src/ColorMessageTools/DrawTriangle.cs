/*
 * Draws a triangle outline inside the object's bounding rectangle, onto a Graphics surface or into
 * a two-dimensional byte array. Both Draw paths divide the stored rectangle by the scale and then
 * add the offset. They pass the result through DrawRectangle.GetNormalizedRectangle and turn it
 * into a closed point list for the direction in eTriangleDirection. The points go to
 * drawPointArray with eBorderColor, and the one-argument overloads use offset 0,0 and scale 1.
 */
using System.Drawing;
using System.Collections.Generic;

namespace ColorMessageTools
{
    class DrawTriangle : DrawDiamond
    {
        /// <summary>
        /// Chains to the sized constructor with a 1 by 1 rectangle at 0,0.
        /// </summary>
        public DrawTriangle()
            : this(0, 0, 1, 1)
        {

        }

        public DrawTriangle(int x, int y, int width, int height)
        {
            this.Rectangle = new Rectangle(x, y, width, height);
            Initialize();
        }

        /// <summary>
        /// The clone starts from the parameterless constructor and takes this object's Rectangle, a
        /// struct copied by value. FillDrawObjectFields is then applied to the clone.
        /// </summary>
        public override DrawObject Clone()
        {
            DrawTriangle clone = new DrawTriangle();
            clone.Rectangle = this.Rectangle;
            FillDrawObjectFields(clone);
            return clone;
        }

        private List<Point> getPointList(Rectangle rect)
        {
            //default is up
            return getPointList(rect, TriangleDirection.eUP);
        }

        /// <summary>
        /// Corners come from the rectangle's edges and two rounded-up midpoints, and each list
        /// repeats its first point at the end so the outline closes. Example for X 0, Y 0, Width
        /// 10, Height 6: xMiddle = 11/2 = 5, yMiddle = 7/2 = 3, and eUP gives (5,0), (10,6), (0,6),
        /// (5,0).
        /// </summary>
        private List<Point> getPointList(Rectangle rect, TriangleDirection eDirection)
        {
            int xMiddle = (rect.Width + 1) / 2 + rect.X;
            int yMin    = rect.Y;
            int xMax    = rect.Width + rect.X;
            int yMax    = rect.Height + rect.Y;
            int xMin    = rect.X;
            int yBottom = rect.Height + rect.Y;
            int yMiddle = (rect.Height + 1) / 2 + rect.Y;
            
            List<Point> pointlist = new List<Point>();
            switch (eDirection)
            {
                case TriangleDirection.eDOWN:
                    pointlist.Add(new Point(xMin, yMin));
                    pointlist.Add(new Point(xMax, yMin));
                    pointlist.Add(new Point(xMiddle, yBottom));
                    pointlist.Add(new Point(xMin, yMin));
                    break;
                case TriangleDirection.eLEFT:
                    pointlist.Add(new Point(xMax, yMin));
                    pointlist.Add(new Point(xMin, yMiddle));
                    pointlist.Add(new Point(xMax, yMax));
                    pointlist.Add(new Point(xMax, yMin));
                    break;
                case TriangleDirection.eRIGHT:
                    pointlist.Add(new Point(xMin, yMin));
                    pointlist.Add(new Point(xMax, yMiddle));
                    pointlist.Add(new Point(xMin, yBottom));
                    pointlist.Add(new Point(xMin, yMin));
                    break;
                // Any value other than the three named directions draws the upward triangle.
                default://eUP
                    pointlist.Add(new Point(xMiddle, yMin));
                    pointlist.Add(new Point(xMax, yMax));
                    pointlist.Add(new Point(xMin, yBottom));
                    pointlist.Add(new Point(xMiddle, yMin));
                    break;
            }
            return pointlist;
        }

        public override void Draw(Graphics g)
        {
            Draw(g, 0, 0, 1);
        }

        public override void Draw(Graphics g, int nOffsetX, int nOffsetY, int nScale)
        {
            Rectangle rectOffset = this.Rectangle;
            // Integer division truncates, and an nScale of 0 throws DivideByZeroException.
            // Example: (20,10,40,30) with scale 2 and offset (5,5) becomes (15,10,20,15), because
            // the offset is added after scaling.
            rectOffset.X /= nScale;
            rectOffset.Y /= nScale;
            rectOffset.Width /= nScale;
            rectOffset.Height /= nScale;
            rectOffset.X += nOffsetX;
            rectOffset.Y += nOffsetY;

            drawPointArray(g, getPointList(DrawRectangle.GetNormalizedRectangle(rectOffset), eTriangleDirection), 0, 0, eBorderColor);
        }
        
        public override void Draw(byte[,] bm)
        {
            Draw(bm, 0, 0, 1);
        }

        public override void Draw(byte[,] bm, int nOffsetX, int nOffsetY, int nScale)
        {
            Rectangle rectOffset = this.Rectangle;
            rectOffset.X /= nScale;
            rectOffset.Y /= nScale;
            rectOffset.Width /= nScale;
            rectOffset.Height /= nScale;
            rectOffset.X += nOffsetX;
            rectOffset.Y += nOffsetY;
            drawPointArray(bm, getPointList(DrawRectangle.GetNormalizedRectangle(rectOffset), eTriangleDirection), 0, 0, eBorderColor);
        }
    }
}
