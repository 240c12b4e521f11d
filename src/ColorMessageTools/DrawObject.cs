using System;
using System.Text;

using System.Drawing;
using System.Globalization;
using System.IO;	//StreamReader
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;	// necessary for ISerializable
using System.Windows.Forms;

using NorviTra.API;

namespace ColorMessageTools
{
	/// <summary>
	/// Base for drawable shapes. By default a shape draws nothing, has no handles and hits nothing;
	/// subclasses override these.
	/// </summary>
	public abstract class DrawObject : LanteniaGraphics
	{
		/// <summary>
		/// Static, so these are shared by every shape. Initialize copies them into each new shape.
		/// </summary>
		private static ColorSelection eLastUsedColor = ColorSelection.eCOLOR_BLACK;
		private static int lastUsedPenWidth = 1;
		private static bool lastUsedFill = false;
		private static ColorSelection lastUsedBorderColor = ColorSelection.eCOLOR_NONE;

		private bool selected;
		private int id;
		private const string entryColor = "Color";
		private const string entryFilled = "Filled";
		private const string entryPenWidth = "PenWidth";
		private const string entryBorderColor = "BorderColor";
		private const string entryArrowSize = "ArrowSize";
		private const string entryTriangleDirection = "TriangleDirection";

		/// <summary>
		/// The ID is not saved. LoadFromStream assigns a fresh hash, and clones take the ID of
		/// their source.
		/// </summary>
		public DrawObject()
		{
			//ID must be set at time of creation and unique
			//You can get away with this so long as you are always working
			//with the same instance of an object;
			id = GetHashCode();
		}
		public abstract DrawObject Clone();
		public abstract void reScale(int nOldScale, int nNewScale);

		public bool Selected
		{
			get
			{
				return selected;
			}
			set
			{
				selected = value;
			}
		}
		public virtual int HandleCount
		{
			get
			{
				return 0;
			}
		}
		public virtual Rectangle Bounds
		{
			get
			{
				return new Rectangle(0, 0, 1, 1);
			}
		}
		public int ID
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		public static ColorSelection LastUsedColor
		{
			get
			{
				return eLastUsedColor;
			}
			set
			{
				eLastUsedColor = value;
			}
		}
		public static int LastUsedPenWidth
		{
			get
			{
				return lastUsedPenWidth;
			}
			set
			{
				lastUsedPenWidth = value;
			}
		}
		public static bool LastUsedFill
		{
			get
			{
				return lastUsedFill;
			}
			set
			{
				lastUsedFill = value;
			}
		}
		public static ColorSelection LastUsedBorderColor
		{
			get
			{
				return lastUsedBorderColor;
			}
			set
			{
				lastUsedBorderColor = value;
			}
		}

		public virtual void Draw(Graphics g)
		{
			Draw(g, 0, 0, 1);
		}
		public virtual void Draw(Graphics g, int nOffsetX, int nOffsetY, int nScale)
		{
		}
		public virtual void Draw(byte[,] bm)
		{
			Draw(bm, 0, 0, 1);
		}
		public virtual void Draw(byte[,] bm, int nOffsetX, int nOffsetY, int nScale)
		{
		}
		public virtual Point GetHandle(int handleNumber)
		{
			return new Point(0, 0);
		}
		/// <summary>
		/// The handle square is twice the graphics scale, centred on the handle point: scale 3 at
		/// (10,10) gives (7,7,6,6).
		/// </summary>
		public virtual Rectangle GetHandleRectangle(int handleNumber)
		{
			Point point = GetHandle(handleNumber);
			int nDotSize = Singleton.TOOLBOX.getGraphicsScale();
			int nHandleSize = 2 * Singleton.TOOLBOX.getGraphicsScale();

			return new Rectangle(point.X - nDotSize,
				point.Y - nDotSize, nHandleSize, nHandleSize);
		}
		/// <summary>
		/// Handles are numbered 1 to HandleCount inclusive. Unselected shapes draw none.
		/// </summary>
		public virtual void DrawTracker(Graphics g)
		{
			if (!Selected)
				return;
			SolidBrush solidBrush = new SolidBrush(Color.White);
			for (int i = 1; i <= HandleCount; ++i)
			{
				g.FillRectangle(solidBrush, GetHandleRectangle(i));
			}
			solidBrush.Dispose();
		}
		public virtual void DrawTracker(byte[,] bm)
		{
		}
		/// <summary>
		/// -1 no hit, 0 the body, otherwise the handle number (handles only while selected).
		/// </summary>
		public virtual int HitTest(Point point)
		{
			if (Selected)
			{
				for (int i = 1; i <= HandleCount; i++)
				{
					if (GetHandleRectangle(i).Contains(point))
						return i;
				}
			}
			return PointInObject(point) ? 0 : -1;
		}
		protected virtual bool PointInObject(Point point)
		{
			return false;
		}
		public virtual Cursor GetHandleCursor(int handleNumber)
		{
			return Cursors.Default;
		}
		public virtual bool IntersectsWith(Rectangle rectangle) { return false; }
		public virtual void Move(int deltaX, int deltaY)
		{
		}
		public virtual void MoveHandleTo(Point point, int handleNumber, bool bKeepSquare)
		{
		}
		/// <summary>
		///  for debugging
		/// </summary>
		public virtual void Dump()
		{
			System.Diagnostics.Trace.WriteLine(GetType().Name);
			System.Diagnostics.Trace.WriteLine(("Selected = " + selected.ToString(CultureInfo.InvariantCulture) + " ID = " + id.ToString(CultureInfo.InvariantCulture)));
		}
		public virtual void Normalize()
		{
		}

		/// <summary>
		/// Saves this DrawObject to the supplied serialization info.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="orderNumber">This integer is used to set the order # to be 
		/// appended at the end of the string that serves as the key to the DrawObject 
		/// field.  For example, Color followed by orderNumber would be the color 
		/// field.</param>
		public virtual void SaveToStream(SerializationInfo info, ref int orderNumber)
		{
			//fill with the serialization info
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryColor, orderNumber), getColor().ToString());
			// Keys are the field name plus the order number, e.g. PenWidth3, so each shape in one
			// stream needs its own number. Colour, above, is saved as its enum name; the rest are
			// saved as values.
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryPenWidth, orderNumber), getPenWidth());
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryFilled, orderNumber), isFilled());
			// Border colour, arrow size and triangle direction are read back as optional, so
			// streams without them still load.
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryBorderColor, orderNumber), eBorderColor);
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}",entryArrowSize, orderNumber), nArrowSize);
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}",entryTriangleDirection, orderNumber), eTriangleDirection);
		}
		/// <summary>
		/// Loads this DrawObject from the supplied serialization info.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="orderNumber">This integer is used to set the order # to be 
		/// appended at the end of the string that serves as the key to the DrawObject 
		/// field.  For example, Color followed by orderNumber would be the color 
		/// field.</param>
		public virtual void LoadFromStream(SerializationInfo info, ref int orderNumber)
		{
			// Colour is matched by enum name, and an unknown name leaves the current colour
			// unchanged. A missing key throws.
			switch (info.GetString(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryColor, orderNumber)))
			{
				case "eCOLOR_NONE":
					{
						setColor(ColorSelection.eCOLOR_NONE);
						break;
					}
				case "eCOLOR_BLACK":
					{
						setColor(ColorSelection.eCOLOR_BLACK);
						break;
					}
				case "eCOLOR_AMBER":
					{
						setColor(ColorSelection.eCOLOR_AMBER);
						break;
					}
				case "eCOLOR_RED":
					{
						setColor(ColorSelection.eCOLOR_RED);
						break;
					}
				case "eCOLOR_GREEN":
					{
						setColor(ColorSelection.eCOLOR_GREEN);
						break;
					}
				case "eCOLOR_BLUE":
					{
						setColor(ColorSelection.eCOLOR_BLUE);
						break;
					}
				case "eCOLOR_WHITE":
					{
						setColor(ColorSelection.eCOLOR_WHITE);
						break;
					}
			}
			setPenWidth(info.GetInt32(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryPenWidth, orderNumber)));
			// Filled is saved as a bool but read as Int32 here; any nonzero value means filled.
			int bFill = info.GetInt32(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryFilled, orderNumber));
			if (0 != bFill)
			{
				setFilled(true);
			}
			else
			{
				setFilled(false);
			}
			
			//don't trust these to exist in the file (don't want to break backwards compatability)
			int borderColor = 0;
			int arrowSize = 1;
			TriangleDirection eTriangleDir = TriangleDirection.eDOWN;
			// The three reads share one try, so the first missing key leaves it and every later
			// field at its default. With no border key, arrow size stays 1 and direction eDOWN
			// even if those were saved.
			try
			{
				borderColor = info.GetInt32(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryBorderColor, orderNumber));
				arrowSize = info.GetInt32(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryArrowSize, orderNumber));
				eTriangleDir = (TriangleDirection)info.GetInt32(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryTriangleDirection, orderNumber));
			}
			catch { }
			eBorderColor = (ColorSelection)borderColor;
			nArrowSize = arrowSize;
			eTriangleDirection = eTriangleDir;
			// Fresh ID on every load, so IDs do not survive saving.
			id = GetHashCode();
		}
		/// <summary>
		/// Applies the shared last-used settings. Arrow size and triangle direction keep their
		/// current field values.
		/// </summary>
		protected void Initialize()
		{
			setColor(eLastUsedColor);
			setPenWidth(LastUsedPenWidth);
			setFilled(LastUsedFill);
			setBorderColor(LastUsedBorderColor);
		}
		/// <summary>
		/// The copy takes the ID and selection of the source, so a clone and its source share an ID
		/// until one is reloaded.
		/// </summary>
		protected void FillDrawObjectFields(DrawObject drawObject)
		{
			drawObject.selected = selected;
			drawObject.setColor(color);
			drawObject.setPenWidth(getPenWidth());
			drawObject.setFilled(isFilled());
			drawObject.setBorderColor(eBorderColor);
			drawObject.setArrowSize(nArrowSize);
			drawObject.setTriangleType(eTriangleDirection);
			drawObject.ID = ID;
		}
	}
}
