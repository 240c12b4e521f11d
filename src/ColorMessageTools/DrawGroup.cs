/*
 * Groups drawn objects under one shared offset: children keep their own coordinates and are drawn,
 * hit-tested through the group's bounds, and saved with the group's offset added. The bounds start
 * at a sentinel corner and are widened child by child. Add grows them, Remove and reScale rebuild
 * them from all children plus the offset, and Move shifts offset and bounds together. Saving
 * writes a count, the bounds and then each child's type name and fields under increasing order
 * numbers. Loading reads them back in the same order and recreates each child from its full type
 * name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace ColorMessageTools
{
    public class DrawGroup : DrawObject
    {
        /// <summary>
        /// Keys are these names followed by an order number, so one stream can hold the entries of
        /// many objects.
        /// </summary>
        private const string entryNObjects = "NDrawObjects";
        private const string entryNXOffset = "NXOffset";
        private const string entryNYOffset = "NYOffset";
        private const string entryBounds = "Bounds";
        private const string entryObjectType = "objectType";

        // prevents an overflow exception
        private const int nullCoordinate = 100000;

        /// <summary>
        /// Empty bounds have X and Y at nullCoordinate with zero size, and updateBounds treats that
        /// X or Y as having no left or top edge to keep yet.
        /// </summary>
        private Rectangle rectBounds;

        private int nXOffset;          // offset from the 0,0 coordinate
        private int nYOffset;          // offset from the 0,0 coordinate
        /// <summary>
        /// Children in the order they were added; both Draw overloads, saving and loading all visit
        /// them in this order.
        /// </summary>
        private List<DrawObject> groupList;

        public DrawGroup()
            : this(0,0)
        {
        }

        /// <summary>
        /// Starts with no children, the given offset and the empty sentinel bounds.
        /// </summary>
        public DrawGroup(int x, int y)
        {
            nXOffset = x;
            nYOffset = y;
            rectBounds = new Rectangle(nullCoordinate, nullCoordinate, 0, 0); // initialize the rectangle
            groupList = new List<DrawObject>();
            Initialize();
        }

        /// <summary>
        /// Children are rescaled first so that rebuildBounds below reads their new bounds.
        /// </summary>
        public override void reScale(int nOldScale, int nNewScale)
        {
            foreach (DrawObject dObj in groupList)
            {
                dObj.reScale(nOldScale, nNewScale);
            }
            // The offset moves to the new scale like the children's points, and the bounds are
            // taken again from the rescaled children.
            nXOffset = nXOffset / nOldScale * nNewScale;
            // Division comes before multiplication, so remainders are lost: an offset of 15 going
            // from scale 2 to 4 gives 15/2=7, then 28 rather than 30. A zero nOldScale throws
            // DivideByZeroException.
            nYOffset = nYOffset / nOldScale * nNewScale;
            rebuildBounds();
        }

        /// <summary>
        /// Returns the stored rectangle as a new value, so a caller changing it does not change the
        /// group.
        /// </summary>
        public override Rectangle Bounds
        {
            get
            {
                return new Rectangle(rectBounds.X, rectBounds.Y, rectBounds.Width, rectBounds.Height);
            }
        }

        /// <summary>
        /// The shift that is added to every child when drawing and when saving.
        /// </summary>
        public Point getOffset()
        {
            return new Point(nXOffset, nYOffset);
        }

        /// <summary>
        /// The bounds of the children as they are now, moved by the group's offset.
        /// </summary>
        private void rebuildBounds()
        {
            rectBounds = new Rectangle(nullCoordinate, nullCoordinate, 0, 0);
            updateBounds();
            // Child bounds are in the children's own coordinates, so the offset is added last: a
            // child at (10,20) with offset (5,5) gives bounds at (15,25).
            rectBounds.Offset(nXOffset, nYOffset);
        }

        /// <summary>
        /// Only ever grows the bounds and never shrinks them, so Remove starts them again from the
        /// sentinel. Example: empty bounds, child (10,20,30,40) gives X=10, width 0, then width 30
        /// from the right-edge check.
        /// </summary>
        private void updateBounds()
        {
            Rectangle rectObjectBounds;
            foreach (DrawObject dObj in groupList)
            {
                rectObjectBounds = dObj.Bounds;

                // check x coordinates
                if (rectBounds.X > rectObjectBounds.X)
                {
                    // When the bounds already have a left edge, the width grows by the shift so
                    // the right edge stays put: X=10, W=30 and a child at X=5 give W=35 and X=5,
                    // with the right edge still at 40.
                    if (rectBounds.X != nullCoordinate)
                    {
                       rectBounds.Width += (rectBounds.X - rectObjectBounds.X);
                    }
                    rectBounds.X = rectObjectBounds.X;
                }
                
                // check y coordinates
                if (rectBounds.Y > rectObjectBounds.Y)
                {
                    // Same for the top edge: the height grows by however far the top moves up.
                    if (rectBounds.Y != nullCoordinate)
                    {
                        rectBounds.Height += (rectBounds.Y - rectObjectBounds.Y);
                    }
                    rectBounds.Y = rectObjectBounds.Y;
                }

                // check width
                if (rectBounds.Right < rectObjectBounds.Right)
                {
                    // Width is measured from the current left edge to the child's right edge,
                    // which also gives empty bounds their first width.
                    rectBounds.Width = rectObjectBounds.Right - rectBounds.Left;
                }

                // check height
                if (rectBounds.Bottom < rectObjectBounds.Bottom)
                {
                    // Same for height, measured from the current top edge.
                    rectBounds.Height = rectObjectBounds.Bottom - rectBounds.Top;
                }
            }
        }

        /// <summary>
        /// Grows the bounds from the new child's own bounds, without adding the group offset.
        /// </summary>
        public void Add(DrawObject dObj)
        {
            groupList.Add(dObj);
            updateBounds();
        }

        /// <summary>
        /// List.Remove matches by Equals, and if the child is absent the list is unchanged but the
        /// bounds are still rebuilt with the offset.
        /// </summary>
        public void Remove(DrawObject dObj)
        {
            groupList.Remove(dObj);
            rebuildBounds();
        }

        // returns the DrawObject at the specified index, or null if the index is past the end of the list
        public DrawObject getObjectByIndex(int nIndex)
        {
            DrawObject dObj = null;

            // Only the upper end is checked; a negative index reaches the list indexer, which
            // throws ArgumentOutOfRangeException.
            if (nIndex < groupList.Count)
            {
                dObj = groupList[nIndex];
            }
            return dObj;
        }

        public int NObjects
        {
            get
            {
                return groupList.Count;
            }
        }

        public override DrawObject Clone()
        {
            // The clone holds the same child objects, not copies, and this group's bounds, which
            // include its offset.
            DrawGroup dg = new DrawGroup(nXOffset, nYOffset);
            foreach (DrawObject dObj in groupList)
                dg.Add(dObj);
            // Replaces the bounds the Add calls above just built, so the clone's bounds match this
            // group exactly.
            dg.rectBounds = rectBounds;
            FillDrawObjectFields(dg);
            return dg;
        }

        public override void Draw(Graphics g)
        {
            // Draws with no extra offset and at scale 1.
            Draw(g, 0, 0, 1);
        }

        public override void Draw(Graphics g,
            int nOffsetX, // offset in x direction, in unscaled drawArea coordinate system.
            int nOffsetY, // offset in y direction, in unscaled drawArea coordinate system.
            int nScale)  // scaling factor for the plc being converted to
        {
            // Each child gets the caller's offset plus the group's, so nested groups add up their
            // offsets level by level.
            foreach (DrawObject dObj in groupList)
            {
                dObj.Draw(g, nOffsetX + nXOffset,// offset in x direction, in unscaled drawArea coordinate system.
                    nOffsetY + nYOffset,// offset in y direction, in unscaled drawArea coordinate system.
                    nScale);  // scaling factor for the plc being converted to
            }
        }

        public override void Draw(byte[,] bm)
        {
            Draw(bm, 0, 0, 1);
        }

        public override void Draw(byte[,] bm, int nOffsetX, int nOffsetY, int nScale)
        {
            foreach (DrawObject dObj in groupList)
            {
                // Here the group's offset is divided by the scale before it is added, using
                // integer division: an offset of 10 at scale 4 adds 2, while nOffsetX is passed on
                // unchanged.
                dObj.Draw(bm, nOffsetX + nXOffset / nScale, nOffsetY + nYOffset / nScale, nScale);
            }
        }

        /// <summary>
        /// Eight handles, at the corners and edge midpoints of the bounds.
        /// </summary>
        public override int HandleCount
        {
            get
            {
                return 8;
            }
        }

        public override Point GetHandle(int handleNumber)
        {
            int x, y;
            // Centres use integer halves: a width of 7 puts the middle handles 3 to the right of
            // X.
            int xCenter = rectBounds.X + rectBounds.Width / 2;
            int yCenter = rectBounds.Y + rectBounds.Height / 2;
            // Handle numbers outside 1 to 8 fall back to the top-left corner.
            x = rectBounds.X;
            y = rectBounds.Y;

            // Handles run clockwise from the top-left: 1 is that corner, 2 top middle, 3
            // top-right, 4 right middle, 5 bottom-right, 6 bottom middle, 7 bottom-left and 8 left
            // middle.
            switch (handleNumber)
            {
                case 1:
                    x = rectBounds.X;
                    y = rectBounds.Y;
                    break;
                case 2:
                    x = xCenter;
                    y = rectBounds.Y;
                    break;
                case 3:
                    x = rectBounds.Right;
                    y = rectBounds.Y;
                    break;
                case 4:
                    x = rectBounds.Right;
                    y = yCenter;
                    break;
                case 5:
                    x = rectBounds.Right;
                    y = rectBounds.Bottom;
                    break;
                case 6:
                    x = xCenter;
                    y = rectBounds.Bottom;
                    break;
                case 7:
                    x = rectBounds.X;
                    y = rectBounds.Bottom;
                    break;
                case 8:
                    x = rectBounds.X;
                    y = yCenter;
                    break;
            }

            return new Point(x, y);
        }

        /// <summary>
        /// Returns a handle number when the group is selected and the point is in that handle's
        /// rectangle, 0 inside the bounds, and -1 otherwise; handles are checked first, so a handle
        /// on the edge wins over the body.
        /// </summary>
        public override int HitTest(Point point)
        {
            if (Selected)
            {
                for (int i = 1; i <= HandleCount; i++)
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
            }

            if (PointInObject(point))
                return 0;

            return -1;
        }

        protected override bool PointInObject(Point point)
        {
            // Uses the whole bounds box, so points in gaps between children still hit the group;
            // Contains excludes the right and bottom edges.
            return rectBounds.Contains(point);
        }

        public override Cursor GetHandleCursor(int handleNumber)
        {
            // Cursors follow the handle layout: opposite corners share a diagonal cursor, and 0,
            // the body, gets the hand.
            switch (handleNumber)
            {
                case 1: return Cursors.SizeNWSE;
                case 2: return Cursors.SizeNS;
                case 3: return Cursors.SizeNESW;
                case 4: return Cursors.SizeWE;
                case 5: return Cursors.SizeNWSE;
                case 6: return Cursors.SizeNS;
                case 7: return Cursors.SizeNESW;
                case 8: return Cursors.SizeWE;
                case 0: return Cursors.Hand;
                default: return Cursors.Default;
            }
        }

        public override void MoveHandleTo(Point point, int handleNumber, bool bKeepSquare)
        {
        }

        public override bool IntersectsWith(Rectangle rectangle)
        {
            // Rubber-band selection tests only the group's bounds, not each child.
            return rectBounds.IntersectsWith(rectangle);
        }

        public override void Move(int deltaX, int deltaY)
        {
            // Children are not moved; shifting the offset moves all of them when they are drawn,
            // and the bounds shift by the same amount to stay in step.
            nXOffset += deltaX;
            nYOffset += deltaY;
            rectBounds.X += deltaX;
            rectBounds.Y += deltaY;
        }

        public void MoveTo(int X, int Y)
        {
            // Moves by the distance from the bounds' corner, so the top-left lands on (X,Y):
            // bounds at (10,20) and MoveTo(50,50) move by (40,30).
            Move(X - rectBounds.X, Y - rectBounds.Y);
        }

        public override void Dump()
        {
            base.Dump();
            Trace.WriteLine("rectangle.X = " + rectBounds.X.ToString(CultureInfo.InvariantCulture));
            Trace.WriteLine("rectangle.Y = " + rectBounds.Y.ToString(CultureInfo.InvariantCulture));
            Trace.WriteLine("rectangle.Width = " + rectBounds.Width.ToString(CultureInfo.InvariantCulture));
            Trace.WriteLine("rectangle.Height = " + rectBounds.Height.ToString(CultureInfo.InvariantCulture));
        }

        public override void Normalize()
        {
            // Only the bounds are normalized; the offset and the children are left as they are.
            rectBounds = DrawRectangle.GetNormalizedRectangle(rectBounds);
        }

        public override void SaveToStream(SerializationInfo info, ref int orderNumber)
        {

            // The count and the bounds share the group's order number, which then advances past
            // the bounds entry.
            info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryNObjects, orderNumber), groupList.Count);
            info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryBounds, orderNumber++), rectBounds);

            DrawObject tempDObj;

            foreach (DrawObject dObj in groupList)
            {
                // The full type name written here is what LoadFromStream switches on, so renaming
                // a class or namespace stops streams saved under the old name from loading those
                // children.
                info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryObjectType, orderNumber),
                    dObj.GetType().ToString());

                // A moved clone is saved rather than the child itself, so the stored coordinates
                // carry the group's offset while the live child stays unchanged; for a child
                // group, Move shifts only the clone's offset.
                tempDObj = dObj.Clone();
                tempDObj.Move(nXOffset, nYOffset);

                // The child may advance orderNumber through the ref for its own entries, and the
                // extra step after it gives the next child a fresh number.
                tempDObj.SaveToStream(info, ref orderNumber);
                orderNumber += 1;
            }
        }

        public override void LoadFromStream(SerializationInfo info, ref int orderNumber)
        {
            // Children were stored with the offset already added, so the loaded group starts at
            // offset zero and the offset is not applied twice.
            nXOffset = 0;
            nYOffset = 0;

            int nObjects = (int)info.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryNObjects,
                orderNumber), typeof(int));
            // Read under the same number as the count and then advanced, matching the order used
            // by SaveToStream.
            rectBounds = (Rectangle)info.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}",
                entryBounds, orderNumber++), typeof(Rectangle));
            string strObjectType;

            // Children are read in saved order, and each Add can only widen the bounds just read.
            for (int i = 0; i < nObjects; i++)
            {
                strObjectType = (string)info.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}",
                    entryObjectType, orderNumber), typeof(string));

                // A type name not listed below adds nothing, but orderNumber still advances by
                // one.
                if (strObjectType != null)
                {
                    // Case labels must equal the namespace-qualified names that
                    // GetType().ToString() produced when saving.
                    switch (strObjectType)
                    {
                        case "ColorMessageTools.DrawGroup":
                            {
                                DrawGroup newGroup = new DrawGroup();
                                // Nested groups are read recursively with the same ref counter, so
                                // their entries use numbers in the order they were written.
                                newGroup.LoadFromStream(info, ref orderNumber);
                                Add(newGroup);
                                break;
                            }
                        case "ColorMessageTools.DrawArrow":
                            {
                                DrawArrow newArrow = new DrawArrow();
                                newArrow.LoadFromStream(info, ref orderNumber);
                                Add(newArrow);
                                break;
                            }
                        case "ColorMessageTools.DrawColorBar":
                            {
                                DrawColorBar newColorBar = new DrawColorBar();
                                newColorBar.LoadFromStream(info, ref orderNumber);
                                Add(newColorBar);
                                break;
                            }
                        case "ColorMessageTools.DrawDiamond":
                            {
                                DrawDiamond newDiamond = new DrawDiamond();
                                newDiamond.LoadFromStream(info, ref orderNumber);
                                Add(newDiamond);
                                break;
                            }
                        case "ColorMessageTools.DrawEllipse":
                            {
                                DrawEllipse newEllipse = new DrawEllipse();
                                newEllipse.LoadFromStream(info, ref orderNumber);
                                Add(newEllipse);
                                break;
                            }
                        case "ColorMessageTools.DrawLine":
                            {
                                DrawLine newLine = new DrawLine();
                                newLine.LoadFromStream(info, ref orderNumber);
                                Add(newLine);
                                break;
                            }
                        case "ColorMessageTools.DrawOctagon":
                            {
                                DrawOctagon newOctagon = new DrawOctagon();
                                newOctagon.LoadFromStream(info, ref orderNumber);
                                Add(newOctagon);
                                break;
                            }
                        case "ColorMessageTools.DrawPolygon":
                            {
                                DrawPolygon newPolygon = new DrawPolygon();
                                newPolygon.LoadFromStream(info, ref orderNumber);
                                Add(newPolygon);
                                break;
                            }
                        case "ColorMessageTools.DrawRectangle":
                            {
                                DrawRectangle newRectangle = new DrawRectangle();
                                newRectangle.LoadFromStream(info, ref orderNumber);
                                Add(newRectangle);
                                break;
                            }
                        case "ColorMessageTools.DrawText":
                            {
                                DrawText newText = new DrawText();
                                newText.LoadFromStream(info, ref orderNumber);
                                Add(newText);
                                break;
                            }
                        case "ColorMessageTools.DrawTriangle":
                            {
                                DrawRectangle newTriangle = new DrawTriangle();
                                newTriangle.LoadFromStream(info, ref orderNumber);
                                Add(newTriangle);
                                break;
                            }
                    }
                }
                // Matches the extra step taken after each child in SaveToStream.
                orderNumber += 1;
            }
        }

        /// <summary>
        /// Swaps the coordinates so width and height are never negative: (30,40) and (10,20) give
        /// X=10, Y=20, width 20 and height 20.
        /// </summary>
        public static Rectangle GetNormalizedRectangle(int x1, int y1, int x2, int y2)
        {
            // ordering the coordinate numbers correctly, for the rectangle function
            int t;
            if (x2 < x1)
            {
                t = x2;
                x2 = x1;
                x1 = t;
            }
            if (y2 < y1)
            {
                t = y2;
                y2 = y1;
                y1 = t;
            }
            return new Rectangle(x1, y1, x2 - x1, y2 - y1);
        }

        public static Rectangle GetNormalizedRectangle(Point p1, Point p2)
        {
            return GetNormalizedRectangle(p1.X, p1.Y, p2.X, p2.Y);
        }

        public static Rectangle GetNormalizedRectangle(Rectangle r)
        {
            // Treats X and X+Width as the two corners: (50,50) with size (-20,-10) becomes
            // (30,40,20,10).
            return GetNormalizedRectangle(r.X, r.Y, r.X + r.Width, r.Y + r.Height);
        }
    }
}
