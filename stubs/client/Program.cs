// Stand-in for the game client, a whole program that can't be had here: it sends the requests
// typed or piped on standard input, one a line, as the client messages the server reads, and
// prints each message that the server sends as its header number and body.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DorriVo.Util;

namespace DorriVo.Stubs
{
    internal static class Program
    {
        private static NetworkStream Stream;

        internal static void Main(string[] Args)
        {
            if (Args.Length != 2)
            {
                Console.WriteLine("usage: Client HOST PORT, then one command a line: login NAME, room ID, walk X Y, use ITEM REQUEST, place ITEM X Y, wait SECONDS, quit");
                return;
            }
            Stream = new TcpClient(Args[0], int.Parse(Args[1])).GetStream();
            new Thread(Print) { IsBackground = true }.Start();
            string Line;
            while ((Line = Console.ReadLine()) != null)
            {
                string[] Words = Line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                switch (Words.Length > 0 ? Words[0] : "")
                {
                    case "login":
                        string Name = Words.Length > 1 ? Words[1] : "";
                        Send(1, Base64Encoding.Encode(Encoding.UTF8.GetByteCount(Name), 2) + Name);
                        break;
                    case "room":
                        Send(2, Words[1]);
                        break;
                    case "walk":
                        Send(3, Words[1], Words[2]);
                        break;
                    case "use":
                        Send(4, Words[1], Words[2]);
                        break;
                    case "place":
                        Send(5, Words[1], Words[2], Words[3]);
                        break;
                    case "wait":
                        Thread.Sleep((int)(double.Parse(Words[1]) * 1000));
                        break;
                    case "quit":
                        return;
                    default:
                        Console.WriteLine("unknown command: " + Line);
                        break;
                }
            }
        }

        /// <summary>
        /// Sends a message: the length, the header, then the body; each number given as text goes
        /// out as VL64, a body already encoded goes out as it is.
        /// </summary>
        private static void Send(int Header, params string[] Values)
        {
            StringBuilder Message = new StringBuilder(Base64Encoding.Encode(Header, 2));
            foreach (string Value in Values)
            {
                int Number;
                Message.Append(int.TryParse(Value, out Number) ? WireEncoding.EncodeInt32(Number) : Value);
            }
            byte[] Body = Encoding.UTF8.GetBytes(Message.ToString());
            byte[] Data = Encoding.UTF8.GetBytes(Base64Encoding.Encode(Body.Length, 3));
            try
            {
                Stream.Write(Data, 0, Data.Length);
                Stream.Write(Body, 0, Body.Length);
            }
            catch (IOException)
            {
                Closed();
            }
        }

        private static void Print()
        {
            StringBuilder Message = new StringBuilder();
            int b;
            while ((b = Read()) >= 0)
            {
                if (b != 1)
                {
                    Message.Append(b < 32 ? "[" + b + "]" : ((char)b).ToString());
                    continue;
                }
                string Text = Message.ToString();
                Message.Clear();
                Console.WriteLine(Base64Encoding.Decode(Encoding.ASCII.GetBytes(Text.Substring(0, 2)), 0, 2) + " " + Text.Substring(2));
            }
            Closed();
        }

        /// <summary>
        /// Reads a byte, or -1 once the server has closed or reset the connection.
        /// </summary>
        private static int Read()
        {
            try
            {
                return Stream.ReadByte();
            }
            catch (IOException)
            {
                return -1;
            }
        }

        /// <summary>
        /// The server closed or reset the connection: says so once and ends the stand-in.
        /// </summary>
        private static void Closed()
        {
            lock (Stream)
            {
                Console.WriteLine("(connection closed)");
                Environment.Exit(0);
            }
        }
    }
}
