/*
 * Ties a floor item to its room and base item and picks its interactor once, from the interaction
 * type. ExtraData is the item's changeable state: interactors change it, then call UpdateState to
 * save it, send it, or both.
 */
using DorriVo.HabboHotel.Items.Interactors;
using DorriVo.HabboHotel.Rooms;
using DorriVo.Messages;
using DorriVo.Storage;

namespace DorriVo.HabboHotel.Items
{
    /// <summary>
    /// An item on a room's floor. Its interactor comes from its base item's interaction type.
    /// </summary>
    internal class RoomItem
    {
        internal readonly uint Id;
        /// <summary>
        /// Changing this alone neither saves nor sends anything; UpdateState does that.
        /// </summary>
        internal string ExtraData;
        /// <summary>
        /// Set once in the constructor; a new place needs a new RoomItem.
        /// </summary>
        internal int GetX { get; }
        internal int GetY { get; }
        internal readonly FurniInteractor Interactor;
        private readonly Room Room;
        private readonly Item BaseItem;

        internal RoomItem(uint Id, Room Room, Item BaseItem, int X, int Y, string ExtraData)
        {
            this.Id = Id;
            this.Room = Room;
            this.BaseItem = BaseItem;
            GetX = X;
            GetY = Y;
            this.ExtraData = ExtraData;
            // Each item gets its own interactor. Any other type leaves Interactor null, and
            // GameClient then skips OnPlace and OnTrigger.
            switch (BaseItem.InteractionType)
            {
                case "freeze_counter":
                    Interactor = new InteractorFreezeCounter();
                    break;
                case "freeze_tile":
                    Interactor = new InteractorFreezeTile();
                    break;
                case "freeze_gate":
                    Interactor = new InteractorFreezeGate();
                    break;
                case "wired":
                    Interactor = new Interactorwired();
                    break;
            }
        }

        internal Room GetRoom()
        {
            return Room;
        }

        internal Item GetBaseItem()
        {
            return BaseItem;
        }

        /// <summary>
        /// Saves ExtraData into the item's row, and sends the room the item's id and ExtraData
        /// (header 88).
        /// </summary>
        internal void UpdateState(bool inDb, bool inRoom)
        {
            // Opens its own connection each call. Both flags false does nothing; both true saves
            // first, then sends.
            if (inDb)
            {
                using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
                {
                    dbClient.AddParamWithValue("id", Id);
                    dbClient.AddParamWithValue("extra_data", ExtraData);
                    dbClient.ExecuteQuery("UPDATE items SET extra_data = @extra_data WHERE id = @id");
                }
            }
            if (inRoom)
            {
                ServerMessage Message = new ServerMessage(88);
                Message.AppendInt32((int)Id);
                // A null ExtraData appends nothing, so only the terminating char 2 goes out.
                Message.AppendStringWithBreak(ExtraData);
                Room.SendMessage(Message);
            }
        }
    }
}
