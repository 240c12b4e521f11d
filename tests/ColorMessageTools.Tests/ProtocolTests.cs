using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using colortools;
using NorviTra.API;
using NorviTra.Comm;
using NorviTra.NTCIP;
using Xunit;

namespace ColorMessageTools.Tests
{
	public class ProtocolTests
	{
		private static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int nPort = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return nPort;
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
			int nPort = FreePort();
			string szExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/SignStandIn/bin/Debug/net48/SignStandIn.exe");
			Process sign = Process.Start(new ProcessStartInfo(szExe, nPort.ToString()) { UseShellExecute = false, RedirectStandardOutput = true });
			MessageBoard_Comm comm = new MessageBoard_Comm();
			string szError;
			bool bActive;
			try
			{
				Assert.Equal("READY " + nPort, sign.StandardOutput.ReadLine());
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
