/*
 * Talks to a message sign over IP through a shared C_Packet, and also acts as that packet's
 * communication back end. The public methods open or begin a connection, upload a message,
 * activate one, or do all of it in a single call. They read the message name as a memory letter
 * followed by a number, mark the link as up with ConnDoStart, and then let the packet exchange
 * requests. Incoming bytes arrive through AddFrame, which cuts them into flag-delimited frames
 * held in a small pool of buffers, and DoResp hands those frames back out. The connection flag,
 * the run flags and the packet are static, so every instance shares them.
 */
using System;
using NorviTra.Comm;
using NorviTra.NTCIP;

namespace ColorMessageTools
{
    public class MessageBoard_Comm : C_IComm
    {
        public static bool s_bIsConn = false;           // Protocol stack is connected
        public static bool s_bRunStat = false;          // Run command mode operating
        public static bool s_bRunAuto = false;          // Run automatic process mode

        private const byte kRxBufCnt = 3;        // Number of receive frame buffers
        /// <summary>
        /// The constructor and every connect method replace this, so all instances use whichever
        /// packet was created most recently.
        /// </summary>
        public static C_Packet s_oPkt;
        public TMIB.SMsgID m_mID = new TMIB.SMsgID(0, 0, 0);
        private string m_swModel;
        /// <summary>
        /// Pool of receive buffers. The array starts with null entries; only sendCMessage,
        /// sendCustomMessage and activateMessage(sURL, ...) fill it with fresh C_RxBuff objects,
        /// which also drops any frames held before.
        /// </summary>
        private C_RxBuff[] m_RxFrames = new C_RxBuff[kRxBufCnt];
        /// <summary>
        /// The buffer of the frame now being received, or null between frames. When set, it always
        /// points at an entry of m_RxFrames.
        /// </summary>
        private C_RxBuff m_RxPckt = null;

        public MessageBoard_Comm()
        {
            s_oPkt = new C_Packet(this);
        }

        public bool isSignConnected()
        {
            return s_oPkt.isIPConnected();
        }

        /// <summary>
        /// Every connect method passes this value to SetTO after casting it to a byte.
        /// </summary>
        public int getTimeOut()
        {
            return 20;
        }

        public void endSignConnection(IAsyncResult ar)
        {
            s_oPkt.endIPConnect(ar);
        }

        /// <summary>
        /// Starts an asynchronous connect with a fresh packet, following the begin/end pattern;
        /// endSignConnection completes it with the IAsyncResult. If the start call throws,
        /// connection state is reset and the method returns false with the exception message.
        /// </summary>
        public bool beginSignConnection(string sURL, int nPort, AsyncCallback connectCallback, out String sErrorMessage)
        {
            bool bResult = true;
            sErrorMessage = "";
            s_oPkt = new C_Packet(this);
            s_oPkt.SetTO(true, (byte)getTimeOut());
            s_oPkt.SetIP(sURL, nPort);
            string sExc = "";
            try
            {
                s_oPkt.beginIPConnect(ref sExc, connectCallback);
            }
            catch (Exception ex)
            {
                this.ConnDoStop();
                sErrorMessage = ex.Message;
                bResult = false;
            }
            return bResult;
        }
         
        /// <summary>
        /// Same set-up as beginSignConnection, but the connect is synchronous. Neither method sets
        /// s_bIsConn; ConnDoStart does that once a message is sent.
        /// </summary>
        public bool openSignConnection(string sURL, int nPort, out String sErrorMessage)
        {
            bool bResult = true;
            sErrorMessage = "";
            s_oPkt = new C_Packet(this);
            s_oPkt.SetTO(true, (byte)getTimeOut());
            s_oPkt.SetIP(sURL, nPort);
            string sExc = "";
            try
            {
                s_oPkt.IPConnect(ref sExc);
            }
            catch (Exception ex)
            {
                this.ConnDoStop();
                sErrorMessage = ex.Message;
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Uploads aMessage under the number taken from sMessageName, then turns the error code
        /// from GetMsgErrors into text. Any exception, including one from a badly formed name,
        /// resets connection state and returns false with the exception's message.
        /// </summary>
        public bool sendCMessage(String sMessageName, byte[] aMessage, out String sErrorMessage)
        {
            bool bResult = true;
            sErrorMessage = "";
            try
            {
                byte nActivErr = 0;
                byte nMultiErr = 0;
                ushort wMultiPos = 0;

                #region createMessageOnSign
                byte index = 0;
                // Fresh buffers discard any frames left over from an earlier exchange.
                while (index < kRxBufCnt) { m_RxFrames[index] = new C_RxBuff(); index++; }
                // DoXmit and DoResp throw while s_bIsConn is false, and ConnDoStart is what sets
                // it, so this call has to come before the packet work below.
                ConnDoStart();
                s_oPkt.m_sCmty = "public";
                s_oPkt.Reset();
                ushort wMsgNum = 1;

                // The text after the first character is parsed as a signed 16-bit number and then
                // cast. "C12" gives 12 and "C-1" wraps to 65535. A value above 32767, a
                // non-number, or a name shorter than two characters throws into the catch. The
                // first letter isn't used in this method.
                wMsgNum = (ushort)Int16.Parse(sMessageName.Substring(1));
                s_oPkt.CreateMsg(true, wMsgNum, aMessage);

                #endregion createMessageOnSign

                s_oPkt.Reset();

                
                s_oPkt.GetMsgErrors(ref nActivErr, ref nMultiErr, ref wMultiPos);
                // A code not listed here, and kErrMsgNone, leaves the result true with an empty
                // message.
                switch (nMultiErr)
                {
                    case (byte)C_Packet.EMultiErr.kErrMsgNone:
                        break;
                    case (byte)C_Packet.EMultiErr.kErrMsgUnknown:
                        sErrorMessage = "Unknown";
                        bResult = false;
                        break;
                    case (byte)C_Packet.EMultiErr.kErrMsgTagInvalid:
                        sErrorMessage = "Unsupported tag";
                        bResult = false;
                        break;
                    case (byte)C_Packet.EMultiErr.kErrMsgTagParam:
                        sErrorMessage = "Unsupported tag value";
                        bResult = false;
                        break;
                    case (byte)C_Packet.EMultiErr.kErrMsgTextTooBig:
                        sErrorMessage = "Text too big";
                        bResult = false;
                        break;
                    case (byte)C_Packet.EMultiErr.kErrMsgFontNone:
                        sErrorMessage = "Font not defined";
                        bResult = false;
                        break;
                    case (byte)C_Packet.EMultiErr.kErrMsgFontChar:
                        sErrorMessage = "Character not defined";
                        bResult = false;
                        break;   
                    case (byte)C_Packet.EMultiErr.kErrMsgSignFail:
                        sErrorMessage = "No Device";
                        bResult = false;
                        break;
                    case (byte)C_Packet.EMultiErr.kErrMsgSignFailArg2:
                        sErrorMessage = "Device error";
                        bResult = false;
                        break;
                    case (byte)C_Packet.EMultiErr.kErrMsgDefFlash:
                        sErrorMessage = "Flash definition";
                        bResult = false;
                        break;
                    case (byte)C_Packet.EMultiErr.kErrMsgTagConflict:
                        sErrorMessage = "Tag Conflict";
                        bResult = false;
                        break;
                    case (byte)C_Packet.EMultiErr.kErrMsgTooManyPages:
                        sErrorMessage = "Too many pages";
                        bResult = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                this.ConnDoStop();
                sErrorMessage = ex.Message;
                bResult = false;
            }

            return bResult;
        }


        /// <summary>
        /// Activates a stored message on a sign that is already connected. Only the activation
        /// error is checked; the other error values filled in by ActivateMsg aren't read.
        /// </summary>
        public bool activateMessage(string sMessageName, out String sErrorMessage)
        {
             bool bResult = true;
            byte[] aMsgBytes = new byte[4];
             sErrorMessage = "";
            try
             {
            byte nMemTyp = 1;
            ushort wMsgNum = 1;
            byte nActivErr = 0;
            byte nMultiErr = 0;
            ushort wMultiPos = 0;
            string sType = sMessageName.Substring(0, 1);
            // The first letter selects the memory type: "C" for changeable, "P" for permanent, and
            // anything else the raw value 1.
            switch (sType)
            {
                case "C":
                    nMemTyp = (byte)TMIB.MemType.kChangeable;
                    break;
                case "P":
                    nMemTyp = (byte)TMIB.MemType.kPermanent;
                    break;
                default:
                    nMemTyp = 1;
                    break;
            }
            wMsgNum = (ushort)Int16.Parse(sMessageName.Substring(1));
            // The four trailing byte arguments come from a newly created array, so they are all
            // zero.
            s_oPkt.ActivateMsg(nMemTyp, wMsgNum, true, 255, 0xFFFF, aMsgBytes[0], aMsgBytes[1], aMsgBytes[2], aMsgBytes[3], ref  nActivErr, ref  nMultiErr, ref  wMultiPos);
            if (TMIB.ActivErr.NONE != nActivErr)
            {
                String s = TMIB.ActivErr.ToString(nActivErr);
                sErrorMessage = "Activate Error " + s;
                bResult = false;
            }
             }
            catch (Exception ex)
            {
               this.ConnDoStop();
               sErrorMessage = ex.Message;
               bResult = false;
            }
             return bResult;
        }


        /// <summary>
        /// Only the packet is disconnected. The static flags keep their values until a later
        /// ConnDoStop or ConnDoStart.
        /// </summary>
        public bool closeSignConnection(out String sErrorMessage)
        {
            bool bResult = true;
            sErrorMessage = "";
            try
            {
                s_oPkt.IPDisconnect(true);
            }
            catch (Exception ex)
            {
                sErrorMessage = ex.Message;
                bResult = false;
            }
            return bResult;
        }


        /// <summary>
        /// Connects, uploads, optionally activates and disconnects in a single call. Connect
        /// failures are rethrown to the caller; a later exception is thrown after the disconnect.
        /// Errors the sign reports while creating or activating are not checked here.
        /// </summary>
        public void sendCustomMessage(string sURL, int nPort, string sMessageName, byte[] aMessage, bool bActivateMessage)
        {
            byte[] aMsgBytes = new byte[4];
            byte index = 0;
            // The buffers are replaced before connecting, so frames from earlier calls are lost.
            while (index < kRxBufCnt) { m_RxFrames[index] = new C_RxBuff(); index++; }
            // A new packet replaces the shared one and is set up with the usual timeout, sURL and
            // nPort.
            s_oPkt = new C_Packet(this);
            s_oPkt.SetTO(true, (byte)getTimeOut());
            s_oPkt.SetIP(sURL, nPort);
            string sExc = "";
            try
            {
                s_oPkt.IPConnect(ref sExc);
            }
            catch (Exception ex)
            {
                this.ConnDoStop();
                throw ex;
            }
            // The connection is closed also when the name or the sign's answer throws.
            try
            {
            // The link is marked as up only after IPConnect succeeds. ConnDoStart also clears the
            // receive buffers and the packet state, then sets the packet's mode.
            ConnDoStart();
            s_oPkt.m_sCmty = "public";
            s_oPkt.Reset();

            //Activate message operation
            byte nMemTyp = 1;
            ushort wMsgNum = 1;
            byte nActivErr = 0;
            byte nMultiErr = 0;
            ushort wMultiPos = 0;
            string sType = sMessageName.Substring(0, 1);
            switch (sType)
            {
                case "C":
                    nMemTyp = (byte)TMIB.MemType.kChangeable;
                    break;
                case "P":
                    nMemTyp = (byte)TMIB.MemType.kPermanent;
                    break;
                default:
                    nMemTyp = 1;
                    break;
            }
            // Same parse rule as in sendCMessage; the memory type from the first letter is used
            // only if the message is activated.
            wMsgNum = (ushort)Int16.Parse(sMessageName.Substring(1));
            s_oPkt.CreateMsg(true, wMsgNum, aMessage);
            // Without activation the message is only created on the sign.
            if (bActivateMessage)
            {
                s_oPkt.ActivateMsg(nMemTyp, wMsgNum, true, 255, 0xFFFF, aMsgBytes[0], aMsgBytes[1], aMsgBytes[2], aMsgBytes[3], ref  nActivErr, ref  nMultiErr, ref  wMultiPos);
            }
            //end, activate message operation
            }
            finally
            {
                s_oPkt.IPDisconnect(true);
            }
        }

        /// <summary>
        /// Connects, activates a stored message and disconnects. It uses the shorter ActivateMsg
        /// overload and never reads the error values that call fills in. A connect failure is
        /// rethrown; any later exception is thrown only after the disconnect.
        /// </summary>
        public void activateMessage(string sURL, int nPort, string sMessageName)
        {
            byte index = 0;
            while (index < kRxBufCnt) { m_RxFrames[index] = new C_RxBuff(); index++; }
            s_oPkt = new C_Packet(this);
            s_oPkt.SetTO(true, (byte)getTimeOut());
            s_oPkt.SetIP(sURL, nPort);
            string sExc = "";
            try
            {
                s_oPkt.IPConnect(ref sExc);
            }
            catch (Exception ex)
            {
                this.ConnDoStop();
                throw ex;
            }
            // The connection is closed also when the name or the sign's answer throws.
            try
            {
            ConnDoStart();
            s_oPkt.m_sCmty = "public";
            s_oPkt.Reset();

            //Activate message operation
            byte nMemTyp = 1;
            ushort wMsgNum = 1;
            byte nActivErr = 0;
            byte nMultiErr = 0;
            ushort wMultiPos = 0;
            string sType = sMessageName.Substring(0, 1);
            switch (sType)
            {
                case "C":
                    nMemTyp = (byte)TMIB.MemType.kChangeable;
                    break;
                case "P":
                    nMemTyp = (byte)TMIB.MemType.kPermanent;
                    break;
                default:
                    nMemTyp = 1;
                    break;
            }
            wMsgNum = (ushort)Int16.Parse(sMessageName.Substring(1));
            s_oPkt.ActivateMsg(nMemTyp, wMsgNum, ref nActivErr, ref nMultiErr, ref wMultiPos);
            //end, activate message operation
            }
            finally
            {
                s_oPkt.IPDisconnect(true);
            }
        }

        public void ConnSetStatus(String sIn)
        {
        }

        // Set/reset connection timer.
        private void EnableConnTimer(bool bOn)
        {
            // Turning the link on clears both run flags, so a busy state left from before can't
            // block StatGetAll. Turning it off changes nothing.
            if (bOn)
                s_bRunStat = s_bRunAuto = false;
        }

        // Prepare to connect or stop connection.
        private void ConnReset(bool bIsConn)
        {
            // Handle cross-thread update properly.
            // This must be done before s_bIsConn is set,
            // otherwise the outcome is not predictable.
            try
            {
                ConnSetStatus(bIsConn ? null : "Disconnected");
            }
            catch { }
            s_bIsConn = bIsConn;
            EnableConnTimer(s_bIsConn);
            // Clear before we connect, or when the connection is lost.
            CommReset();
        }

        // Stop connection.
        private void ConnDoStop()
        {
            // Used by every catch path and by ConnLost. It clears s_bIsConn and then, through
            // CommReset, the partial frame, the packet state and every receive buffer.
            ConnReset(false);
        }

        // Transmit
        public void DoXmit(byte[] pktTx)
        {
            if (!s_bIsConn)
                throw new Exception("IComm: Not connected.");
        }

        // Receive to the longer byte array, return length
        public ushort DoResp(byte[] pktRn, ushort wLenMax)
        {
            if (!s_bIsConn)
                throw new Exception("IComm: Not connected.");

            // Older frame to be copied and returned.
            C_RxBuff rBuff = null;

            // Find the oldest of valid received frames.
            foreach (C_RxBuff rB in m_RxFrames)
            {
                // Only completed frames count; a buffer still being filled is not yet valid. The
                // buffers must exist by now, because until a send or activate method allocates
                // them the array holds nulls.
                if (!rB.bValid) continue;
                if (rBuff == null || rBuff.IsOlder(rB)) rBuff = rB;
            }

            // No incoming frame...
            if (null == rBuff) return 0;
            // Copy rBuff to pktRn, clear rBuff.
            return rBuff.CopyClear(pktRn, wLenMax);
        }

        //Reset and Timeout. If timeout happens, reset all.
        public void Timeout()
        {
            // Unlike ConnLost, a timeout leaves s_bIsConn as it is and only clears the buffers and
            // the packet.
            ConnSetStatus("Error: Timeout, no response");
            CommReset();
        }

        public void ConnLost()
        {
            // Acts only while connected. Once ConnDoStop has cleared s_bIsConn, later reports do
            // nothing.
            if (s_bIsConn)
            {
                ConnDoStop();
                ConnSetStatus("Disconnected: Connection Lost");
            }
        }

        // Receive a frame and update buffer list
        private void AddFrame(byte[] aIn)
        {
            AddFrame(aIn, (ushort)aIn.Length);
        }
        /// <summary>
        /// Splits incoming bytes into frames delimited by C_HDLC.FLAG, keeping a partial frame in
        /// m_RxPckt across calls. For the bytes x, F, a, b, F: x is skipped, the first F opens a
        /// frame in a free buffer, a and b are appended, and the second F closes it. The buffer
        /// then holds F a b F and is marked valid for DoResp.
        /// </summary>
        public void AddFrame(byte[] aIn, ushort iLen)
        {
            bool bBoundary;
            byte b;
            String s = "";          // to make all received frame a string.

            // Zero-length?  Ignore it.
            if (0 == iLen) return;

            // A new frame was started but not completed, resetting the frame.
            if (m_RxPckt != null)
            {
                // A partial frame that has timed out is thrown away before the new bytes are read,
                // so they can start a fresh frame.
                if (m_RxPckt.IsTimeout())
                {
                    m_RxPckt.Clear();
                    m_RxPckt = null;
                }
            }

            // Loop, put bytes to a buffer...
            for (ushort k = 0; k < iLen; k++)
            {
                b = aIn[k];
                bBoundary = (C_HDLC.FLAG == b);

                // Finding an empty C_RxBuff
                // (receiving a frame and non frame string: m_RxPck !=null, completed and printed for testing.)
                if (null == m_RxPckt)
                {
                    // "Sync to new frame";
                    if (!bBoundary) continue;

                    m_RxPckt = null;
                    foreach (C_RxBuff rB in m_RxFrames)
                    {
                        if (!rB.bValid)
                        {
                            m_RxPckt = rB;
                            break;
                        }
                    }
                    // When every buffer holds an unread frame, the rest of this input is dropped,
                    // not just the current byte.
                    if (null == m_RxPckt)
                    {
                        Console.WriteLine("HDLC_Pckt_Recv(): Error, frame discarded, buffers full");
                        return;
                    }
                    // Start frame...
                    m_RxPckt.SetTimeout();
                    // The opening flag is stored as well, so each completed frame begins and ends
                    // with a flag.
                    m_RxPckt.Append(b);
                    Console.WriteLine();
                    Console.Write("Rx: ");

                }
                else
                {
                    // Appending to frame m_RxFrames[k]...
                    m_RxPckt.Append(b);
                    // A flag while a frame is open closes it; the next flag byte, if any, opens
                    // another frame.
                    if (bBoundary)
                    {
                        m_RxPckt.bValid = true;
                        m_RxPckt = null;
                    }
                }
            }

            //   TO MAKE ALL RECEIVED CHAR A STRING...
            for (ushort k = 0; k < iLen; k++)
            {
                // Decoding info
                b = aIn[k];
                // Show only parts of responses
                if ((0x30 <= b && b <= 0x39) || (0x41 <= b && b <= 0x5A)
                        || (0x61 <= b && b <= 0x7A) || 0x20 == b)
                {
                    s = s + (char)b;
                    // m_RxPckt here reflects its state after the whole input was processed, so the
                    // underscore marks every printable byte whenever a frame is still open at the
                    // end.
                    if (null != m_RxPckt) s = s + "_";
                }
                else
                {
                    // ToString("X") gives a single digit below 0x10, hence the padding: 0x05
                    // prints as "05." and 0x7E as "7E.".
                    if (b <= 0x0F) s = s + "0";
                    s = s + b.ToString("X");
                }
                s = s + ".";
            }

            // A carriage return shows as "0D.", and when it appears past the first position with
            // no frame open, the console line is ended. IndexOf returns -1 when the text is
            // absent, and a match at position 0 also fails this test.
            if (m_RxPckt == null && 0 < s.IndexOf("0D."))
                Console.WriteLine(s);
            else
                Console.Write(s);


            // Non frame messages...
            if (null == m_RxPckt)
            {
                if (0 < s.IndexOf("CONNECT")) ConnSetStatus("Connected");
                if (0 < s.IndexOf("ERROR")) ConnSetStatus("Modem error");
                if (0 < s.IndexOf("DIALTONE")) ConnSetStatus("No dial tone");
                if (0 < s.IndexOf("CARRIER")) ConnSetStatus("No carrier");
                if (0 < s.IndexOf("ANSWER")) ConnSetStatus("No answer");
                if (0 < s.IndexOf("BUSY")) ConnSetStatus("Busy");
            }
        }

        public bool IsConn()
        {
            return s_bIsConn;
        }
        
        // Clear buffers.
        public void CommReset()
        {
            // Drops any half-received frame before the packet and every buffer are cleared.
            if (m_RxPckt != null)
            {
                m_RxPckt.Clear();
                m_RxPckt = null;
            }
            s_oPkt.Reset();
            CommClear(1.6);
        }
        private void CommClear(double dSecs)
        {
            Console.WriteLine();
            Console.Write("ClearBuff:");
            long lTicks = (long)(dSecs * 10000000.0);
            DateTime dtLim = DateTime.Now + new TimeSpan(lTicks);
            foreach (C_RxBuff rB in m_RxFrames)
            {
                // Entries stay null until a send or activate method fills the array. CommReset can
                // run before then, for example from a failed connect, so null entries are skipped.
                if (null == rB) continue;
                rB.Clear();
            }
        }

        // Start connection.
        private void ConnDoStart()
        {
            ConnSetStatus(null);                    // Hide any 'Stopped' status.
            ConnReset(true);                        // Clear timers.
            s_oPkt.SetHMode("PMPP");

            // ConnReset(true) has just cleared s_bRunStat, so this call isn't skipped as busy.
            StatGetAll();
        }

        // Get all Status items, if command mode is not busy.
        public void StatGetAll()
        {
            // s_bRunStat acts as a busy flag: a call made while it is set, or while disconnected,
            // returns at once.
            if (!s_bIsConn || s_bRunStat) return;
            s_bRunStat = true;
            try
            {
                // Temporary; some signs don't give both of these.
                byte nItem = 0;
                while (nItem < 2)
                {
                    nItem++;
                }
            }
            catch { }
            s_bRunStat = false;
        }

        // For filling in status screen.
        internal void StatGetMsg(out TMIB.MStatus status, out String msgNum)
        {
            // Both outputs start as null and stay null when not connected, or when the exchange or
            // the error check fails.
            status = null;
            msgNum = null;
            if (!s_bIsConn)
                return;
            try
            {
                s_oPkt.Reset();
                // Read message and status...
                s_oPkt.GetOID(TMIB.OID.dmsMsgMultiStr, 5, 1);
                s_oPkt.GetOID(TMIB.OID.dmsMsgStatus, 5, 1);
                // ...just for the message number
                s_oPkt.GetOID(TMIB.OID.dmsMsgTableSource);
                if (!s_oPkt.TxRx() || !s_oPkt.IsRxErrNone()) return;
                // Only Rx[1] and Rx[2] are read here. If the cast of Rx[2] throws, status already
                // holds its value while msgNum stays null, and the exception is only printed.
                status = new TMIB.MStatus((byte)s_oPkt.Rx[1]);
                m_mID = (TMIB.SMsgID)s_oPkt.Rx[2];
                msgNum = TMIB.SMsgID.MsgStr(m_mID.nMemTyp, m_mID.wMsgNum);
            }
            catch (Exception ex) { Console.WriteLine(ex.ToString()); }
        }
    }
}
