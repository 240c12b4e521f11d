using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace ColorMessageTools
{
	/// <summary>
	/// Line graphic object. Handle 1 is the start point and handle 2 the end point.
	/// </summary>
	public class DrawLine : DrawObject
	{
		private const string entryStart = "Start";
		private const string entryEnd = "End";
		protected Point startPoint;
		protected Point endPoint;

		public DrawLine()
			: this(0, 0, 1, 0)
		{
		}

		public DrawLine(int x1, int y1, int x2, int y2)
		{
			startPoint = new Point(x1, y1);
			endPoint = new Point(x2, y2);
			Initialize();
		}

		public override DrawObject Clone()
		{
			DrawLine newLine = new DrawLine();
			newLine.startPoint = startPoint;
			newLine.endPoint = endPoint;
			FillDrawObjectFields(newLine);
			return newLine;
		}

		public override void reScale(int nOldScale, int nNewScale)
		{
			startPoint = new Point(startPoint.X / nOldScale * nNewScale, startPoint.Y / nOldScale * nNewScale);
			endPoint = new Point(endPoint.X / nOldScale * nNewScale, endPoint.Y / nOldScale * nNewScale);
		}

		private List<Point> getPointList(int nOffsetX, int nOffsetY, int nScale)
		{
			return new List<Point>() {
				new Point(startPoint.X / nScale + nOffsetX, startPoint.Y / nScale + nOffsetY),
				new Point(endPoint.X / nScale + nOffsetX, endPoint.Y / nScale + nOffsetY)
			};
		}

		public override void Draw(Graphics g, int nOffsetX, int nOffsetY, int nScale)
		{
			drawPointArray(g, getPointList(nOffsetX, nOffsetY, nScale), 0, 0, ColorSelection.eCOLOR_NONE);
		}

		public override void Draw(byte[,] bm, int nOffsetX, int nOffsetY, int nScale)
		{
			drawPointArray(bm, getPointList(nOffsetX, nOffsetY, nScale), 0, 0, ColorSelection.eCOLOR_NONE);
		}

		public override int HandleCount
		{
			get
			{
				return 2;
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				return DrawGroup.GetNormalizedRectangle(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
			}
		}

		public override Point GetHandle(int handleNumber)
		{
			return (1 == handleNumber) ? startPoint : endPoint;
		}

		/// <summary>
		/// Within the pen width (at least one sign pixel) of the segment.
		/// </summary>
		protected override bool PointInObject(Point point)
		{
			double dx = endPoint.X - startPoint.X, dy = endPoint.Y - startPoint.Y;
			double dLen2 = dx * dx + dy * dy;
			double t = (0 == dLen2) ? 0 : ((point.X - startPoint.X) * dx + (point.Y - startPoint.Y) * dy) / dLen2;
			t = Math.Max(0, Math.Min(1, t));
			Point near = new Point((int)Math.Round(startPoint.X + t * dx), (int)Math.Round(startPoint.Y + t * dy));
			return calcDistance2D(point, near) <= Math.Max(1, getPenWidth()) * Singleton.TOOLBOX.getGraphicsScale();
		}

		public override bool IntersectsWith(Rectangle rectangle)
		{
			Rectangle r = Bounds;
			r.Width += 1;
			r.Height += 1;
			return r.IntersectsWith(rectangle);
		}

		public override Cursor GetHandleCursor(int handleNumber)
		{
			return (1 == handleNumber || 2 == handleNumber) ? Cursors.SizeAll : Cursors.Default;
		}

		/// <summary>
		/// With bKeepSquare the line snaps to the nearest multiple of 45 degrees.
		/// </summary>
		public override void MoveHandleTo(Point point, int handleNumber, bool bKeepSquare)
		{
			Point fixedPoint = (1 == handleNumber) ? endPoint : startPoint;
			if (bKeepSquare)
			{
				double dAngle = Math.Round(angleFromTwoPoints(fixedPoint.X, fixedPoint.Y, point.X, point.Y) / RADIANS_45) * RADIANS_45;
				double dLength = calcDistance2D(fixedPoint, point);
				point = new Point(snapToPixel(fixedPoint.X + (int)Math.Round(dLength * Math.Cos(dAngle))),
					snapToPixel(fixedPoint.Y + (int)Math.Round(dLength * Math.Sin(dAngle))));
			}
			if (1 == handleNumber)
				startPoint = point;
			else
				endPoint = point;
		}

		public override void Move(int deltaX, int deltaY)
		{
			startPoint.Offset(deltaX, deltaY);
			endPoint.Offset(deltaX, deltaY);
		}

		public override void SaveToStream(SerializationInfo info, ref int orderNumber)
		{
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryStart, orderNumber), startPoint);
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryEnd, orderNumber), endPoint);
			base.SaveToStream(info, ref orderNumber);
		}

		public override void LoadFromStream(SerializationInfo info, ref int orderNumber)
		{
			startPoint = (Point)info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryStart, orderNumber), typeof(Point));
			endPoint = (Point)info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryEnd, orderNumber), typeof(Point));
			base.LoadFromStream(info, ref orderNumber);
		}
	}
}
