/*
 * A mutable struct for an L*a*b* colour that holds three doubles and does no conversion; Empty is
 * the default value.
 */
using System;

namespace colortools
{
	public struct CIELab
	{
		private double l ;
		private double a ;
		private double b ;

		public double L
		{
			set { l = value ; }
			get { return l ; }
		}

		public double A
		{
			set { a = value ; }
			get { return a ; }
		}

		public double B
		{
			set { b = value ; }
			get { return b ; }
		}

		public static readonly CIELab Empty = new CIELab() ;
	}
}
