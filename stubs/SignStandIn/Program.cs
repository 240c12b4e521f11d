// A stand-in for a colour LED sign, a device, for tests and tries of the program's sign link.
// Listens on 127.0.0.1 at the TCP port given as the first argument, one connection after another.
// Answers each PMPP frame's SNMP GET/SET with a GetResponse framed with the same address, control
// and IPI, keeps what is set, and prints one line a request. It shares no code with the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace SignStandIn
{
    class CMsg
    {
        public int nStatus = 1;                 // notUsed
        public byte[] aMulti = new byte[0];
    }

    static class Program
    {
        const string kDms = "1.3.6.1.4.1.1206.4.2.3.";
        static readonly Dictionary<string, string> s_dNames = new Dictionary<string, string>
        {
            { "5.8.1.3", "dmsMessageMultiString" }, { "5.8.1.5", "dmsMessageCRC" }, { "5.8.1.9", "dmsMessageStatus" },
            { "6.1.0", "dmsControlMode" }, { "6.3.0", "dmsActivateMessage" }, { "6.5.0", "dmsMsgTableSource" },
            { "6.17.0", "dmsActivateMsgError" }, { "6.18.0", "dmsMultiSyntaxError" }, { "6.19.0", "dmsMultiSyntaxErrorPosition" }
        };
        // Integer scalars by OID tail. The control mode starts local (2): activating needs it set.
        static readonly Dictionary<string, int> s_dInts = new Dictionary<string, int>
        {
            { "6.1.0", 2 }, { "6.17.0", 2 }, { "6.18.0", 2 }, { "6.19.0", 0 }
        };
        static readonly Dictionary<string, CMsg> s_dMsgs = new Dictionary<string, CMsg>();
        static byte[] s_aActivate = new byte[12];
        static readonly Regex s_rxTag = new Regex(@"^(/fl|/sc|cb|cf|cr|fl|fo|f\d|g|hc|jl|jp|ms|mv|nl|np|pb|pt|sc|tr)", RegexOptions.IgnoreCase);

        static void Main(string[] args)
        {
            TcpListener oLsn = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            oLsn.Start();
            Say("READY " + args[0]);
            while (true)
            {
                using (TcpClient oCl = oLsn.AcceptTcpClient())
                {
                    try
                    {
                        Serve(oCl.GetStream());
                    }
                    catch (IOException) { }
                }
            }
        }

        static void Say(string s)
        {
            Console.WriteLine(s);
            Console.Out.Flush();
        }

        // Bytes between two 0x7E flags make a frame; a flag both ends one frame and opens the next.
        static void Serve(NetworkStream oNs)
        {
            byte[] aBuf = new byte[4096];
            List<byte> lFrame = null;
            int nRead;
            while (0 < (nRead = oNs.Read(aBuf, 0, aBuf.Length)))
            {
                for (int i = 0; i < nRead; i++)
                {
                    if (0x7E != aBuf[i])
                    {
                        if (null != lFrame)
                            lFrame.Add(aBuf[i]);
                        continue;
                    }
                    if (null != lFrame && 0 < lFrame.Count)
                    {
                        byte[] aOut = OnFrame(lFrame);
                        if (null != aOut)
                            oNs.Write(aOut, 0, aOut.Length);
                    }
                    lFrame = new List<byte>();
                }
            }
        }

        // Un-stuffs and checks one frame and returns the framed answer; null drops the frame.
        static byte[] OnFrame(List<byte> lIn)
        {
            List<byte> l = new List<byte>();
            for (int i = 0; i < lIn.Count; i++)
                l.Add(0x7D == lIn[i] && i + 1 < lIn.Count ? (byte)(lIn[++i] ^ 0x20) : lIn[i]);
            byte[] a = l.ToArray();
            List<byte> lRaw = a.Take(3).ToList();
            try
            {
                Expect(6 <= a.Length && 0xF0B8 == Fcs(a), "length or FCS");
                lRaw.AddRange(OnSnmp(a, 3, a.Length - 2));
            }
            catch (Exception ex)
            {
                Say("BAD frame (" + ex.Message + "): " + BitConverter.ToString(a));
                return null;
            }
            ushort wFcs = (ushort)~Fcs(lRaw.ToArray());
            lRaw.Add((byte)wFcs);
            lRaw.Add((byte)(wFcs >> 8));
            IEnumerable<byte> eOut = lRaw.SelectMany(b => 0x7E == b || 0x7D == b ? new byte[] { 0x7D, (byte)(b ^ 0x20) } : new[] { b });
            return new byte[] { 0x7E }.Concat(eOut).Concat(new byte[] { 0x7E }).ToArray();
        }

        // FCS-16 register (poly 0x8408 reflected, init 0xFFFF), not complemented; 0xF0B8 over a good frame.
        static ushort Fcs(byte[] a)
        {
            ushort wFcs = 0xFFFF;
            foreach (byte b in a)
            {
                wFcs ^= b;
                for (int k = 0; k < 8; k++)
                    wFcs = (ushort)(0 != (wFcs & 1) ? (wFcs >> 1) ^ 0x8408 : wFcs >> 1);
            }
            return wFcs;
        }

        // The message CRC: the same CRC-16 over the MULTI string, beacon (0) and pixel service (0).
        static int MsgCrc(CMsg oMsg)
        {
            // A real sign computes this over the row's own dmsMessageBeacon and
            // dmsMessagePixelService values. This stub stores neither, and a GET of either gives
            // noSuchName, so both count as zero for every row.
            return (ushort)~Fcs(oMsg.aMulti.Concat(new byte[2]).ToArray());
        }

        static byte[] OnSnmp(byte[] a, int n, int nEnd)
        {
            int nLen = TL(a, ref n, 0x30);
            Expect(n + nLen == nEnd, "message length");
            nLen = TL(a, ref n, 2);
            Expect(1 == nLen && 0 == a[n++], "version");
            nLen = TL(a, ref n, 4);
            // Any community is accepted in this stub and only echoed back in the answer; a real
            // SNMP agent checks it against its community names and does not answer a request
            // carrying an unknown one.
            byte[] aCmty = Sub(a, ref n, nLen);
            byte nCmd = a[n];
            Expect(0xA0 == nCmd || 0xA3 == nCmd, "PDU tag " + nCmd.ToString("X2"));
            nLen = TL(a, ref n, -1);
            Expect(n + nLen == nEnd, "PDU length");
            byte[] aId = Sub(a, ref n, TL(a, ref n, 2));
            Sub(a, ref n, TL(a, ref n, 2));
            Sub(a, ref n, TL(a, ref n, 2));
            nLen = TL(a, ref n, 0x30);
            Expect(n + nLen == nEnd, "varbind list length");
            List<byte[]> lVbs = new List<byte[]>();
            List<string> lText = new List<string>();
            int nErr = 0, nIdx = 0;
            while (n < nEnd)
            {
                nLen = TL(a, ref n, 0x30);
                int nVbEnd = n + nLen;
                byte[] aOid = Sub(a, ref n, TL(a, ref n, 6));
                byte nTag = a[n];
                byte[] aVal = Sub(a, ref n, TL(a, ref n, -1));
                Expect(n == nVbEnd, "varbind length");
                string sText;
                int nE = Do(0xA3 == nCmd, Oid(aOid), ref nTag, ref aVal, out sText);
                if (0 != nE && 0 == nErr)
                {
                    nErr = nE;
                    nIdx = lVbs.Count + 1;
                }
                lVbs.Add(TLV(0x30, TLV(6, aOid), TLV(nTag, aVal)));
                lText.Add(sText);
            }
            string sLine = string.Join(", ", lText);
            Say((sLine.StartsWith("ACTIVATE") ? "" : 0xA3 == nCmd ? "SET " : "GET ") + sLine
                + (0 != nErr ? " -> error-status " + nErr : ""));
            return TLV(0x30, TLV(2, Int(0)), TLV(4, aCmty),
                TLV(0xA2, TLV(2, aId), TLV(2, Int(nErr)), TLV(2, Int(nIdx)), TLV(0x30, lVbs.ToArray())));
        }

        // One object of a GET or SET: fills in the value for a GET, returns the SNMP error-status.
        static int Do(bool bSet, string sOid, ref byte nTag, ref byte[] aVal, out string sText)
        {
            string sTail = sOid.StartsWith(kDms) ? sOid.Substring(kDms.Length) : sOid;
            string[] aP = sTail.Split('.');
            bool bRow = sTail.StartsWith("5.8.1.") && 6 == aP.Length;
            string sKey = bRow ? string.Join(".", aP, 0, 4) : sTail;
            string sName;
            sText = s_dNames.TryGetValue(sKey, out sName) ? sName : sOid;
            if (null == sName || bRow != sKey.StartsWith("5.8.1."))
                return 2;                       // noSuchName
            int nMem = bRow ? int.Parse(aP[4]) : 0;
            CMsg oMsg = bRow ? GetMsg(nMem, int.Parse(aP[5])) : null;
            if (bRow)
                sText += " " + Label(nMem, int.Parse(aP[5]));
            if (!bSet)
            {
                if ("5.8.1.3" == sKey || "6.3.0" == sKey || "6.5.0" == sKey)
                {
                    nTag = 4;
                    // The message table source is the active message's memory type, number and CRC.
                    aVal = bRow ? oMsg.aMulti : "6.3.0" == sKey ? s_aActivate : s_aActivate.Skip(3).Take(5).ToArray();
                }
                else
                {
                    nTag = 2;
                    aVal = Int("5.8.1.5" == sKey ? MsgCrc(oMsg) : bRow ? oMsg.nStatus : s_dInts[sKey]);
                }
                sText += " " + Show(nTag, aVal);
                return 0;
            }
            if ("6.3.0" == sKey)
                return Activate(nTag, aVal, out sText);
            if (nTag != ("5.8.1.3" == sKey ? 4 : 2))
                return 3;                       // badValue: wrong type
            sText += " " + Show(nTag, aVal);
            if (!bRow)
            {
                if ("6.1.0" != sKey)
                    return 2;                   // read-only
                s_dInts[sKey] = Val(aVal);
                return 0;
            }
            if (3 != nMem && 4 != nMem)
                return 2;                       // only changeable and volatile rows are written
            if ("5.8.1.3" == sKey)
            {
                if (2 != oMsg.nStatus)
                    return 5;                   // the MULTI string is written only while modifying
                oMsg.aMulti = aVal;
                return 0;
            }
            if ("5.8.1.9" != sKey)
                return 2;
            if (6 == Val(aVal))
                oMsg.nStatus = 2;
            else if (7 != Val(aVal) || 2 != oMsg.nStatus)
                return 7 != Val(aVal) ? 3 : 5;  // validate only while modifying
            else
            {
                int nPos;
                int nErr = CheckMulti(Text(oMsg.aMulti), out nPos);
                s_dInts["6.18.0"] = nErr;
                s_dInts["6.19.0"] = nPos;
                oMsg.nStatus = 2 == nErr ? 4 : 5;
                sText += 2 == nErr ? " -> valid, CRC " + MsgCrc(oMsg) : " -> error, MULTI error " + nErr + " at " + nPos;
                return 2 == nErr ? 0 : 5;
            }
            return 0;
        }

        // Checks the stored message and its CRC; a failed activation answers genErr.
        static int Activate(byte nTag, byte[] a, out string sText)
        {
            sText = "ACTIVATE";
            if (4 != nTag || 12 != a.Length)
                return 3;
            int nMem = a[3], nNum = a[4] << 8 | a[5], nCrc = a[6] << 8 | a[7];
            CMsg oMsg = GetMsg(nMem, nNum);
            // In this stub the run-time priority in a[2] is only printed. A real sign also
            // compares it with the priority of the running message and can refuse the activation
            // with the priority error, 3, which never happens here.
            int nErr = 2 == s_dInts["6.1.0"] ? 9        // local mode
                : nMem < 2 || 4 < nMem ? 5              // memory type
                : 4 != oMsg.nStatus ? 4                 // message not valid
                : MsgCrc(oMsg) != nCrc ? 7 : 2;         // CRC
            s_dInts["6.17.0"] = nErr;
            s_dInts["6.18.0"] = 2;
            s_dInts["6.19.0"] = 0;
            if (2 == nErr)
            {
                s_aActivate = a;
                s_dMsgs["5.1"] = new CMsg { nStatus = 4, aMulti = oMsg.aMulti };   // the current buffer
            }
            sText += " " + Label(nMem, nNum) + (2 == nErr ? " ok" : " error " + nErr) + " duration " + (a[0] << 8 | a[1])
                + " priority " + a[2] + " CRC " + nCrc + " source " + string.Join(".", a.Skip(8));
            return 2 == nErr ? 0 : 5;
        }

        // MULTI check: every [tag] is closed and known, [[ and ]] are brackets. Returns the
        // dmsMultiSyntaxError code: 2 none, 1 other (bracket not closed), 3 unsupported tag.
        static int CheckMulti(string s, out int nPos)
        {
            // This stub only matches the start of each tag against s_rxTag and never checks tag
            // values. A tag with a bad value therefore passes as valid here, whereas a real sign
            // reports it as a MULTI error.
            for (nPos = 0; nPos < s.Length; nPos++)
            {
                bool bTwice = nPos + 1 < s.Length && s[nPos + 1] == s[nPos];
                if (']' == s[nPos] || ('[' == s[nPos] && bTwice))
                {
                    if (!bTwice)
                        return 1;
                    nPos++;
                    continue;
                }
                if ('[' != s[nPos])
                    continue;
                int nClose = s.IndexOf(']', nPos), nOpen = s.IndexOf('[', nPos + 1);
                if (nClose < 0 || (0 <= nOpen && nOpen < nClose))
                    return 1;
                if (!s_rxTag.IsMatch(s.Substring(nPos + 1, nClose - nPos - 1)))
                    return 3;
                nPos = nClose;
            }
            nPos = 0;
            return 2;
        }

        static CMsg GetMsg(int nMem, int nNum)
        {
            string sKey = nMem + "." + nNum;
            if (!s_dMsgs.ContainsKey(sKey))
                s_dMsgs[sKey] = new CMsg();
            return s_dMsgs[sKey];
        }

        static string Label(int nMem, int nNum)
        {
            return "UOPCVASB"[0 <= nMem && nMem < 8 ? nMem : 0] + nNum.ToString("000");
        }

        static string Show(byte nTag, byte[] a)
        {
            if (2 == nTag)
                return Val(a).ToString();
            if (a.Any(b => b < 0x20 || 0x7E < b))
                return BitConverter.ToString(a);
            return "\"" + Text(a) + "\"";
        }

        static string Text(byte[] a)
        {
            return new string(a.Select(b => (char)b).ToArray());
        }

        static string Oid(byte[] a)
        {
            List<long> l = new List<long> { a[0] / 40, a[0] % 40 };
            long lSub = 0;
            for (int i = 1; i < a.Length; i++)
            {
                lSub = lSub << 7 | (a[i] & 0x7Fu);
                if (0 == (a[i] & 0x80))
                {
                    l.Add(lSub);
                    lSub = 0;
                }
            }
            return string.Join(".", l);
        }

        // Reads a tag (checked when nTag >= 0) and its length; n moves to the contents.
        static int TL(byte[] a, ref int n, int nTag)
        {
            Expect(nTag < 0 || a[n] == nTag, "tag " + a[n].ToString("X2") + " at " + n);
            n++;
            int nLen = a[n++];
            if (0 != (nLen & 0x80))
            {
                int nCnt = nLen & 0x7F;
                for (nLen = 0; 0 < nCnt; nCnt--)
                    nLen = nLen << 8 | a[n++];
            }
            return nLen;
        }

        static byte[] Sub(byte[] a, ref int n, int nLen)
        {
            byte[] aSub = new byte[nLen];
            Array.Copy(a, n, aSub, 0, nLen);
            n += nLen;
            return aSub;
        }

        static byte[] TLV(int nTag, params byte[][] aParts)
        {
            byte[] aVal = aParts.SelectMany(x => x).ToArray();
            List<byte> l = new List<byte> { (byte)nTag };
            if (0x80 <= aVal.Length)
                l.AddRange(new byte[] { 0x82, (byte)(aVal.Length >> 8) });
            l.Add((byte)aVal.Length);
            l.AddRange(aVal);
            return l.ToArray();
        }

        // Shortest two's complement contents of an INTEGER.
        static byte[] Int(long lVal)
        {
            List<byte> l = new List<byte>();
            do
            {
                l.Insert(0, (byte)lVal);
                lVal >>= 8;
            }
            while (!(0 == lVal && l[0] < 0x80 || -1 == lVal && 0x80 <= l[0]));
            return l.ToArray();
        }

        static int Val(byte[] a)
        {
            int nVal = 0 < a.Length && 0x80 <= a[0] ? -1 : 0;
            foreach (byte b in a)
                nVal = nVal << 8 | b;
            return nVal;
        }

        static void Expect(bool b, string s)
        {
            if (!b)
                throw new InvalidDataException(s);
        }
    }
}
