using System.Text;
using DorriVo.Util;

namespace DorriVo.Messages
{
    /// <summary>
    /// A message from a client, without its length: two base-64 characters of header, then a
    /// body of VL64 numbers and strings that carry two base-64 characters of length.
    /// </summary>
    internal class ClientMessage
    {
        internal readonly int Header;
        private readonly byte[] Data;
        private int Pointer = 2;

        internal ClientMessage(byte[] Data)
        {
            this.Data = Data;
            Header = Base64Encoding.Decode(Data, 0, 2);
        }

        internal int PopWiredInt32()
        {
            return WireEncoding.DecodeInt32(Data, ref Pointer);
        }

        internal string PopFixedString()
        {
            int Length = Base64Encoding.Decode(Data, Pointer, 2);
            string s = Encoding.UTF8.GetString(Data, Pointer + 2, Length);
            Pointer += 2 + Length;
            return s;
        }
    }
}
