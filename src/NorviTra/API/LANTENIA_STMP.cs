/*
 * Holds the byte constants for BER-encoded SNMP messages (tags, length forms, PDU commands, error
 * codes, and tag class, form and type bits) and the containers a frame is built from. C_OID holds
 * object identifier sub-IDs, C_VAR holds one typed value as an int or a byte array with
 * conversions chosen by its type tag, and CObj pairs one of each and converts the value to .NET
 * types through C_VAR. CFrame carries header fields, OBJ_CNT CObj slots and a PDU byte buffer;
 * Init must be called before the slots are used, since they start null. C_HMode turns a mode name
 * into a byte code.
 */
using System;
using NorviTra.NTCIP;

namespace NorviTra.API
{
	#region STMP Fixed Values

	public class STMP
	{
		public STMP() { }

		///////////////////////////////
		// SNMP Frame Format Constants
		///////////////////////////////

		#region Fmt (Message Format Enumeration)


		public class Fmt
		{
			////////////////////
			// Msg Format
			////////////////////
			public const byte MASK = 0x80; // Class based Format (Pvt Format)
			/// <summary>
			/// Equal to DType.CONSTR_SEQ, since an SNMP message begins as a constructed SEQUENCE
			/// tag.
			/// </summary>
			public const byte SNMP = 0x30; // SNMP Format
		}
		#endregion


		#region Len (Message Length Enumeration)


		public class Len
		{
			////////////////////
			// Msg Length
			////////////////////
			public const byte CNT_MASK = 0x7F;// Length mask (incl. Ext_Mask)
			/// <summary>
			/// A single length byte below 0x80 is the length itself; with this bit set, the low
			/// seven bits give how many length bytes follow, e.g. 0x82 0x01 0x2C means 300.
			/// </summary>
			public const byte EXT_MASK = 0x80;// Extended Length Mask
			public const byte EXT_0 = 0x80; // 0 Byte Cnt according to client's Impl

			// Single Length Bytes
			public const byte EXT_1 = 0x81; // 1 Byte Cnt according to client's Impl
			public const byte EXT_2 = 0x82; // 2 Byte Cnt according to client's Impl
			public const byte EXT_3 = 0x83; // 3 Byte Cnt according to client's Impl
			public const byte EXT_4 = 0x84; // 4 Byte Cnt according to client's Impl
		}
		#endregion


		#region Ver (Message Version Enumeration)


		public class Ver
		{
			////////////////////
			// Version
			////////////////////
			public const byte SNMP_1 = 0x00;
		}
		#endregion


		#region Cmd (PDU Command Enumeration)


		public class Cmd
		{
			////////////////////
			// Command Type
			////////////////////
			public const byte GET = 0xA0;
			public const byte GETNEXT = 0xA1;
			public const byte RESP = 0xA2;
			public const byte SET = 0xA3;
		}
		#endregion


		#region Err (Error Enumeration)
		public class Err
		{
			////////////////////
			// Error Codes
			////////////////////
			public const byte NONE = 0x00;
			/// <summary>
			/// Match the SNMP error-status numbers 0 to 5.
			/// </summary>
			public const byte TOOBIG = 0x01;
			public const byte NOSUCHNAME = 0x02;
			public const byte BADVALUE = 0x03;
			public const byte READONLY = 0x04;
			public const byte GENERAL = 0x05;
		}
		#endregion


		#region DClass (Data Class Enumeration)
		public class DClass
		{
			////////////////////
			// Data Class
			////////////////////
			public const byte MASK = 0xC0;
			/// <summary>
			/// The top two bits of a tag, e.g. 0x41 &amp; MASK gives 0x40, APPLICATION.
			/// </summary>
			public const byte UNIVERSAL = 0x00;
			public const byte APPLICATION = 0x40;
			public const byte CONTEXTSPECIFIC = 0x80;
			public const byte PRIVATE = 0xC0;
		}
		#endregion


		#region DForm (Data Form Enumeration)
		public class DForm
		{
			////////////////////
			// Data Form
			////////////////////
			public const byte MASK = 0x20; // mask for data form
			/// <summary>
			/// Bit 5 of a tag, set for types whose content holds further encoded items.
			/// </summary>
			public const byte PRIMITIVE = 0x00;
			public const byte CONSTRUCTED = 0x20;
		}
		#endregion


		#region DType (Data Type Enumeration)
		public class DType
		{
			////////////////////
			// Data Type
			////////////////////
			public const byte MASK = 0x1F; // data type mask
			public const byte INTEGER = 0x02;
			public const byte OCTETSTRING = 0x04;
			public const byte NULL = 0x05;
			public const byte OBJECTID = 0x06;
			public const byte SEQUENCE = 0x10;  //sequence or sequence-of
			/// <summary>
			/// The types from IPADDRESS on already include the APPLICATION class bits, so they must
			/// be compared as whole tags: COUNTER 0x41 &amp; MASK gives 0x01, which is not a type
			/// listed here.
			/// </summary>
			public const byte IPADDRESS = 0x40;
			public const byte COUNTER = 0x41;
			public const byte GAUGE = 0x42;
			public const byte TIMETICKS = 0x43;
			public const byte OPAQUE = 0x44;
			/// <summary>
			/// 0x20 | 0x10 gives 0x30.
			/// </summary>
			public const byte CONSTR_SEQ = (byte)(DForm.CONSTRUCTED | SEQUENCE);
		}
		#endregion


		#region OID (Object Identifier Enumeration)
		/// <summary>
		/// Sub-identifiers are written base 128, seven value bits per byte, with EXT_MASK set on
		/// every byte but the last: 1206 = 9 × 128 + 54 becomes 0x89 0x36.
		/// </summary>
		public class OID
		{
			////////////////////
			// Object Identifier
			////////////////////
			public const byte EXT_MASK = 0x80;
			public const byte VAL_MASK = 0x7F;
		}
		#endregion
	}
	#endregion STMP Fixed Values

	#region C_HMode HDLC Mode Object

	public class C_HMode
	{
		/// <summary>
		/// Mode codes; the implicit byte conversion returns the stored code, and converting a null
		/// C_HMode throws NullReferenceException.
		/// </summary>
		public const byte HM_PMPP = 0x00;
		public const byte HM_PPP = 0x01;
		public const byte HM_SNMP = 0x02;
		private byte nMode;

		#region Casting to Int member
		public static implicit operator byte(C_HMode obj)
		{
			return obj.nMode;
		}

		#endregion

		#region Get HDLC Mode from String
		public static byte GetHMode(string sHMode)
		{
			// Matching is exact and case-sensitive; any other string, including null, falls to
			// PMPP, so "ppp" gives HM_PMPP.
			switch (sHMode)
			{
				case "PPP":
					return HM_PPP;
				case "SNMP":
					return HM_SNMP;
				default:
				case "PMPP":
					return HM_PMPP;
			}
		}
		#endregion

		#region Set HDLC Mode with string
		public void SetHMode(string sHMode)
		{
			this.nMode = GetHMode(sHMode);
		}
		#endregion

		#region Constructor(s)
		public C_HMode()
		{
			this.nMode = HM_PMPP;
		}
		public C_HMode(string sHMode)
		{
			this.SetHMode(sHMode);
		}
		#endregion
	}
	#endregion C_HMode HDLC Mode Object

	#region C_OID Object Identifier Container

	public class C_OID
	{
		#region Data Members
		/// <summary>
		/// Capacity in sub-IDs; aSubId is allocated once at this size.
		/// </summary>
		public const byte LEN_MAX = 17;

		public ushort[] aSubId = new ushort[LEN_MAX];
		public ushort wLen;
		public static readonly ushort[] aNEMA = { 1, 3, 6, 1, 4, 1, 1206 };

		// Special access for "external" hacked lists
		public ushort wNdx = 0;
		#endregion Data Members

		#region Fixed Length Setting from the NEMA prefix
		public void SetNEMA(ushort[] aIn)
		{
			// Restarts at 0, overwriting earlier content, then writes the seven-item prefix and
			// aIn, so aIn may hold at most 10 items before aSubId overflows with
			// IndexOutOfRangeException; appending {2, 3} yields wLen 9.
			this.wLen = 0;
			foreach (ushort item in aNEMA)
			{
				this.aSubId[this.wLen++] = item;
			}
			foreach (ushort item in aIn)
			{
				this.aSubId[this.wLen++] = item;
			}
		}
		#endregion
	}
	#endregion C_OID Object Identifier Container

	#region C_VAR Value Container
	public class C_VAR
	{
		#region Casting to Int member
		/// <summary>
		/// Only the numeric tags yield lVal; every other tag, including NULL and OCTETSTRING,
		/// converts to 0.
		/// </summary>
		public static implicit operator int(C_VAR obj)
		{
			switch (obj.DType)
			{
				case STMP.DType.INTEGER:
				case STMP.DType.COUNTER:
				case STMP.DType.GAUGE:
				case STMP.DType.TIMETICKS:
				case STMP.DType.OPAQUE:
					return obj.lVal;
				default:
					return 0;
			}
		}
		#endregion
		#region Casting to byte[] member
		public static implicit operator byte[](C_VAR obj)
		{
			switch (obj.DType)
			{
				case STMP.DType.OCTETSTRING:
				case STMP.DType.OBJECTID:
				case STMP.DType.IPADDRESS:
					// Returns the stored array itself, so changes made through it change this
					// value.
					return obj.sVal;
				case STMP.DType.NULL:
				default:
					return null;
			}
		}
		#endregion
		#region Casting to string member
		public static implicit operator string(C_VAR obj)
		{
			#region Data Members
			string sRet;
			int i;
			#endregion Data Members
			switch (obj.DType)
			{
				case STMP.DType.INTEGER:
					return obj.lVal.ToString();
				case STMP.DType.COUNTER:
				case STMP.DType.GAUGE:
				case STMP.DType.OPAQUE:
					// These tags reinterpret the bits as unsigned, so lVal -1 prints as
					// "4294967295".
					return ((uint)obj.lVal).ToString();
				case STMP.DType.TIMETICKS:
					return ((uint)obj.lVal).ToString();
				case STMP.DType.OCTETSTRING:
					sRet = "";
					// Loops to wLen, not sVal.Length; wLen is set only by SVal, so a value built
					// from a byte array converts to an empty string until wLen is assigned.
					for (i = 0; i < obj.wLen; ++i)
					{
						sRet += (Char)obj.sVal[i];
					}
					return sRet;
				case STMP.DType.OBJECTID:
				case STMP.DType.IPADDRESS:
					sRet = "";
					for (i = 0; i < obj.wLen; ++i)
					{
						sRet += (obj.sVal[i]).ToString();
						if (i + 1 < obj.wLen) sRet += ".";
					}
					return sRet;
				case STMP.DType.NULL:
					return "Null";
				default:
					break;
			}
			// Any tag not handled above converts to "0".
			return "0";
		}
		#endregion

		#region Data Members
		/// <summary>
		/// The STMP.DType tag that selects how the conversions read lVal or sVal.
		/// </summary>
		public byte DType;
		public ushort wNdx; // "External" hacked list member
		public ushort wLen;
		public byte[] sVal;
		/// <summary>
		/// Unsigned inputs are stored as the same 32-bit pattern, with bUnsigned set.
		/// </summary>
		public int lVal;

		// Set when lVal holds an unsigned value
		public bool bUnsigned = false;
		#endregion Data Members

		#region [public void SVal]
		/// <summary>
		/// Characters of 128 and above are replaced by the text N_Utils.unicodeToMULTIHex returns.
		/// Each resulting character is then cut to its low byte, and sVal and wLen are sized to the
		/// expanded text. A null i_str throws.
		/// </summary>
		public void SVal(string i_str)
		{
			// ensure buffer EQUALS string when done
			string strTmp = "";
			foreach (char c in i_str)
			{
				if (c < 128)
				{
					strTmp += c; // ASCII Character
				}
				else
				{
					strTmp += N_Utils.unicodeToMULTIHex(c);
				}
			}
			this.sVal = new byte[strTmp.Length];
			// This local wNdx hides the field of the same name, which stays unchanged; "AB" yields
			// sVal {0x41, 0x42} and wLen 2.
			int wNdx = 0;
			foreach (char c in strTmp)
			{
				this.sVal[wNdx++] = (byte)c;
			}
			this.wLen = (ushort)wNdx;
		}
		#endregion

		#region constructor(s)

		public C_VAR(byte i_DType, bool b_lVal)
		{
			this.DType = i_DType;
			// true is stored as 1 and false as 0.
			if (b_lVal) this.lVal = 1;
			else this.lVal = 0;
		}
		public C_VAR(byte i_DType, int i_lVal)
		{
			this.DType = i_DType;
			this.lVal = i_lVal;
		}
		public C_VAR(byte i_DType, uint i_lVal)
		{
			this.DType = i_DType;
			// Keeps the bit pattern, so 4294967295 is stored as -1 and bUnsigned marks it.
			this.lVal = (int)i_lVal;
			this.bUnsigned = true;
		}
		public C_VAR(byte i_DType, UInt16 i_lVal)
		{
			this.DType = i_DType;
			this.lVal = i_lVal;
			this.bUnsigned = true;
		}
		public C_VAR(byte i_DType, byte i_lVal)
		{
			this.DType = i_DType;
			this.lVal = i_lVal;
			this.bUnsigned = true;
		}
		public C_VAR(byte i_DType, string i_sVal)
		{
			this.DType = i_DType;
			this.SVal(i_sVal);
		}
		public C_VAR(byte i_DType, byte[] i_aVal)
		{
			this.DType = i_DType;
			// Keeps a reference to the caller's array and leaves wLen at 0.
			this.sVal = i_aVal;
		}
		public C_VAR()
		{
			// An empty value: lVal 0 and sVal null, so the string conversion gives "Null".
			this.DType = STMP.DType.NULL;
		}
		#endregion
	}
	#endregion C_VAR Value Container

	#region CObj Values Object Class

	public class CObj
	{
		#region Casting to Int member
		public static implicit operator int(CObj obj)
		{
			// Every numeric conversion in this class goes through C_VAR's int conversion, so
			// non-numeric tags give 0.
			return obj.Var;
		}
		#endregion

		#region Casting to UInt member
		public static implicit operator uint(CObj obj)
		{
			// Narrowing keeps the low bits: lVal -1 becomes 4294967295 here, and lVal 300 becomes
			// byte 44 in the byte conversion.
			return (uint)(int)obj.Var;
		}
		#endregion

		#region Casting to UShort member
		public static implicit operator ushort(CObj obj)
		{
			return (ushort)(int)obj.Var;
		}
		#endregion

		#region Casting to Byte member
		public static implicit operator byte(CObj obj)
		{
			return (byte)(int)obj.Var;
		}
		#endregion

		#region Casting to Long member
		public static implicit operator long(CObj obj)
		{
			return obj.Var;
		}
		#endregion

		#region Casting to float member
		public static implicit operator float(CObj obj)
		{
			return obj.Var;
		}
		#endregion

		#region Casting to byte[] member
		public static implicit operator byte[](CObj obj)
		{
			return (byte[])obj.Var;
		}
		#endregion

		#region Casting to string member
		public static implicit operator string(CObj obj)
		{
			// Goes through C_VAR's string conversion, so numbers come back as decimal text.
			return (string)obj.Var;
		}
		#endregion

		#region Casting to bool member
		public static implicit operator bool(CObj obj)
		{
			// Any nonzero value is true, so a non-numeric tag, which converts to 0, reads as
			// false.
			return !(0 == (int)obj.Var);
		}
		#endregion

		public static implicit operator TimeSpan(CObj obj)
		{
			// Reads the value as whole seconds and drops its sign: 90 and -90 both give 1 minute
			// 30 seconds.
			long nTimeTicks = (long)obj * TimeSpan.TicksPerSecond;
			return new TimeSpan(0 <= nTimeTicks ? nTimeTicks : -nTimeTicks);
		}

		public static implicit operator DateTime(CObj obj)
		{
			// Adds that duration to this fixed base time, so negative values also land after it.
			System.DateTime objBaseTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
			return objBaseTime + (TimeSpan)obj;
		}

		#region Data Members
		public C_OID OID = new C_OID();
		public C_VAR Var = new C_VAR();
		#endregion Data Members
	}
	#endregion CObj Values Object Class

	#region CFrame Object for SNMP Frames

	public class CFrame
	{
		#region Data Members

		/// <summary>
		/// Number of object slots per frame, and the PDU buffer size in bytes.
		/// </summary>
		public static readonly byte OBJ_CNT = 25;
		public static readonly UInt16 FRAME_SIZ = 12000;

		public UInt16 m_wLen = 0;
		public byte m_Format = STMP.Fmt.SNMP;

		public uint m_Version = STMP.Ver.SNMP_1;

		public byte[] m_Community;

		protected string m_sCommunity;
		public string m_sCmty
		{ // Community Name String
			get { return m_sCommunity; }
			set
			{
				// Each character is cut to its low byte in m_Community; a null value throws
				// NullReferenceException on Length.
				m_sCommunity = value;
				int i = 0;
				m_Community = new byte[value.Length];
				foreach (char c in value) m_Community[i++] = (byte)c;
			}
		}


		public byte m_CmdType;

		/// <summary>
		/// Shared by every CFrame: each Init takes the next ID, 0, 1, 2 and so on.
		/// </summary>
		protected static UInt32 s_MsgID = 0;
		public uint m_ID = 0x00000000;

		public UInt32 m_ErrCode = 0x00000000;
		public UInt32 m_ErrPos = 0x00000000;

		public UInt16 m_nObjCnt;

		/// <summary>
		/// Slots start null and are filled only by Init.
		/// </summary>
		public CObj[] m_Objects = new CObj[OBJ_CNT];
		public byte[] m_aPDU = new byte[FRAME_SIZ];
		#endregion Data Members

		#region Constructor(s)
		public CFrame()
		{
			this.m_sCmty = CCommon.sCMTY;
		}
		#endregion Constructor(s)

		#region public void ClrVars()
		public void ClrVars()
		{
			// Values *most* likely to be changed
			this.m_wLen = 0x00;
			// m_Format, m_Version and the community are left as they are.
			this.m_CmdType = STMP.Cmd.GET;
			this.m_ID = 0x00000000;
			this.m_ErrCode = 0x00000000;
			this.m_ErrPos = 0x00000000;
			this.m_nObjCnt = 0;
		}
		#endregion

		#region public void Init()
		public void Init()
		{
			// Values *most* likely to be changed
			this.ClrVars();

			// Replaces the 0 that ClrVars just wrote; each Init also gives every slot a new CObj
			// and zeroes the whole buffer, so objects taken before the call are not reused.
			this.m_ID = s_MsgID++;
			for (int i = m_Objects.GetLowerBound(0); i <= m_Objects.GetUpperBound(0); ++i)
				m_Objects[i] = new CObj();
			Array.Clear(m_aPDU, 0, m_aPDU.Length);
		}
		#endregion
	}

	#endregion CFrame Object
}
