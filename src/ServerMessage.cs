using System.Text;
using DorriVo.Util;

namespace DorriVo.Messages
{
    /// <summary>
    /// A message to a client: two base-64 characters of header, the body, and char 1.
    /// </summary>
    internal class ServerMessage
    {
        private readonly uint Header;
        private readonly StringBuilder Body = new StringBuilder();

        internal ServerMessage(uint Header)
        {
            this.Header = Header;
        }

        internal void AppendInt32(int i)
        {
            Body.Append(WireEncoding.EncodeInt32(i));
        }

        internal void AppendStringWithBreak(string s)
        {
            Body.Append(s);
            Body.Append((char)2);
        }

        internal byte[] GetBytes()
        {
            return Encoding.UTF8.GetBytes(Base64Encoding.Encode((int)Header, 2) + Body + (char)1);
        }
    }
}
