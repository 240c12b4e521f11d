/*
 * Writes the given string to standard output through Console.WriteLine.
 */
using System;

using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;	// Marshal

namespace NorviTra.API
{
	public class L_Debug
	{
		public static void Out_0(String ss)
		{
			Console.WriteLine(ss);
		}
	}
}
