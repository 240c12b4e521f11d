/*
 * Draws a diamond inside the object's rectangle as a closed outline through the midpoints of its
 * four edges, on either a Graphics surface or a byte array. Both Draw paths copy the stored
 * rectangle, divide it by the scale, add the offset, and hand the points to drawPointArray in the
 * border color. MoveHandleTo recomputes the rectangle's edges from the dragged handle and keeps
 * the result only if it is larger than the graphics scale in both directions.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace ColorMessageTools
{
	internal class DrawDiamond :  DrawRectangle
	{
		public DrawDiamond() :
			this(0, 0, 1, 1)
		{
		}

		public DrawDiamond(int x, int y, int width, int height)
		{
			Rectangle = new Rectangle(x, y, width, height);
			Initialize();
		}

		public override DrawObject Clone()
		{
			var cObject = new DrawDiamond();
			cObject.Rectangle = Rectangle;
			FillDrawObjectFields(cObject);
			return cObject;
		}
		private List<Point> getPointList(Rectangle rect)
		{
			// Midpoints round up: X=10, Width=7 gives xTop=(8/2)+10=14, while Width=6 gives
			// (7/2)+10=13.
			int xTop = ((rect.Width + 1) / 2) + rect.X;
			int yTop = rect.Y;
			int xRight = rect.Width + rect.X;
			int yRight = ((rect.Height + 1) / 2) + rect.Y;
			int xBottom = ((rect.Width + 1) / 2) + rect.X;
			int yBottom = rect.Height + rect.Y;
			int xLeft = rect.X;
			int yLeft = ((rect.Height + 1) / 2) + rect.Y;
			// The fifth point repeats the first so that the outline closes back at the top.
			return new List<Point>() {
				new Point(xTop, yTop),
				new Point(xRight,yRight),
				new Point(xBottom,yBottom),
				new Point(xLeft,yLeft),
				new Point(xTop,yTop)
			};
		}

		public override void Draw(Graphics g)
		{
			Draw(g, 0, 0, 1);
		}
		public override void Draw(Graphics g, int nOffsetX, int nOffsetY, int nScale)
		{
			// Rectangle is a struct, so this edits a copy and the stored rectangle stays unscaled.
			Rectangle newRect = Rectangle;	// don't change the reference
			// Integer division truncates (X=25, nScale=2 gives 12), and an nScale of zero throws
			// DivideByZeroException; the offset is added afterwards, so it is in scaled units.
			newRect.X /= nScale;
			newRect.Y /= nScale;
			newRect.Width /= nScale;
			newRect.Height /= nScale;
			newRect.X += nOffsetX;
			newRect.Y += nOffsetY;
			drawPointArray(g, getPointList(GetNormalizedRectangle(newRect)), 0, 0, eBorderColor);
		}

		public override void Draw(byte[,] bm)
		{
			Draw(bm, 0, 0, 1);
		}
		public override void Draw(byte[,] bm, int nOffsetX, int nOffsetY, int nScale)
		{
			Rectangle newRect = Rectangle;	// don't change the reference
			newRect.X /= nScale;
			newRect.Y /= nScale;
			newRect.Width /= nScale;
			newRect.Height /= nScale;
			newRect.X += nOffsetX;
			newRect.Y += nOffsetY;
			drawPointArray(bm, getPointList(GetNormalizedRectangle(newRect)), 0, 0, eBorderColor);
		}
		/*
			x-size = 2k+1
			y-size = 2k+1
			x-size = y-size
		*/
		private bool validDiamond(int nLeft, int nRight, int nTop, int nBottom)
		{
			// Only the horizontal span is tested: true when right minus left is even (10-2=8
			// passes, 11-2=9 fails); the top and bottom arguments are not read.
			bool valid = false;
			int xSize = nRight - nLeft; // odd value?
			if (0 == xSize % 2) {
				valid = true;
			}
			return valid;
		}
		public override void MoveHandleTo(Point point, int handleNumber, bool bKeepSquare)
		{
			//modified version of DrawRectangle.MoveHandleTo
			// Record the old Width and Height
			int nLeft = Rectangle.Left;
			int nTop = Rectangle.Top;
			int nRight = Rectangle.Right;
			int nBottom = Rectangle.Bottom;

			// Calculate the new rectangle
			switch (handleNumber)
			{
				// Cases 1 and 7 move two edges directly, and cases 2, 4, 6 and 8 move a single
				// edge; any other handle number leaves all four edges unchanged.
				case 1:
					nLeft = point.X;
					nTop = point.Y;
					break;
				case 2:
					nTop = point.Y;
					if (bKeepSquare)
					{
						keepSquareWidth(nTop, nBottom, ref nLeft, ref nRight);
					}
					break;
				// The point's X moves the left edge if it lies left of it and the right edge
				// otherwise; its Y moves the bottom edge if it lies below it and the top edge
				// otherwise.
				case 3:
					if (point.X < nLeft)
					{
						nLeft = point.X;
					}
					else
					{
						nRight = point.X;
					}
					if (point.Y > nBottom)
					{
						nBottom = point.Y;
					}
					else
					{
						nTop = point.Y;
					}
					break;
				case 4:
					nRight = point.X;
					if (bKeepSquare)
					{
						keepSquareHeight(nLeft, nRight, ref nTop, ref nBottom);
					}
					break;
				// Like case 3, except that a point above the top moves the top edge and any other
				// Y moves the bottom edge.
				case 5:
					if (point.X < nLeft)
					{
						nLeft = point.X;
					}
					else
					{
						nRight = point.X;
					}
					if (point.Y < nTop)
					{
						nTop = point.Y;
					}
					else
					{
						nBottom = point.Y;
					}
					break;
				case 6:
					nBottom = point.Y;
					if (bKeepSquare)
					{
						keepSquareWidth(nTop, nBottom, ref nLeft, ref nRight);
					}
					break;
				case 7:
					nLeft = point.X;
					nBottom = point.Y;
					break;
				case 8:
					nLeft = point.X;
					if (bKeepSquare)
					{
						keepSquareHeight(nLeft, nRight, ref nTop, ref nBottom);
					}
					break;
			}

			// Only want to update the rectangle if the new one is sufficiently

			int nScale = Singleton.TOOLBOX.getGraphicsScale();
			// different from the old one.
			if ((nScale < Math.Abs(nRight - nLeft)) && (nScale < Math.Abs(nBottom - nTop)))
			{
				// Without bKeepSquare the move is always applied; with it, it is applied only when
				// validDiamond accepts the new width, and otherwise it is dropped.
				if ( (!bKeepSquare) ||
					((bKeepSquare) && validDiamond( nLeft, nRight, nTop, nBottom)) )
				{
					int nWidth = snapToPixel(nRight - nLeft);
					int nHeight = snapToPixel(nBottom - nTop);
					SetRectangle(snapToPixel(nLeft), snapToPixel(nTop), nWidth, nHeight);
				}
			}
		}
	}
}
