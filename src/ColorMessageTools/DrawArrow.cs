using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Globalization;

namespace ColorMessageTools
{
	/// <summary>
	/// Arrow graphic object.
	/// </summary>
	class DrawArrow : DrawObject
	{
        private const string entryStart = "Start";
        private const string entryEnd = "End";
        /// <summary>
        /// Start point of the arrow.
        /// </summary>
        private Point startPoint;

        /// <summary>
        /// End point of the arrow.
        /// </summary>
        private Point endPoint;

        /// <summary>
        /// List of points that make the arrow.
        /// </summary>
        private List<Point> pointArray;

        /// <summary>
        /// Builds the closed outline of the arrow: a shaft as wide as twice the head height, then a
        /// head whose length and half-width both equal the head width. With arrow size 1, scale 2
        /// and a line from (0,0) to (20,0), the shaft runs from x 0 to 14 between y -2 and 2, the
        /// barbs sit at (14,6) and (14,-6), and the tip is at (20,0).
        /// </summary>
        private void genArrow(int nXStart, int nYStart, int nXEnd, int nYEnd)
        {
            int nScale = LanteniaGraphics.getScale();
            double dAngle = LanteniaGraphics.angleFromTwoPoints(nXStart, nYStart,
                nXEnd, nYEnd);
            // Size options start at 1; anything below 1 falls back to the smallest head.
            int nSizeOption = getArrowSize() - 1;
            if (nSizeOption < 0)
                nSizeOption = 0;
            double[] aArrowWidths = { 3, 4, 6, 8, 10 };
            double[] aArrowHeights = { 1, 2, 3, 4, 5 };
            double dArrowWidth = aArrowWidths[nSizeOption] * nScale;
            double dArrowHeight = aArrowHeights[nSizeOption] * nScale;
            double dLineLength = LanteniaGraphics.lineLengthFromTwoPoints(nXStart,
                nYStart, nXEnd, nYEnd);
            // The shaft stops where the head begins. A line shorter than the head gets a
            // zero-length shaft, so the head starts at the start point.
            dLineLength -= dArrowWidth;
            if (dLineLength < 0)
                dLineLength = 0;
            // The two eyes are offset by the head height on either side of the start point,
            // perpendicular to the line; they form the back corners of the shaft.
            int nLeftEyeX = nXStart
                - System.Convert.ToInt32(dArrowHeight
                * Math.Cos(dAngle - RADIANS_90));
            int nLeftEyeY = nYStart
                - System.Convert.ToInt32(dArrowHeight
                * Math.Sin(dAngle - RADIANS_90));
            int nRightEyeX = nXStart
                + System.Convert.ToInt32(dArrowHeight
                * Math.Cos(dAngle - RADIANS_90));
            int nRightEyeY = nYStart
                + System.Convert.ToInt32(dArrowHeight
                * Math.Sin(dAngle - RADIANS_90));
            int nHeadBaseX = nXStart
                + System.Convert.ToInt32(dLineLength
                * Math.Cos(dAngle));
            int nHeadBaseY = nYStart
                + System.Convert.ToInt32(dLineLength
                * Math.Sin(dAngle));
            // The same perpendicular offsets, moved to where the shaft meets the head.
            int nLeftEyeX2 = nHeadBaseX + (nLeftEyeX - nXStart);
            int nLeftEyeY2 = nHeadBaseY + (nLeftEyeY - nYStart);
            int nRightEyeX2 = nHeadBaseX + (nRightEyeX - nXStart);
            int nRightEyeY2 = nHeadBaseY + (nRightEyeY - nYStart);

            // Each barb is pushed outward from the shaft corner by the head width.
            int nLeftBarbX = nLeftEyeX2
                - System.Convert.ToInt32(dArrowWidth
                * Math.Cos(dAngle - RADIANS_90));
            int nLeftBarbY = nLeftEyeY2
                - System.Convert.ToInt32(dArrowWidth
                * Math.Sin(dAngle - RADIANS_90));
            int nRightBarbX = nRightEyeX2
                - System.Convert.ToInt32(dArrowWidth
                * Math.Cos(dAngle + RADIANS_90));
            int nRightBarbY = nRightEyeY2
                - System.Convert.ToInt32(dArrowWidth
                * Math.Sin(dAngle + RADIANS_90));

            // Removes the eye offset again, so each barb lies the head width from the line's axis
            // rather than from the shaft edge.
            nLeftBarbX -= (nLeftEyeX - nXStart);
            nLeftBarbY -= (nLeftEyeY - nYStart);
            nRightBarbX -= (nRightEyeX - nXStart);
            nRightBarbY -= (nRightEyeY - nYStart);
            // Eight points in drawing order; the last repeats the first so the outline is closed
            // for the hit-test region.
            pointArray = new List<Point>();
            pointArray.Add(new Point(nLeftEyeX, nLeftEyeY));
            pointArray.Add(new Point(nRightEyeX, nRightEyeY));
            pointArray.Add(new Point(nRightEyeX2, nRightEyeY2));
            pointArray.Add(new Point(nRightBarbX, nRightBarbY));
            pointArray.Add(new Point(nXEnd, nYEnd));
            pointArray.Add(new Point(nLeftBarbX, nLeftBarbY));
            pointArray.Add(new Point(nLeftEyeX2, nLeftEyeY2));
            pointArray.Add(new Point(nLeftEyeX, nLeftEyeY));
        }

		/// <summary>
		/// Default constructor.
		/// </summary>
        public DrawArrow() : this(0,0,1,0)
		{
		}

        private GraphicsPath areaPath = null;
        private Pen areaPen = null;
        private Region areaRegion = null;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="x1">X coordinate of the starting point.</param>
		/// <param name="y1">Y coordinate of the starting point.</param>
		/// <param name="x2">X coordinate of the end point.</param>
		/// <param name="y2">Y coordinate of the end point.</param>
        public DrawArrow(int x1, int y1, int x2, int y2)
		{
			startPoint.X = x1;
			startPoint.Y = y1;

			endPoint.X = x2;
			endPoint.Y = y2;

            // The outline is built here because CreateObjects reads pointArray without
            // regenerating it.
            genArrow(x1, y1, x2, y2);

			Initialize();
		}

		
		/// <summary>
		/// Clone this object, return new instance with same properties.
		/// </summary>
		/// <returns>New instance of this object</returns>
		public override DrawObject Clone()
		{
            DrawArrow newDrawObject = new DrawArrow();
			
			// Only the end points are copied; the outline is rebuilt from them by the next Draw,
			// Bounds or reScale.
			newDrawObject.startPoint	= this.startPoint;
			newDrawObject.endPoint		= this.endPoint;

			this.FillDrawObjectFields( newDrawObject );

			return newDrawObject;
		}
        /// <summary>
        /// This functions should be called to keep coordinates of the
        /// object consistent with the graphics scaling factor.  The Message
        /// object will keep track of the current scaling factor and will
        /// invoke this function for each DrawObject when the user requests
        /// a new scaling factor.
        /// </summary>
        public override void reScale(int nOldScale, int nNewScale)
        {
            // Integer division happens before multiplication, so coordinates land on whole
            // multiples of the new scale. Old scale 3 to new scale 2 turns x 10 into 3 and then
            // into 6. An old scale of zero throws.
            startPoint.X = startPoint.X / nOldScale;
            startPoint.X = startPoint.X * nNewScale;
            startPoint.Y = startPoint.Y / nOldScale;
            startPoint.Y = startPoint.Y * nNewScale;
            endPoint.X = endPoint.X / nOldScale;
            endPoint.X = endPoint.X * nNewScale;
            endPoint.Y = endPoint.Y / nOldScale;
            endPoint.Y = endPoint.Y * nNewScale;

            genArrow(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
            Invalidate();
        }
		/// <summary>
		/// Draw the arrow.
		/// </summary>
		/// <param name="g">Graphics to paint to.</param>
		public override void Draw(Graphics g)
		{
            // Offset 0 and scale 1 draw at the stored coordinates.
            Draw(g, 0, 0, 1);
		}

        public override void Draw(Graphics g, int nOffsetX, int nOffsetY, int nScale)
        {
            // Stored coordinates are divided by nScale before the outline is built, and pointArray
            // keeps these divided values until it is regenerated.
            int nNewStartX = startPoint.X / nScale;
            int nNewStartY = startPoint.Y / nScale;
            int nNewEndX = endPoint.X / nScale;
            int nNewEndY = endPoint.Y / nScale;
            genArrow(nNewStartX, nNewStartY, nNewEndX, nNewEndY);
            drawPointArray(g, pointArray, nOffsetX, nOffsetY, eBorderColor);
        }
        public override void Draw(byte[,] bm, int nOffsetX, int nOffsetY, int nScale)
        {
            int nNewStartX = startPoint.X / nScale;
            int nNewStartY = startPoint.Y / nScale;
            int nNewEndX = endPoint.X / nScale;
            int nNewEndY = endPoint.Y / nScale;
            genArrow(nNewStartX, nNewStartY, nNewEndX, nNewEndY);
            drawPointArray(bm, pointArray, nOffsetX, nOffsetY, eBorderColor);
        }

		public override int HandleCount
		{
			get{
				// Handle 1 is the start point and handle 2 is the end point.
				return 2;
			}
		}

		/// <summary>
		/// Gets bounding rectangle for the arrow.
		/// </summary>
		public override Rectangle Bounds
		{
			get{
                // The outline is regenerated from the stored points so the box includes the head,
                // not just the two end points.
                genArrow(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
                // The limits assume coordinates between -100000 and 100000. The outline always has
                // eight points, so they are always replaced.
                int nMinX = 100000;
                int nMaxX = -100000;
                int nMinY = 100000;
                int nMaxY = -100000;
                for (int i = 0; i < pointArray.Count; i++)
                {
                    if (pointArray[i].X < nMinX)
                        nMinX = pointArray[i].X;
                    if (pointArray[i].X > nMaxX)
                        nMaxX = pointArray[i].X;
                    if (pointArray[i].Y < nMinY)
                        nMinY = pointArray[i].Y;
                    if (pointArray[i].Y > nMaxY)
                        nMaxY = pointArray[i].Y;
                }
                return new Rectangle(nMinX, nMinY, nMaxX - nMinX,
                    nMaxY - nMinY);
			}
		}


		/// <summary>
		/// Gets Point for a handle with given number.
		/// </summary>
		/// <param name="handleNumber">Number of the handle.</param>
		/// <returns></returns>
		public override Point GetHandle(int handleNumber)
		{
			// Any handle number other than 1 returns the end point.
			if( 1 == handleNumber )
				return startPoint;
			else
				return endPoint;
		}
		
        /// <summary>
        /// Hit test.
        /// Return value: -1 - no hit
        ///                0 - hit anywhere
        ///                > 1 - handle number
        /// </summary>
        public override int HitTest(Point point)
        {
            // Handles are hit only while the arrow is selected, and they are tested before the
            // body so a handle wins where the two overlap. Handles return 1 or 2.
            if (Selected)
            {
                for (int i = 1; i <= HandleCount; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }
            }
            if (PointInObject(point))
                return 0;

            return -1;
        }

        /// <summary>
        /// Is the point in the object
        /// </summary>
        /// <param name="point">point for testing</param>
        /// <returns>true - in the object, false - point is outside</returns>
        protected override bool PointInObject(Point point)
        {
            // The region is built lazily and reused until Invalidate clears it.
            CreateObjects();
            return AreaRegion.IsVisible(point);
        }

		/// <summary>
		/// Does this object intersect with rectangle.
		/// </summary>
		/// <param name="rectangle"></param>
		/// <returns></returns>
		public override bool IntersectsWith(Rectangle rectangle)
		{
            CreateObjects();
            // True when any part of the rectangle overlaps the filled outline.
            return AreaRegion.IsVisible(rectangle);
		}


		/// <summary>
		/// Gets the cursor for the object handle.
		/// </summary>
		/// <param name="handleNumber"></param>
		/// <returns></returns>
		public override Cursor GetHandleCursor(int handleNumber)
		{
			// Either end can be dragged in any direction, so both handles share one cursor.
			switch( handleNumber )
			{
                case 1:
                    return Cursors.SizeAll;
                case 2:
                    return Cursors.SizeAll;
                default:
                    return Cursors.Default;
			}
		}


		/// <summary>
		/// Moves handle to new point (resizing).
		/// </summary>
		/// <param name="point">New handle position.</param>
		/// <param name="handleNumber">Handle number.</param>
		public override void MoveHandleTo(Point point, int handleNumber, bool bKeepSquare)
		{
            if (handleNumber == 1)
			{
                // A move that would leave the arrow no longer than the graphics scale is ignored.
                // With scale 3, a new length of exactly 3 keeps the old point.
                if (Singleton.TOOLBOX.getGraphicsScale() < LanteniaGraphics.calcDistance2D(point, endPoint))
                {
                    startPoint = point;
                    if (bKeepSquare)
                    {
                        keepSquare(handleNumber);
                    }
                }
			}
			else
			{
                if (Singleton.TOOLBOX.getGraphicsScale() < LanteniaGraphics.calcDistance2D(startPoint, point))
                {
                    endPoint = point;
                    if (bKeepSquare)
                    {
                        keepSquare(handleNumber);
                    }
                }
			}
			
			// Runs even when the move was rejected.
			Invalidate();
		}
        private void keepSquare(int handleNumber)
        {
            // The eight directions from 0 to 315 degrees in 45-degree steps, and the full turn, so
            // angles above 337.5 degrees snap back to horizontal.
            double[] compass = { 0, RADIANS_45, RADIANS_90, RADIANS_45 + RADIANS_90,
                                RADIANS_180, RADIANS_180 + RADIANS_45,
                                RADIANS_180 + RADIANS_90, RADIANS_180 + RADIANS_45 + RADIANS_90,
                                RADIANS_180 + RADIANS_180};
            int x1, y1, x2, y2;
            x1 = startPoint.X;
            y1 = startPoint.Y;
            x2 = endPoint.X;
            y2 = endPoint.Y;

            // The angle is measured from the fixed end toward the dragged end, so for handle 1 the
            // ends are swapped.
            if (1 == handleNumber)
            {
                x1 = endPoint.X;
                x2 = startPoint.X;
                y1 = endPoint.Y;
                y2 = startPoint.Y;
            }

            double startAngle = LanteniaGraphics.angleFromTwoPoints(x1, y1, x2, y2);
            double dLineLength = LanteniaGraphics.lineLengthFromTwoPoints(x1, y1, x2, y2);

            double closest = 10000;
            double dSnappedAngle = startAngle;
            for (int i = 0; i < compass.Length; i++)
            {
                if (closest > Math.Abs(startAngle - compass[i]))
                {
                    dSnappedAngle = compass[i];
                    closest = startAngle - compass[i];
                }
            }
            // The dragged end is placed at the original distance from the fixed end along the
            // chosen direction. Rounding may shift the length by under a pixel.
            switch (handleNumber)
            {
                case 1:
                    startPoint.X = endPoint.X + System.Convert.ToInt32(dLineLength * Math.Cos(dSnappedAngle));
                    startPoint.Y = endPoint.Y + System.Convert.ToInt32(dLineLength * Math.Sin(dSnappedAngle));
                    break;
                case 2:
                    endPoint.X = startPoint.X + System.Convert.ToInt32(dLineLength * Math.Cos(dSnappedAngle));
                    endPoint.Y = startPoint.Y + System.Convert.ToInt32(dLineLength * Math.Sin(dSnappedAngle));
                    break;
            }
        }
		/// <summary>
		/// Move the whole object.
		/// </summary>
		/// <param name="deltaX"></param>
		/// <param name="deltaY"></param>
		public override void Move(int deltaX, int deltaY)
		{
			startPoint.X+=deltaX;
			startPoint.Y+=deltaY;

			endPoint.X+=deltaX;
			endPoint.Y+=deltaY;

			// Drops the cached hit-test objects so they are rebuilt on the next test.
			Invalidate();
		}

		/// <summary>
		/// Save object to the stream.
		/// </summary>
		/// <param name="info"></param>
		public override void SaveToStream(SerializationInfo info, ref int orderNumber)
		{
			// Keys carry the order number, for example "Start3", so several objects can share one
			// SerializationInfo. They must match LoadFromStream exactly. The invariant culture
			// keeps the number format independent of locale.
			info.AddValue( String.Format( CultureInfo.InvariantCulture, "{0}{1}", entryStart, orderNumber ), startPoint);
			info.AddValue( String.Format( CultureInfo.InvariantCulture, "{0}{1}", entryEnd, orderNumber ), endPoint);
			
			base.SaveToStream(info, ref orderNumber);
		}


		/// <summary>
		/// Load object from stream.
		/// </summary>
		/// <param name="info"></param>
		public override void LoadFromStream(SerializationInfo info, ref int orderNumber)
		{
			startPoint	= (Point)info.GetValue( String.Format( CultureInfo.InvariantCulture, "{0}{1}", entryStart, orderNumber ), typeof( Point ) );
			endPoint	= (Point)info.GetValue( String.Format( CultureInfo.InvariantCulture, "{0}{1}", entryEnd, orderNumber ), typeof( Point ) );

			base.LoadFromStream(info, ref orderNumber);
		}

        #region Private methods

		/// <summary>
		/// Call this function when the object is changed.
		/// </summary>
		protected void Invalidate()
		{
			// Disposes the GDI+ objects before releasing them. CreateObjects rebuilds only when
			// AreaPath is null.
			if( AreaPath != null )
			{
				AreaPath.Dispose();
				AreaPath = null;
			}
			 
			if( AreaPen != null )
			{
				AreaPen.Dispose();
				AreaPen = null;
			}

			if( AreaRegion != null )
			{
				AreaRegion.Dispose();
				AreaRegion = null;
			}
		}

		/// <summary>
		/// Create all objects.
		/// </summary>
		protected virtual void CreateObjects()
		{
			// The cache is valid only while AreaPath is set.
			if( AreaPath != null )
				return;

			AreaPath = new GraphicsPath();
			AreaPen = new Pen(Color.Black, 7);
		   
			int i = 0;
			// With fewer than two points the path stays empty and so does the region.
			if( pointArray.Count > 1 )
			{
				Point p0 = pointArray[0];
				i = 1;
				for( ; i < pointArray.Count; i++ )
				{
					Point p2 = pointArray[i];
                    AreaPath.AddLine(p0.X, p0.Y, p2.X, p2.Y);
					p0 = p2;
				}
			}

			// The region takes the interior of the closed outline, so clicks inside the arrow
			// count as hits.
			AreaRegion = new Region(AreaPath);
		}


		/// <summary>
		/// Grphics path of the object
		/// Contents should be modified whenever the object changes
		/// </summary>
		protected GraphicsPath AreaPath
		{
			get{
				return areaPath;
			}
			set{
				areaPath = value;
			}
		}

		/// <summary>
		/// Pen for grphics path of the object
		/// </summary>
		protected Pen AreaPen
		{
			get{
				return areaPen;
			}
			set{
				areaPen = value;
			}
		}

		/// <summary>
		/// Region of the object
		/// </summary>
		protected Region AreaRegion
		{
			get{
				return areaRegion;
			}
			set{
				areaRegion = value;
			}
		}

        #endregion

     }
}
