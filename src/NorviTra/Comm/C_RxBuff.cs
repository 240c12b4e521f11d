/*
 * Collects the received bytes of one message into a fixed array, judges from the length field the
 * message carries when all of it has arrived, and keeps a deadline in DateTime ticks; CopyClear
 * hands the bytes out and resets the buffer for the next message.
 */
using System;
using NorviTra.API;
using NorviTra.NTCIP;

namespace NorviTra.Comm
{
    public class C_RxBuff
    {
        const ushort xLEN = 12400;
        private byte[] pPayload = new byte[xLEN];
        public bool bValid;

        private readonly long kTimeout = CCommon.TOt_BUFF; // 2.0 seconds
        private long tRxTimeout;

        private ushort wPayNdx = 0;

        private ushort wLenPDU;
        private bool bGotL;

        public void Clear()
        {
            wPayNdx = 0;
            tRxTimeout = 0;
            bValid = false;
            wLenPDU = 0;
            bGotL = false;
        }

        public void SetTimeout()
        {
            tRxTimeout = DateTime.Now.Ticks + kTimeout;
        }

        /// <summary>
        /// After Clear the deadline is 0, so this reports a timeout until SetTimeout is called.
        /// </summary>
        public bool IsTimeout()
        {
            if (tRxTimeout < DateTime.Now.Ticks) return true;
            else return false;
        }

        public bool Append(byte nIn)
        {
            if (xLEN > wPayNdx)
            {
                pPayload[wPayNdx++] = nIn;
                return true;
            }
            else
            return false;  // overflow.
        }


        public ushort Length()
        {
            return wPayNdx;
        }


        public bool SNMPDone()
        {
            if (!bGotL)
            {
                // Once more than 4 bytes are held, the length field starting at index 1 is
                // decoded, yet this call still returns false and the next call decides.
                if (4 < Length())
                {
                    ushort wL_len;
                    wLenPDU = N_Utils.DecodeLEN(pPayload, 1, out wL_len);
                    wLenPDU += wL_len;
                    bGotL = true;
                }
                return false;
            }
            // wLenPDU is the decoded length plus wL_len, so with 100 and 2 it is 102 and the
            // message is done once 103 bytes are held.
            if (Length() > wLenPDU)
            {
                return true;
            }
            else return false;
        }

        public bool IsOlder(C_RxBuff obj)
        {
            return (obj.tRxTimeout < this.tRxTimeout);
        }

        // Copy it clear and reset to handle a new one.
        public ushort CopyClear(byte[] pktRn, ushort wLenMax)
        {
            ushort wLen = Length();
            if (wLen > wLenMax) wLen = wLenMax;
            Array.Copy(pPayload, pktRn, wLen);
            Clear();
            return wLen;
        }
    }
}
