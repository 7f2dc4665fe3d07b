/*
 * Holds one room's floor items and its users, keyed by VirtualId, and a timer that broadcasts
 * users' new places. GameClient adds a user on entering and removes it on leaving or
 * disconnecting; Walk sets UpdateNeeded and the next tick sends the place. Every broadcast goes
 * through each user's GameClient.SendMessage.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using DorriVo.HabboHotel.GameClients;
using DorriVo.HabboHotel.Items;
using DorriVo.Messages;

namespace DorriVo.HabboHotel.Rooms
{
    /// <summary>
    /// A loaded room: its floor items and users, and a cycle that sends every moved user's place
    /// (header 34) about twice a second. Items and users are read from pool threads while the
    /// room changes, so both are concurrent collections.
    /// </summary>
    internal class Room
    {
        internal readonly uint RoomId;
        internal readonly uint OwnerId;
        internal volatile bool frzTimer;
        internal int frzRound;
        internal readonly ConcurrentDictionary<uint, RoomItem> FloorItems = new ConcurrentDictionary<uint, RoomItem>();
        private readonly ConcurrentDictionary<int, RoomUser> Users = new ConcurrentDictionary<int, RoomUser>();
        private int VirtualIdCounter;
        private readonly Timer CycleTimer;

        internal Room(uint RoomId, uint OwnerId)
        {
            this.RoomId = RoomId;
            this.OwnerId = OwnerId;
            // First tick 500 ms after construction, then every 500 ms on a pool thread; ticks can
            // overlap if one runs long.
            CycleTimer = new Timer(OnCycle, null, 500, 500);
        }

        internal ICollection<RoomUser> UserList
        {
            get { return Users.Values; }
        }

        internal RoomUser AddUser(GameClient Session)
        {
            // Interlocked keeps ids unique when two clients enter at once: the first user gets 1,
            // the next 2, and an id is not reused after its user leaves.
            RoomUser User = new RoomUser(Interlocked.Increment(ref VirtualIdCounter), Session, this);
            Users[User.VirtualId] = User;
            return User;
        }

        internal void RemoveUser(RoomUser User)
        {
            Users.TryRemove(User.VirtualId, out _);
        }

        /// <summary>
        /// Returns the first user whose name matches exactly, or null.
        /// </summary>
        internal RoomUser GetRoomUserByHabbo(string Username)
        {
            foreach (RoomUser User in UserList)
            {
                if (User.GetClient().GetHabbo().Username == Username)
                {
                    return User;
                }
            }
            return null;
        }

        /// <summary>
        /// Values is a snapshot, so a user added during the loop misses this message.
        /// </summary>
        internal void SendMessage(ServerMessage Message)
        {
            foreach (RoomUser User in UserList)
            {
                User.GetClient().SendMessage(Message);
            }
        }

        private void OnCycle(object State)
        {
            foreach (RoomUser User in UserList)
            {
                if (User.UpdateNeeded)
                {
                    // Cleared before sending, so a walk that arrives during the send sets it again
                    // and goes out on the next tick.
                    User.UpdateNeeded = false;
                    ServerMessage Message = new ServerMessage(34);
                    Message.AppendInt32(User.VirtualId);
                    Message.AppendInt32(User.X);
                    Message.AppendInt32(User.Y);
                    SendMessage(Message);
                }
            }
        }
    }
}
