/*
 * Each is a byte enum, so a member casts straight to its protocol byte; NSAP is the only member
 * given a literal value instead of an STMP constant.
 */
namespace NorviTra.API
{
	// Enumerations bound to the STMP constants that hold their values.
	public enum ASN1_TAG : byte { INTEGER = STMP.DType.INTEGER, OCTETSTR = STMP.DType.OCTETSTRING, NULL = STMP.DType.NULL, OID = STMP.DType.OBJECTID }
	public enum VAR_TAG : byte { COUNTER = STMP.DType.COUNTER, GAUGE = STMP.DType.GAUGE, TICKS = STMP.DType.TIMETICKS, OPAQUE = STMP.DType.OPAQUE, NSAP = 0x45 }
	public enum LEN_METHOD : byte { EXT2 = STMP.Len.EXT_2 }
	public enum ECmdType : byte { eSET = STMP.Cmd.SET }
	public enum EVarType : byte { eINT8 = STMP.DType.INTEGER, eOCTETSTR = STMP.DType.OCTETSTRING }
}
