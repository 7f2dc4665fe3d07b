namespace DorriVo.Util
{
    /// <summary>
    /// The protocol's fixed-width numbers: each character carries six bits as 64 plus their value,
    /// most significant first. Headers take two characters, a client message's length three.
    /// </summary>
    internal static class Base64Encoding
    {
        internal static string Encode(int Value, int Length)
        {
            char[] Chars = new char[Length];
            for (int i = 0; i < Length; i++)
            {
                Chars[i] = (char)(64 + ((Value >> (6 * (Length - 1 - i))) & 63));
            }
            return new string(Chars);
        }

        internal static int Decode(byte[] Data, int Offset, int Length)
        {
            int Value = 0;
            for (int i = Offset; i < Offset + Length; i++)
            {
                Value = (Value << 6) | (Data[i] - 64);
            }
            return Value;
        }
    }
}
