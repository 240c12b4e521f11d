/*
 * Holds a colour as a hue in degrees from 0 to 360, with saturation and luminance from 0 to 1, and
 * the constructor and every setter clamp inputs into those ranges. == and != compare the stored
 * components exactly, and Equals applies == only to another HSL.
 */
using System;

namespace colortools
{

	public struct HSL
	{
		private double hue ;
		private double saturation ;
		private double luminance ;

		public double Hue
		{
			set { hue = value > 360 ? +360 : value < 0 ? 0 : value ; }
			get { return hue ; }
		}

		public double Saturation
		{
			set { saturation = value > 1 ? +1 : value < 0 ? 0 : value ; }
			get { return saturation ; }
		}

		public double Luminance
		{
			set { luminance = value > 1 ? +1 : value < 0 ? 0 : value ; }
			get { return luminance ; }
		}

		public HSL(double h, double s, double l)
		{
			hue        = h > 360 ? +360 : h < 0 ? 0 : h ;
			// For example, s = 1.5 becomes 1 and l = -0.2 becomes 0.
			saturation = s > 1   ? +1   : s < 0 ? 0 : s ;
			luminance  = l > 1   ? +1   : l < 0 ? 0 : l ;
		}

		public static readonly HSL Empty = new HSL() ;

		public static bool operator == (HSL item1, HSL item2)
		{
			return item1.Hue        == item2.Hue
				&& item1.Saturation == item2.Saturation
				&& item1.Luminance  == item2.Luminance ;
		}

		public static bool operator != (HSL item1, HSL item2)
		{
			return item1.Hue        != item2.Hue
				|| item1.Saturation != item2.Saturation
				|| item1.Luminance  != item2.Luminance ;
		}

		public override bool Equals(System.Object obj)
		{
			if (obj == null || this.GetType() != obj.GetType()) return false ;

			return this == (HSL) obj ;
		}

		public override int GetHashCode()
		{
			// Equal values give equal hashes, because XOR combines the hashes of the same three
			// components that == compares.
			return Hue.GetHashCode() ^ Saturation.GetHashCode() ^ Luminance.GetHashCode();
		}
	}

}
