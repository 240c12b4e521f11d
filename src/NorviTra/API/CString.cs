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
using System.Threading;				// Monitor
using System.Windows.Forms;			// Form

namespace NorviTra.API
{
	public class CString
	{
		/// <summary>
		/// Reads the field directly, so converting a null CString throws, and a null field converts
		/// to null.
		/// </summary>
		public static implicit operator string (CString obj) { return obj.m_sData; }

		public string m_sData="";
	}
}
