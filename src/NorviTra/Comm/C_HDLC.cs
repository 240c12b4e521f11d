using System;
using NorviTra.API;

namespace NorviTra.Comm
{
    /// <summary>
    /// NTCIP PMPP link framing: 0x7E flag, drop address, UI control, SNMP IPI, the PDU, the 16-bit
    /// FCS (low byte first) and a closing flag, with 0x7E and 0x7D escaped as 0x7D, b ^ 0x20.
    /// </summary>
    public class C_HDLC
    {
        public const byte FLAG = 0x7E;
        public const byte ESC = 0x7D;
        public const byte CTRL_UI = 0x13;
        public const byte IPI_SNMP = 0xC1;

        public byte[] m_aBuf = new byte[2 * CFrame.FRAME_SIZ];
        public ushort m_wLen = 0;
        public ushort m_wDrop = 1;
        protected C_HMode m_oMode = new C_HMode();

        public void SetHMode(string sHMode)
        {
            m_oMode.SetHMode(sHMode);
        }

        /// <summary>
        /// FCS-16 of RFC 1662: reflected CCITT polynomial 0x8408, start 0xFFFF, complemented.
        /// </summary>
        public static ushort FCS16(byte[] aData, int nStart, int nLen)
        {
            ushort wFcs = 0xFFFF;
            for (int i = nStart; i < nStart + nLen; i++)
            {
                wFcs ^= aData[i];
                for (int k = 0; k < 8; k++)
                    wFcs = (ushort)((0 != (wFcs & 1)) ? ((wFcs >> 1) ^ 0x8408) : (wFcs >> 1));
            }
            return (ushort)~wFcs;
        }

        private void PutEscaped(byte b)
        {
            if (FLAG == b || ESC == b)
            {
                m_aBuf[m_wLen++] = ESC;
                b ^= 0x20;
            }
            m_aBuf[m_wLen++] = b;
        }

        public void PDU2HDLC(CFrame oFrm)
        {
            // Address, control, IPI and PDU, then the FCS over all of them.
            byte[] aRaw = new byte[oFrm.m_wLen + 6];
            int nRaw = 0;
            if (m_wDrop > 62)
            {
                aRaw[nRaw++] = (byte)((m_wDrop >> 6) << 1);
                aRaw[nRaw++] = (byte)(((m_wDrop & 0x3F) << 1) | 1);
            }
            else
                aRaw[nRaw++] = (byte)((m_wDrop << 1) | 1);
            aRaw[nRaw++] = CTRL_UI;
            aRaw[nRaw++] = IPI_SNMP;
            Array.Copy(oFrm.m_aPDU, 0, aRaw, nRaw, oFrm.m_wLen);
            nRaw += oFrm.m_wLen;
            ushort wFcs = FCS16(aRaw, 0, nRaw);
            aRaw[nRaw++] = (byte)(wFcs & 0xFF);
            aRaw[nRaw++] = (byte)(wFcs >> 8);

            m_wLen = 0;
            m_aBuf[m_wLen++] = FLAG;
            for (int i = 0; i < nRaw; i++)
                PutEscaped(aRaw[i]);
            m_aBuf[m_wLen++] = FLAG;
        }

        /// <summary>
        /// Removes the flags and escapes of the received frame in m_aBuf, checks its FCS and puts
        /// the PDU into oFrm. False for a short frame or a bad FCS.
        /// </summary>
        public bool HDLC2PDU(CFrame oFrm)
        {
            byte[] aRaw = new byte[m_wLen];
            int nRaw = 0;
            for (int i = 0; i < m_wLen; i++)
            {
                byte b = m_aBuf[i];
                if (FLAG == b)
                    continue;
                if (ESC == b && i + 1 < m_wLen)
                    b = (byte)(m_aBuf[++i] ^ 0x20);
                aRaw[nRaw++] = b;
            }
            int nAddr = (0 != (aRaw.Length > 0 ? aRaw[0] & 1 : 1)) ? 1 : 2;
            if (nRaw < nAddr + 2 + 2 + 1)
                return false;
            ushort wFcs = (ushort)(aRaw[nRaw - 2] | (aRaw[nRaw - 1] << 8));
            if (wFcs != FCS16(aRaw, 0, nRaw - 2))
                return false;
            int nHead = nAddr + 2;
            oFrm.m_wLen = (ushort)(nRaw - 2 - nHead);
            Array.Copy(aRaw, nHead, oFrm.m_aPDU, 0, oFrm.m_wLen);
            return true;
        }

        public void DebugOut()
        {
            Console.WriteLine("Tx: " + BitConverter.ToString(m_aBuf, 0, m_wLen).Replace("-", " "));
        }
    }
}
