/*
 * Builds object-identifier requests, encodes them as HDLC frames and exchanges them over the
 * C_IComm link or a TCP or UDP socket. A request is assembled in m_frTx by Reset and GetOID or
 * SetOID calls, then BuildHDLC encodes it. TxRx sends it and waits up to m_nRxTO seconds for a
 * reply whose ID matches, parsing that reply into m_frRx for Rx and IsRxErrNone. For IP use, SetIP
 * and SetTO come before IPConnect or beginIPConnect, and IPDisconnect releases the sockets.
 * Message operations chain several such exchanges, each opened with Reset, and UDP replies arrive
 * through a static callback that sets a static flag.
 */
using System;
using System.IO.Ports;
using System.Net;
using System.Windows.Forms;
using NorviTra.API;
using NorviTra.NTCIP;
using static NorviTra.NTCIP.TMIB;
using System.Threading;
using System.Security.Permissions;
using System.Net.Sockets;

namespace NorviTra.Comm
{
    #region C_Packet

    /// <summary>
    /// Carries the UDP client, the remote endpoint and the receive HDLC object through
    /// BeginReceive's state argument, because fnUdpRxCallback is static and has no instance of its
    /// own.
    /// </summary>
    public class UdpState
    {
        public System.Net.Sockets.UdpClient m_udpCl;
        public System.Net.IPEndPoint m_endIP;
        public C_HDLC m_HDLC;
        public UdpState(System.Net.Sockets.UdpClient ucl, System.Net.IPEndPoint ipe, C_HDLC chd)
        {
            m_udpCl = ucl;
            m_endIP = ipe;
            m_HDLC = chd;
        }
    }

    [System.Net.DnsPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
    public class C_Packet
    {
        // MULTI syntax errors, bound to TMIB.MultiErr in order.
        public enum EMultiErr : byte { kErrMsgUnknown = MultiErr.OTHER, kErrMsgNone, kErrMsgTagInvalid, kErrMsgTagParam, kErrMsgTextTooBig, kErrMsgFontNone, kErrMsgFontChar, kErrMsgSignFail, kErrMsgSignFailArg2, kErrMsgDefFlash, kErrMsgTagConflict, kErrMsgTooManyPages }

        protected N_Parse   m_oPar = new N_Parse();
        protected N_Build   m_oBld = new N_Build();

        /// <summary>
        /// m_frTx holds the request assembled by GetOID and SetOID, and m_frRx receives the parsed
        /// reply that Rx exposes.
        /// </summary>
        protected CFrame    m_frTx = new CFrame();
        protected CFrame    m_frRx = new CFrame();

        /// <summary>
        /// m_hdRx.m_aBuf is the receive buffer that serial polling, TCP reads and the UDP callback
        /// all fill.
        /// </summary>
        protected C_HDLC    m_hdTx = new C_HDLC();
        protected C_HDLC    m_hdRx = new C_HDLC();

        protected C_IComm   m_IComm = null;
        
        /// <summary>
        /// Seconds. TxRx waits this long per attempt, and the connect methods multiply it by 1000
        /// for the socket timeouts, so the default 30 gives 30000 ms.
        /// </summary>
        protected byte      m_nRxTO = 30;
        protected bool      m_bIP = false;

        protected System.Net.IPEndPoint m_ipSign = null;

        protected System.Net.Sockets.TcpClient m_tcpClient = null;
        protected System.Net.Sockets.UdpClient m_udpClient = null;

        protected System.Net.Sockets.NetworkStream m_streamNet = null;

        /// <summary>
        /// Static, so one flag is shared by every instance. The UDP callback sets it, and TxRx
        /// clears it before each BeginReceive.
        /// </summary>
        protected static bool s_bRxUDP = false;
        /// <summary>
        /// Also static, so the TCP or UDP choice applies to every instance at once.
        /// </summary>
        public static bool s_bUseTCP = true;

        /// <summary>
        /// m_sCmty and m_wDrop write through to m_frTx and m_hdTx, which the field initializers
        /// have already created. The drop address starts at 1 and the community starts at
        /// CCommon.sCMTY.
        /// </summary>
        public C_Packet(C_IComm in_IComm)
        {
            this.m_frTx.Init();
            this.m_sCmty = CCommon.sCMTY;
            m_wDrop = 1;
            m_IComm = in_IComm;
        }

        public static void fnUdpRxCallback(IAsyncResult ares)
        {
            try
            {
                //See MSDN: UDP sample of BeginReceive and EndReceive
                UdpState oState = (UdpState)ares.AsyncState;
                // EndReceive returns a new array holding exactly the datagram, which replaces the
                // buffer, and sets the endpoint by ref to the sender.
                oState.m_HDLC.m_aBuf = oState.m_udpCl.EndReceive( ares, ref oState.m_endIP );
                // An empty datagram leaves the flag false, and any exception is swallowed, so TxRx
                // then keeps waiting until its deadline.
                if(0 < oState.m_HDLC.m_aBuf.Length)
                    s_bRxUDP = true;
            }
            catch{}
        }
        
        /// <summary>
        /// Has no storage of its own and reads and writes the drop address of the current m_hdTx.
        /// </summary>
        public ushort m_wDrop
        {
            get { return m_hdTx.m_wDrop; }
            set { m_hdTx.m_wDrop = value; }
        }

        public string m_sCmty
        {
            get { return m_frTx.m_sCmty; }
            set { m_frTx.m_sCmty = value; }
        }

        public void SetHMode(string sHMode)
        {
            // The encoder and decoder get the same mode, so requests and replies are framed alike.
            m_hdTx.SetHMode(sHMode);
            m_hdRx.SetHMode(sHMode);
        }

        /// <summary>
        /// Only stores the values. Sockets pick up the timeout at the next connect, and the wait
        /// loops use it at the next TxRx.
        /// </summary>
        public void SetTO(bool bIPMode, byte in_nRecvTimeout)
        {
            m_bIP = bIPMode;
            m_nRxTO = in_nRecvTimeout;
        }

        /// <summary>
        /// For a name containing either of two fixed host-name suffixes, asks fixed DNS servers in
        /// turn through CCommon.GetDNS and returns the first answer. If both servers for the first
        /// suffix fail, the name is rewritten to the second suffix and that suffix's servers are
        /// tried. Any other name, or the failure of every lookup, throws, which SetIP catches.
        /// IndexOf must be above 0, so a suffix at position 0 does not match.
        /// </summary>
        private string GetAirCngIP_DNS(string i_sAddr)
        {
            string sIP = i_sAddr;
            if (0 < i_sAddr.IndexOf("mycingular.com"))
            {
                try { sIP = CCommon.GetDNS(@"209.183.48.250", i_sAddr); return sIP; }
                catch (Exception) { }
                try { sIP = CCommon.GetDNS(@"209.183.48.251", i_sAddr); return sIP; }
                catch (Exception) { }
                i_sAddr = i_sAddr.Replace("internet.mycingular.com", "eairlink.com");
            }
            if (0 < i_sAddr.IndexOf("eairlink.com"))
            {
                try { sIP = CCommon.GetDNS(@"64.163.70.22", i_sAddr); return sIP; }
                catch (Exception) { }
                try { sIP = CCommon.GetDNS("eairlink.com", i_sAddr); return sIP; }
                catch (Exception) { }
            }
            throw new Exception("Get DNS failed");
        }
        
        private IPAddress GetAirCngIPAddr(string i_sAddr)
        {
            string sGetDNS = GetAirCngIP_DNS(i_sAddr);
            return IPAddress.Parse(sGetDNS);
        }
        
        /// <summary>
        /// Tries three ways in order and stops at the first that works: a literal address, the
        /// lookup in GetAirCngIPAddr, then a general DNS lookup using its first address. Returns
        /// the endpoint as address:port text, or "???" with m_ipSign left null. The client
        /// references are only dropped here, and IPDisconnect is what closes them.
        /// </summary>
        public string SetIP(string i_sAddr, int i_iPort)
        {
            m_ipSign = null;
            m_tcpClient = null;
            m_udpClient = null;
            m_streamNet = null;

            try{
                m_ipSign = new IPEndPoint(IPAddress.Parse(i_sAddr), i_iPort);
                return m_ipSign.ToString();}catch{}
            try{
                m_ipSign = new IPEndPoint(GetAirCngIPAddr(i_sAddr), i_iPort);
                return m_ipSign.ToString();}catch{}
            try{
                IPHostEntry ipHE = Dns.GetHostEntry(i_sAddr);
                IPAddress ipAdr = ipHE.AddressList[0];
                m_ipSign = new IPEndPoint(ipAdr, i_iPort);
                System.Diagnostics.Debug.WriteLine(m_ipSign.ToString());
                return m_ipSign.ToString();}catch(Exception e){System.Diagnostics.Debug.WriteLine(e.ToString());}
            return "???";
        }

        public bool TCPDetect()
        {
            try
            {
                // True only when a network is present and neither the local host name nor
                // "localhost" resolves first to IPAddress.Any. Any lookup failure gives false.
                return (System.Windows.Forms.SystemInformation.Network
                    && !Dns.GetHostEntry(Dns.GetHostName()).AddressList[0].Equals(IPAddress.Any)
                    && !Dns.GetHostEntry("localhost").AddressList[0].Equals(IPAddress.Any));
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Consults only the TCP client and returns false when none exists.
        /// </summary>
        public bool isIPConnected()
        {
            bool bIConn = false;
            if (null != m_tcpClient)
            {
                bIConn = m_tcpClient.Connected;
            }
            return bIConn;
        }

        /// <summary>
        /// Callback for beginIPConnect. The stream can only be taken after EndConnect finishes; on
        /// failure the connection-lost notice is sent, and isIPConnected stays false. Nothing is
        /// thrown, since this runs on the callback's thread, where an exception ends the program.
        /// </summary>
        public void endIPConnect(IAsyncResult ar)
        {
            try
            {
                // EndConnect runs in both branches so a failed connect raises its exception here.
                // The stream is taken only when the client reports a connection.
                if (m_tcpClient.Connected)
                {
                    m_tcpClient.EndConnect(ar);
                    //has to wait until connected to get a stream
                    m_streamNet = m_tcpClient.GetStream();
                }
                else
                {
                    m_tcpClient.EndConnect(ar);
                }
            }
            catch (Exception ex)
            {
                m_IComm.ConnLost();
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Acts only in IP mode with TCP selected. The client is passed as the async state and
        /// connectCallback completes the connect. m_ipSign must already be set by SetIP, otherwise
        /// the catch reports ConnLost and rethrows.
        /// </summary>
        public void beginIPConnect(ref string sExc, AsyncCallback connectCallback)
        {
            if (m_bIP)
            {
                try
                {
                    if (s_bUseTCP)
                    {
                        // The receive buffer is sized FRAME_SIZ before connecting, and TCP reads
                        // in TxRx fill at most this many bytes.
                        m_hdRx.m_aBuf = new Byte[CFrame.FRAME_SIZ];
                        m_tcpClient = new TcpClient();
                        m_tcpClient.ReceiveTimeout = m_tcpClient.SendTimeout = m_nRxTO * 1000;
                        m_tcpClient.BeginConnect(m_ipSign.Address, m_ipSign.Port, connectCallback, m_tcpClient);
                    }
                }
                catch (Exception ex)
                {
                    m_IComm.ConnLost();
                    sExc = ex.ToString();
                    Console.WriteLine(ex.ToString());
                    throw ex;
                }
            }
        }

        public void IPConnect(ref string sExc)
        {
            if (m_bIP)
            {
                try
                {
                    if (s_bUseTCP)
                    {
                        m_hdRx.m_aBuf = new Byte[CFrame.FRAME_SIZ];
                        m_tcpClient = new TcpClient();
                        m_tcpClient.ReceiveTimeout = m_tcpClient.SendTimeout = m_nRxTO * 1000;
                        m_tcpClient.Connect(m_ipSign);

                        //has to wait until connected to get a stream
                        m_streamNet = m_tcpClient.GetStream();
                    }
                    else
                    {
                        // Connecting fixes the UDP client's remote endpoint, so TxRx and TxOnly
                        // can call Send without one.
                        m_udpClient = new System.Net.Sockets.UdpClient();
                        m_udpClient.Connect(m_ipSign);
                    }
                }
                catch (Exception ex)
                {
                    m_IComm.ConnLost();
                    sExc = ex.ToString();
                    Console.WriteLine(ex.ToString());
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Each Close has its own try, so a null or already closed object does not stop the others.
        /// bClean also forgets the endpoint, after which SetIP is needed again; the socket
        /// references are cleared either way.
        /// </summary>
        public void IPDisconnect(bool bClean)
        {
            if (m_bIP)
            {
                try { m_streamNet.Close(); }
                catch { }
                try { m_tcpClient.Close(); }
                catch { }
                try { m_udpClient.Close(); }
                catch { }
            }

            if (bClean)
            {
                m_ipSign = null;
            }
            
            m_streamNet = null;
            m_tcpClient = null;
            m_udpClient = null;
        }
        
        /// <summary>
        /// Sends the built request and returns the parse result of the reply whose frame ID
        /// matches. Serial mode makes one attempt. IP mode makes up to two, rebuilding and
        /// resending each time, so a silent device costs up to twice m_nRxTO before Timeout is
        /// reported. Returns false without Timeout when there is no link object, building fails, or
        /// in IP mode the link reports it is disconnected.
        /// </summary>
        public bool TxRx()
        {
            if(null == m_IComm)
                return false;
            if(!m_bIP)
            {
                try
                {
                    if (!BuildHDLC())
                        return false;
                    // m_aBuf can be longer than the frame, so exactly m_wLen bytes are copied out
                    // for DoXmit.
                    byte[] btBuff = new byte[m_hdTx.m_wLen];
                    System.Array.Copy(m_hdTx.m_aBuf, btBuff, m_hdTx.m_wLen);    
                    m_IComm.DoXmit(btBuff);
                    
                    // With m_nRxTO at 30 the deadline lies 30 × 10,000,000 = 300,000,000 ticks
                    // ahead.
                    long lTime = DateTime.Now.Ticks + TimeSpan.TicksPerSecond*m_nRxTO;
                    while(DateTime.Now.Ticks < lTime)
                    {
                        m_hdRx.m_wLen = m_IComm.DoResp(m_hdRx.m_aBuf, (ushort)m_hdRx.m_aBuf.Length);
                        if(0 < m_hdRx.m_wLen)
                        {
                            // Parsing runs only if HDLC decoding succeeds. A reply with another
                            // ID, such as a late answer to an earlier request, is dropped and
                            // waiting goes on.
                            bool bRet = m_hdRx.HDLC2PDU(m_frRx) && m_oPar.DoWork(m_frRx);
                            if(!(m_frRx.m_ID == m_frTx.m_ID))
                                continue;
                            return bRet;
                        }
                    }
                }
                catch(Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
            }
            else
            {
                // An exception in the first attempt, such as a failed write, is logged. The second
                // attempt follows if the link is still connected.
                for(int i=0; i<2; ++i)
                {
                    try
                    {
                        if (s_bUseTCP)
                        {
                            if (null == m_tcpClient)
                            {
                                throw new Exception("TCP Not Connected");
                            }
                        }
                        else
                        {
                            if (null == m_udpClient)
                            {
                                throw new Exception("UDP Not Connected");
                            }
                        }
                        if (!BuildHDLC())
                            return false;

                        m_hdTx.DebugOut();

                        if (s_bUseTCP)
                        {
                            m_streamNet.Write(m_hdTx.m_aBuf, 0, m_hdTx.m_wLen);
                        }
                        else
                        {
                            m_udpClient.Send(m_hdTx.m_aBuf, m_hdTx.m_wLen);

                            // Cleared before the receive is posted, so a flag left from an earlier
                            // datagram cannot count as this reply.
                            s_bRxUDP = false;
                            m_udpClient.BeginReceive(new AsyncCallback(fnUdpRxCallback), new UdpState(m_udpClient, m_ipSign, m_hdRx));
                        }

                        long lTime = DateTime.Now.Ticks + TimeSpan.TicksPerSecond*m_nRxTO;
                        while(DateTime.Now.Ticks < lTime)
                        {
                            // The wait is a busy loop. DoEvents keeps window messages flowing, and
                            // the IsConn check lets a disconnect end the wait.
                            Application.DoEvents();
                            if (!m_IComm.IsConn())
                                return false;
                            if (s_bUseTCP)
                            {
                                if (!m_streamNet.DataAvailable)
                                    continue;
                                // After data appears, a 75 ms spin gives the rest of the reply
                                // time to arrive. The single Read then takes whatever is buffered,
                                // up to the buffer length.
                                long lTS = DateTime.Now.Ticks + TimeSpan.TicksPerMillisecond*75;
                                while(DateTime.Now.Ticks < lTS);
                                m_hdRx.m_wLen = (ushort)m_streamNet.Read(m_hdRx.m_aBuf, 0, m_hdRx.m_aBuf.Length);                            
                            }
                            else
                            {
                                if (!s_bRxUDP)
                                    continue;
                                // The callback replaced the buffer with an array sized to the
                                // datagram, so its length is the received length.
                                m_hdRx.m_wLen = (ushort)m_hdRx.m_aBuf.Length;
                            }
                            // Network bytes go to the link object, and DoResp reads the reply
                            // back, so both transports decode through the same path.
                            m_IComm.AddFrame(m_hdRx.m_aBuf, m_hdRx.m_wLen);
                            
                            m_hdRx.m_wLen = m_IComm.DoResp(m_hdRx.m_aBuf, (ushort)m_hdRx.m_aBuf.Length);
                            if(0 < m_hdRx.m_wLen)
                            {
                                bool bRet = m_hdRx.HDLC2PDU(m_frRx) && m_oPar.DoWork(m_frRx);
                                if(!(m_frRx.m_ID == m_frTx.m_ID))
                                    continue;
                                return bRet;
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                    }
                    // A lost connection ends the retries without reporting Timeout.
                    if (!m_IComm.IsConn())
                    {
                        return false;
                    }
                }
            }

            m_IComm.Timeout();
            return false;
        }

        /// <summary>
        /// Sends without waiting for a reply. Over IP it writes to the TCP stream, or sends a UDP
        /// datagram in UDP mode.
        /// </summary>
        public bool TxOnly()
        {
            // Building happens before the mode check, so a failed build returns false on every
            // transport. m_frRx is left untouched, and not-connected or write errors are caught
            // and give false.
            if (null == m_IComm)
                return false;
            try
            {
                if (!BuildHDLC())
                    return false;
                
                if (!m_bIP)
                {
                    byte[] btBuff = new byte[m_hdTx.m_wLen];
                    System.Array.Copy(m_hdTx.m_aBuf, btBuff, m_hdTx.m_wLen);
                    m_IComm.DoXmit(btBuff);
                    return true;
                }

                if (s_bUseTCP)
                {
                    if (null == m_tcpClient)
                    {
                        throw new Exception("TCP Not Connected");
                    }
                }
                else
                {
                    if (null == m_udpClient)
                    {
                        throw new Exception("UDP Not Connected");
                    }
                }
                if (s_bUseTCP)
                    m_streamNet.Write(m_hdTx.m_aBuf, 0, m_hdTx.m_wLen);
                else
                    m_udpClient.Send(m_hdTx.m_aBuf, m_hdTx.m_wLen);

                Application.DoEvents();
                        
                return true;
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

            return false;
        }

        public bool TxRxPrivate()
        {
            // Uses a fixed community string for one exchange and restores the previous one after
            // TxRx returns.
            string sCmty = this.m_sCmty;
            this.m_sCmty = "!Priv8";
            bool bRet = TxRx();
            this.m_sCmty = sCmty;
            return bRet;
        }

        public bool IsRxErrNone()
        {
         // Requires error code 0 and as many reply objects as were requested, so three requested
         // objects answered with two fail.
         return 0==this.m_frRx.m_ErrCode && m_frRx.m_nObjCnt == m_frTx.m_nObjCnt;
        }

        public bool BuildPDU()
        {
            return this.m_oBld.DoWork(m_frTx);
        }
                
        public bool BuildHDLC()
        {
            // If N_Build fails on m_frTx, no HDLC frame is produced and nothing is sent.
            if (!BuildPDU()) 
                return false;
            m_hdTx.PDU2HDLC(m_frTx);
            return true;
        }

        public CObj[] Rx 
        {
            get { return m_frRx.m_Objects; }
        }

        public CObj[] Tx 
        {
            get { return m_frTx.m_Objects; }
        }

        public void Reset()
        {
            // Starts a new request. Each message operation below calls this first so earlier
            // objects and reply data are not carried over.
            m_frTx.Init();
            m_frRx.ClrVars();
        }

        public void ClearAll()
        {
            // Replaces all four objects, so the community, drop address and mode set earlier, and
            // the receive buffer sized at connect, do not carry over.
            m_frTx = new CFrame();
            m_frRx = new CFrame();
            m_hdTx = new C_HDLC();
            m_hdRx = new C_HDLC();
        }

        public bool GetOID(ushort[] aNEMA)
        {
            // Rejects the object once the frame holds CFrame.OBJ_CNT objects. Otherwise the slot
            // is filled and the count advances.
            if (CFrame.OBJ_CNT < m_frTx.m_nObjCnt+1)
                return false;
            m_frTx.m_Objects[m_frTx.m_nObjCnt++].OID.SetNEMA(aNEMA);
            return true;
        }

        public bool GetOID(ushort[] aNEMA, ushort ndx)
        {
            if (!GetOID(aNEMA))
                return false;
            C_OID oid = m_frTx.m_Objects[m_frTx.m_nObjCnt-1].OID;
            // The last sub-identifier becomes the table index.
            oid.aSubId[oid.wLen-1] = ndx;
            return true;
        }

        public bool GetOID(ushort[] aNEMA, byte nMemTyp, ushort wMsgNum)
        {
            if (!GetOID(aNEMA))
                return false;
            C_OID oid = m_frTx.m_Objects[m_frTx.m_nObjCnt-1].OID;
            // The last two sub-identifiers become the memory type and the message number.
            oid.aSubId[oid.wLen-2] = nMemTyp;
            oid.aSubId[oid.wLen-1] = wMsgNum;
            return true;
        }

        public bool SetOID(ushort[] aNEMA, C_VAR i_var)
        {
            // The command type becomes SET before the append is tried, so it stays SET even when a
            // full frame makes this return false.
            this.m_frTx.m_CmdType = (byte)ECmdType.eSET;
            if (!GetOID(aNEMA))
                return false;
            m_frTx.m_Objects[m_frTx.m_nObjCnt-1].Var = i_var;
            return true;
        }

        public bool SetOID(ushort[] aNEMA, ushort ndx, C_VAR i_var)
        {
            this.m_frTx.m_CmdType = (byte)ECmdType.eSET;
            if (!GetOID(aNEMA))
                return false;
            C_OID oid = m_frTx.m_Objects[m_frTx.m_nObjCnt-1].OID;
            oid.aSubId[oid.wLen-1] = ndx;
            m_frTx.m_Objects[m_frTx.m_nObjCnt-1].Var = i_var;
            return true;
        }

        public bool SetOID(ushort[] aNEMA, byte nMemTyp, ushort wMsgNum, C_VAR i_var)
        {
            this.m_frTx.m_CmdType = (byte)ECmdType.eSET;
            if (!GetOID(aNEMA))
                return false;
            C_OID oid = m_frTx.m_Objects[m_frTx.m_nObjCnt-1].OID;
            oid.aSubId[oid.wLen-2] = nMemTyp;
            oid.aSubId[oid.wLen-1] = wMsgNum;
            m_frTx.m_Objects[m_frTx.m_nObjCnt-1].Var = i_var;
            return true;
        }

        public bool GetMsgErrors(ref byte nActivErr, ref byte nMultiErr, ref ushort wMultiPos)
        {
            Reset();
            GetOID(OID.dmsActivateMsgError);
            GetOID(OID.dmsMultiSyntaxError);
            GetOID(OID.dmsMultiSyntaxErrorPosition);
            if(!TxRx() || !IsRxErrNone())
                return false;
            // Reply objects are read by position, in the order the three OIDs were added.
            nActivErr = (byte)m_frRx.m_Objects[0];
            nMultiErr = (byte)m_frRx.m_Objects[1];
            wMultiPos = (ushort)m_frRx.m_Objects[2];
            return true;
        }


        public bool ActivateMsg(byte nMemTyp, ushort wMsgNum, ref byte nActivErr, ref byte nMultiErr, ref ushort wMultiPos)
        {
            // Uses override mode, the CCommon.x255 priority, the CCommon.x64K duration and zero
            // for the four trailing bytes.
            return ActivateMsg(nMemTyp, wMsgNum, true, CCommon.x255, CCommon.x64K, 0, 0, 0, 0, ref nActivErr, ref nMultiErr, ref wMultiPos);
        }

        public bool ActivateMsg(byte nMemTyp, ushort wMsgNum, bool bOverride, byte nActPri, ushort wDur, byte in_nA, byte in_nB, byte in_nC, byte in_nD, ref byte nActivErr, ref byte nMultiErr, ref ushort wMultiPos)
        {

            ushort wCRC;

            // Only permanent, changeable and volatile messages have their CRC read first; any
            // other memory type activates with CRC 0.
            switch(nMemTyp)
            {
            case (byte)NTCIP.TMIB.EMemTyp.DPermanent:
            case (byte)NTCIP.TMIB.EMemTyp.DChangeable:
            case (byte)NTCIP.TMIB.EMemTyp.DVolatile:
                Reset();
                GetOID(OID.dmsMsgCRC, nMemTyp, wMsgNum);
                if(!TxRx() || !IsRxErrNone())
                    return false;
                wCRC = (ushort)m_frRx.m_Objects[0];
                break;
            default:
                wCRC = 0;
                break;
            }

            Reset();
            SetOID(OID.dmsControlMode, new C_VAR((byte)EVarType.eINT8, 
                bOverride 
                ? (byte)NTCIP.TMIB.EControlMode.eCentralOverride 
                : (byte)NTCIP.TMIB.EControlMode.eCentral));
            TxRx();

            Reset();
            
            SetOID(OID.dmsActivateMessage, (C_VAR)new NTCIP.TMIB.SMsgAct(nMemTyp, wMsgNum, wCRC, nActPri, wDur, in_nA, in_nB, in_nC, in_nD));
            // Only the exchange itself is checked here. Whether the device accepted the activation
            // is read back through GetMsgErrors.
            if(!TxRx())
                return false;

            return GetMsgErrors(ref nActivErr, ref nMultiErr, ref wMultiPos);
        }

        public bool ActivateNewMsg(byte nMemTyp, ushort wMsgNum, byte[] sMsg, ref byte nActivErr, ref byte nMultiErr, ref ushort wMultiPos)
        {
            // Only changeable and volatile memory can be written, and any other type returns false
            // before anything is sent.
            bool bChangeable;
            switch(nMemTyp)
            {
            case (byte)NTCIP.TMIB.EMemTyp.DChangeable:
                bChangeable = true;
                break;
            case (byte)NTCIP.TMIB.EMemTyp.DVolatile:
                bChangeable = false;
                break;
            default:
                return false;
            }
            // The && short-circuits, so activation is tried only after creation fully succeeded.
            return CreateMsg(bChangeable, wMsgNum, sMsg) && ActivateMsg(nMemTyp, wMsgNum, ref nActivErr, ref nMultiErr, ref wMultiPos);
            
        }
        
        /// <summary>
        /// Writes a message in three exchanges that must each succeed: request modify status, store
        /// the bytes as an octet string, then request validation. It stops at the first failure,
        /// leaving the message in whatever status the device then holds.
        /// </summary>
        public bool CreateMsg(bool bChangeable, ushort wMsgNum, byte[] sMsg)
        {  
            byte nMemTyp = (byte)(bChangeable
                ? NTCIP.TMIB.EMemTyp.DChangeable
                : NTCIP.TMIB.EMemTyp.DVolatile);
            
            Reset();
            SetOID(OID.dmsMsgStatus, nMemTyp, wMsgNum, new C_VAR((byte)EVarType.eINT8, (byte)NTCIP.TMIB.EMsgStatus.eModifyReq));
            if(!TxRx() || !IsRxErrNone())
                return false;
            
            Reset();
            SetOID(OID.dmsMsgMultiStr, nMemTyp, wMsgNum, new C_VAR((byte)EVarType.eOCTETSTR, sMsg));
            if(!TxRx() || !IsRxErrNone())
                return false;
          
            Reset();
            SetOID(OID.dmsMsgStatus, nMemTyp, wMsgNum, new C_VAR((byte)EVarType.eINT8, (byte)NTCIP.TMIB.EMsgStatus.eValidateReq));
            if(!TxRx() || !IsRxErrNone())
                return false;
            

            return true;
        }

        /// <summary>
        /// Sends only CreateMsg's final validation request, for a message whose text is already
        /// stored.
        /// </summary>
        public bool ValidateMSG(bool bChangeable, ushort wMsgNum)
        {
            byte nMemTyp = (byte)(bChangeable
                ? NTCIP.TMIB.EMemTyp.DChangeable
                : NTCIP.TMIB.EMemTyp.DVolatile);

            Reset();
            SetOID(OID.dmsMsgStatus, nMemTyp, wMsgNum, new C_VAR((byte)EVarType.eINT8, (byte)NTCIP.TMIB.EMsgStatus.eValidateReq));
            if (!TxRx() || !IsRxErrNone())
                return false;

            return true;
        }
    }
    #endregion
}   // End of namespace NorviTra.Comm
