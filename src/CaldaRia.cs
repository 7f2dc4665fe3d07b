/*
 * Reads key=value settings, builds the database and room managers, then listens on TCP and hands
 * each accepted socket to a new GameClient. Other classes reach the shared database and rooms
 * through the static getters, so Initialize must run first; until then both return null. Accepting
 * runs on a pool thread, and each client's read loop runs on its own without being awaited.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using DorriVo.HabboHotel.GameClients;
using DorriVo.HabboHotel.Rooms;
using DorriVo.Storage;

namespace DorriVo
{
    /// <summary>
    /// The server: reads settings.ini beside the program, opens the database and listens for
    /// game clients.
    /// </summary>
    internal static class CaldaRia
    {
        internal static readonly Dictionary<string, string> Configuration = new Dictionary<string, string>();
        private static DatabaseManager DatabaseManager;
        private static RoomManager RoomManager;
        private static TcpListener Listener;

        internal static void Initialize()
        {
            foreach (string Line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "settings.ini")))
            {
                // A line with no '=' or starting with '=' is skipped. The value is everything
                // after the first '=', so "db.password=a=b" gives "a=b". A repeated key keeps its
                // last value.
                int Split = Line.IndexOf('=');
                if (Split > 0)
                {
                    Configuration[Line.Substring(0, Split).Trim()] = Line.Substring(Split + 1).Trim();
                }
            }
            // A missing key throws KeyNotFoundException and a bad number throws FormatException,
            // so Initialize stops before listening.
            DatabaseManager = new DatabaseManager(Configuration["db.hostname"], uint.Parse(Configuration["db.port"]),
                Configuration["db.username"], Configuration["db.password"], Configuration["db.name"]);
            RoomManager = new RoomManager();
            Listener = new TcpListener(IPAddress.Parse(Configuration["game.tcp.bindip"]), int.Parse(Configuration["game.tcp.port"]));
            Listener.Start();
            Console.WriteLine("Listening for game clients on " + Listener.LocalEndpoint);
            // Started on a pool thread so that Initialize returns.
            Task.Run(AcceptClients);
        }

        internal static DatabaseManager GetDatabase()
        {
            return DatabaseManager;
        }

        internal static RoomManager GetRoomManager()
        {
            return RoomManager;
        }

        private static async Task AcceptClients()
        {
            while (true)
            {
                Socket Socket = await Listener.AcceptSocketAsync();
                // Not awaited, so the next accept doesn't wait for this client; StartConnection's
                // finally closes the socket itself.
                _ = new GameClient(Socket).StartConnection();
            }
        }
    }
}
