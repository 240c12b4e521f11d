using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace ColorMessageTools
{
	/// <summary>
	/// Rectangle graphic object, and the base of the shapes drawn inside a rectangle. Handles are
	/// numbered clockwise from the top left corner: 1 top left, 2 top, 3 top right, 4 right,
	/// 5 bottom right, 6 bottom, 7 bottom left, 8 left.
	/// </summary>
	public class DrawRectangle : DrawObject
	{
		private const string entryRectangle = "Rect";
		private Rectangle rectangle;

		public DrawRectangle()
			: this(0, 0, 1, 1)
		{
		}

		public DrawRectangle(int x, int y, int width, int height)
		{
			rectangle = new Rectangle(x, y, width, height);
			Initialize();
		}

		public Rectangle Rectangle
		{
			get
			{
				return rectangle;
			}
			set
			{
				rectangle = value;
			}
		}

		public override DrawObject Clone()
		{
			DrawRectangle newRectangle = new DrawRectangle();
			newRectangle.rectangle = rectangle;
			FillDrawObjectFields(newRectangle);
			return newRectangle;
		}

		/// <summary>
		/// Divides before multiplying, like the other shapes, so the corners land on the new grid.
		/// </summary>
		public override void reScale(int nOldScale, int nNewScale)
		{
			rectangle.X = rectangle.X / nOldScale * nNewScale;
			rectangle.Y = rectangle.Y / nOldScale * nNewScale;
			rectangle.Width = rectangle.Width / nOldScale * nNewScale;
			rectangle.Height = rectangle.Height / nOldScale * nNewScale;
		}

		/// <summary>
		/// The closed outline drawn inside the rectangle: here its four corners.
		/// </summary>
		protected virtual List<Point> getOutline(Rectangle r)
		{
			return new List<Point>() {
				new Point(r.Left, r.Top),
				new Point(r.Right, r.Top),
				new Point(r.Right, r.Bottom),
				new Point(r.Left, r.Bottom),
				new Point(r.Left, r.Top)
			};
		}

		private Rectangle scaledRectangle(int nOffsetX, int nOffsetY, int nScale)
		{
			Rectangle r = rectangle;
			r.X /= nScale;
			r.Y /= nScale;
			r.Width /= nScale;
			r.Height /= nScale;
			r.X += nOffsetX;
			r.Y += nOffsetY;
			return GetNormalizedRectangle(r);
		}

		public override void Draw(Graphics g, int nOffsetX, int nOffsetY, int nScale)
		{
			drawPointArray(g, getOutline(scaledRectangle(nOffsetX, nOffsetY, nScale)), 0, 0, eBorderColor);
		}

		public override void Draw(byte[,] bm, int nOffsetX, int nOffsetY, int nScale)
		{
			drawPointArray(bm, getOutline(scaledRectangle(nOffsetX, nOffsetY, nScale)), 0, 0, eBorderColor);
		}

		public override int HandleCount
		{
			get
			{
				return 8;
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				return GetNormalizedRectangle(rectangle);
			}
		}

		public override Point GetHandle(int handleNumber)
		{
			int x, y, xCenter, yCenter;
			xCenter = rectangle.X + rectangle.Width / 2;
			yCenter = rectangle.Y + rectangle.Height / 2;
			x = rectangle.X;
			y = rectangle.Y;
			switch (handleNumber)
			{
				case 1: x = rectangle.X; y = rectangle.Y; break;
				case 2: x = xCenter; y = rectangle.Y; break;
				case 3: x = rectangle.Right; y = rectangle.Y; break;
				case 4: x = rectangle.Right; y = yCenter; break;
				case 5: x = rectangle.Right; y = rectangle.Bottom; break;
				case 6: x = xCenter; y = rectangle.Bottom; break;
				case 7: x = rectangle.X; y = rectangle.Bottom; break;
				case 8: x = rectangle.X; y = yCenter; break;
			}
			return new Point(x, y);
		}

		protected override bool PointInObject(Point point)
		{
			Rectangle r = GetNormalizedRectangle(rectangle);
			r.Width += 1;
			r.Height += 1;
			return r.Contains(point);
		}

		public override Cursor GetHandleCursor(int handleNumber)
		{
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
				default: return Cursors.Default;
			}
		}

		/// <summary>
		/// Makes the width equal the height, keeping the left edge.
		/// </summary>
		protected void keepSquareWidth(int nTop, int nBottom, ref int nLeft, ref int nRight)
		{
			int nSize = Math.Abs(nBottom - nTop);
			nRight = (nRight >= nLeft) ? nLeft + nSize : nLeft - nSize;
		}

		/// <summary>
		/// Makes the height equal the width, keeping the top edge.
		/// </summary>
		protected void keepSquareHeight(int nLeft, int nRight, ref int nTop, ref int nBottom)
		{
			int nSize = Math.Abs(nRight - nLeft);
			nBottom = (nBottom >= nTop) ? nTop + nSize : nTop - nSize;
		}

		public override void MoveHandleTo(Point point, int handleNumber, bool bKeepSquare)
		{
			int nLeft = rectangle.Left;
			int nTop = rectangle.Top;
			int nRight = rectangle.Right;
			int nBottom = rectangle.Bottom;

			switch (handleNumber)
			{
				case 1: nLeft = point.X; nTop = point.Y; break;
				case 2: nTop = point.Y; break;
				case 3: nRight = point.X; nTop = point.Y; break;
				case 4: nRight = point.X; break;
				case 5: nRight = point.X; nBottom = point.Y; break;
				case 6: nBottom = point.Y; break;
				case 7: nLeft = point.X; nBottom = point.Y; break;
				case 8: nLeft = point.X; break;
			}
			if (bKeepSquare)
			{
				if (2 == handleNumber || 6 == handleNumber)
					keepSquareWidth(nTop, nBottom, ref nLeft, ref nRight);
				else
					keepSquareHeight(nLeft, nRight, ref nTop, ref nBottom);
			}
			SetRectangle(nLeft, nTop, nRight - nLeft, nBottom - nTop);
		}

		public override bool IntersectsWith(Rectangle rectangle)
		{
			Rectangle r = GetNormalizedRectangle(this.rectangle);
			r.Width += 1;
			r.Height += 1;
			return r.IntersectsWith(rectangle);
		}

		public override void Move(int deltaX, int deltaY)
		{
			rectangle.X += deltaX;
			rectangle.Y += deltaY;
		}

		public override void Dump()
		{
			base.Dump();
			System.Diagnostics.Trace.WriteLine("rectangle = " + rectangle.ToString());
		}

		public override void Normalize()
		{
			rectangle = GetNormalizedRectangle(rectangle);
		}

		public override void SaveToStream(SerializationInfo info, ref int orderNumber)
		{
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryRectangle, orderNumber), rectangle);
			base.SaveToStream(info, ref orderNumber);
		}

		public override void LoadFromStream(SerializationInfo info, ref int orderNumber)
		{
			rectangle = (Rectangle)info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryRectangle, orderNumber), typeof(Rectangle));
			base.LoadFromStream(info, ref orderNumber);
		}

		protected void SetRectangle(int x, int y, int width, int height)
		{
			rectangle.X = x;
			rectangle.Y = y;
			rectangle.Width = width;
			rectangle.Height = height;
		}

		public static Rectangle GetNormalizedRectangle(Rectangle r)
		{
			return DrawGroup.GetNormalizedRectangle(r);
		}
	}
}
