using System;
using System.Text;

namespace NorviTra.NTCIP
{
  public class N_Utils
  {
    public static ushort DecodeLEN(byte[] aBuf, ushort wBufNdx, out ushort wByteCnt)
    {
      bool flag = ((int) aBuf[(int) wBufNdx] & 128) != 0;
      ushort len = (ushort) ((uint) aBuf[(int) wBufNdx] & (uint) sbyte.MaxValue);
      wByteCnt = (ushort) 1;
      if (!flag)
        return len;
      wByteCnt += len;
      return (ushort) DecodeINT(aBuf, ++wBufNdx, len, false);
    }

    public static int DecodeINT(byte[] aBuf, ushort wBufNdx, ushort wLen, bool bSign)
    {
      if (wLen == (ushort) 0)
        return -1;
      uint num = (uint) aBuf[(int) wBufNdx];
      if (bSign && ((int) aBuf[(int) wBufNdx] & 128) != 0)
        num += 4294967040U;
      for (int index = (int) wBufNdx + 1; index < (int) wBufNdx + (int) wLen; ++index)
      {
        num <<= 8;
        num += (uint) aBuf[index];
      }
      return (int) num;
    }

    public static ushort DecodeOID(byte[] aBuf, ushort wBufNdx, ushort wLen, NorviTra.API.C_OID oOID)
    {
      if (wLen == (ushort) 0)
      {
        oOID.aSubid[0] = (ushort) 0;
        return 0;
      }
      ushort wNumSubids = 0;
      byte nFirst = aBuf[(int) wBufNdx];
      if (nFirst > (byte) 40)
      {
        oOID.aSubid[0] = (ushort) ((int) nFirst / 40);
        oOID.aSubid[1] = (ushort) ((int) nFirst % 40);
        wNumSubids = (ushort) 2;
      }
      else
      {
        oOID.aSubid[0] = (ushort) nFirst;
        wNumSubids = (ushort) 1;
      }
      for (int index = (int) wBufNdx + 1; index < (int) wBufNdx + (int) wLen; ++index)
      {
        if (((int) aBuf[index] & 128) == 0)
        {
          oOID.aSubid[(int) wNumSubids++] = (ushort) aBuf[index];
        }
        else
        {
          ushort wVal = (ushort) (((int) aBuf[index] & (int) sbyte.MaxValue) << 7);
          byte nByte;
          while (((int) (nByte = aBuf[++index]) & 128) != 0)
            wVal = (ushort) (((int) wVal + ((int) nByte & (int) sbyte.MaxValue)) << 7);
          wVal = (ushort) ((int) wVal + ((int) nByte & (int) sbyte.MaxValue));
          oOID.aSubid[(int) wNumSubids++] = wVal;
        }
      }
      return wNumSubids;
    }

    public static ushort EncodeLEN(ushort wLen, ref byte[] aBuf, ref ushort wBufNdx)
    {
      byte nExtLenCode = N_Utils.CalcExtLenCode(wLen);
      return N_Utils.WriteLEN(nExtLenCode, wLen, ref aBuf, ref wBufNdx);
    }

    public static ushort WriteLEN(byte nExtLenCode, ushort wLen, ref byte[] aBuf, ref ushort wBufNdx)
    {
      ushort num = (ushort) (1 + ((uint) nExtLenCode & (uint) sbyte.MaxValue));
      aBuf[(int) wBufNdx] = nExtLenCode;
      switch (nExtLenCode)
      {
        case 128:
          aBuf[(int) wBufNdx] = (byte) ((uint) wLen & (uint) byte.MaxValue);
          break;
        case 129:
          aBuf[(int) wBufNdx + 1] = (byte) ((uint) wLen & (uint) byte.MaxValue);
          break;
        case 130:
          aBuf[(int) wBufNdx + 1] = (byte) ((int) wLen >> 8 & (int) byte.MaxValue);
          aBuf[(int) wBufNdx + 2] = (byte) ((uint) wLen & (uint) byte.MaxValue);
          break;
        case 131:
          aBuf[(int) wBufNdx + 1] = (byte) ((int) wLen >> 16 & (int) byte.MaxValue);
          aBuf[(int) wBufNdx + 2] = (byte) ((int) wLen >> 8 & (int) byte.MaxValue);
          aBuf[(int) wBufNdx + 3] = (byte) ((uint) wLen & (uint) byte.MaxValue);
          break;
        case 132:
          aBuf[(int) wBufNdx + 1] = (byte) ((int) wLen >> 24 & (int) byte.MaxValue);
          aBuf[(int) wBufNdx + 2] = (byte) ((int) wLen >> 16 & (int) byte.MaxValue);
          aBuf[(int) wBufNdx + 3] = (byte) ((int) wLen >> 8 & (int) byte.MaxValue);
          aBuf[(int) wBufNdx + 4] = (byte) ((uint) wLen & (uint) byte.MaxValue);
          break;
      }
      wBufNdx += num;
      return num;
    }

    /// <summary>
    /// Integers go out in two's complement, so a positive value whose top encoded bit is set, such
    /// as 200, gets a leading zero byte whether or not it is marked unsigned.
    /// </summary>
    public static ushort EncodeINT(byte nDataType, int in_lVal, ref byte[] aBuf, ref ushort wBufNdx, bool bIsUnsigned)
    {
      byte[] aBytes = new byte[4];
      ushort wLenNdx = (ushort) ((uint) wBufNdx + 1U);
      int lVal = in_lVal;
      if (0 == lVal >> 8)
      {
        aBuf[(int) wBufNdx] = nDataType;
        if (0 != (lVal & 128))
        {
          aBuf[(int) wBufNdx + 1] = (byte) 2;
          aBuf[(int) wBufNdx + 2] = (byte) 0;
          aBuf[(int) wBufNdx + 3] = (byte) ((uint) lVal & (uint) byte.MaxValue);
          wBufNdx += (ushort) 4;
          return 4;
        }
        aBuf[(int) wBufNdx + 1] = (byte) 1;
        aBuf[(int) wBufNdx + 2] = (byte) ((uint) lVal & (uint) byte.MaxValue);
        wBufNdx += (ushort) 3;
        return 3;
      }
      for (int index = 4; 0 < index; --index)
      {
        aBytes[index - 1] = (byte) ((uint) lVal & (uint) byte.MaxValue);
        lVal >>= 8;
      }
      int nFirst = 0;
      while (nFirst < 4)
      {
        if ((int) aBytes[nFirst] != 0)
        {
          ushort lenBytes = (ushort) (4 - nFirst);
          aBuf[(int) wBufNdx] = nDataType;
          ushort wCount;
          if (((int) aBytes[nFirst] & 128) != 0 && 4 > (int) lenBytes)
          {
            wCount = (ushort) ((uint) N_Utils.EncodeLEN((ushort) (1 + (int) lenBytes), ref aBuf, ref wLenNdx) + 1U);
            aBuf[(int) wBufNdx + (int) wCount] = (byte) 0;
            ++wCount;
          }
          else
            wCount = (ushort) ((uint) N_Utils.EncodeLEN(lenBytes, ref aBuf, ref wLenNdx) + 1U);
          Buffer.BlockCopy((Array) aBytes, nFirst, (Array) aBuf, (int) wBufNdx + (int) wCount, (int) lenBytes);
          ushort wTotal = (ushort) ((uint) wCount + (uint) lenBytes);
          wBufNdx += wTotal;
          return wTotal;
        }
        ++nFirst;
      }
      return 0;
    }

    public static ushort EncodeSTR(byte nDataType, byte[] aStr, ref byte[] aBuf, ref ushort wBufNdx)
    {
      ushort length = (ushort) aStr.Length;
      ushort wLenNdx = (ushort) ((uint) wBufNdx + 1U);
      aBuf[(int) wBufNdx] = nDataType;
      ushort wCount = (ushort) ((uint) N_Utils.EncodeLEN(length, ref aBuf, ref wLenNdx) + 1U);
      Buffer.BlockCopy((Array) aStr, 0, (Array) aBuf, (int) wBufNdx + (int) wCount, (int) length);
      ushort wTotal = (ushort) ((uint) wCount + (uint) length);
      wBufNdx += wTotal;
      return wTotal;
    }

    public static ushort EncodeNUL(byte nDataType, ref byte[] aBuf, ref ushort wBufNdx)
    {
      ushort wLenNdx = (ushort) ((uint) wBufNdx + 1U);
      aBuf[(int) wBufNdx] = nDataType;
      ushort wTotal = (ushort) ((uint) N_Utils.EncodeLEN((ushort) 0, ref aBuf, ref wLenNdx) + 1U);
      wBufNdx += wTotal;
      return wTotal;
    }

    public static ushort EncodeOID(NorviTra.API.C_OID oOID, out byte[] o_Buff)
    {
      byte[] aGroups = new byte[6];
      byte[] aEncoded = new byte[19];
      ushort length = 0;
      ushort wSubid = 0;
      short nTopGroup = 0;
      if (1 < oOID.wLen && (int) oOID.aSubid[0] != 0 && (int) oOID.aSubid[1] != 0 && ((int) oOID.aSubid[0] <= 5 && (int) oOID.aSubid[1] < 40 || (int) oOID.aSubid[0] == 6 && (int) oOID.aSubid[1] < 16))
      {
        aEncoded[(int) length++] = (byte) (40 * (int) oOID.aSubid[0] + (int) oOID.aSubid[1]);
        wSubid = (ushort) 2;
      }
      for (; (int) wSubid < (int) oOID.wLen; ++wSubid)
      {
        int nValue = (int) oOID.aSubid[(int) wSubid];
        if (nValue > (int) sbyte.MaxValue)
        {
          short index;
          for (index = 0; index < (short) 6; ++index)
          {
            aGroups[(int) index] = (byte) ((uint) nValue & (uint) sbyte.MaxValue);
            nValue >>= 7;
            if (0 == nValue)
            {
              nTopGroup = index;
              break;
            }
          }
          for (index = nTopGroup; 0 < (int) index; --index)
            aEncoded[(int) length++] = (byte) ((int) aGroups[(int) index] | 128);
          aEncoded[(int) length++] = aGroups[0];
        }
        else
        {
          aEncoded[(int) length++] = (byte) nValue;
        }
      }
      if (0 == length)
      {
        o_Buff = (byte[]) null;
        return 0;
      }
      o_Buff = new byte[(int) length];
      Buffer.BlockCopy((Array) aEncoded, 0, (Array) o_Buff, 0, (int) length);
      return length;
    }

    public static byte CalcExtLenCode(ushort wLen)
    {
      if (0 == ((int) wLen & -128))
        return 128;
      if (0 == ((int) wLen & -256))
        return 129;
      if (0 == ((int) wLen & -65536))
        return 130;
      return 0 == ((int) wLen & -16777216) ? (byte) 131 : (byte) 132;
    }

    public static float TempC2F(float fTempC) => fTempC * 9f / 5f + 32f;

    public static float TempF2C(float fTempF) => (fTempF - 32f) * 5f / 9f;

    public static string unicodeToMULTIHex(char utfChar)
    {
      string sChar = new string(utfChar, 1);
      string sHex = "[hc";
      byte[] bytes = Encoding.Unicode.GetBytes(sChar);
      byte[] aUtf8 = Encoding.Convert(Encoding.Unicode, Encoding.UTF8, bytes);
      foreach (byte nByte in aUtf8)
      {
        sHex = sHex + ((int) nByte / 16).ToString("X");
        sHex = sHex + ((int) nByte % 16).ToString("X");
      }
      return sHex + "]";
    }
  }
}
