using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace ColorMessageTools
{
	/// <summary>
	/// Free-form polygon: the points the mouse went through, one handle a point.
	/// </summary>
	public class DrawPolygon : DrawObject
	{
		private const string entryLength = "Length";
		private const string entryPoint = "Point";
		private List<Point> pointArray;

		public DrawPolygon()
		{
			pointArray = new List<Point>();
			Initialize();
		}

		public DrawPolygon(int x1, int y1, int x2, int y2)
			: this()
		{
			pointArray.Add(new Point(x1, y1));
			pointArray.Add(new Point(x2, y2));
		}

		public void AddPoint(Point point)
		{
			pointArray.Add(point);
		}

		public override DrawObject Clone()
		{
			DrawPolygon newPolygon = new DrawPolygon();
			newPolygon.pointArray.AddRange(pointArray);
			FillDrawObjectFields(newPolygon);
			return newPolygon;
		}

		public override void reScale(int nOldScale, int nNewScale)
		{
			for (int i = 0; i < pointArray.Count; i++)
				pointArray[i] = new Point(pointArray[i].X / nOldScale * nNewScale, pointArray[i].Y / nOldScale * nNewScale);
		}

		private List<Point> getPointList(int nOffsetX, int nOffsetY, int nScale)
		{
			List<Point> points = new List<Point>();
			foreach (Point p in pointArray)
				points.Add(new Point(p.X / nScale + nOffsetX, p.Y / nScale + nOffsetY));
			return points;
		}

		public override void Draw(Graphics g, int nOffsetX, int nOffsetY, int nScale)
		{
			drawPointArray(g, getPointList(nOffsetX, nOffsetY, nScale), 0, 0, eBorderColor);
		}

		public override void Draw(byte[,] bm, int nOffsetX, int nOffsetY, int nScale)
		{
			drawPointArray(bm, getPointList(nOffsetX, nOffsetY, nScale), 0, 0, eBorderColor);
		}

		public override int HandleCount
		{
			get
			{
				return pointArray.Count;
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				if (0 == pointArray.Count)
					return new Rectangle(0, 0, 1, 1);
				int nLeft = int.MaxValue, nTop = int.MaxValue, nRight = int.MinValue, nBottom = int.MinValue;
				foreach (Point p in pointArray)
				{
					nLeft = Math.Min(nLeft, p.X);
					nTop = Math.Min(nTop, p.Y);
					nRight = Math.Max(nRight, p.X);
					nBottom = Math.Max(nBottom, p.Y);
				}
				return new Rectangle(nLeft, nTop, nRight - nLeft, nBottom - nTop);
			}
		}

		public override Point GetHandle(int handleNumber)
		{
			if (handleNumber < 1 || handleNumber > pointArray.Count)
				handleNumber = 1;
			return (0 == pointArray.Count) ? new Point(0, 0) : pointArray[handleNumber - 1];
		}

		protected override bool PointInObject(Point point)
		{
			Rectangle r = Bounds;
			r.Width += 1;
			r.Height += 1;
			return r.Contains(point);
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
			return Cursors.SizeAll;
		}

		public override void MoveHandleTo(Point point, int handleNumber, bool bKeepSquare)
		{
			if (handleNumber >= 1 && handleNumber <= pointArray.Count)
				pointArray[handleNumber - 1] = point;
		}

		public override void Move(int deltaX, int deltaY)
		{
			for (int i = 0; i < pointArray.Count; i++)
				pointArray[i] = new Point(pointArray[i].X + deltaX, pointArray[i].Y + deltaY);
		}

		public override void SaveToStream(SerializationInfo info, ref int orderNumber)
		{
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryLength, orderNumber), pointArray.Count);
			for (int i = 0; i < pointArray.Count; i++)
				info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}-{2}", entryPoint, orderNumber, i), pointArray[i]);
			base.SaveToStream(info, ref orderNumber);
		}

		public override void LoadFromStream(SerializationInfo info, ref int orderNumber)
		{
			int nLength = info.GetInt32(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryLength, orderNumber));
			pointArray.Clear();
			for (int i = 0; i < nLength; i++)
				pointArray.Add((Point)info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}-{2}", entryPoint, orderNumber, i), typeof(Point)));
			base.LoadFromStream(info, ref orderNumber);
		}
	}
}
