/*
 * Models a fixed-size dotted rectangle that follows a grab point. setHotSpot stores where the grab
 * point sits inside the box, relative to its top-left corner. move then places that corner so the
 * grab point lands on the given coordinates. draw paints the outline at the current position with
 * a repeating white, black and gray pattern. contains is the hit test that setHotSpot uses, so the
 * hot spot must be set while the box is still at its old position, before move is called.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ColorMessageTools
{
	class CropBox
	{
		private int nXStart;
		private int nYStart;
		/// <summary>
		/// Offset of the grab point from (nXStart, nYStart); it stays (0, 0) when the last
		/// setHotSpot point fell outside the box.
		/// </summary>
		private int nXHotSpot;
		private int nYHotSpot;

		int nWidth;
		int nHeight;
		int nMaxWidth;
		int nMaxHeight;

		Pen whitePen;
		Pen blackPen;
		Pen grayPen;

		public CropBox(int nWidth, int nHeight)
		{
			whitePen    = new Pen(Color.White);
			blackPen    = new Pen(Color.Black);
			grayPen     = new Pen(Color.Gray);

			nXStart = 0;
			nYStart = 0;
			nXHotSpot = 0;
			nYHotSpot = 0;
			this.nWidth = nWidth;
			this.nHeight = nHeight;
			nMaxWidth = nWidth;
			nMaxHeight = nHeight;
		}

		public void setHotSpot(int nX, int nY)
		{
			if (contains(nX, nY))
			{
				// Example: with the box at (10, 20), a point at (15, 27) gives a hot spot of (5,
				// 7). A later move(100, 100) then puts the box at (95, 93), so the grabbed pixel
				// stays under the given point.
				nXHotSpot = nX - nXStart;
				nYHotSpot = nY - nYStart;
			}
			else
			{
				nXHotSpot = 0;
				nYHotSpot = 0;
			}
		}

		public Point getHotSpot()
		{
			return new Point(nXHotSpot, nYHotSpot);
		}

		public void setMaxSizes (int nMaxWidth, int nMaxHeight)
		{
			this.nMaxWidth = nMaxWidth;
			this.nMaxHeight = nMaxHeight;
		}

		public Size getSize()
		{
			return new Size(nWidth, nHeight);
		}

		public Size getCursorSize()
		{
			// At i = nWidth - 1 the gray dash ends at nXStart + nWidth + 2, so the painted outline
			// can span nWidth + 3 pixels, and the same holds for the height.
			return new Size(nWidth + 3, nHeight + 3);
		}

		public int getXStart() { return nXStart; }
		public int getYStart() { return nYStart; }

		/// <summary>
		/// Only the position is cleared; the hot spot and size stay as they were.
		/// </summary>
		public void reset()
		{
			nXStart = 0;
			nYStart = 0;
		}

		public void draw(Graphics gfx)
		{
			int i;
			// Draw horizontal bars
			Point p1 = new Point(nXStart, nYStart);
			Point p2 = new Point(nXStart, nYStart);
			Point p3 = new Point(nXStart, nYStart + nHeight);
			Point p4 = new Point(nXStart, nYStart + nHeight);
			// Each pass steps 3 pixels and draws three two-point segments, each starting one pixel
			// further along, in white, black, then gray. The bottom edge is drawn at nYStart +
			// nHeight, one row past the last row that contains accepts.
			for ( i = 0; i < nWidth; i += 3)
			{
				p1.X = nXStart + i;
				p2.X = nXStart + i + 1;
				p3.X = nXStart + i;
				p4.X = nXStart + i + 1;
				gfx.DrawLine(whitePen, p1, p2); // top
				gfx.DrawLine(whitePen, p3, p4); // bottom
				p1.X += 1;
				p2.X += 1;
				p3.X += 1;
				p4.X += 1;
				gfx.DrawLine(blackPen, p1, p2); // top
				gfx.DrawLine(blackPen, p3, p4); // bottom
				p1.X += 1;
				p2.X += 1;
				p3.X += 1;
				p4.X += 1;
				gfx.DrawLine(grayPen, p1, p2); // top
				gfx.DrawLine(grayPen, p4, p3); // bottom
			}
			// Draw vertical bars
			p1.X = nXStart; p1.Y = nYStart;
			p2.X = nXStart; p2.Y = nYStart;
			// The right edge sits at nXStart + nWidth, one column past the last column that
			// contains accepts.
			p3.X = nXStart + nWidth; p3.Y = nYStart;
			p4.X = nXStart + nWidth; p4.Y = nYStart;
			for ( i = 0; i < nHeight; i += 3)
			{
				p1.Y = nYStart + i;
				p2.Y = nYStart + i + 1;
				p3.Y = nYStart + i;
				p4.Y = nYStart + i + 1;
				gfx.DrawLine(whitePen, p1, p2); // left
				gfx.DrawLine(whitePen, p3, p4); // right
				p1.Y += 1;
				p2.Y += 1;
				p3.Y += 1;
				p4.Y += 1;
				gfx.DrawLine(blackPen, p1, p2); // left
				gfx.DrawLine(blackPen, p3, p4); // right
				p1.Y += 1;
				p2.Y += 1;
				p3.Y += 1;
				p4.Y += 1;
				gfx.DrawLine(grayPen, p1, p2); // left
				gfx.DrawLine(grayPen, p4, p3); // right
			}
		}

		public void move(int nX, int nY)
		{
			nXStart = nX - nXHotSpot;
			nYStart = nY - nYHotSpot;
		}

		public bool contains(int nX, int nY)
		{
			// Bounds are half-open: x is inside when nXStart <= x < nXStart + nWidth, and y
			// likewise with the height.
			bool bContains = false;

			if ( nX >= nXStart && nX < nXStart + nWidth )
			{
				if (nY >= nYStart && nY < nYStart + nHeight )
				{
					bContains = true;
				}
			}

			return bContains;
		}
	}
}
