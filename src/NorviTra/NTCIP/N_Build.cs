/*
 * Encodes a CFrame's fields into the frame's m_aPDU as tagged, length-prefixed values, writing
 * forward through one cursor, m_wNdx. DoWork runs the prefix, head, body and message-length steps
 * in that order. The prefix and head reserve three-byte length slots with Build_TBD, and once the
 * sizes are summed those slots are filled with N_Utils.WriteLEN. Each object is handled twice: a
 * measuring pass into the scratch buffers checks that it fits in CFrame.FRAME_SIZ, then a writing
 * pass puts it into the PDU and records where its parts lie.
 */
namespace NorviTra.NTCIP 
{
	using System;
	using NorviTra.API;

	public class N_Build
	{
		/// <summary>
		/// Scratch output for the measuring pass; m_aOID keeps the OID encoded there for the
		/// writing pass to copy, so each object must be measured right before it is written.
		/// </summary>
		protected byte[] m_aBuf = new byte[19];
		protected byte[] m_aOID = new byte[19];

		protected CFrame m_oFrm;
		/// <summary>
		/// The m_wLen totals count the bytes of each part, reserved length slots included.
		/// </summary>
		protected UInt16 m_wNdx, 
			m_wLenPre, m_wLenHead, m_wLenBody,
			m_wLenMsg, m_wLenPDU;
		/// <summary>
		/// Start of the reserved message and body length slots, filled later by Build_MsgLen and
		/// Build_Body.
		/// </summary>
		protected UInt16 m_wNdxLenMsg, m_wNdxLenBody;
		
		/// <summary>
		/// Size of every reserved length slot; WriteLEN fills these using LEN_METHOD.EXT2.
		/// </summary>
		private const byte EXT2_CNT = 3;
		
		/// <summary>
		/// Format byte plus the message length slot, so the prefix is always 4 bytes.
		/// </summary>
		protected void Build_Prefix()
		{
			m_wLenPre = 0;

			m_wLenPre += Build_BYTE(m_oFrm.m_Format);
			m_wLenPre += Build_TBD(out m_wNdxLenMsg);
		}

		protected void Build_Head()
		{
			m_wLenHead = 0;

			m_wLenHead += Build_INT(m_oFrm.m_Version);
			m_wLenHead += Build_STR(m_oFrm.m_Community);

			m_wLenHead += Build_BYTE(m_oFrm.m_CmdType);
			
			m_wLenHead += Build_TBD(out m_wNdxLenBody);
		}

		// Writes objects, seq + all objects
		protected bool Build_Body()
		{
			m_wLenBody = 0;

			m_wLenBody += Build_INT(m_oFrm.m_ID);
			m_wLenBody += Build_INT(m_oFrm.m_ErrCode);
			m_wLenBody += Build_INT(m_oFrm.m_ErrPos);

			// Objects go in one sequence whose tag and reserved slot (4 bytes) count toward the
			// body. Each object's measured size goes through IncObjLen before it is written, so
			// the first object that would exceed the frame size ends the build with false and the
			// length slots stay unfilled.
			if (0 < m_oFrm.m_nObjCnt)
			{
				ushort wLenObjs = 0, wNdxLen, wSEQLen;
	
				ushort wLenData = Build_BYTE(STMP.DType.CONSTR_SEQ);
				wLenData += Build_TBD(out wNdxLen);
				if (!IncObjLen(wLenData)) return false;

				for (byte i = 0; i < m_oFrm.m_nObjCnt; ++i)
				{
					wLenData = CalcObjSeqLen(m_oFrm.m_Objects[i], out wSEQLen);
					if (!IncObjLen(wLenData)) return false;
					wLenObjs += Build_OBJ(m_oFrm.m_Objects[i], wSEQLen);
				}
				// The sequence slot gets the sum of bytes written for the objects, which leaves
				// out its own 4-byte header.
				N_Utils.WriteLEN((byte) LEN_METHOD.EXT2, wLenObjs, ref m_oFrm.m_aPDU, ref wNdxLen);
			}

			// A copy is passed because WriteLEN advances the index it is given.
			ushort ndxLen = m_wNdxLenBody;
			N_Utils.WriteLEN((byte) LEN_METHOD.EXT2, m_wLenBody, ref m_oFrm.m_aPDU, ref ndxLen);
			return true;
		}
		
		protected void Build_MsgLen()
		{
			// E.g. prefix 4, head 12 and body 30 give a message length of 42, written to the
			// prefix slot, and a PDU length of 46.
			m_wLenMsg = (UInt16) (m_wLenHead + m_wLenBody);
			m_wLenPDU = (UInt16) (m_wLenPre + m_wLenMsg);
			
			ushort	ndxLen = m_wNdxLenMsg;
			N_Utils.WriteLEN((byte) LEN_METHOD.EXT2, m_wLenMsg, ref m_oFrm.m_aPDU, ref ndxLen);
		}

		/// <summary>
		/// Skips three bytes for a length written later, returns their start and counts them as
		/// written.
		/// </summary>
		protected UInt16 Build_TBD(out UInt16 o_wNdx)
		{	
			UInt16 nBytes = EXT2_CNT;
			o_wNdx = m_wNdx;
			
			m_wNdx += nBytes;
			return nBytes;
		}

		protected UInt16 Build_BYTE(byte nVal)
		{
			m_oFrm.m_aPDU[m_wNdx++] = nVal;
			return 1;
		}
		
		protected UInt16 Build_LEN(UInt16 wLen)
		{
			return N_Utils.EncodeLEN(wLen, ref  m_oFrm.m_aPDU, ref m_wNdx);
		}

		protected UInt16 Build_INT(UInt32 lVal)
		{
			return N_Utils.EncodeINT((byte) ASN1_TAG.INTEGER, (int) lVal, ref m_oFrm.m_aPDU, ref m_wNdx, true);
		}

		protected UInt16 Build_STR(byte[] aStr)
		{
			return N_Utils.EncodeSTR((byte) ASN1_TAG.OCTETSTR, aStr, ref m_oFrm.m_aPDU, ref m_wNdx);
		}
		
		/// <summary>
		/// Measures one object without touching the PDU: the OID and value are encoded into scratch
		/// space, their sum is the sequence content length, and two bytes for the tag and first
		/// length byte plus any extra length bytes from CalcExtLenCode are added. With 10 content
		/// bytes and no extra length bytes the result is 12.
		/// </summary>
		protected UInt16 CalcObjSeqLen(CObj i_Obj, out UInt16 wSeqLen)
		{
			UInt16 wLen;
			wLen = Build_OID(i_Obj.OID, false);
			wLen += Build_VAR(i_Obj.Var, false);
			
			wSeqLen = wLen;
			wLen += (UInt16)(2 + (N_Utils.CalcExtLenCode(wSeqLen) & STMP.Len.CNT_MASK));
			return wLen;
		}
		
		protected UInt16 Build_OBJ(CObj i_Obj, UInt16 wSeqLen)
		{
			UInt16 wLen;
			wLen = Build_BYTE(STMP.DType.CONSTR_SEQ);
			wLen += Build_LEN(wSeqLen);
			
			wLen += Build_OID(i_Obj.OID, true);
			wLen += Build_VAR(i_Obj.Var, true);
			return wLen;
		}

		/// <summary>
		/// The measuring pass encodes the OID into m_aOID and returns the size of its tagged form
		/// in m_aBuf; the writing pass copies that same m_aOID into the PDU and records where the
		/// OID starts.
		/// </summary>
		protected UInt16 Build_OID(C_OID i_OID, bool bPost)
		{
			if (bPost)
			{
				i_OID.wNdx = m_wNdx;
				return N_Utils.EncodeSTR((byte) ASN1_TAG.OID, m_aOID, ref m_oFrm.m_aPDU, ref m_wNdx);
			}

			UInt16 wNdxBuf = 0;
			N_Utils.EncodeOID(i_OID, out m_aOID);
			return N_Utils.EncodeSTR((byte) ASN1_TAG.OID, m_aOID, ref m_aBuf, ref wNdxBuf);
		}

		protected UInt16 Build_VAR(C_VAR i_Var, bool bPost)
		{
			UInt16 wLen, wNdxBuf;
			// Unless the command type is SET, every value is encoded as NULL, with the NULL tag.
			switch(STMP.Cmd.SET != m_oFrm.m_CmdType ? (byte) ASN1_TAG.NULL : i_Var.DType)
			{
				case (byte) ASN1_TAG.INTEGER:
				case (byte) VAR_TAG.COUNTER:
				case (byte) VAR_TAG.GAUGE:
				case (byte) VAR_TAG.TICKS:
				case (byte) VAR_TAG.NSAP:
					if (bPost)
					{
						wLen = N_Utils.EncodeINT(i_Var.DType, (int) i_Var, ref m_oFrm.m_aPDU, 
							ref m_wNdx, i_Var.bUnsigned);
					}
					else
					{
						wNdxBuf = 0;
						wLen = N_Utils.EncodeINT(i_Var.DType, (int) i_Var, ref m_aBuf, 
							ref wNdxBuf, i_Var.bUnsigned);
					}
					break;
				case (byte) ASN1_TAG.OCTETSTR:
				case (byte) ASN1_TAG.OID:
				case (byte) VAR_TAG.OPAQUE:
					if (bPost)
					{
						wLen = N_Utils.EncodeSTR(i_Var.DType, (byte[]) i_Var, ref m_oFrm.m_aPDU, ref m_wNdx);
					}
					else
					{
						// String types are measured by arithmetic, 1 tag byte plus the value plus
						// its length field, so a value longer than the 19-byte scratch buffer can
						// still be measured.
						wNdxBuf = 0;
						wLen = (UInt16) (1 + i_Var.sVal.Length + 
							N_Utils.EncodeLEN((UInt16) i_Var.sVal.Length, ref m_aBuf, ref wNdxBuf));
					}
					break;
				case (byte) ASN1_TAG.NULL:
					if (bPost)
					{
						wLen = N_Utils.EncodeNUL((byte) ASN1_TAG.NULL, ref m_oFrm.m_aPDU, ref m_wNdx);
					}
					else
					{
						wNdxBuf = 0;
						wLen = N_Utils.EncodeNUL((byte) ASN1_TAG.NULL, ref m_aBuf, ref wNdxBuf);
					}
					break;
				// An unknown type encodes nothing and measures as 0 bytes.
				default:
					wLen = 0;
					break;
			}

			// In the writing pass the value records the cursor position after it and its encoded
			// length.
			if (bPost)
			{
				i_Var.wNdx = m_wNdx;
				i_Var.wLen = wLen;
			}
			
			return wLen;
		}

		/// <summary>
		/// Rebuilds a sequence size from lengths stored on the object: tag byte, length field, then
		/// the OID and value lengths.
		/// </summary>
		protected UInt16 Build_CalcSEQLen(CObj i_Obj)
		{
			UInt16 objLen = i_Obj.OID.wLen;
			UInt16 seqLenfieldLen = (UInt16) (1 + ((N_Utils.CalcExtLenCode(objLen)) & STMP.Len.CNT_MASK));
			return (UInt16) (1 + seqLenfieldLen + objLen + i_Obj.Var.wLen);
		}

		/// <summary>
		/// Size of a whole object from its sequence content length: one tag byte, the length field
		/// and the content.
		/// </summary>
		protected UInt16 Build_CalcOBJLen(UInt16 wSEQLen)
		{
			UInt16 seqLenfieldLen = (UInt16) (1 + ((N_Utils.CalcExtLenCode(wSEQLen)) & STMP.Len.CNT_MASK));
			return (UInt16) (1 + seqLenfieldLen + wSEQLen);
		}

		/// <summary>
		/// Adds to the body only if prefix, head, body and the new bytes stay within
		/// CFrame.FRAME_SIZ; the sum is computed as int, so it does not wrap at 16 bits.
		/// </summary>
		protected bool IncObjLen(UInt16 wObjLen)
		{
			if (wObjLen + m_wLenBody + m_wLenHead + m_wLenPre  > CFrame.FRAME_SIZ)
			{
				return false;
			}

			m_wLenBody += wObjLen;
			return true;
		}

		/// <summary>
		/// Resets the cursor for each frame; on success the frame's m_wLen is set to the full PDU
		/// length, and on failure it keeps its old value.
		/// </summary>
		public bool DoWork(CFrame i_Frm)
		{
			m_oFrm = i_Frm;
			m_wNdx = 0;

			Build_Prefix();
			Build_Head();

			if (!Build_Body()) return false;

			Build_MsgLen();
			
			i_Frm.m_wLen = m_wLenPDU;
			m_oFrm = null;

			return true;
		}
	}
}
