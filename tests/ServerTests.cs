/*
 * Exercises the server end to end with two players: entering a room, walking, placing an item from
 * the inventory, using items, and the owner-only limits on placing and setting. A second test
 * checks that an unknown username loses its connection. Rows are written up front, and the
 * assertions wait on messages, on the room's FloorItems and on database rows, because the server
 * handles each message in its own time.
 */
using System.Data;
using DorriVo.HabboHotel.Rooms;
using DorriVo.Util;
using Xunit;

namespace DorriVo.Tests
{
    public class ServerTests
    {
        [Fact]
        public void PlayerEntersWalksPlacesAndUsesItems()
        {
            TestPlayer.Sql("REPLACE INTO users (id, username) VALUES (11, 'ada'), (12, 'ben')");
            TestPlayer.Sql("REPLACE INTO rooms (id, owner_id) VALUES (1, 11), (2, 11)");
            // Items 101 and 103 have room 0 and start outside any room, while 102 is already
            // placed in room 1.
            TestPlayer.Sql("REPLACE INTO items (id, user_id, room_id, base_item, x, y, extra_data) VALUES (101, 11, 0, 8, 0, 0, ''), (102, 11, 1, 37, 1, 1, ''), (103, 12, 0, 8, 0, 0, '')");
            using (TestPlayer Ada = new TestPlayer("ada"))
            using (TestPlayer Ben = new TestPlayer("ben"))
            {
                Room Room = Ada.Enter(1);
                string Id = WireEncoding.EncodeInt32(Ada.User.VirtualId);
                Assert.NotNull(Ada.Next(34, Id + "HH"));
                Ada.Send(3, 3, 4);
                Assert.NotNull(Ada.Next(34, Id + "KPA"));

                // Places 101 at 5,6. The server writes room 1, the position and the state '0' to
                // the row.
                Ada.Send(5, 101, 5, 6);
                TestPlayer.WaitFor(() => Room.FloorItems.ContainsKey(101));
                Assert.Equal("0", Room.FloorItems[101].ExtraData);
                DataRow Row = TestPlayer.Row("SELECT room_id, x, y, extra_data FROM items WHERE id = 101");
                Assert.Equal("1 5 6 0", Row[0] + " " + Row[1] + " " + Row[2] + " " + Row[3]);
                Ada.Send(4, 101, 2);
                Assert.Equal("QY30\u0002", Ada.Next(88));
                Ada.Send(4, 102, 0);
                Assert.Equal("HQAHYwKRY", Ada.Next(651));

                // Ben is no owner: he can neither place his counter nor set Ada's.
                Ben.Enter(1);
                Ben.Send(5, 103, 1, 1);
                Ben.Send(4, 101, 2);
                Assert.Null(Ben.Next(88, null, 500));
                Assert.False(Room.FloorItems.ContainsKey(103));

                // Moving Ada to room 2 takes her out of room 1. Her use of 101 from there is then
                // ignored, and its value stays at 30.
                Ada.Enter(2);
                Assert.Null(Room.GetRoomUserByHabbo("ada"));
                Ada.Send(4, 101, 2);
                Assert.Null(Ada.Next(88, null, 500));
                Assert.Equal("30", Room.FloorItems[101].ExtraData);

                // Closing Ben's connection must take his user out of the room.
                Ben.Dispose();
                TestPlayer.WaitFor(() => Room.GetRoomUserByHabbo("ben") == null);
            }
        }

        [Fact]
        public void UnknownNameClosesTheConnection()
        {
            using (TestPlayer Nobody = new TestPlayer("nobody"))
            {
                TestPlayer.WaitFor(() => Nobody.Closed);
            }
        }
    }
}
