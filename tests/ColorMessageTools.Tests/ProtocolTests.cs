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
			string szExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/SignStandIn/bin/Debug/net48/SignStandIn.exe");
			Process sign = Process.Start(new ProcessStartInfo(szExe, nPort.ToString()) { UseShellExecute = false, RedirectStandardOutput = true });
			Assert.Equal("READY " + nPort, sign.StandardOutput.ReadLine());
			return sign;
		}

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
			frTx.m_nObjCnt = 2;
			Assert.True(new N_Build().DoWork(frTx));
			// The sign answers with a GetResponse of the same objects: the PDU tag after the message
			// head (4), version (3) and community (2 + length) becomes RESP, the only tag N_Parse takes.
			frTx.m_aPDU[9 + frTx.m_Community.Length] = STMP.Cmd.RESP;

			C_HDLC hdTx = new C_HDLC();
			hdTx.PDU2HDLC(frTx);
			byte[] aWire = hdTx.m_aBuf.Take(hdTx.m_wLen).ToArray();
			Assert.Equal(2, aWire.Count(b => 0x7E == b));
			Assert.Equal(C_HDLC.FLAG, aWire[aWire.Length - 1]);

			C_HDLC hdRx = new C_HDLC { m_aBuf = aWire, m_wLen = (ushort)aWire.Length };
			CFrame frRx = new CFrame();
			Assert.True(hdRx.HDLC2PDU(frRx));
			Assert.True(new N_Parse().DoWork(frRx));
			Assert.Equal(frTx.m_ID, frRx.m_ID);
			Assert.Equal(2, frRx.m_nObjCnt);
			Assert.Equal(aMulti, (byte[])frRx.m_Objects[0]);
			Assert.Equal(300, (int)frRx.m_Objects[1]);
			Assert.Equal(frTx.m_aPDU.Take(frTx.m_wLen), frRx.m_aPDU.Take(frRx.m_wLen));

			aWire[6] ^= 0x01;
			Assert.False(hdRx.HDLC2PDU(new CFrame()));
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
				bActive = comm.sendCMessage("C001", Encoding.ASCII.GetBytes("[jp3]STOP[nl]AHEAD"), out szError)
					&& comm.activateMessage("C001", out szError);
				comm.closeSignConnection(out string szClose);
			}
			finally
			{
				sign.Kill();
			}
			string szLines = sign.StandardOutput.ReadToEnd();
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
				comm.sendCustomMessage("127.0.0.1", nPort, "C007", Encoding.ASCII.GetBytes("[jp3]SLOW"), true);
				Assert.True(comm.openSignConnection("127.0.0.1", nPort, out szError), szError);
				comm.StatGetMsg(out status, out szSent);
				Assert.Equal("Valid", status.ToString());
				C_Packet packet = MessageBoard_Comm.s_oPkt;
				Assert.True(packet.ActivateNewMsg(TMIB.MType.CHANGE, 8, Encoding.ASCII.GetBytes("FOG"), ref nActivErr, ref nMultiErr, ref wPos));
				Assert.Equal(TMIB.ActivErr.NONE, nActivErr);
				comm.StatGetMsg(out status, out szNew);
				// A message the caller put back into modifying is validated on its own.
				packet.Reset();
				packet.SetOID(TMIB.OID.dmsMsgStatus, TMIB.MType.CHANGE, 8, new C_VAR((byte)EVarType.eINT8, (byte)TMIB.EMsgStatus.eModifyReq));
				Assert.True(packet.TxRx());
				Assert.True(packet.ValidateMSG(true, 8));
				comm.closeSignConnection(out szError);
				comm.activateMessage("127.0.0.1", nPort, "C007");
				Assert.True(comm.openSignConnection("127.0.0.1", nPort, out szError), szError);
				comm.StatGetMsg(out status, out szAgain);
			}
			finally
			{
				sign.Kill();
			}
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
				Assert.True(comm.beginSignConnection("127.0.0.1", nPort, ar => { comm.endSignConnection(ar); connected.Set(); }, out szError), szError);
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
			Assert.False(new MessageBoard_Comm().openSignConnection("127.0.0.1", FreePort(), out szError));
			Assert.NotEqual("", szError);
		}

		[Fact]
		public void RedAndGreyInCieLab()
		{
			using (BackgroundEditor editor = new BackgroundEditor(60, 32, 5))
			{
				CIEXYZ xyz = editor.RGBtoXYZ(255, 0, 0);
				CIELab lab = editor.XYZtoLab(xyz.X, xyz.Y, xyz.Z);
				Assert.Equal(53.23, lab.L, 0.05);
				Assert.Equal(80.11, lab.A, 0.05);
				Assert.Equal(67.22, lab.B, 0.05);
				CIEXYZ grey = editor.RGBtoXYZ(119, 119, 119);
				Assert.Equal(50.0, editor.XYZtoLab(grey.X, grey.Y, grey.Z).L, 1);
			}
		}
	}
}
