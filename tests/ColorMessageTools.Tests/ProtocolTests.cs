/*
 * Exercises the sign protocol stack in tests. Frames are built with N_Build, wrapped and unwrapped
 * with C_HDLC, and read back with N_Parse. MessageBoard_Comm then drives a separate sign process
 * over loopback, and one case sends over UDP to a UdpClient. StartSign launches that process on a
 * port from FreePort and returns only after the READY line, so each sign test can connect at once.
 * Each sign test kills the process in finally before reading its remaining output, and
 * C_Packet.s_bUseTCP is static state that the UDP test restores afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using colortools;
using NorviTra.API;
using NorviTra.Comm;
using NorviTra.NTCIP;
using Xunit;

namespace ColorMessageTools.Tests
{
	public class ProtocolTests
	{
		/// <summary>
		/// Binding to port 0 lets the system pick an unused loopback port; the listener is stopped
		/// before returning, so the port is only likely to be free when a caller uses it.
		/// </summary>
		internal static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int nPort = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return nPort;
		}

		/// <summary>
		/// The sign stand-in on a free loopback port, once it is listening.
		/// </summary>
		internal static Process StartSign(out int nPort)
		{
			nPort = FreePort();
			// The path climbs five folders from the test output to the built sign program, so
			// another build configuration or framework folder would not be found.
			string szExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/SignStandIn/bin/Debug/net48/SignStandIn.exe");
			// Standard output is redirected so the tests can read the READY line and, later, the
			// commands the sign logs.
			Process sign = Process.Start(new ProcessStartInfo(szExe, nPort.ToString()) { UseShellExecute = false, RedirectStandardOutput = true });
			// ReadLine blocks until the first line is printed, which is what makes StartSign wait
			// for a listening sign; any other first line fails the test.
			Assert.Equal("READY " + nPort, sign.StandardOutput.ReadLine());
			return sign;
		}

		/// <summary>
		/// A SET frame turned into a response is HDLC-framed, unframed and parsed, and must give
		/// back the same ID, objects and PDU bytes; a flipped bit must make unframing fail.
		/// </summary>
		[Fact]
		public void FrameComesBackThroughHdlcAndParse()
		{
			// A SET of a MULTI string holding both flag and escape bytes, answered as a GetResponse.
			byte[] aMulti = { (byte)'A', 0x7E, (byte)'B', 0x7D, (byte)'C' };
			CFrame frTx = new CFrame();
			frTx.Init();
			frTx.m_CmdType = (byte)ECmdType.eSET;
			frTx.m_Objects[0].OID.SetNEMA(TMIB.OID.dmsMsgMultiStr);
			frTx.m_Objects[0].Var = new C_VAR((byte)EVarType.eOCTETSTR, aMulti);
			frTx.m_Objects[1].OID.SetNEMA(TMIB.OID.dmsControlMode);
			frTx.m_Objects[1].Var = new C_VAR((byte)EVarType.eINT8, 300);
			// Positive values whose top encoded bit is set.
			frTx.m_Objects[2].OID.SetNEMA(TMIB.OID.dmsControlMode);
			frTx.m_Objects[2].Var = new C_VAR((byte)EVarType.eINT8, 200);
			frTx.m_Objects[3].OID.SetNEMA(TMIB.OID.dmsControlMode);
			// 40000 is 0x9C40, so a two's-complement encoding needs a leading zero byte, three
			// bytes in all, just as 200 (0xC8) needs two.
			frTx.m_Objects[3].Var = new C_VAR((byte)EVarType.eINT8, 40000);
			frTx.m_nObjCnt = 4;
			Assert.True(new N_Build().DoWork(frTx));
			// The sign answers with a GetResponse of the same objects: the PDU tag after the message
			// head (4), version (3) and community (2 + length) becomes RESP, the only tag N_Parse takes.
			frTx.m_aPDU[9 + frTx.m_Community.Length] = STMP.Cmd.RESP;

			C_HDLC hdTx = new C_HDLC();
			hdTx.PDU2HDLC(frTx);
			// Only the first m_wLen bytes of m_aBuf are the frame.
			byte[] aWire = hdTx.m_aBuf.Take(hdTx.m_wLen).ToArray();
			// The 0x7E inside the MULTI string must have been escaped, so the only raw flags left
			// are the opening and closing ones.
			Assert.Equal(2, aWire.Count(b => 0x7E == b));
			Assert.Equal(C_HDLC.FLAG, aWire[aWire.Length - 1]);

			// The receiver shares the aWire array, so the bit flip further down changes what it
			// unframes.
			C_HDLC hdRx = new C_HDLC { m_aBuf = aWire, m_wLen = (ushort)aWire.Length };
			CFrame frRx = new CFrame();
			Assert.True(hdRx.HDLC2PDU(frRx));
			Assert.True(new N_Parse().DoWork(frRx));
			Assert.Equal(frTx.m_ID, frRx.m_ID);
			Assert.Equal(4, frRx.m_nObjCnt);
			Assert.Equal(aMulti, (byte[])frRx.m_Objects[0]);
			Assert.Equal(300, (int)frRx.m_Objects[1]);
			Assert.Equal(200, (int)frRx.m_Objects[2]);
			Assert.Equal(40000, (int)frRx.m_Objects[3]);
			// Byte-for-byte equal PDUs show that unframing restored the escaped 0x7E and 0x7D
			// exactly.
			Assert.Equal(frTx.m_aPDU.Take(frTx.m_wLen), frRx.m_aPDU.Take(frRx.m_wLen));

			// A single flipped bit inside the frame must make HDLC2PDU return false instead of
			// passing the damaged PDU on.
			aWire[6] ^= 0x01;
			Assert.False(hdRx.HDLC2PDU(new CFrame()));

			// A value made from a string reads back as that string.
			Assert.Equal("AB", (string)new C_VAR((byte)EVarType.eOCTETSTR, "AB"));
			// A GET carries each value as a NULL, tag and zero length.
			CFrame frGet = new CFrame();
			frGet.Init();
			frGet.m_CmdType = STMP.Cmd.GET;
			frGet.m_Objects[0].OID.SetNEMA(TMIB.OID.dmsControlMode);
			frGet.m_Objects[0].Var = new C_VAR((byte)EVarType.eINT8, 4);
			frGet.m_nObjCnt = 1;
			Assert.True(new N_Build().DoWork(frGet));
			// The last two PDU bytes are the NULL tag and a zero length, even though the object
			// was given the value 4.
			Assert.Equal(new byte[] { STMP.DType.NULL, 0 }, frGet.m_aPDU.Skip(frGet.m_wLen - 2).Take(2));
		}

		/// <summary>
		/// A GetResponse holding an OPAQUE value parses, and one cut off after a long-form length
		/// byte is refused.
		/// </summary>
		[Fact]
		public void ReceivedFramesParseOpaqueAndRefuseACutLength()
		{
			byte[] aFrame = { 0x30, 0x22, 0x02, 0x01, 0x00, 0x04, 0x06, (byte)'p', (byte)'u', (byte)'b', (byte)'l', (byte)'i', (byte)'c',
				0xA2, 0x15, 0x02, 0x01, 0x01, 0x02, 0x01, 0x00, 0x02, 0x01, 0x00,
				0x30, 0x0A, 0x30, 0x08, 0x06, 0x02, 0x2B, 0x06, 0x44, 0x02, 0x01, 0x02 };
			// N_Parse works on m_aPDU up to m_wLen, so a frame can be handed to it without HDLC.
			CFrame frRx = new CFrame { m_aPDU = aFrame, m_wLen = (ushort)aFrame.Length };
			Assert.True(new N_Parse().DoWork(frRx));
			// The OPAQUE value comes back as raw bytes in sVal.
			Assert.Equal(new byte[] { 1, 2 }, frRx.m_Objects[0].Var.sVal);
			// This two-byte frame ends right after its length byte, so parsing must fail rather
			// than read past m_wLen.
			Assert.False(new N_Parse().DoWork(new CFrame { m_aPDU = new byte[] { 0x30, 0x82 }, m_wLen = 2 }));
		}

		[Fact]
		public void TxOnlySendsADatagramInUdpMode()
		{
			using (UdpClient listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
			{
				// If no datagram arrives, Receive throws after five seconds instead of hanging.
				listener.Client.ReceiveTimeout = 5000;
				// s_bUseTCP is static, so it is changed only inside try and set back to true in
				// finally for the other tests.
				C_Packet.s_bUseTCP = false;
				try
				{
					C_Packet packet = new C_Packet(new MessageBoard_Comm());
					packet.SetTO(true, 5);
					packet.SetIP("127.0.0.1", ((IPEndPoint)listener.Client.LocalEndPoint).Port);
					string szExc = "";
					packet.IPConnect(ref szExc);
					// In UDP mode TxOnly must put one HDLC frame on the wire, ending in the flag
					// byte, without waiting for an answer.
					Assert.True(packet.TxOnly());
					IPEndPoint from = null;
					byte[] aDatagram = listener.Receive(ref from);
					Assert.Equal(C_HDLC.FLAG, aDatagram[aDatagram.Length - 1]);
					packet.IPDisconnect(true);
				}
				finally
				{
					C_Packet.s_bUseTCP = true;
				}
			}
		}

		[Fact]
		public void MessageIsStoredAndActivatedOnSign()
		{
			int nPort;
			Process sign = StartSign(out nPort);
			MessageBoard_Comm comm = new MessageBoard_Comm();
			string szError;
			bool bActive;
			try
			{
				Assert.True(comm.openSignConnection("127.0.0.1", nPort, out szError), szError);
				// The sign refuses an unknown tag when the message is validated.
				Assert.False(comm.sendCMessage("C002", Encoding.ASCII.GetBytes("[zz]X"), out szError));
				Assert.Equal("Unsupported tag", szError);
				// activateMessage runs only if the store succeeded, and szError keeps the text
				// from whichever call failed.
				bActive = comm.sendCMessage("C001", Encoding.ASCII.GetBytes("[jp3]STOP[nl]AHEAD"), out szError)
					&& comm.activateMessage("C001", out szError);
				comm.closeSignConnection(out string szClose);
			}
			finally
			{
				// Killing the sign ends its output stream, so ReadToEnd below returns instead of
				// blocking.
				sign.Kill();
			}
			string szLines = sign.StandardOutput.ReadToEnd();
			// The asserts come after the kill, so a failing test still stops the process and shows
			// the sign's log in its message.
			Assert.True(bActive, szError + "\n" + szLines);
			Assert.Contains("SET dmsMessageMultiString C001 \"[jp3]STOP[nl]AHEAD\"", szLines);
			Assert.Contains("ACTIVATE C001 ok", szLines);
		}

		[Fact]
		public void OneCallSendAndActivateShowInSignStatus()
		{
			int nPort;
			Process sign = StartSign(out nPort);
			MessageBoard_Comm comm = new MessageBoard_Comm();
			TMIB.MStatus status;
			string szSent, szNew, szAgain, szError;
			byte nActivErr = 0, nMultiErr = 0;
			ushort wPos = 0;
			try
			{
				// The one-call form takes host and port itself; the status read after reconnecting
				// names C007.
				comm.sendCustomMessage("127.0.0.1", nPort, "C007", Encoding.ASCII.GetBytes("[jp3]SLOW"), true);
				Assert.True(comm.openSignConnection("127.0.0.1", nPort, out szError), szError);
				comm.StatGetMsg(out status, out szSent);
				Assert.Equal("Valid", status.ToString());
				C_Packet packet = MessageBoard_Comm.s_oPkt;
				// Activating changeable slot 8 through the shared packet switches the sign to
				// C008, which szNew records.
				Assert.True(packet.ActivateNewMsg(TMIB.MType.CHANGE, 8, Encoding.ASCII.GetBytes("FOG"), ref nActivErr, ref nMultiErr, ref wPos));
				Assert.Equal(TMIB.ActivErr.NONE, nActivErr);
				comm.StatGetMsg(out status, out szNew);
				// A message the caller put back into modifying is validated on its own.
				packet.Reset();
				// Setting slot 8's status to modify request lets ValidateMSG be tried on that
				// single message.
				packet.SetOID(TMIB.OID.dmsMsgStatus, TMIB.MType.CHANGE, 8, new C_VAR((byte)EVarType.eINT8, (byte)TMIB.EMsgStatus.eModifyReq));
				Assert.True(packet.TxRx());
				Assert.True(packet.ValidateMSG(true, 8));
				comm.closeSignConnection(out szError);
				// Reactivating C007 by host and port makes the third status read give C007 again.
				comm.activateMessage("127.0.0.1", nPort, "C007");
				Assert.True(comm.openSignConnection("127.0.0.1", nPort, out szError), szError);
				comm.StatGetMsg(out status, out szAgain);
				comm.closeSignConnection(out szError);
				// A name without a slot number throws after connecting; the connection is closed.
				Assert.Throws<FormatException>(() => comm.sendCustomMessage("127.0.0.1", nPort, "CX", new byte[0], false));
				Assert.False(comm.isSignConnected());
				Assert.Throws<FormatException>(() => comm.activateMessage("127.0.0.1", nPort, "CX"));
				Assert.False(comm.isSignConnected());
			}
			finally
			{
				sign.Kill();
			}
			// The three reads trace the sign's current message: sent and activated, changed, then
			// reactivated.
			Assert.Equal(new[] { "C007", "C008", "C007" }, new[] { szSent, szNew, szAgain });
		}

		[Fact]
		public void AsynchronousConnectReachesSign()
		{
			int nPort;
			Process sign = StartSign(out nPort);
			MessageBoard_Comm comm = new MessageBoard_Comm();
			ManualResetEvent connected = new ManualResetEvent(false);
			string szError;
			try
			{
				// The callback calls endSignConnection to finish the connect before signalling, so
				// the connection is checked only after the event is set.
				Assert.True(comm.beginSignConnection("127.0.0.1", nPort, ar => { comm.endSignConnection(ar); connected.Set(); }, out szError), szError);
				// WaitOne returns false after ten seconds, failing the test instead of hanging.
				Assert.True(connected.WaitOne(10000));
				Assert.True(comm.isSignConnected());
				Assert.True(comm.sendCMessage("C003", Encoding.ASCII.GetBytes("ICE"), out szError), szError);
			}
			finally
			{
				sign.Kill();
			}
		}

		[Fact]
		public void ClosedPortGivesErrorMessage()
		{
			string szError;
			// Nothing listens on the port from FreePort, so the connect is refused and szError
			// must be filled.
			Assert.False(new MessageBoard_Comm().openSignConnection("127.0.0.1", FreePort(), out szError));
			Assert.NotEqual("", szError);
			// The asynchronous connect reports the refusal to its callback and stays unconnected.
			MessageBoard_Comm comm = new MessageBoard_Comm();
			ManualResetEvent done = new ManualResetEvent(false);
			// beginSignConnection itself returns true; the refusal shows only when
			// endSignConnection runs in the callback.
			Assert.True(comm.beginSignConnection("127.0.0.1", FreePort(), ar => { comm.endSignConnection(ar); done.Set(); }, out szError));
			Assert.True(done.WaitOne(10000));
			Assert.False(comm.isSignConnected());
		}

		[Fact]
		public void RedAndGreyInCieLab()
		{
			using (BackgroundEditor editor = new BackgroundEditor(60, 32, 5))
			{
				// Pure red must come out near L 53.23, a 80.11, b 67.22, each checked to within
				// 0.05.
				CIEXYZ xyz = editor.RGBtoXYZ(255, 0, 0);
				CIELab lab = editor.XYZtoLab(xyz.X, xyz.Y, xyz.Z);
				Assert.Equal(53.23, lab.L, 0.05);
				Assert.Equal(80.11, lab.A, 0.05);
				Assert.Equal(67.22, lab.B, 0.05);
				// Grey 119 linearises to a luminance Y near 0.184, and 116 times its cube root
				// minus 16 is about 50, checked to within 1.
				CIEXYZ grey = editor.RGBtoXYZ(119, 119, 119);
				Assert.Equal(50.0, editor.XYZtoLab(grey.X, grey.Y, grey.Z).L, 1);
			}
		}
	}
}
