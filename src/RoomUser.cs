using DorriVo.HabboHotel.GameClients;

namespace DorriVo.HabboHotel.Rooms
{
    /// <summary>
    /// A player in a room. UpdateNeeded makes the room's next cycle send the player's place.
    /// </summary>
    internal class RoomUser
    {
        internal readonly int VirtualId;
        internal int X;
        internal int Y;
        internal bool CanWalk = true;
        internal bool UpdateNeeded = true;
        private readonly GameClient Client;
        private readonly Room Room;

        internal RoomUser(int VirtualId, GameClient Client, Room Room)
        {
            this.VirtualId = VirtualId;
            this.Client = Client;
            this.Room = Room;
        }

        internal GameClient GetClient()
        {
            return Client;
        }

        internal Room GetRoom()
        {
            return Room;
        }
    }
}
