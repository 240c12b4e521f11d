/*
 * Holds the byte codes, code-to-text lookups and packed wire structs used to talk to a sign
 * controller. These cover message memory types and statuses, graphic statuses, error codes,
 * colours, justification, field codes and object identifier arrays. Codes travel as plain bytes:
 * the nested ToString and ToAbbr helpers turn them into short display text, and ToType maps a
 * one-letter abbreviation back to a type. SAdrIP, SMsgID and SMsgAct convert implicitly to and
 * from C_VAR, byte arrays and CObj, so a message identity or activation can be built from numbers
 * and sent as a fixed-length byte run. FieldCode keeps one shared static table of field rows whose
 * index values SetIndex can rewrite, and every later lookup sees that change.
 */
using System;
using System.Runtime.InteropServices;

using NorviTra.API;
using NorviTra.NTCIP;

namespace NorviTra.NTCIP
{
    //==================================================================================
    public class TMIB
    {
        #region TMIB Definitions

        #region Legend Signs
        //==================================================================================
        public class SignType
        {
            /// <summary>
            /// Codes at or above SY_PORTABLE (0x80) count as portable. Each of the three portable
            /// matrix codes is its fixed counterpart plus 0x80; for example, SY_VMSCHAR is 0x04 and
            /// SY_PT_CHAR is 0x84.
            /// </summary>
            public const byte SY_OTHER = 0x01;     // Other sign type, ESS
            public const byte SY_VMSCHAR = 0x04;    // Character matrix
            public const byte SY_VMSLINE = 0x05;    // Line matrix
            public const byte SY_VMSFULL = 0x06;    // Full matrix
            public const byte SY_PORTABLE = 0x80;    // Portables
            public const byte SY_PT_CHAR = 0x84;    // Portable, Character matrix
            public const byte SY_PT_LINE = 0x85;    // Portable, Line matrix
            public const byte SY_PT_FULL = 0x86;    // Portable, Full matrix
            /// <summary>
            /// This is a static overload that takes the code as an argument. It does not override
            /// object.ToString, so calling ToString on a SignType instance still gives the type
            /// name.
            /// </summary>
            public static string ToString(byte nType)
            {
                // Only the character and full matrix codes have their own text. Any other code at
                // or above 0x80 reads "Portable" and anything below reads "?". So SY_PT_LINE 0x85
                // gives "Portable", while SY_VMSLINE 0x05 and SY_OTHER 0x01 give "?".
                switch (nType)
                {
                    case SY_VMSCHAR: return "Character";
                    case SY_PT_CHAR: return "Character, Portable";
                    case SY_VMSFULL: return "Full Matrix";
                    case SY_PT_FULL: return "Full Matrix, Portable";
                }
                return (SY_PORTABLE <= nType) ? "Portable" : "?";
            }
        }
        //==================================================================================
        public class Colors
        {
            /// <summary>
            /// Colour codes run from 0 to 9 with no gaps. Nothing in this class checks that a byte
            /// lies in that range.
            /// </summary>
            public const byte BLACK = 0x00;
            public const byte RED = 0x01;
            public const byte YELLOW = 0x02;
            public const byte GREEN = 0x03;
            public const byte CYAN = 0x04;
            public const byte BLUE = 0x05;
            public const byte MAGENTA = 0x06;
            public const byte WHITE = 0x07;
            public const byte ORANGE = 0x08;
            public const byte AMBER = 0x09;
        }
        //==================================================================================
        public class LineJust
        {
            /// <summary>
            /// Line and page justification share the values 2 to 4, so a bare byte does not say
            /// which kind it is; only the class it is compared against decides.
            /// </summary>
            public const byte LEFT = 2;
            public const byte CENTER = 3;
            public const byte RIGHT = 4;
        }
        //==================================================================================
        public class PageJust
        {
            public const byte TOP = 2;
            public const byte MIDDLE = 3;
            public const byte BOTTOM = 4;
        }
        //==================================================================================
        public class MType
        {
            /// <summary>
            /// DefMaxMsgNum returns one entry for each code from 0 to 7, so Count (8) equals its
            /// length and a type code can index it directly.
            /// </summary>
            public const byte NULL = 0x00;      // Precedes a null message (row 1)
            public const byte OTHER = 0x01;      // Other
            public const byte PERM = 0x02;      // Permanent
            public const byte CHANGE = 0x03;      // Changeable
            public const byte VOLATILE = 0x04;      // Volatile
            public const byte CURRENT = 0x05;      // Current
            public const byte SCHED = 0x06;      // Schedule
            public const byte BLANK = 0x07;      // Blank (row 30)
            public const byte Count = 0x08;

            /// <summary>
            /// Builds a new array on every call, so a caller may change its copy without affecting
            /// others. By code: NULL and OTHER give 0, PERM through SCHED give 1, and BLANK gives
            /// 255.
            /// </summary>
            public static ushort[] DefMaxMsgNum() { return new ushort[] { 0, 0, 1, 1, 1, 1, 1, 255 }; }
            public static string ToString(byte nCode)
            {
                // NULL (0) and any code above 7 give "Unknown". Every named code from OTHER to
                // BLANK has its own text.
                switch (nCode)
                {
                    case OTHER: return "Other";
                    case PERM: return "Permanent";
                    case CHANGE: return "Changeable";
                    case VOLATILE: return "Volatile";
                    case CURRENT: return "Current";
                    case SCHED: return "Schedule";
                    case BLANK: return "Blank";
                }
                return "Unknown";
            }
            public static string ToAbbr(byte nCode)
            {
                // These are the one-letter forms used by SMsgID.MsgStr. CURRENT uses "A" because
                // "C" belongs to CHANGE. Unmatched codes, NULL among them, give "U".
                switch (nCode)
                {
                    case OTHER: return "O";
                    case PERM: return "P";
                    case CHANGE: return "C";
                    case VOLATILE: return "V";
                    case CURRENT: return "A";
                    case SCHED: return "S";
                    case BLANK: return "B";
                }
                return "U";
            }
            public static byte ToType(char cCode)
            {
                // Reverses ToAbbr for the seven named letters, so ToType(ToAbbr(x)) returns x for
                // OTHER through BLANK. Matching is case-sensitive, so 'c' falls to the default.
                // 'Q', 'R', 'U' and every other char yield NULL, so a NULL result does not say
                // which letter came in.
                switch (cCode)
                {
                    case 'O': return TMIB.MType.OTHER;
                    case 'P': return TMIB.MType.PERM;
                    case 'C': return TMIB.MType.CHANGE;
                    case 'V': return TMIB.MType.VOLATILE;
                    case 'A': return TMIB.MType.CURRENT;
                    case 'S': return TMIB.MType.SCHED;
                    case 'B': return TMIB.MType.BLANK;
                    case 'Q': return TMIB.MType.NULL;
                    case 'R': return TMIB.MType.NULL;
                }
                return TMIB.MType.NULL;
            }
        }
        //==================================================================================
        public class MStatus
        {
            /// <summary>
            /// ToString and IsUsed group these slot codes. The four in-progress codes (MODIFYING,
            /// VALIDTING, MODREQ, VALIDREQ) read "In Use". VALID and ERROR read as themselves.
            /// NOTINIT, UNUSED, UNUSEDREQ and any undefined value read "Unused".
            /// </summary>
            public const byte NOTINIT = 0x00;   // Indicates memory type not supported
            public const byte UNUSED = 0x01;   // Empty, ready for use
            public const byte MODIFYING = 0x02;   // Being confogured by controller if criteria for this message change
            public const byte VALIDTING = 0x03;   // Being validated
            public const byte VALID = 0x04;   // Ready for use
            public const byte ERROR = 0x05;   // Configuration or validation error
            public const byte MODREQ = 0x06;   // Part of a Mode Request
            public const byte VALIDREQ = 0x07;   // Part of a Validate Request
            public const byte UNUSEDREQ = 0x08;   // Part of a Erase Message Request
            /// <summary>
            /// The UNUSED initialiser never survives. The only constructor overwrites it, so every
            /// instance starts with the code passed in.
            /// </summary>
            public byte m_nCode = TMIB.MStatus.UNUSED;

            public override string ToString()
            {
                switch (m_nCode)
                {
                    case MODIFYING:
                    case VALIDTING:
                    case MODREQ:
                    case VALIDREQ:
                        return "In Use";
                    case VALID:
                        return "Valid";
                    case ERROR:
                        return "Error";
                }
                return "Unused";
            }
            /// <summary>
            /// Returns true for the six codes MODIFYING through VALIDREQ, ERROR included, so an
            /// errored slot still counts as used. It returns false for NOTINIT, UNUSED, UNUSEDREQ
            /// and undefined codes, which are exactly the codes ToString shows as "Unused".
            /// </summary>
            public bool IsUsed()
            {
                switch (m_nCode)
                {
                    case MODIFYING:
                    case VALIDTING:
                    case VALID:
                    case ERROR:
                    case MODREQ:
                    case VALIDREQ:
                        return true;
                }
                return false;
            }
            /// <summary>
            /// Only VALID passes here. ERROR and the request codes fail this check even though
            /// IsUsed accepts them.
            /// </summary>
            public bool IsValid() { return (VALID == m_nCode); }
            public MStatus(byte nCode) { m_nCode = nCode; }
        }
        //==================================================================================
        public class GStatus
        {
            /// <summary>
            /// These graphic slot codes are grouped by ToString and IsUsed below. Unlike in
            /// MStatus, the three request codes MODIFYREQ, READYFORUSEREQ and NOTUSEDREQ read
            /// "Unused" and count as not used.
            /// </summary>
            public const byte NOTINIT = 0x00;   // Graphic memory not supported
            public const byte UNUSED = 0x01;   // Empty, available for use
            public const byte MODIFYING = 0x02;   // Graphic being created
            public const byte CALCULATINGID = 0x03;   // ID being calculated in background
            public const byte READYFORUSE = 0x04;
            public const byte INUSE = 0x05;   // This Graphic is part of a Message
            public const byte PERMANENT = 0x06;   // This Graphic is part of a Permanent Message
            public const byte MODIFYREQ = 0x07;   // Part of a ModifyGraphic Request
            public const byte READYFORUSEREQ = 0x08;
            public const byte NOTUSEDREQ = 0x09;
            /// <summary>
            /// No constructor is declared, so a new instance keeps UNUSED until SetCode or a direct
            /// field write changes it.
            /// </summary>
            public byte m_nCode = TMIB.GStatus.UNUSED;

            public override string ToString()
            {
                // READYFORUSE shows as "Valid" and PERMANENT as "Permanent". MODIFYING,
                // CALCULATINGID and INUSE all collapse into "In Use".
                switch (m_nCode)
                {
                    case MODIFYING:
                    case CALCULATINGID:
                    case INUSE:
                        return "In Use";
                    case READYFORUSE:
                        return "Valid";
                    case PERMANENT:
                        return "Permanent";
                }
                return "Unused";
            }
            public bool IsUsed()
            {
                // Returns true for codes 2 to 6 (MODIFYING through PERMANENT). It returns false
                // for NOTINIT, UNUSED, the request codes 7 to 9 and undefined values, which are
                // exactly the codes ToString shows as "Unused".
                switch (m_nCode)
                {
                    case MODIFYING:
                    case CALCULATINGID:
                    case READYFORUSE:
                    case INUSE:
                    case PERMANENT:
                        return true;
                }
                return false;
            }
            /// <summary>
            /// Overwrites the stored code with no validation.
            /// </summary>
            public void SetCode(byte nCode) { m_nCode = nCode; }
        }
        //==================================================================================
        public class ValidErr
        {
            /// <summary>
            /// Only three codes are defined. The values 3 and 4 have no constant, so ToString shows
            /// them as "Unknown".
            /// </summary>
            public const byte OTHER = 0x01;   // Other
            public const byte NONE = 0x02;   // No Error
            public const byte SYNMULT = 0x05;   // Multi syntax error

            public static string ToString(byte nCode)
            {
                switch (nCode)
                {
                    case OTHER: return "Other";
                    case NONE: return "None";
                    case SYNMULT: return "Syntax";
                }
                return "Unknown";
            }
        }
        //==================================================================================
        public class CtrlMode
        {
            /// <summary>
            /// Only the values 2, 4 and 5 are defined. EControlMode below exposes just the last
            /// two.
            /// </summary>
            public const byte LOCAL = 0x02;   // normal operation
            public const byte CENTRAL = 0x04;   // used externally
            public const byte OVERRIDE = 0x05;   // centarl override state
        }
        //==================================================================================
        public class MultiErr
        {
            public const byte OTHER = 0x01;  // Textual description
            public const byte NONE = 0x02;  // No error

            public const byte UNSUPTAG = 0x03;  // unrecognized tag
            public const byte UNSUPTAGVAL = 0x04;  // supported tag with unsupported value

            public const byte TEXTTOOBIG = 0x05;  // string longer than supported
            public const byte FONTNOTDEF = 0x06;  // Font not supported
            public const byte CHARNOTDEF = 0x07;  // character not supported

            public const byte DEVNOTEXIST = 0x08;  // Requested device not supported
            public const byte DEVERR = 0x09;  // Requested device in error

            public const byte FLASHREGERR = 0x0A;  // Font flash region not supported
            public const byte TAGCONFLICT = 0x0B;  // Conflicting tag
            public const byte TOOMANYPAGES = 0x0C;  // Page count too high for CRC mechanism
            /// <summary>
            /// Gives a short label for each of the twelve codes from 1 to 0x0C. Any other value,
            /// including 0, gives "Unknown".
            /// </summary>
            public static string ToString(byte nCode)
            {
                switch (nCode)
                {
                    case OTHER: return "Other";
                    case NONE: return "None";
                    case UNSUPTAG: return "Bad Tag";
                    case UNSUPTAGVAL: return "Tag Val";
                    case TEXTTOOBIG: return "Too Big";
                    case FONTNOTDEF: return "No Font";
                    case CHARNOTDEF: return "No Char";
                    case DEVNOTEXIST: return "No Device";
                    case DEVERR: return "Dev Err";
                    case FLASHREGERR: return "Flash Rgn";
                    case TAGCONFLICT: return "Conflict";
                    case TOOMANYPAGES: return "CRC Pages";
                }
                return "Unknown";
            }
        }
        //==================================================================================
        public class MMgmt
        {
            public const byte OTHER = 0x01;
            public const byte NORMAL = 0x02;
            public const byte CLRCMS = 0x03;
            public const byte CLRVMS = 0x04;
        }
        //==================================================================================
        public class ActivErr
        {
            public const byte OTHER = 0x01;  // Textual description
            public const byte NONE = 0x02;  // No error

            public const byte PRIORITY = 0x03;  // Higher priority message active
            public const byte MSGSTATUS = 0x04;  // msg not VALID
            public const byte MEMTYPE = 0x05;  // Unsupported memory type
            public const byte MSGNUM = 0x06;  // unsupported msgNum
            public const byte MSGCRC = 0x07;  // CRC mismatch
            public const byte SYNMULT = 0x08;  // MULTI syntax error


            public const byte LOCAL = 0x09;  // Local in use
            public const byte TEMPCRIT = 0x0A;  // Temperature critically high

            /// <summary>
            /// Covers every code from 1 to 10 defined above. The case order differs from the value
            /// order (MSGCRC 7 is listed before MSGNUM 6), but this has no effect on the result.
            /// </summary>
            public static string ToString(byte nCode)
            {
                switch (nCode)
                {
                    case OTHER: return "Other";
                    case NONE: return "None";
                    case PRIORITY: return "Priority";
                    case MSGSTATUS: return "Status";
                    case MEMTYPE: return "Mem Type";
                    case MSGCRC: return "Wrong CRC";
                    case MSGNUM: return "Msg Num";
                    case SYNMULT: return "MULTI Syntax";

                    case LOCAL: return "Local In-Use";
                    case TEMPCRIT: return "Temp Critical";
                }
                return "Unknown";
            }
        }
        //==================================================================================
        public class BrErr
        {
            /// <summary>
            /// These are consecutive codes from 1 to 6, and this class has no text helper for them.
            /// </summary>
            public const byte OTHER = 0x01;
            public const byte NONE = 0x02;
            public const byte PHOTOCELLGAP = 0x03;
            public const byte NEGSLOPE = 0x04;
            public const byte TOOMANYLVLS = 0x05;
            public const byte INVALIDDATA = 0x06;
        }
        //==================================================================================
        public class ShErr
        {
            /// <summary>
            /// Each non-zero value is a single bit, so one 16-bit status can carry several at once.
            /// For example, 0x0060 means PIXEL and PHOTOCELL together, and NONE (0) means no bit is
            /// set. Test a flag with a bitwise AND rather than equality.
            /// </summary>
            public const ushort NONE = 0x0000;
            public const ushort OTHER = 0x0001;
            public const ushort CENTRALCOM = 0x0002;
            public const ushort PWR = 0x0004; // not supported    
            public const ushort AUXDEV = 0x0008;
            public const ushort LAMP = 0x0010; // not supported    
            public const ushort PIXEL = 0x0020;
            public const ushort PHOTOCELL = 0x0040;

            public const ushort MSG = 0x0080;
            public const ushort CONTROLLER = 0x0100;
            public const ushort TEMPWARN = 0x0200;  // temperature warning level reached
            public const ushort TEMPCRIT = 0x0400;  // critical level reached, msg blanked
            public const ushort CLIMATE = 0x0800;  // climate control unit error
            public const ushort DRUM = 0x1000;  // drum error (V-Tech only)
        }
        //==================================================================================
        public class CtrlErr
        {
            /// <summary>
            /// Uses the same single-bit scheme as ShErr, in a separate word. For example, 0x000C
            /// sets both CPU and RAM.
            /// </summary>
            public const ushort NONE = 0x0000;
            public const ushort OTHER = 0x0001;
            public const ushort PROM = 0x0002;
            public const ushort CPU = 0x0004;
            public const ushort RAM = 0x0008;
            public const ushort DISP = 0x0010;
        }
        //==================================================================================
        public struct SAdrIP
        {
            /// <summary>
            /// The four address bytes are kept in field order nA to nD. LENGTH is the byte count
            /// written into a C_VAR, and DTYPE is the type tag that goes with it.
            /// </summary>
            public const byte LENGTH = 4;
            public const byte DTYPE = 0x40;             // '@'
            public byte nA, nB, nC, nD;                 // IP_NDDR IpNetAdr, IT_DLINKPORT IpSegPort
            /// <summary>
            /// Packs nA, nB, nC and nD, in that order, into a new 4-byte sVal with wLen 4 and type
            /// tag 0x40.
            /// </summary>
            public static implicit operator C_VAR(TMIB.SAdrIP obj)
            {
                C_VAR Var = new C_VAR();
                Var.DType = SAdrIP.DTYPE;
                Var.wLen = TMIB.SAdrIP.LENGTH;
                Var.sVal = new byte[4] { obj.nA, obj.nB, obj.nC, obj.nD };
                return Var;
            }
            /// <summary>
            /// Relies on obj.Var casting to a byte array, then hands off to the byte[] conversion
            /// below, which needs at least four bytes.
            /// </summary>
            public static implicit operator TMIB.SAdrIP(CObj obj)
            {
                byte[] arr = (byte[])obj.Var;
                return (TMIB.SAdrIP)arr;
            }
            /// <summary>
            /// Reads only arr[0] to arr[3]. Extra bytes in a longer array are ignored; a shorter
            /// array throws IndexOutOfRangeException and a null one throws NullReferenceException.
            /// </summary>
            public static implicit operator TMIB.SAdrIP(byte[] arr)
            {
                return new TMIB.SAdrIP(arr[0], arr[1], arr[2], arr[3]);
            }
            /// <summary>
            /// Lets an address be used wherever a string is expected, producing the dotted text
            /// from ToString.
            /// </summary>
            public static implicit operator string(TMIB.SAdrIP obj)
            {
                return (obj.ToString());
            }
            public override string ToString()
            {
                // Each byte uses the custom format "00#", which pads it to three digits. A byte of
                // 7 prints as 007 and 45 as 045, so the text is wider than the usual short dotted
                // form.
                const string MASK = "00#";
                return (nA.ToString(MASK) + "." +
                        nB.ToString(MASK) + "." +
                        nC.ToString(MASK) + "." +
                        nD.ToString(MASK));
            }
            public SAdrIP(byte in_nA, byte in_nB, byte in_nC, byte in_nD)
            {
                nA = in_nA;
                nB = in_nB;
                nC = in_nC;
                nD = in_nD;
            }
        }
        //==================================================================================
        public struct SMsgID
        {
            /// <summary>
            /// The five bytes are in wire order: memory type, message number high then low, CRC
            /// high then low. The 16-bit values are stored split so the struct converts straight to
            /// a byte run, and wMsgNum and wMsgCRC rebuild them.
            /// </summary>
            public const byte LENGTH = 5;
            /// <summary>
            /// DTYPE equals SMsgAct.DTYPE. In a C_VAR built by these conversions, only wLen (5
            /// versus 12) and the bytes differ between the two types.
            /// </summary>
            public const byte DTYPE = 0x04;      // '\x04'
            public byte nMemTyp;    // IT_MEMTYPE IpMemType
            public byte nMsgNum_H;  // unsigned IpMsgNum
            public byte nMsgNum_L;  // unsigned IpMsgNum
            public byte nMsgCRC_H;  // unsigned IpCRC
            public byte nMsgCRC_L;  // unsigned IpCRC

            /// <summary>
            /// Returns "None" when the type is 0. Otherwise it returns the one-letter abbreviation
            /// followed by the number in "00#" format: CHANGE with number 5 gives "C005", and
            /// number 1234 gives "C1234". A non-zero type that ToAbbr does not know gets a "U"
            /// prefix.
            /// </summary>
            public static string MsgStr(byte nTyp, ushort wNum) { return ((nTyp == 0) ? "None" : MType.ToAbbr(nTyp) + wNum.ToString("00#")); }
            public override string ToString() { return MsgStr(this.nMemTyp, this.wMsgNum); }

            /// <summary>
            /// Copies the five bytes into a new array in field order, so later changes to the
            /// struct do not reach the C_VAR.
            /// </summary>
            public static implicit operator C_VAR(TMIB.SMsgID obj)
            {
                C_VAR Var = new C_VAR();
                Var.DType = SMsgID.DTYPE;
                Var.wLen = TMIB.SMsgID.LENGTH;
                Var.sVal = new byte[5] { obj.nMemTyp, obj.nMsgNum_H, obj.nMsgNum_L, obj.nMsgCRC_H, obj.nMsgCRC_L };
                return Var;
            }
            public static implicit operator TMIB.SMsgID(CObj obj)
            {
                byte[] arr = (byte[])obj.Var;
                return (TMIB.SMsgID)arr;
            }
            /// <summary>
            /// Sets the type, then splits both 16-bit values into high and low bytes through the
            /// property setters.
            /// </summary>
            public void Init(byte in_nMemTyp, ushort in_wMsgNum, ushort in_wCRC)
            {
                nMemTyp = in_nMemTyp;
                wMsgNum = in_wMsgNum;
                wMsgCRC = in_wCRC;
            }
            /// <summary>
            /// Takes arr[0] to arr[4] in wire order. Fewer than five bytes throws; extra bytes are
            /// ignored.
            /// </summary>
            public static implicit operator TMIB.SMsgID(byte[] arr)
            {
                return new TMIB.SMsgID(arr[0], arr[1], arr[2], arr[3], arr[4]);
            }
            public ushort wMsgNum
            {
                get
                {
                    // Rebuilds the number high byte first: H 0x01 and L 0x2C give 0x012C, which is
                    // 300. The shifted high byte is at most 0xFF00, so adding the low byte stays
                    // within a ushort.
                    ushort nRet = this.nMsgNum_H;
                    nRet <<= 8;
                    nRet += this.nMsgNum_L;
                    return (nRet);
                }
                set
                {
                    // Splits the value high byte first, so 300 (0x012C) stores H 0x01 and L 0x2C.
                    this.nMsgNum_H = (byte)((value & 0xFF00) >> 8);
                    this.nMsgNum_L = (byte)(value & 0x00FF);
                }
            }
            /// <summary>
            /// The CRC uses the same two-byte, high-first layout as the message number. Its setter
            /// and getter mirror each other, so setting a value and reading it back returns the
            /// same number.
            /// </summary>
            public ushort wMsgCRC
            {
                get
                {
                    ushort nRet = this.nMsgCRC_H;
                    nRet <<= 8;
                    nRet += this.nMsgCRC_L;
                    return (nRet);
                }
                set
                {
                    this.nMsgCRC_H = (byte)((value & 0xFF00) >> 8);
                    this.nMsgCRC_L = (byte)(value & 0x00FF);
                }
            }
            public SMsgID(byte in_nMemTyp, byte in_nMsgNum_H, byte in_nMsgNum_L, byte in_nMsgCRC_H, byte in_nMsgCRC_L)
            {
                nMemTyp = in_nMemTyp;
                nMsgNum_H = in_nMsgNum_H;
                nMsgNum_L = in_nMsgNum_L;
                nMsgCRC_H = in_nMsgCRC_H;
                nMsgCRC_L = in_nMsgCRC_L;
            }
            public SMsgID(byte in_nMemTyp, ushort in_wMsgNum, ushort in_wCRC)
            {
                // Zeroes all five fields first, so every field is assigned before Init is called
                // on this, as a struct constructor requires.
                nMemTyp = nMsgNum_H = nMsgNum_L = nMsgCRC_H = nMsgCRC_L = 0;
                Init(in_nMemTyp, in_wMsgNum, in_wCRC);
            }
        }
        //==================================================================================
        public struct SMsgAct
        {
            /// <summary>
            /// The twelve bytes are in wire order: duration high and low (0 to 1), priority (2),
            /// the five SMsgID bytes (3 to 7) and the four address bytes (8 to 11). The implicit
            /// conversions below keep exactly this order in both directions.
            /// </summary>
            public const byte LENGTH = 12;
            public const byte DTYPE = 0x04;      // '\x04'
            public byte nDuration_H; // unsigned Time MIB	IpActTime
            public byte nDuration_L; // unsigned Time MIB	 IpActTime
            public byte nActPriority;    // unsigned	IpActPriority
            public TMIB.SMsgID mMsgID; // SMsgID IpMessage
            public TMIB.SAdrIP mSrcAddr; // SAdrIP IpSource

            public static implicit operator C_VAR(TMIB.SMsgAct obj)
            {
                C_VAR Var = new C_VAR();
                Var.DType = SMsgAct.DTYPE;
                Var.wLen = TMIB.SMsgAct.LENGTH;
                // Flattens the nested ID and address structs into one array, so they travel inside
                // the activation bytes rather than as separate values.
                Var.sVal = new byte[TMIB.SMsgAct.LENGTH] {
					obj.nDuration_H, obj.nDuration_L, obj.nActPriority,

					obj.mMsgID.nMemTyp, obj.mMsgID.nMsgNum_H, obj.mMsgID.nMsgNum_L,
					obj.mMsgID.nMsgCRC_H, obj.mMsgID.nMsgCRC_L,

					obj.mSrcAddr.nA, obj.mSrcAddr.nB, obj.mSrcAddr.nC, 
					obj.mSrcAddr.nD
				} ;
                return Var;
            }
            /// <summary>
            /// Relies on obj.Var casting to a byte array, then uses the byte[] conversion below,
            /// which needs at least twelve bytes.
            /// </summary>
            public static implicit operator TMIB.SMsgAct(CObj obj)
            {
                byte[] arr = (byte[])obj.Var;
                return (TMIB.SMsgAct)arr;
            }
            public static implicit operator TMIB.SMsgAct(byte[] arr)
            {
                // The indexes must match the packing above. A shorter array throws, and any bytes
                // after arr[11] are ignored.
                return new TMIB.SMsgAct(arr[0], arr[1], arr[2], arr[3], arr[4], arr[5], arr[6], arr[7], arr[8], arr[9], arr[10], arr[11]);
            }
            public SMsgAct(byte in_nDuration_H, byte in_nDuration_L, byte in_nActPriority, byte in_nMemTyp, byte in_nMsgNum_H, byte in_nMsgNum_L, byte in_nMsgCRC_H, byte in_nMsgCRC_L, byte in_nA, byte in_nB, byte in_nC, byte in_nD)
            {
                // Takes the twelve bytes in wire order and builds the nested ID from bytes 3 to 7
                // and the address from bytes 8 to 11.
                nDuration_H = in_nDuration_H;
                nDuration_L = in_nDuration_L;
                nActPriority = in_nActPriority;
                mMsgID = new TMIB.SMsgID(in_nMemTyp, in_nMsgNum_H, in_nMsgNum_L, in_nMsgCRC_H, in_nMsgCRC_L);
                mSrcAddr = new TMIB.SAdrIP(in_nA, in_nB, in_nC, in_nD);
            }
            /// <summary>
            /// Sets the duration and priority bytes to 255 each, so the duration reads back as
            /// 0xFFFF (65535) and the priority as 255. The source address is left as four zero
            /// bytes.
            /// </summary>
            public SMsgAct(byte nMemTyp, ushort wMsgNum, ushort CRC)
            {
                nDuration_H = nDuration_L = nActPriority = 255;
                mMsgID = new TMIB.SMsgID(nMemTyp, wMsgNum, CRC);
                mSrcAddr = new TMIB.SAdrIP();
            }
            public SMsgAct(byte nMemTyp, ushort wMsgNum, ushort CRC, byte nActPri, ushort wDuration)
            {
                // Splits the duration high byte first, as SMsgID does for its number: 600 (0x0258)
                // gives 0x02 and 0x58. The source address is left as four zero bytes.
                nDuration_H = (byte)((wDuration & 0xFF00) >> 8);
                nDuration_L = (byte)(wDuration & 0x00FF);
                nActPriority = nActPri;
                mMsgID = new TMIB.SMsgID(nMemTyp, wMsgNum, CRC);
                mSrcAddr = new TMIB.SAdrIP();
            }

            public SMsgAct(byte nMemTyp, ushort wMsgNum, ushort CRC, byte nActPri, ushort wDuration, byte in_nA, byte in_nB, byte in_nC, byte in_nD)
            {
                // Works like the previous constructor but fills the source address from the four
                // given bytes.
                nDuration_H = (byte)((wDuration & 0xFF00) >> 8);
                nDuration_L = (byte)(wDuration & 0x00FF);
                nActPriority = nActPri;
                mMsgID = new TMIB.SMsgID(nMemTyp, wMsgNum, CRC);
                mSrcAddr = new TMIB.SAdrIP(in_nA, in_nB, in_nC, in_nD);
            }
        }

        //==================================================================================
        public class CMFld
        {
            /// <summary>
            /// Each object is one row of the field table. nFNum is the field code, nFLen the
            /// length, sDisp the placeholder for that length, and bDLen marks the row used when no
            /// row matches a requested length. nIndex can be rewritten later by FieldCode.SetIndex.
            /// </summary>
            public byte nFNum = 0;
            public string sDesc = null;
            public string sFrmt = null;
            public byte nFLen = 0;
            public string sDisp = null;
            public bool bDLen = false;
            public string sCVal = null;
            public byte nIndex = 0;

            public CMFld(string in_sDesc, string in_sFrmt, byte in_nFNum, byte in_nFLen, string in_sDisp, bool in_bDLen)
            {
                this.sDesc = in_sDesc;
                this.sFrmt = in_sFrmt;
                this.nFNum = in_nFNum;
                this.nFLen = in_nFLen;
                this.sDisp = in_sDisp;
                this.bDLen = in_bDLen;
            }
            /// <summary>
            /// Same as the other constructor but also sets nIndex; without it, nIndex stays 0.
            /// </summary>
            public CMFld(string in_sDesc, string in_sFrmt, byte in_nFNum, byte in_nFLen, string in_sDisp, bool in_bDLen, byte in_nIndx)
            {
                this.sDesc = in_sDesc;
                this.sFrmt = in_sFrmt;
                this.nFNum = in_nFNum;
                this.nFLen = in_nFLen;
                this.sDisp = in_sDisp;
                this.bDLen = in_bDLen;
                this.nIndex = in_nIndx;
            }
            public override string ToString()
            {
                // Builds a fixed-width row: the description padded to 22, the length, the format
                // padded to 9, then the field tag. For the first "Speed, Radar" row the text ends
                // with " XX mph" padded, then "[f6,2]". A null sDesc or sFrmt throws here.
                return (sDesc.PadRight(22, ' ') + "   " +
                        nFLen.ToString() + "    " +
                        sFrmt.PadRight(9, ' ') + "  " +
                        ToField());
            }
            public string ToField()
            {
                // Builds the bracketed tag from code and length; for example, code 82 with length
                // 8 gives "[f82,8]".
                return ("[f" + nFNum.ToString() + "," + nFLen.ToString() + "]");
            }
        }
        //==================================================================================
        public class FieldCode
        {
            /// <summary>
            /// These two chars are static but not readonly, so reassigning either one changes it
            /// for every user of the class.
            /// </summary>
            public static char MC_HEAD = '\x2211';
            public static char MC_TAIL = '\x00D7';

            /// <summary>
            /// Lookups scan this array in order, so row order matters. For a code with several
            /// rows, an exact length match wins wherever it sits. Otherwise GetDisp and
            /// GetMFld(code, len) fall back to the last row with bDLen set, while GetIndex(code)
            /// and GetMFld(code) take the first such row. In every row, nFLen equals the length of
            /// sDisp. The starting nIndex values run from 1 to 35: codes 1 to 11 keep their own
            /// number, and codes 65 to 88 map to 12 to 35.
            /// </summary>
            public static CMFld[] s_aFields = {
                // Date fields
                // Define long, then short format for DISPLAY purposes if length does not fit
				new CMFld( "Date (month first)", "mm/dd/yy", 82, 8, "XX/XX/XX", true, 29 ),
				new CMFld( "Date (day first)",   "dd-mm-yy", 83, 8, "XX-XX-XX", true, 30 ),
				new CMFld( "Date (year first)",  "yy.mm.dd", 84, 8, "XX.XX.XX", true, 31 ),
				new CMFld( "Date (day only)",    "dd", 8, 2, "XX", true, 8 ),
				new CMFld( "Date (month only)",  "mm", 9, 2, "XX", true, 9 ),				
                // Define year first
                new CMFld( "Date (year, 2-digit)", "yy", 10, 2, "XX", true, 10 ),
                new CMFld( "Date (year, 4-digit)", "yyyy", 11, 4, "XXXX", true, 11 ),
				new CMFld( "Date (day of week)", "MON-SUN", 7, 3, "XXX", true, 7 ),
                // Radio
                new CMFld( "Frequency, AM Radio", "XXXX kHz", 68, 4, "XXXX", true, 15 ),
                // Radar
				new CMFld( "Speed, Radar", " XX mph", 6, 2, "XX", true, 6 ),
				new CMFld( "Speed, Radar", "XXX mph", 6, 3, "XXX", false, 6 ),
				new CMFld( "Speed, Radar", "XXX kph", 5, 3, "XXX", true, 5 ),
				new CMFld( "Speed, Radar", " XX kph", 5, 2, "XX", false, 5 ),
                // Speed Limit
				new CMFld( "Speed, Limit", " XX mph", 72, 2, "XX", true, 19 ),
				new CMFld( "Speed, Limit", "XXX kph", 71, 3, "XXX", true, 18 ),
                // Minimum Speed
				new CMFld( "Speed, Minimum", " XX mph", 74, 2, "XX", true, 21 ),
				new CMFld( "Speed, Minimum", " XX kph", 73, 2, "XX", true, 20 ),
				// Limited Radar
				new CMFld( "Speed, Radar, Limited", " XX mph", 70, 2, "XX", true, 17 ),
				new CMFld( "Speed, Radar, Limited", "XXX mph", 70, 3, "XXX", false, 17 ),
				new CMFld( "Speed, Radar, Limited", " XX kph", 69, 2, "XX", true, 16 ),
				new CMFld( "Speed, Radar, Limited", "XXX kph", 69, 3, "XXX", false, 16 ),
				// Temperature Ambient - Long
				new CMFld( "Temperature, Ambient", "XXX °F", 4, 3, "XXX", true, 4 ),
				new CMFld( "Temperature, Ambient", "XXX °C", 3, 3, "XXX", true, 3 ),
				// Short
				new CMFld( "Temperature, Ambient", " XX °F", 4, 2, "XX", false, 4 ),
				new CMFld( "Temperature, Ambient", " XX °C", 3, 2, "XX", false, 3 ),
				// Temperature Control Cabinet
				new CMFld( "Temperature, Ctrl Box", "XXX °F", 78, 3, "XXX", true, 25 ),
				new CMFld( "Temperature, Ctrl Box", "XXX °C", 77, 3, "XXX", true, 24 ),
				// Temperature Sign Housing
				new CMFld( "Temperature, Sgn Disp", "XXX °F", 76, 3, "XXX", true, 23 ),
				new CMFld( "Temperature, Sgn Disp", "XXX °C", 75, 3, "XXX", true, 22 ),
                // Time fields
				new CMFld( "Time (12 hour)", "12:59", 1, 5, "XX:XX", true, 1 ),
				new CMFld( "Time (12 hour + AM/PM)", "12:59 AM", 81, 8, "XX:XX XX", true, 28 ),
				new CMFld( "Time (12 hour + secs)", "12:59:00", 79, 8, "XX:XX:XX", true, 26 ),
				new CMFld( "Time (24 hour)", "23:59", 2, 5, "XX:XX", true, 2 ),
				new CMFld( "Time (24 hour + secs)", "23:59:00", 80, 8, "XX:XX:XX", true, 27 ),
				new CMFld( "Time (seconds only)", "     :00", 67, 3, ":XX", true, 14 ),
				new CMFld( "Timer, Msg Remaining", "23:59:00", 85, 8, "XX:XX:XX", true, 32 ),
                // Voltage fields
				new CMFld( "Voltage, Line/Solar",    "XX.XX V", 66, 5, "XX.XX", true, 13 ),
				new CMFld( "Voltage, Sign/Battery",  "XX.XX V", 65, 5, "XX.XX", true, 12 ),
                // Current
				new CMFld( "Current, Line/Solar",   "X.XXX A", 87, 5, "X.XXX", true, 34 ),
				new CMFld( "Current, Sign/Battery", "X.XXX A", 88, 5, "X.XXX", true, 35 ),
                // Weight Scale
				new CMFld( "Weight, Truck Scale", "XXXXXX lb", 86, 6, "XXXXXX", true, 33 ),
			} ;
            //============================================================
            public static string GetDisp(byte nFNum, byte nFLen)
            {
                // Returns the placeholder at once on an exact code and length match. Otherwise it
                // returns the sDisp of the last bDLen row seen for that code, or "" when the code
                // is absent. Example: code 6 with length 3 returns "XXX" from the exact row; code
                // 6 with length 4 has no exact row and falls back to "XX" from the " XX mph" row.
                string sRet = "";
                // Any exception during the scan is caught, and the fallback found so far is
                // returned instead.
                try
                {
                    foreach (CMFld obj in s_aFields)
                    {
                        if (obj.nFNum == nFNum)
                        {
                            if (obj.nFLen == nFLen)
                                return (obj.sDisp);
                            if (obj.bDLen)
                                sRet = obj.sDisp;
                        }
                    }

                }
                catch { }
                return (sRet);
            }
            //============================================================
            public static byte GetIndex(byte nFNum)
            {
                // Returns the nIndex of the first row for the code that has bDLen set, whatever
                // its length. A code with no such row, such as MC_NONE or MC_BITMAP, ends in a
                // plain Exception with no message, so callers must be ready to catch it.
                try
                {
                    foreach (CMFld obj in s_aFields)
                    {
                        if (obj.nFNum == nFNum && obj.bDLen)
                            return (obj.nIndex);
                    }
                }
                catch { }
                throw new Exception(  );
            }
            //============================================================
            public static byte GetIndex(byte nFNum, byte nFLen)
            {
                // Both code and length must match a row; bDLen plays no part. Code 6 with length 3
                // returns 6 from the "XXX mph" row, while code 6 with length 4 matches nothing and
                // throws.
                try
                {
                    foreach (CMFld obj in s_aFields)
                    {
                        if (obj.nFNum == nFNum && obj.nFLen == nFLen)
                            return (obj.nIndex);
                    }
                }
                catch { }
                throw new Exception(  );
            }
            //============================================================
            public static void SetIndex(byte nFNum, byte nIndex)
            {
                // Rewrites nIndex on every row with this code, so all lengths of one field keep
                // the same index. Because the table is static, the change holds for all later
                // lookups. An unknown code changes nothing and raises nothing.
                try
                {
                    foreach (CMFld obj in s_aFields)
                    {
                        if (obj.nFNum == nFNum)
                        {
                            if (obj.nIndex != nIndex)
                                obj.nIndex = nIndex;
                        }
                    }
                }
                catch { }
            }
            //============================================================
            public static CMFld GetMFld(byte nFNum)
            {
                // Returns the first bDLen row for the code, or null when there is none. The result
                // is the shared table entry itself, so changing it changes the table.
                try
                {
                    foreach (CMFld obj in s_aFields)
                    {
                        if (obj.nFNum == nFNum && obj.bDLen)
                            return obj;
                    }
                }
                catch { }
                // This line is also reached when the scan throws, because the catch is empty.
                return (null);
            }
            //============================================================
            public static CMFld GetMFld(byte nFNum, byte nFLen)
            {
                // Selects the same row as GetDisp but returns the row itself. An exact length
                // match comes first, then the last bDLen row for the code, then null.
                CMFld oRet = null;
                try
                {
                    foreach (CMFld obj in s_aFields)
                    {
                        if (obj.nFNum == nFNum)
                        {
                            if (obj.nFLen == nFLen)
                                return obj;
                            if (obj.bDLen)
                                oRet = obj;
                        }
                    }
                }
                catch { }
                return (oRet);
            }
            //============================================================
            /*
				// font and color
				[f$N$]  Current font (01)
				[fo$N$] Justify line
				[jl$N$] Justify page
				[jp$N$] Color
				[cr$N,N,N$] Flash times(on, off) [fl...X...]
				[flr[,then,on] Flash [flr,4] [flrr,3,2]
				[g$N,N,colr$] Graphic
				[nl] New line
				[np] New page
				[pt$N,N$] Page on/off time [pt10o20]
			*/
            public const byte MC_TIME_12HR = 0x01;
            /// <summary>
            /// These constants give the codes used in the table's nFNum column. Codes 12 to 64 and
            /// 89 to 253 have no constant here. MC_NONE, MC_MORE and MC_BITMAP have no table row,
            /// so GetMFld returns null for them.
            /// </summary>
            public const byte MC_TIME_24HR = 0x02;
            public const byte MC_TEMP_C = 0x03;
            public const byte MC_TEMP_F = 0x04;
            public const byte MC_SPED_KPH = 0x05;
            public const byte MC_SPED_MPH = 0x06;
            public const byte MC_DATE_DAY = 0x07;
            public const byte MC_DATE_DD = 0x08;
            public const byte MC_DATE_MM = 0x09;
            public const byte MC_DATE_YY = 0x0A;
            public const byte MC_DATE_YYYY = 0x0B;
            public const byte MC_VOLT_SIGN = 65;
            public const byte MC_VOLT_LINE = 66;
            public const byte MC_TIME_SEC = 67;
            public const byte MC_FREQ_AM = 68;
            public const byte MC_SPED_KPH_X = 69;
            public const byte MC_SPED_MPH_X = 70;
            public const byte MC_SPED_LIM_KPH = 71;
            public const byte MC_SPED_LIM_MPH = 72;
            public const byte MC_SPED_MIN_KPH = 73;
            public const byte MC_SPED_MIN_MPH = 74;
            public const byte MC_TEMP_SIGN_C = 75;
            public const byte MC_TEMP_SIGN_F = 76;
            public const byte MC_TEMP_CTRL_C = 77;
            public const byte MC_TEMP_CTRL_F = 78;
            public const byte MC_TIME_12_S = 79;
            public const byte MC_TIME_24_S = 80;
            public const byte MC_TIME_12_AM = 81;
            public const byte MC_DATE_USA = 82;
            public const byte MC_DATE_EUR = 83;
            public const byte MC_DATE_JAP = 84;
            public const byte MC_TIME_MSG = 85;
            public const byte MC_WGHT_LBS = 86; // 2011.09.28 - scale
            public const byte MC_AMPS_SIGN = 87;
            public const byte MC_AMPS_LINE = 88;
            public const byte MC_NONE = 0x00;		// not a field
            public const byte MC_MORE = 0xFF;		// has more codes in string
            public const byte MC_BITMAP = 0xFE;		// 2015.03.26 - bitmap
        }
        //==================================================================================
        public class OID
        {
            // DMS MIB Variables //
            //========================
            // DMS Sign Configuration Parameters
            public static readonly ushort[] dmsSignType = { 4, 2, 3, 1, 2, 0 };
            /// <summary>
            /// Every identifier is one ushort array shared by all callers. readonly locks only the
            /// reference, so writing into an element changes that identifier for every other user;
            /// copy the array before changing it.
            /// </summary>
            public static readonly ushort[] dmsBeaconType = { 4, 2, 3, 1, 8, 0 };
            public static readonly ushort[] dmsSignAccess = { 4, 2, 3, 1, 1, 0 };
            public static readonly ushort[] dmsSignHeight = { 4, 2, 3, 1, 3, 0 };
            public static readonly ushort[] dmsSignWidth = { 4, 2, 3, 1, 4, 0 };
            public static readonly ushort[] dmsHorizontalBorder = { 4, 2, 3, 1, 5, 0 };
            public static readonly ushort[] dmsVerticalBorder = { 4, 2, 3, 1, 6, 0 };
            public static readonly ushort[] dmsLegend = { 4, 2, 3, 1, 7, 0 };
            public static readonly ushort[] dmsSignTechnology = { 4, 2, 3, 1, 9, 0 };

            // Message Pixel Parameters
            public static readonly ushort[] vmsCharacterHeightPixels = { 4, 2, 3, 2, 1, 0 };
            public static readonly ushort[] vmsCharacterWidthPixels = { 4, 2, 3, 2, 2, 0 };
            public static readonly ushort[] vmsSignHeightPixels = { 4, 2, 3, 2, 3, 0 };
            public static readonly ushort[] vmsSignWidthPixels = { 4, 2, 3, 2, 4, 0 };
            public static readonly ushort[] vmsHorizontalPitch = { 4, 2, 3, 2, 5, 0 };
            public static readonly ushort[] vmsVerticalPitch = { 4, 2, 3, 2, 6, 0 };
            public static readonly ushort[] vmsMaxNumberPages = { 4, 2, 3, 2, 7, 0 };
            public static readonly ushort[] vmsMaxMultiStringLength = { 4, 2, 3, 2, 8, 0 };

            // Font Definition Parameters
            public static readonly ushort[] numFonts = { 4, 2, 3, 3, 1, 0 };
            public static readonly ushort[] fontHeight = { 4, 2, 3, 3, 2, 1, 4, 0 };
            public static readonly ushort[] fontCharSpacing = { 4, 2, 3, 3, 2, 1, 5, 0 };
            public static readonly ushort[] fontLineSpacing = { 4, 2, 3, 3, 2, 1, 6, 0 };

            // Default Message Characteristics Parameters
            public static readonly ushort[] defaultBackgroundColor = { 4, 2, 3, 4, 1, 0 };
            public static readonly ushort[] defaultForegroundColor = { 4, 2, 3, 4, 2, 0 };
            public static readonly ushort[] defaultFlashOn = { 4, 2, 3, 4, 3, 0 };
            public static readonly ushort[] defaultFlashOff = { 4, 2, 3, 4, 4, 0 };
            public static readonly ushort[] defaultFont = { 4, 2, 3, 4, 5, 0 };
            public static readonly ushort[] defaultJustificationLine = { 4, 2, 3, 4, 6, 0 };
            public static readonly ushort[] defaultJustificationPage = { 4, 2, 3, 4, 7, 0 };
            public static readonly ushort[] defaultPageOnTime = { 4, 2, 3, 4, 8, 0 };
            public static readonly ushort[] defaultPageOffTime = { 4, 2, 3, 4, 9, 0 };
            public static readonly ushort[] defaultCharacterSet = { 4, 2, 3, 4, 10, 0 };

            // Message Table Parameters
            public static readonly ushort[] dmsNumPermanentMsg = { 4, 2, 3, 5, 1, 0 };
            public static readonly ushort[] dmsNumChangeableMsg = { 4, 2, 3, 5, 2, 0 };
            public static readonly ushort[] dmsMaxChangeableMsg = { 4, 2, 3, 5, 3, 0 };
            public static readonly ushort[] dmsFreeChangeableMemory = { 4, 2, 3, 5, 4, 0 };
            public static readonly ushort[] dmsNumVolatileMsg = { 4, 2, 3, 5, 5, 0 };
            public static readonly ushort[] dmsMaxVolatileMsg = { 4, 2, 3, 5, 6, 0 };
            public static readonly ushort[] dmsFreeVolatileMemory = { 4, 2, 3, 5, 7, 0 };
            public static readonly ushort[] dmsMsgMultiStr = { 4, 2, 3, 5, 8, 1, 3, 0, 0 };
            public static readonly ushort[] dmsMsgOwner = { 4, 2, 3, 5, 8, 1, 4, 0, 0 };
            public static readonly ushort[] dmsMsgCRC = { 4, 2, 3, 5, 8, 1, 5, 0, 0 };
            public static readonly ushort[] dmsMsgRTP = { 4, 2, 3, 5, 8, 1, 8, 0, 0 };
            public static readonly ushort[] dmsMsgStatus = { 4, 2, 3, 5, 8, 1, 9, 0, 0 };
            public static readonly ushort[] dmsValidateMessageError = { 4, 2, 3, 5, 9, 0 };

            // Requester Parameters
            public static readonly ushort[] dmsControlMode = { 4, 2, 3, 6, 1, 0 };
            public static readonly ushort[] dmsSWReset = { 4, 2, 3, 6, 2, 0 };
            public static readonly ushort[] dmsActivateMessage = { 4, 2, 3, 6, 3, 0 };
            public static readonly ushort[] dmsMessageTimeRemaining = { 4, 2, 3, 6, 4, 0 };
            public static readonly ushort[] dmsMsgTableSource = { 4, 2, 3, 6, 5, 0 };
            public static readonly ushort[] dmsMsgRequesterID = { 4, 2, 3, 6, 6, 0 };
            public static readonly ushort[] dmsMsgSourceMode = { 4, 2, 3, 6, 7, 0 };
            public static readonly ushort[] dmsMemoryMgmt = { 4, 2, 3, 6, 16, 0 };
            public static readonly ushort[] dmsActivateMsgError = { 4, 2, 3, 6, 17, 0 };
            public static readonly ushort[] dmsShortPowerRecoveryMessage = { 4, 2, 3, 6, 8, 0 };
            public static readonly ushort[] dmsLongPowerRecoveryMessage = { 4, 2, 3, 6, 9, 0 };
            public static readonly ushort[] dmsShortPowerLossTime = { 4, 2, 3, 6, 10, 0 };
            public static readonly ushort[] dmsResetMessage = { 4, 2, 3, 6, 11, 0 };
            public static readonly ushort[] dmsCommunicationsMessage = { 4, 2, 3, 6, 12, 0 };
            public static readonly ushort[] dmsTimeCommLoss = { 4, 2, 3, 6, 13, 0 };
            public static readonly ushort[] dmsPowerLossMessage = { 4, 2, 3, 6, 14, 0 };
            public static readonly ushort[] dmsEndDurationMessage = { 4, 2, 3, 6, 15, 0 };
            public static readonly ushort[] dmsMultiSyntaxError = { 4, 2, 3, 6, 18, 0 };
            public static readonly ushort[] dmsMultiSyntaxErrorPosition = { 4, 2, 3, 6, 19, 0 };
            public static readonly ushort[] dmsMultiOtherErrorDesc = { 4, 2, 3, 6, 20, 0 };

            // Illumination Parameters
            public static readonly ushort[] dmsIllumControl = { 4, 2, 3, 7, 1, 0 };
            public static readonly ushort[] dmsIllumMaxPhotocellLevel = { 4, 2, 3, 7, 2, 0 };
            public static readonly ushort[] dmsIllumPhotocellLevelStatus = { 4, 2, 3, 7, 3, 0 };
            public static readonly ushort[] dmsIllumNumBrightLevels = { 4, 2, 3, 7, 4, 0 };
            public static readonly ushort[] dmsIllumBrightLevelStatus = { 4, 2, 3, 7, 5, 0 };
            public static readonly ushort[] dmsIllumManLevel = { 4, 2, 3, 7, 6, 0 };
            public static readonly ushort[] dmsIllumBrightnessValues = { 4, 2, 3, 7, 7, 0 };
            public static readonly ushort[] dmsIllumBrightnessValuesErr = { 4, 2, 3, 7, 8, 0 };
            public static readonly ushort[] dmsIllumPhotocellReadings = { 4, 2, 3, 7, 10, 0 };

            // Action Table Parameters
            public static readonly ushort[] numActionTableEntries = { 4, 2, 3, 8, 1, 0 };
            public static readonly ushort[] dmsActionMsgCode = { 4, 2, 3, 8, 2, 1, 2, 0 };

            // AUX OTH Status Variables - proprietary
            public static readonly ushort[] auxOTH_HAR_Power = { 2, 1, 1, 3, 1, 5, 1, 1 };
            public static readonly ushort[] auxOTH_Radar_Power = { 2, 1, 1, 3, 1, 5, 1, 2 };
            public static readonly ushort[] auxOTH_Encoder_Enable = { 2, 1, 1, 3, 1, 5, 1, 3 };
            // AUX ANA Parameters - proprietary
            public static readonly ushort[] auxANA_Scale_lb = { 2, 1, 1, 3, 1, 5, 2, 1 };
            public static readonly ushort[] auxANA_Radar_mph = { 2, 1, 1, 3, 1, 5, 2, 2 };
            // AUX DIG Parameters - proprietary
            public static readonly ushort[] auxDIG_HAR_Alert = { 2, 1, 1, 3, 1, 5, 3, 1 };
            public static readonly ushort[] auxDIG_Encoder_Read = { 2, 1, 1, 3, 1, 5, 3, 2 };

            //Status Table
            public static readonly ushort[] statMultiFieldRows = { 4, 2, 3, 9, 1, 0 };
            public static readonly ushort[] statMultiFieldCode = { 4, 2, 3, 9, 2, 1, 2, 0 };
            public static readonly ushort[] statMultiFieldCurrentValue = { 4, 2, 3, 9, 2, 1, 3, 0 };
            public static readonly ushort[] dmsCurrentSpeed = { 4, 2, 3, 9, 3, 0 };
            public static readonly ushort[] dmsCurrentSpeedLimit = { 4, 2, 3, 9, 4, 0 };
            public static readonly ushort[] watchdogFailureCount = { 4, 2, 3, 9, 5, 0 };
            public static readonly ushort[] dmsStatDoorOpen = { 4, 2, 3, 9, 6, 0 };

            public static readonly ushort[] shortErrorStatus = { 4, 2, 3, 9, 7, 1, 0 };
            public static readonly ushort[] controllerErrorStatus = { 4, 2, 3, 9, 7, 10, 0 };

            public static readonly ushort[] signVolts = { 4, 2, 3, 9, 8, 1, 0 };
            public static readonly ushort[] lineVolts = { 4, 2, 3, 9, 8, 5, 0 };

            public static readonly ushort[] tempMaxCtrlCabinet = { 4, 2, 3, 9, 9, 1, 0 };
            public static readonly ushort[] tempMaxAmbient = { 4, 2, 3, 9, 9, 3, 0 };
            public static readonly ushort[] tempMaxSignHousing = { 4, 2, 3, 9, 9, 5, 0 };

            public static readonly ushort[] essLatitude = { 4, 2, 5, 2, 2, 1, 0 };    // added 2006.05.31
            public static readonly ushort[] essLongitude = { 4, 2, 5, 2, 2, 2, 0 };    // added 2006.05.31

            // Graphic tables
            public static readonly ushort[] dmsGraphicMaxEntries = { 4, 2, 3, 9, 10, 1, 0 };
            public static readonly ushort[] dmsGraphicNumEntries = { 4, 2, 3, 9, 10, 2, 0 };
            public static readonly ushort[] dmsGraphicMaxSize = { 4, 2, 3, 9, 10, 3, 0 };
            public static readonly ushort[] dmsGraphicAvailableMemory = { 4, 2, 3, 9, 10, 4, 0 };
            public static readonly ushort[] dmsGraphicBlockSize = { 4, 2, 3, 9, 10, 5, 0 };
            public static readonly ushort[] dmsGraphicTable = { 4, 2, 3, 9, 10, 6, 1, 0, 0 };
            public static readonly ushort[] dmsGraphicNumber = { 4, 2, 3, 9, 10, 6, 1, 2, 0 };
            public static readonly ushort[] dmsGraphicName = { 4, 2, 3, 9, 10, 6, 1, 3, 0 };
            public static readonly ushort[] dmsGraphicHeight = { 4, 2, 3, 9, 10, 6, 1, 4, 0 };
            public static readonly ushort[] dmsGraphicWidth = { 4, 2, 3, 9, 10, 6, 1, 5, 0 };
            public static readonly ushort[] dmsGraphicType = { 4, 2, 3, 9, 10, 6, 1, 6, 0 };
            public static readonly ushort[] dmsGraphicID = { 4, 2, 3, 9, 10, 6, 1, 7, 0 };
            public static readonly ushort[] dmsGraphicTransparentEnabled = { 4, 2, 3, 9, 10, 6, 1, 8, 0 };
            public static readonly ushort[] dmsGraphicTransparentColor = { 4, 2, 3, 9, 10, 6, 1, 9, 0 };
            public static readonly ushort[] dmsGraphicStatus = { 4, 2, 3, 9, 10, 6, 1, 10, 0 };
            public static readonly ushort[] dmsGraphicBitmapTable = { 4, 2, 3, 9, 10, 7, 1, 0, 0 };
            public static readonly ushort[] dmsGraphicBitmapBlockNumber = { 4, 2, 3, 9, 10, 7, 1, 2, 0, 0 };
            public static readonly ushort[] dmsGraphicBitmapBlockBitmap = { 4, 2, 3, 9, 10, 7, 1, 3, 0, 0 };
        }
        //==================================================================================
        public struct SBrLvl
        {
            /// <summary>
            /// The six bytes form named high/low pairs with no conversion helpers, unlike the
            /// structs above. Nothing in this class combines the pairs.
            /// </summary>
            public byte nBrLv_hi;
            public byte nBrLv_lo;
            public byte nPhDn_hi;
            public byte nPhDn_lo;
            public byte nPhUp_hi;
            public byte nPhUp_lo;
        }

        #endregion

        #endregion TMIB Definitions

        // Enumerations bound to the constants above.
        public enum EMemTyp : byte { DPermanent = MType.PERM, DChangeable = MType.CHANGE, DVolatile = MType.VOLATILE }
        /// <summary>
        /// Each enum member takes its byte from the constant it names, so casting between the enum
        /// and byte keeps the same code. EControlMode holds only CENTRAL and OVERRIDE; LOCAL (2)
        /// has no member, so a byte of 2 cast to it is not a named value.
        /// </summary>
        public enum EControlMode : byte { eCentral = CtrlMode.CENTRAL, eCentralOverride = CtrlMode.OVERRIDE }
        /// <summary>
        /// Only the two request codes of MStatus appear here. Any other status byte cast to this
        /// enum has no name.
        /// </summary>
        public enum EMsgStatus : byte { eModifyReq = MStatus.MODREQ, eValidateReq = MStatus.VALIDREQ }
        /// <summary>
        /// Overlaps EMemTyp: both give PERM as 2 and CHANGE as 3, so a value cast from one enum to
        /// the other keeps its code. VOLATILE exists only in EMemTyp.
        /// </summary>
        public enum MemType : byte { kPermanent = MType.PERM, kChangeable = MType.CHANGE }
    }
}
