/*
 * Drives the server from the tests over TCP. The first player or Sql call starts the server once,
 * and each player connects on loopback and logs in with its username. A background thread splits
 * the incoming bytes into messages, which it queues for Next to read. Send frames client messages
 * with length prefixes, Enter waits until the server has the user in the loaded room, and WaitFor
 * polls state that the server changes on its own threads.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DorriVo.HabboHotel.Rooms;
using DorriVo.Storage;
using DorriVo.Util;
using Xunit;

namespace DorriVo.Tests
{
    /// <summary>
    /// A player's end of a loopback connection to the server that the tests start once: it sends
    /// client messages and collects what the server sends, as (header, body) pairs.
    /// </summary>
    internal sealed class TestPlayer : IDisposable
    {
        /// <summary>
        /// Lazy runs Initialize only on the first read of Value and makes concurrent callers wait
        /// for it, so all tests share one server.
        /// </summary>
        private static readonly Lazy<bool> Server = new Lazy<bool>(() => { CaldaRia.Initialize(); return true; });
        private readonly TcpClient Client;
        /// <summary>
        /// ReadLoop fills this queue and Next drains it. A message that Next skips is taken out and
        /// is gone for later calls.
        /// </summary>
        private readonly BlockingCollection<(int Header, string Body)> Received = new BlockingCollection<(int, string)>();
        internal readonly string Username;
        internal RoomUser User;
        /// <summary>
        /// This field is volatile because ReadLoop sets it on its own thread while the tests poll
        /// it.
        /// </summary>
        internal volatile bool Closed;

        internal TestPlayer(string Username)
        {
            // Reading Value starts the server before its port is looked up.
            _ = Server.Value;
            this.Username = Username;
            Client = new TcpClient("127.0.0.1", int.Parse(CaldaRia.Configuration["game.tcp.port"]));
            // The reader is a background thread, so a connection left open does not keep the test
            // process alive.
            new Thread(ReadLoop) { IsBackground = true }.Start();
            // The first message logs in by name. An unknown name makes the server close the
            // connection.
            Send(1, Username);
        }

        /// <summary>
        /// Runs SQL of the tests' own, with no values from outside it.
        /// </summary>
        internal static void Sql(string Query)
        {
            _ = Server.Value;
            using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
            {
                dbClient.ExecuteQuery(Query);
            }
        }

        internal static DataRow Row(string Query)
        {
            using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
            {
                return dbClient.query_assoc(Query);
            }
        }

        internal Room Enter(uint RoomId)
        {
            Send(2, (int)RoomId);
            Room Room = null;
            // Both the loaded room and this player's RoomUser must exist. User is set inside the
            // condition and kept for later checks on position and client.
            WaitFor(() => (Room = CaldaRia.GetRoomManager().LoadRoom(RoomId)) != null && (User = Room.GetRoomUserByHabbo(Username)) != null);
            return Room;
        }

        internal void Send(int Header, params object[] Values)
        {
            // The header is written as two base64 digits. Each string value follows as a two-digit
            // length and then its text, and any other value is cast to int and wire-encoded. The
            // whole message is then prefixed with its length in three digits.
            StringBuilder Message = new StringBuilder(Base64Encoding.Encode(Header, 2));
            foreach (object Value in Values)
            {
                Message.Append(Value is string s ? Base64Encoding.Encode(s.Length, 2) + s : WireEncoding.EncodeInt32((int)Value));
            }
            byte[] Data = Encoding.UTF8.GetBytes(Base64Encoding.Encode(Message.Length, 3) + Message);
            Client.GetStream().Write(Data, 0, Data.Length);
        }

        /// <summary>
        /// The body of the next message with this header (and this body, when one is given),
        /// skipping others; null when none comes in time.
        /// </summary>
        internal string Next(int Header, string Body = null, int Milliseconds = 20000)
        {
            (int Header, string Body) Message;
            DateTime End = DateTime.Now.AddMilliseconds(Milliseconds);
            // Each wait uses only the time left until End, never below zero, so the whole call
            // stays within Milliseconds however many messages it skips.
            while (Received.TryTake(out Message, Math.Max(0, (int)(End - DateTime.Now).TotalMilliseconds)))
            {
                if (Message.Header == Header && (Body == null || Message.Body == Body))
                {
                    return Message.Body;
                }
            }
            return null;
        }

        internal static void WaitFor(Func<bool> Condition)
        {
            // Polls up to 400 times at 50 ms, about 20 seconds, then asserts once more, so a
            // condition that never holds fails the test.
            for (int i = 0; i < 400 && !Condition(); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(Condition());
        }

        private void ReadLoop()
        {
            StringBuilder Message = new StringBuilder();
            try
            {
                int b;
                while ((b = Client.GetStream().ReadByte()) >= 0)
                {
                    // Byte 1 ends a message. Its first two characters are the header in base64,
                    // and the rest is the body.
                    if (b != 1)
                    {
                        // Each byte is widened to a char on its own, so only single-byte text
                        // arrives intact.
                        Message.Append((char)b);
                        continue;
                    }
                    string Text = Message.ToString();
                    Message.Clear();
                    Received.Add((Base64Encoding.Decode(Encoding.ASCII.GetBytes(Text.Substring(0, 2)), 0, 2), Text.Substring(2)));
                }
            }
            catch (Exception)
            {
            }
            // Reached when the stream ends or a read fails, for example after Dispose or when the
            // server closes the connection.
            Closed = true;
        }

        public void Dispose()
        {
            // Closing the client ends ReadLoop, which then sets Closed.
            Client.Close();
        }
    }
}
