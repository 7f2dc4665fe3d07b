using System;
using System.Data;
using System.Net.Sockets;
using System.Threading.Tasks;
using DorriVo.HabboHotel.Items;
using DorriVo.HabboHotel.Rooms;
using DorriVo.HabboHotel.Users;
using DorriVo.Messages;
using DorriVo.Storage;
using DorriVo.Util;

namespace DorriVo.HabboHotel.GameClients
{
    /// <summary>
    /// One connection of a game client. Each client message is three base-64 characters of
    /// length, then the message; requests are handled one at a time, in the order they come.
    /// </summary>
    internal class GameClient
    {
        private readonly Socket Socket;
        private Habbo Habbo;

        internal GameClient(Socket Socket)
        {
            this.Socket = Socket;
        }

        internal Habbo GetHabbo()
        {
            return Habbo;
        }

        internal async Task StartConnection()
        {
            try
            {
                using (NetworkStream Stream = new NetworkStream(Socket))
                {
                    byte[] Length = new byte[3];
                    while (true)
                    {
                        await Stream.ReadExactlyAsync(Length);
                        byte[] Data = new byte[Base64Encoding.Decode(Length, 0, 3)];
                        await Stream.ReadExactlyAsync(Data);
                        HandleMessage(new ClientMessage(Data));
                    }
                }
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Writes the message's bytes to the socket. Several threads send at once, so one
        /// message's bytes are written whole before another's; a closed connection drops them.
        /// </summary>
        internal void SendMessage(ServerMessage Message)
        {
            byte[] Data = Message.GetBytes();
            lock (Socket)
            {
                try
                {
                    Socket.Send(Data);
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        private void Disconnect()
        {
            LeaveRoom();
            Socket.Close();
        }

        private void LeaveRoom()
        {
            if (Habbo != null && Habbo.CurrentRoomUser != null)
            {
                Habbo.CurrentRoomUser.GetRoom().RemoveUser(Habbo.CurrentRoomUser);
                Habbo.CurrentRoomUser = null;
            }
        }

        private void HandleMessage(ClientMessage Message)
        {
            switch (Message.Header)
            {
                case 1:
                    Login(Message.PopFixedString());
                    break;
                case 2:
                    EnterRoom((uint)Message.PopWiredInt32());
                    break;
                case 3:
                    Walk(Message.PopWiredInt32(), Message.PopWiredInt32());
                    break;
                case 4:
                    UseItem((uint)Message.PopWiredInt32(), Message.PopWiredInt32());
                    break;
                case 5:
                    PlaceItem((uint)Message.PopWiredInt32(), Message.PopWiredInt32(), Message.PopWiredInt32());
                    break;
            }
        }

        /// <summary>
        /// Reads the player by name; an empty or unknown name closes the connection.
        /// </summary>
        private void Login(string Username)
        {
            DataRow Row;
            using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
            {
                dbClient.AddParamWithValue("username", Username);
                Row = dbClient.query_assoc("SELECT id, username FROM users WHERE username = @username");
            }
            if (Username == "" || Row == null)
            {
                Disconnect();
                return;
            }
            Habbo = new Habbo(Convert.ToUInt32(Row["id"]), (string)Row["username"]);
        }

        /// <summary>
        /// Leaves the player's room, if any, and enters this one with a new VirtualId.
        /// </summary>
        private void EnterRoom(uint RoomId)
        {
            Room Room = CaldaRia.GetRoomManager().LoadRoom(RoomId);
            if (Room == null)
            {
                return;
            }
            LeaveRoom();
            Habbo.CurrentRoomUser = Room.AddUser(this);
        }

        private void Walk(int X, int Y)
        {
            RoomUser User = Habbo.CurrentRoomUser;
            if (User != null && User.CanWalk)
            {
                User.X = X;
                User.Y = Y;
                User.UpdateNeeded = true;
            }
        }

        /// <summary>
        /// Triggers an item of the player's room; the room's owner has rights.
        /// </summary>
        private void UseItem(uint ItemId, int Request)
        {
            RoomUser User = Habbo.CurrentRoomUser;
            RoomItem Item;
            if (User != null && User.GetRoom().FloorItems.TryGetValue(ItemId, out Item) && Item.Interactor != null)
            {
                Item.Interactor.OnTrigger(this, Item, Request, User.GetRoom().OwnerId == Habbo.Id);
            }
        }

        /// <summary>
        /// The room's owner puts an item of theirs that is in no room into the room at X, Y.
        /// </summary>
        private void PlaceItem(uint ItemId, int X, int Y)
        {
            RoomUser User = Habbo.CurrentRoomUser;
            if (User == null || User.GetRoom().OwnerId != Habbo.Id)
            {
                return;
            }
            using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
            {
                dbClient.AddParamWithValue("id", ItemId);
                dbClient.AddParamWithValue("user_id", Habbo.Id);
                DataRow Row = dbClient.query_assoc(RoomManager.ItemQuery + " WHERE items.id = @id AND items.user_id = @user_id AND items.room_id = 0");
                if (Row == null)
                {
                    return;
                }
                RoomItem Item = RoomManager.ReadItem(Row, User.GetRoom(), X, Y);
                if (Item.Interactor != null)
                {
                    Item.Interactor.OnPlace(this, Item);
                }
                dbClient.AddParamWithValue("id", ItemId);
                dbClient.AddParamWithValue("room_id", User.GetRoom().RoomId);
                dbClient.AddParamWithValue("x", X);
                dbClient.AddParamWithValue("y", Y);
                dbClient.AddParamWithValue("extra_data", Item.ExtraData);
                dbClient.ExecuteQuery("UPDATE items SET room_id = @room_id, x = @x, y = @y, extra_data = @extra_data WHERE id = @id");
                User.GetRoom().FloorItems[Item.Id] = Item;
            }
        }
    }
}
