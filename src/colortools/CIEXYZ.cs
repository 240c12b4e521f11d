using System;

namespace colortools
{
	public struct CIEXYZ
	{
		private double x ;
		private double y ;
		private double z ;

		public double X
		{
			get { return x ; }
		}

		public double Y
		{
			get { return y ; }
		}

		public double Z
		{
			get { return z ; }
		}

		public CIEXYZ(double x, double y, double z)
		{
			this.x = x ;
			this.y = y ;
			this.z = z ;
		}

		/// <summary>
		/// D65 reference white, with Y = 1 like the values RGBtoXYZ gives.
		/// </summary>
		public static readonly CIEXYZ D65 = new CIEXYZ(0.9505, 1.0, 1.0890) ;
	}
}
