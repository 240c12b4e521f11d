/*
 * Holds a colour as a hue in degrees from 0 to 360, with saturation and brightness from 0 to 1,
 * and clamps out-of-range values in both the constructor and the setters. Equality compares the
 * three stored doubles exactly.
 */
using System;

namespace colortools
{
	public struct HSB
	{
		private double hue ;
		private double saturation ;
		private double brightness ;

		public double Hue
		{
			// For example, 400 is stored as 360 and -5 as 0.
			set { hue = value > 360 ? +360 : value < 0 ? 0 : value ; }
			get { return hue ; }
		}

		public double Saturation
		{
			set { saturation = value > 1 ? +1 : value < 0 ? 0 : value ; }
			get { return saturation ; }
		}

		public double Brightness
		{
			set { brightness = value > 1 ? +1 : value < 0 ? 0 : value ; }
			get { return brightness ; }
		}

		public HSB(double h, double s, double b)
		{
			hue        = h > 360 ? +360 : h < 0 ? 0 : h ;
			saturation = s > 1   ? +1   : s < 0 ? 0 : s ;
			brightness = b > 1   ? +1   : b < 0 ? 0 : b ;
		}

		/// <summary>
		/// Made with the default constructor, which skips clamping and leaves all three components
		/// at 0.
		/// </summary>
		public static readonly HSB Empty = new HSB() ;

		public static bool operator == (HSB item1, HSB item2)
		{
			return item1.Hue        == item2.Hue
				&& item1.Saturation == item2.Saturation
				&& item1.Brightness == item2.Brightness ;
		}

		public static bool operator != (HSB item1, HSB item2)
		{
			return item1.Hue        != item2.Hue
				|| item1.Saturation != item2.Saturation
				|| item1.Brightness != item2.Brightness ;
		}

		public override bool Equals(System.Object obj)
		{
			if (obj == null || this.GetType() != obj.GetType()) return false ;

			return this == (HSB) obj ;
		}

		public override int GetHashCode()
		{
			return Hue.GetHashCode() ^ Saturation.GetHashCode() ^ Brightness.GetHashCode();
		}
	}
}
