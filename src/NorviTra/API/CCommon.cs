/*
 * Holds shared constants (all-ones maxima, frame and timeout values, Windows message codes),
 * rounded integer unit conversions, and a DNS lookup that runs nslookup. ReadCmd runs a program
 * with redirected standard output and returns all of its output, or an empty string if any
 * exception occurs. GetDNS checks both arguments with IsSafeArgument, passes them to ReadCmd, and
 * returns the first dotted-quad text found after the host name.
 */
using System;
using System.ComponentModel;		// Exception
using System.Diagnostics;			// Debug
using System.Drawing;				// Image, Icon, Bitmap, Size, Graphic
using System.IO;					// Streams
using System.Net;					// IPHostEntry, -Address
using System.Net.Sockets;			// UdpClient,IPEndPoint
using System.Runtime.CompilerServices;
using System.Security.Cryptography;	// MD5CryptoService
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Threading;				// Monitor
using System.Windows.Forms;			// Form

namespace NorviTra.API
{
	public class CCommon
	{
		public const byte	x255 = (byte)0xFF;
		public const UInt16	x64K = (UInt16)0xFFFF;
		public const UInt32	x16M = (UInt32)0xFFFFFF;
		public const UInt32	x04G = (UInt32)0xFFFFFFFF;
		public const UInt16 FRM_MIN = 24;
		public const UInt16 FRM_MAX = (UInt16)12000;
		public const byte	OID_MAX = 25;
		public const UInt16 wDROP = 1;		// Dropped request
		public const string sCMTY = "Public";

		public const int iPORT = 1;
		public const float TOs_MODEM = 0.4f;// 200 ms (xport = 300ms)
		public const Byte TOs_BUFF = 2;	// 1 second
		public const Byte TOs_RXs = 10;	// 5 seconds
		public const Byte TOs_RXt = 20;
		public const Byte TOs_RXm = 30;	// 15 seconds
		public const Byte TOs_DIAL = 45;

		public const Int64 TOm_SESS = (Int64)25;		// 25 minutes (no Rx request)
		public const Int64 TOt_MODEM = (Int64)4000000;		//    400ms (32ms/Tick) High Res (Tx OK via Rx offer)
		public const Int64 TOt_BUFF = (Int64)20000000;		//  2,000ms (32ms/Tick) High Res (Save only)

		public const int WM_KEYDOWN = 0x0100;
		public const int WM_KEYUP = 0x0101;
		public const int WM_CHAR = 0x0102;
		public const int WM_CUT = 0x0300;
		public const int WM_COPY = 0x0301;
		public const int WM_PASTE = 0x0302;
		public const int WM_CLEAR = 0x0303;
		public const int WM_UNDO = 0x0304;
		public const int EM_UNDO = 0x00C7;	// StdCtrls.Edit

		/// <summary>
		/// Multiplies by 621371 and adds 500000 so that dividing by a million rounds to nearest:
		/// 100 gives 62637100/1000000=62; in the Int32 overload, inputs above 3455 overflow the
		/// product.
		/// </summary>
		public static byte xCVT_KPH2MPH(byte nKPH) { return (byte)((nKPH*621371+500000)/1000000); }
		public static Int16 xCVT_KPH2MPH(Int16 nKPH) { return (Int16)((nKPH*621371+500000)/1000000); }
		public static Int32 xCVT_KPH2MPH(Int32 nKPH) { return (Int32)((nKPH*621371+500000)/1000000); }

		/// <summary>
		/// Adding 310685, half the divisor, rounds to nearest: 60 gives 60310685/621371=97; in the
		/// byte overload, inputs of 159 or more give results above 255.
		/// </summary>
		public static byte xCVT_MPH2KPH(byte nMPH) { return (byte)((nMPH*1000000+310685)/621371); }
		public static Int16 xCVT_MPH2KPH(Int16 nMPH) { return (Int16)((nMPH*1000000+310685)/621371); }
		public static Int32 xCVT_MPH2KPH(Int32 nMPH) { return (Int32)((nMPH*1000000+310685)/621371); }

		/// <summary>
		/// Computes C*9/5+32 scaled by 50, and the extra 25 rounds: 37 gives 4955/50=99.
		/// </summary>
		public static byte xCVT_C2F(byte nDegC) { return (byte)((nDegC*90+1600+25)/50); }
		/// <summary>
		/// The added 45 is half of 90, so the result rounds: 212 gives 9045/90=100.
		/// </summary>
		public static byte xCVT_F2C(byte nDegF) { return ((byte)(((nDegF-32)*50+45)/90)); }

		public static Int16 xCVT_C2F(Int16 nDegC) { return (Int16)((nDegC*90+1600+25)/50); }
		public static Int16 xCVT_F2C(Int16 nDegF) { return ((Int16)(((nDegF-32)*50+45)/90)); }

		// Cmd = AppProgram, Args = StartArguments
		public static string ReadCmd(string sApp, string sArgs)
		{
			// Starts as null so the finally block disposes only a process that was actually
			// created.
			Process p = null;
			string sOutput;

			try
			{
				p = new Process();
				p.StartInfo.UseShellExecute = false;
				p.StartInfo.RedirectStandardOutput = true;
				p.StartInfo.FileName        = sApp;		// Application
				p.StartInfo.Arguments       = sArgs;	// Parameters
				p.StartInfo.WorkingDirectory= "C:\\";	// Default Location
				p.StartInfo.CreateNoWindow  = true;	// No Window
				p.Start();
				// The output is read to the end before WaitForExit, because a child that fills the
				// stdout pipe while the caller waits could otherwise block both.
				sOutput = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
			}
			catch(Exception e)	// FileNotFound
			{
				Debug.WriteLine(e.ToString());
				sOutput = "";			// Error
			}
			finally
			{
				if (null != p) p.Dispose();
			}

			return(sOutput);	// Cutoff handled by caller
		}

		private static bool IsSafeArgument(string sValue)
		{
			// Allows null or empty; otherwise the value must not start with a hyphen and may
			// contain only letters, digits, _, ., : and -, so it cannot be taken as an option or
			// split into several arguments.
			return (null == sValue) || Regex.IsMatch(sValue, "^([A-Za-z0-9_.:][A-Za-z0-9_.:\\-]*)?$");
		}

		public static string GetDNS(string sServer, string sHost)
		{
			string sPattern="(\\d{1,3}\\.){3}\\d{1,3}";//ddd.ddd.ddd.ddd
			MatchCollection mc;		// Searcher
			string sTemp;
			int nPos;

			if(!IsSafeArgument(sHost) || !IsSafeArgument(sServer))
				throw new Exception("DNS Not found");

			// NSLookup (no cache)
			sTemp = ReadCmd("nslookup", "-nosearch -timeout=4 "+sHost+" "+sServer);
			nPos = sTemp.IndexOf(sHost);
			if(nPos < 0)
				throw new Exception("DNS Not found");

			// The address search starts eight characters past the start of the matched host name.
			sTemp = sTemp.Substring(nPos+8);		// "\r\n\r\nAdr: "+sHost

			mc = Regex.Matches(sTemp,sPattern);		// IP deployed or queries...
			// Throws ArgumentOutOfRangeException when no dotted quad follows; the pattern does not
			// check that each group is at most 255.
			return mc[0].ToString();		// XX.XX.XX.XX
		}

	}
}
