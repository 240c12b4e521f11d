/*
 * Decodes a response frame from its m_aPDU into the frame's header fields and objects, reading
 * forward through one cursor, m_wNdx. Every read is bounded by the smaller of the frame's m_wLen
 * and the buffer length, and each step returns false on the first mismatch, which DoWork passes
 * back. Object identifiers and values are recorded as positions and lengths within the PDU, with
 * integers also decoded and strings also copied.
 */
namespace NorviTra.NTCIP 
{
	using System;
	using NorviTra.API;

	public class N_Parse 
	{
		protected CFrame m_oFrm;
		protected UInt16 m_wLenMsg, m_wLenBody;
		protected UInt16 m_wNdx;

		/// <summary>
		/// Requires the SNMP format, version SNMP_1 and a RESP command; the message and body
		/// lengths are only range-checked. Objects are read until the cursor reaches m_wLen or
		/// CFrame.OBJ_CNT are filled, and the parse succeeds only if it ends exactly at m_wLen, so
		/// bytes left after the last allowed object make it fail.
		/// </summary>
		protected bool Parse_Msg()					
		{
			if (!Parse_BYTE(out m_oFrm.m_Format)) return false;
			if (STMP.Fmt.SNMP != m_oFrm.m_Format) return false;
			if (!Parse_LEN(out m_wLenMsg, true)) return false;

			if (!Parse_UINT(out m_oFrm.m_Version)) return false;
			if (STMP.Ver.SNMP_1 != m_oFrm.m_Version) return false;

			if (!Parse_STR(out m_oFrm.m_Community)) return false;

			if (!Parse_BYTE(out m_oFrm.m_CmdType)) return false;
			if (STMP.Cmd.RESP != m_oFrm.m_CmdType) return false;
			if (!Parse_LEN(out m_wLenBody, true)) return false;

			if (!Parse_UINT(out m_oFrm.m_ID)) return false;
			if (!Parse_UINT(out m_oFrm.m_ErrCode)) return false;
			if (!Parse_UINT(out m_oFrm.m_ErrPos)) return false;

			if (!Parse_SEQ()) return false;
			
			for(byte i = 0; i < CFrame.OBJ_CNT; ++i)
			{				
				if (m_oFrm.m_wLen <= m_wNdx) break;

				m_oFrm.m_Objects[i] = new CObj();
				if (!Parse_OBJ(ref m_oFrm.m_Objects[i])) return false;
				m_oFrm.m_nObjCnt++;
			}

			return (m_oFrm.m_wLen == m_wNdx);
		}

		/// <summary>
		/// Only the bits under STMP.DType.MASK are compared with the expected type.
		/// </summary>
		protected bool Parse_TYPE(byte i_nType)
		{
			byte nType;

			if (!Parse_BYTE(out nType)) return false;
			return ((nType & STMP.DType.MASK) == i_nType);
		}

		private int Parse_Limit()
		{
			return Math.Min((int)m_oFrm.m_wLen, m_oFrm.m_aPDU.Length);
		}

		protected bool Parse_BYTE(out byte o_nByte)
		{
			if (m_wNdx >= Parse_Limit())
			{
				o_nByte = 0;
				return false;
			}
			o_nByte = m_oFrm.m_aPDU[m_wNdx++];
			return true;
		}

		/// <summary>
		/// Reads a length field and moves the cursor past it but not past the data; it fails unless
		/// both the field and the data it announces lie within the limit. With bTestZero, a zero
		/// length, or a field the decoder consumes no bytes of, is rejected.
		/// </summary>
		protected bool Parse_LEN(out ushort o_wLen, bool bTestZero)
		{
			ushort nBytesUsed;
			if (m_wNdx >= Parse_Limit())
			{
				o_wLen = 0;
				return false;
			}
			// A long-form length names its byte count first; those bytes must lie in the frame
			// before they are read.
			if (0 != (m_oFrm.m_aPDU[m_wNdx] & STMP.Len.EXT_MASK) && Parse_Limit() < m_wNdx + 1 + (m_oFrm.m_aPDU[m_wNdx] & STMP.Len.CNT_MASK))
			{
				o_wLen = 0;
				return false;
			}
			ushort nDataLen = N_Utils.DecodeLEN(m_oFrm.m_aPDU, m_wNdx, out nBytesUsed);

			o_wLen = nDataLen;
			if (bTestZero && 0 == nBytesUsed) return false;

			if (Parse_Limit() < m_wNdx + nBytesUsed) return false;
			m_wNdx += nBytesUsed;
			if (Parse_Limit() < m_wNdx + nDataLen) return false;
			if (bTestZero && 0 == nDataLen) return false;

			return true;
		}
		
		protected bool Parse_SEQ()
		{
			ushort wLen;
			return Parse_TYPE(STMP.DType.SEQUENCE) && Parse_LEN(out wLen, true);
		}
		
		protected bool Parse_INT(out int o_lVal)
		{
			ushort wLen;
			if (!Parse_TYPE((byte) ASN1_TAG.INTEGER) || !Parse_LEN(out wLen, true))
			{
				o_lVal = 0;
				return false;
			}

			o_lVal = N_Utils.DecodeINT(m_oFrm.m_aPDU, m_wNdx, wLen, true);
			m_wNdx += wLen;
			return true;
		}

		protected bool Parse_UINT(out uint o_lVal)
		{
			ushort wLen;
			if (!Parse_TYPE((byte) ASN1_TAG.INTEGER) || !Parse_LEN(out wLen, true))
			{
				o_lVal = 0;
				return false;
			}

			o_lVal = (uint)N_Utils.DecodeINT(m_oFrm.m_aPDU, m_wNdx, wLen, false);
			m_wNdx += wLen;
			return true;
		}

		protected bool Parse_STR(out byte[] o_Str)
		{
			o_Str = null;

			ushort wLen;
			// Parse_LEN rejects zero-length strings here, so the community must be non-empty.
			if (!Parse_TYPE((byte) ASN1_TAG.OCTETSTR) || !Parse_LEN(out wLen, true)) 
			{
				return false;
			}

			o_Str = new byte[wLen];
			Buffer.BlockCopy(m_oFrm.m_aPDU, m_wNdx, o_Str, 0, wLen);
			m_wNdx += wLen;
			return true; 
		}

		protected bool Parse_OBJ(ref CObj pObj)
		{
			return (Parse_SEQ() && Parse_OID(ref pObj) && Parse_DATA(ref pObj));
		}

		/// <summary>
		/// Records where the OID bytes start and how long they are, without copying them.
		/// </summary>
		protected bool Parse_OID(ref CObj pObj)
		{
			ushort wLen;
			if (!Parse_TYPE((byte) ASN1_TAG.OID) || !Parse_LEN(out wLen, true)) return false;
			
			pObj.OID.wNdx = m_wNdx;
			pObj.OID.wLen = wLen;
			m_wNdx += wLen;
			return true;
		}

		/// <summary>
		/// The type byte's class must be universal or application. The length may be zero here so
		/// NULL can pass, but NULL must have exactly zero length; INTEGER is decoded signed,
		/// counters and the other numeric tags unsigned, string types are copied, and any other
		/// type fails.
		/// </summary>
		protected bool Parse_DATA(ref CObj pObj)
		{
			byte nType;

			if (!Parse_BYTE(out nType)) return false;
			switch (nType & STMP.DClass.MASK)
			{
				case STMP.DClass.UNIVERSAL:
				case STMP.DClass.APPLICATION: 
					break;
				default:
					return false;
			}
			
			ushort wLen;
			if (!Parse_LEN(out wLen, false)) return false;

			pObj.Var.DType = nType;
			pObj.Var.wLen = wLen;
			pObj.Var.wNdx = m_wNdx;
			switch (nType)
			{
				case (byte) ASN1_TAG.INTEGER:
					pObj.Var.lVal = N_Utils.DecodeINT(m_oFrm.m_aPDU, m_wNdx, wLen, true);
					break;
				case (byte) VAR_TAG.COUNTER:
				case (byte) VAR_TAG.GAUGE:
				case (byte) VAR_TAG.TICKS:
				case (byte) VAR_TAG.NSAP:
					pObj.Var.lVal = N_Utils.DecodeINT(m_oFrm.m_aPDU, m_wNdx, wLen, false);
					break;
				case (byte) ASN1_TAG.OCTETSTR:
				case (byte) ASN1_TAG.OID:
				case (byte) VAR_TAG.OPAQUE:
					pObj.Var.sVal = new byte[wLen];
					Buffer.BlockCopy(m_oFrm.m_aPDU, m_wNdx, pObj.Var.sVal, 0, wLen);
					break;
				case (byte) ASN1_TAG.NULL:
					if (0 != wLen) return false;
					break;
				default:
					return false;
			}
			m_wNdx += wLen;
			return true;
		}
		
		/// <summary>
		/// Resets the cursor, lengths and object count before each parse and drops the frame
		/// reference afterwards, so the parser holds no frame between calls.
		/// </summary>
		public bool DoWork(CFrame inFrame)
		{
			m_oFrm = inFrame;

			m_wLenMsg = m_wLenBody = m_wNdx = 0;
			m_oFrm.m_nObjCnt = 0;

			bool retVal = Parse_Msg();
			m_oFrm = null;

			return retVal;
		}
	}
}
