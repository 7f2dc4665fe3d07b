using System;
using System.Text;

namespace DorriVo.Util
{
    /// <summary>
    /// The protocol's variable-length numbers (VL64). The first character holds 64, the sign
    /// (4), the count of characters (times 8) and the lowest two bits; each further character
    /// holds the next six bits. 0 is "H", 1 "I", 4 "PA", 18 "RD".
    /// </summary>
    internal static class WireEncoding
    {
        internal static string EncodeInt32(int Value)
        {
            int Rest = Math.Abs(Value);
            StringBuilder Chars = new StringBuilder();
            Chars.Append((char)(64 + (Rest & 3)));
            for (Rest >>= 2; Rest != 0; Rest >>= 6)
            {
                Chars.Append((char)(64 + (Rest & 63)));
            }
            Chars[0] = (char)(Chars[0] | (Chars.Length << 3) | (Value < 0 ? 4 : 0));
            return Chars.ToString();
        }

        internal static int DecodeInt32(byte[] Data, ref int Pointer)
        {
            int Count = (Data[Pointer] >> 3) & 7;
            int Value = Data[Pointer] & 3;
            for (int i = 1; i < Count; i++)
            {
                Value |= (Data[Pointer + i] & 63) << (2 + 6 * (i - 1));
            }
            bool Negative = (Data[Pointer] & 4) != 0;
            Pointer += Count;
            return Negative ? -Value : Value;
        }
    }
}
