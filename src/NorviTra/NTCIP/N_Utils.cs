/*
 * Static helpers that encode and decode tagged byte values: length fields, big-endian integers,
 * strings, nulls and object identifiers, plus temperature conversion and a hex escape for
 * characters. Most encoders write a type byte at the caller's index, a length field after it, then
 * the payload, and they advance the ref index by the byte count they return. Decoders read from a
 * start index without bounds checks.
 */
using System;
using System.Text;
using NorviTra.API;

namespace NorviTra.NTCIP
{
  public class N_Utils
  {
    /// <summary>
    /// If the extension bit is clear, the masked low bits are the length and one byte is consumed.
    /// Otherwise those bits count the big-endian length bytes that follow, and wByteCnt is one plus
    /// that count.
    /// </summary>
    public static ushort DecodeLEN(byte[] aBuf, ushort wBufNdx, out ushort wByteCnt)
    {
      bool bExtended = (aBuf[wBufNdx] & STMP.Len.EXT_MASK) != 0;
      ushort wLen = (ushort) (aBuf[wBufNdx] & STMP.Len.CNT_MASK);
      wByteCnt = 1;
      if (!bExtended)
        return wLen;
      wByteCnt += wLen;
      return (ushort) DecodeINT(aBuf, ++wBufNdx, wLen, false);
    }

    /// <summary>
    /// Reads wLen bytes big-endian, and a zero length returns -1. With bSign set and the top bit
    /// set, the first byte is sign-extended, so FF 38 gives 0xFFFFFF38, which is -200.
    /// </summary>
    public static int DecodeINT(byte[] aBuf, ushort wBufNdx, ushort wLen, bool bSign)
    {
      if (wLen == 0)
        return -1;
      uint lVal = aBuf[wBufNdx];
      if (bSign && (aBuf[wBufNdx] & 128) != 0)
        lVal += 0xFFFFFF00U;
      for (int i = wBufNdx + 1; i < wBufNdx + wLen; ++i)
      {
        lVal <<= 8;
        lVal += aBuf[i];
      }
      return (int) lVal;
    }

    /// <summary>
    /// Fills oOID.aSubId and returns the number of sub-identifiers written. A first byte above 40
    /// is split in two, so 43 gives 1 and 3. A byte with the extension bit set starts a run of
    /// 7-bit groups that ends at the first byte without it, and the inner ++i also advances the
    /// outer loop.
    /// </summary>
    public static ushort DecodeOID(byte[] aBuf, ushort wBufNdx, ushort wLen, C_OID oOID)
    {
      if (wLen == 0)
      {
        oOID.aSubId[0] = 0;
        return 0;
      }
      ushort wNumSubids = 0;
      byte nFirst = aBuf[wBufNdx];
      if (nFirst > 40)
      {
        oOID.aSubId[0] = (ushort) (nFirst / 40);
        oOID.aSubId[1] = (ushort) (nFirst % 40);
        wNumSubids = 2;
      }
      else
      {
        oOID.aSubId[0] = nFirst;
        wNumSubids = 1;
      }
      for (int i = wBufNdx + 1; i < wBufNdx + wLen; ++i)
      {
        if ((aBuf[i] & STMP.OID.EXT_MASK) == 0)
        {
          oOID.aSubId[wNumSubids++] = aBuf[i];
        }
        else
        {
          ushort wVal = (ushort) ((aBuf[i] & STMP.OID.VAL_MASK) << 7);
          byte nByte;
          while (((nByte = aBuf[++i]) & STMP.OID.EXT_MASK) != 0)
            wVal = (ushort) ((wVal + (nByte & STMP.OID.VAL_MASK)) << 7);
          wVal = (ushort) (wVal + (nByte & STMP.OID.VAL_MASK));
          oOID.aSubId[wNumSubids++] = wVal;
        }
      }
      return wNumSubids;
    }

    /// <summary>
    /// Writes wLen at wBufNdx in the shortest form CalcExtLenCode allows and returns the bytes
    /// used.
    /// </summary>
    public static ushort EncodeLEN(ushort wLen, ref byte[] aBuf, ref ushort wBufNdx)
    {
      byte nExtLenCode = CalcExtLenCode(wLen);
      return WriteLEN(nExtLenCode, wLen, ref aBuf, ref wBufNdx);
    }

    /// <summary>
    /// The first byte holds the code, and any extra bytes hold wLen big-endian. For EXT_0, wLen
    /// itself overwrites the code byte.
    /// </summary>
    public static ushort WriteLEN(byte nExtLenCode, ushort wLen, ref byte[] aBuf, ref ushort wBufNdx)
    {
      ushort wCount = (ushort) (1 + (nExtLenCode & STMP.Len.CNT_MASK));
      aBuf[wBufNdx] = nExtLenCode;
      switch (nExtLenCode)
      {
        case STMP.Len.EXT_0:
          aBuf[wBufNdx] = (byte) (wLen & 0xFF);
          break;
        case STMP.Len.EXT_1:
          aBuf[wBufNdx + 1] = (byte) (wLen & 0xFF);
          break;
        case STMP.Len.EXT_2:
          aBuf[wBufNdx + 1] = (byte) (wLen >> 8 & 0xFF);
          aBuf[wBufNdx + 2] = (byte) (wLen & 0xFF);
          break;
        case STMP.Len.EXT_3:
          aBuf[wBufNdx + 1] = (byte) (wLen >> 16 & 0xFF);
          aBuf[wBufNdx + 2] = (byte) (wLen >> 8 & 0xFF);
          aBuf[wBufNdx + 3] = (byte) (wLen & 0xFF);
          break;
        case STMP.Len.EXT_4:
          aBuf[wBufNdx + 1] = (byte) (wLen >> 24 & 0xFF);
          aBuf[wBufNdx + 2] = (byte) (wLen >> 16 & 0xFF);
          aBuf[wBufNdx + 3] = (byte) (wLen >> 8 & 0xFF);
          aBuf[wBufNdx + 4] = (byte) (wLen & 0xFF);
          break;
      }
      wBufNdx += wCount;
      return wCount;
    }

    /// <summary>
    /// Integers go out in two's complement, so a positive value whose top encoded bit is set, such
    /// as 200, gets a leading zero byte whether or not it is marked unsigned.
    /// </summary>
    public static ushort EncodeINT(byte nDataType, int in_lVal, ref byte[] aBuf, ref ushort wBufNdx, bool bIsUnsigned)
    {
      byte[] aBytes = new byte[4];
      ushort wLenNdx = (ushort) (wBufNdx + 1);
      int lVal = in_lVal;
      // Negative values shift to -1 here, so only 0 to 255 take this short path, written as the
      // type, length 1 or 2, then the value.
      if (0 == lVal >> 8)
      {
        aBuf[wBufNdx] = nDataType;
        if (0 != (lVal & 128))
        {
          aBuf[wBufNdx + 1] = 2;
          aBuf[wBufNdx + 2] = 0;
          aBuf[wBufNdx + 3] = (byte) (lVal & 0xFF);
          wBufNdx += 4;
          return 4;
        }
        aBuf[wBufNdx + 1] = 1;
        aBuf[wBufNdx + 2] = (byte) (lVal & 0xFF);
        wBufNdx += 3;
        return 3;
      }
      // Splits the value into four big-endian bytes and then skips leading zero bytes, so a
      // negative value keeps all four.
      for (int i = 4; 0 < i; --i)
      {
        aBytes[i - 1] = (byte) (lVal & 0xFF);
        lVal >>= 8;
      }
      int nFirst = 0;
      while (nFirst < 4)
      {
        if (aBytes[nFirst] != 0)
        {
          ushort wLenBytes = (ushort) (4 - nFirst);
          aBuf[wBufNdx] = nDataType;
          ushort wCount;
          // A kept leading byte with its top bit set gets a zero byte in front and a length one
          // larger, so 40000 goes out as length 3, then 0, 0x9C, 0x40.
          if ((aBytes[nFirst] & 128) != 0 && 4 > wLenBytes)
          {
            wCount = (ushort) (EncodeLEN((ushort) (1 + wLenBytes), ref aBuf, ref wLenNdx) + 1);
            aBuf[wBufNdx + wCount] = 0;
            ++wCount;
          }
          else
            wCount = (ushort) (EncodeLEN(wLenBytes, ref aBuf, ref wLenNdx) + 1);
          Buffer.BlockCopy(aBytes, nFirst, aBuf, wBufNdx + wCount, wLenBytes);
          ushort wTotal = (ushort) (wCount + wLenBytes);
          wBufNdx += wTotal;
          return wTotal;
        }
        ++nFirst;
      }
      return 0;
    }

    /// <summary>
    /// Writes the type byte, the length of aStr, then its raw bytes.
    /// </summary>
    public static ushort EncodeSTR(byte nDataType, byte[] aStr, ref byte[] aBuf, ref ushort wBufNdx)
    {
      ushort wLen = (ushort) aStr.Length;
      ushort wLenNdx = (ushort) (wBufNdx + 1);
      aBuf[wBufNdx] = nDataType;
      ushort wCount = (ushort) (EncodeLEN(wLen, ref aBuf, ref wLenNdx) + 1);
      Buffer.BlockCopy(aStr, 0, aBuf, wBufNdx + wCount, wLen);
      ushort wTotal = (ushort) (wCount + wLen);
      wBufNdx += wTotal;
      return wTotal;
    }

    /// <summary>
    /// Writes only the type byte and a zero length.
    /// </summary>
    public static ushort EncodeNUL(byte nDataType, ref byte[] aBuf, ref ushort wBufNdx)
    {
      ushort wLenNdx = (ushort) (wBufNdx + 1);
      aBuf[wBufNdx] = nDataType;
      ushort wTotal = (ushort) (EncodeLEN(0, ref aBuf, ref wLenNdx) + 1);
      wBufNdx += wTotal;
      return wTotal;
    }

    /// <summary>
    /// Builds the encoding in a scratch buffer and returns an exact-size copy in o_Buff, or null
    /// and 0 when nothing was encoded.
    /// </summary>
    public static ushort EncodeOID(C_OID oOID, out byte[] o_Buff)
    {
      byte[] aGroups = new byte[6];
      byte[] aEncoded = new byte[19];
      ushort wLen = 0;
      ushort wSubid = 0;
      short nTopGroup = 0;
      // The first two sub-identifiers are merged into one byte, 40*a+b, only when the result fits
      // in a byte, so 1.3 becomes 43. Otherwise each is encoded separately.
      if (1 < oOID.wLen && oOID.aSubId[0] != 0 && oOID.aSubId[1] != 0 && (oOID.aSubId[0] <= 5 && oOID.aSubId[1] < 40 || oOID.aSubId[0] == 6 && oOID.aSubId[1] < 16))
      {
        aEncoded[wLen++] = (byte) (40 * oOID.aSubId[0] + oOID.aSubId[1]);
        wSubid = 2;
      }
      for (; wSubid < oOID.wLen; ++wSubid)
      {
        int nValue = oOID.aSubId[wSubid];
        // Larger values are split into 7-bit groups, emitted most significant first, with the
        // extension bit set on every group except the last.
        if (nValue > STMP.OID.VAL_MASK)
        {
          short nGroup;
          for (nGroup = 0; nGroup < 6; ++nGroup)
          {
            aGroups[nGroup] = (byte) (nValue & STMP.OID.VAL_MASK);
            nValue >>= 7;
            if (0 == nValue)
            {
              nTopGroup = nGroup;
              break;
            }
          }
          for (nGroup = nTopGroup; 0 < nGroup; --nGroup)
            aEncoded[wLen++] = (byte) (aGroups[nGroup] | STMP.OID.EXT_MASK);
          aEncoded[wLen++] = aGroups[0];
        }
        else
        {
          aEncoded[wLen++] = (byte) nValue;
        }
      }
      if (0 == wLen)
      {
        o_Buff = null;
        return 0;
      }
      o_Buff = new byte[wLen];
      Buffer.BlockCopy(aEncoded, 0, o_Buff, 0, wLen);
      return wLen;
    }

    /// <summary>
    /// Picks the code by range: below 128 gives EXT_0, below 256 gives EXT_1 and below 65536 gives
    /// EXT_2, so 200 gives EXT_1.
    /// </summary>
    public static byte CalcExtLenCode(ushort wLen)
    {
      if (0 == (wLen & -128))
        return STMP.Len.EXT_0;
      if (0 == (wLen & -256))
        return STMP.Len.EXT_1;
      if (0 == (wLen & -65536))
        return STMP.Len.EXT_2;
      return 0 == (wLen & -16777216) ? STMP.Len.EXT_3 : STMP.Len.EXT_4;
    }

    /// <summary>
    /// 100 gives 212, and TempF2C reverses the conversion.
    /// </summary>
    public static float TempC2F(float fTempC) => fTempC * 9f / 5f + 32f;

    public static float TempF2C(float fTempF) => (fTempF - 32f) * 5f / 9f;

    /// <summary>
    /// Converts the character to UTF-8 and writes each byte as two uppercase hex digits inside the
    /// tag, so é gives [hcC3A9].
    /// </summary>
    public static string unicodeToMULTIHex(char utfChar)
    {
      string sChar = new string(utfChar, 1);
      string sHex = "[hc";
      byte[] aUnicode = Encoding.Unicode.GetBytes(sChar);
      byte[] aUtf8 = Encoding.Convert(Encoding.Unicode, Encoding.UTF8, aUnicode);
      foreach (byte nByte in aUtf8)
      {
        sHex = sHex + (nByte / 16).ToString("X");
        sHex = sHex + (nByte % 16).ToString("X");
      }
      return sHex + "]";
    }
  }
}
