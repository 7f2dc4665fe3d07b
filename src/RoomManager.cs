/*
 * Keeps each room by id once loaded. A load reads the owner from rooms, then every item whose
 * room_id matches, turning each row into a RoomItem with ReadItem; GameClient.PlaceItem uses
 * ReadItem too, with the request's coordinates. Rooms are never dropped, so a loaded room and its
 * timer last as long as the process.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DorriVo.HabboHotel.Items;
using DorriVo.Storage;

namespace DorriVo.HabboHotel.Rooms
{
    /// <summary>
    /// Loads each room from the database the first time anyone enters it, and keeps it.
    /// </summary>
    internal class RoomManager
    {
        /// <summary>
        /// Ends at the join so callers can append their own WHERE clause; its columns are those
        /// ReadItem reads.
        /// </summary>
        internal const string ItemQuery = "SELECT items.id, items.x, items.y, items.extra_data, base_items.name, base_items.sprite_id, base_items.interaction_type FROM items JOIN base_items ON base_items.id = items.base_item";

        private readonly Dictionary<uint, Room> Rooms = new Dictionary<uint, Room>();

        /// <summary>
        /// The room with this id, or null when the rooms table has none.
        /// </summary>
        internal Room LoadRoom(uint RoomId)
        {
            // Held during the database reads, so two clients entering the same unloaded room load
            // it once; loads of other rooms wait meanwhile.
            lock (Rooms)
            {
                Room Room;
                if (Rooms.TryGetValue(RoomId, out Room))
                {
                    return Room;
                }
                using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
                {
                    dbClient.AddParamWithValue("id", RoomId);
                    DataRow Row = dbClient.query_assoc("SELECT owner_id FROM rooms WHERE id = @id");
                    if (Row == null)
                    {
                        // Not cached, so a later request for this id queries again.
                        return null;
                    }
                    Room = new Room(RoomId, Convert.ToUInt32(Row["owner_id"]));
                    // The first query cleared "id", so "room_id" is the item query's only
                    // parameter.
                    dbClient.AddParamWithValue("room_id", RoomId);
                    foreach (DataRow ItemRow in dbClient.ReadDataTable(ItemQuery + " WHERE items.room_id = @room_id").Rows)
                    {
                        RoomItem Item = ReadItem(ItemRow, Room, Convert.ToInt32(ItemRow["x"]), Convert.ToInt32(ItemRow["y"]));
                        Room.FloorItems[Item.Id] = Item;
                    }
                }
                Rooms[RoomId] = Room;
                return Room;
            }
        }

        internal static RoomItem ReadItem(DataRow Row, Room Room, int X, int Y)
        {
            // A new base item per row; items of one kind don't share it.
            Item BaseItem = new Item((string)Row["name"], Convert.ToInt32(Row["sprite_id"]), (string)Row["interaction_type"]);
            return new RoomItem(Convert.ToUInt32(Row["id"]), Room, BaseItem, X, Y, (string)Row["extra_data"]);
        }
    }
}
