using System.Collections.Generic;
using System.Drawing;

namespace ColorMessageTools
{
	/// <summary>
	/// Octagon drawn inside the inherited rectangle, its corners cut at a third of each side.
	/// </summary>
	public class DrawOctagon : DrawRectangle
	{
		public DrawOctagon()
			: this(0, 0, 1, 1)
		{
		}

		public DrawOctagon(int x, int y, int width, int height)
		{
			Rectangle = new Rectangle(x, y, width, height);
			Initialize();
		}

		public override DrawObject Clone()
		{
			DrawOctagon newOctagon = new DrawOctagon();
			newOctagon.Rectangle = Rectangle;
			FillDrawObjectFields(newOctagon);
			return newOctagon;
		}

		protected override List<Point> getOutline(Rectangle r)
		{
			int dx = r.Width / 3;
			int dy = r.Height / 3;
			return new List<Point>() {
				new Point(r.Left + dx, r.Top), new Point(r.Right - dx, r.Top),
				new Point(r.Right, r.Top + dy), new Point(r.Right, r.Bottom - dy),
				new Point(r.Right - dx, r.Bottom), new Point(r.Left + dx, r.Bottom),
				new Point(r.Left, r.Bottom - dy), new Point(r.Left, r.Top + dy),
				new Point(r.Left + dx, r.Top)
			};
		}
	}
}
