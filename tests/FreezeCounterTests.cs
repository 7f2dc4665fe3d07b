/*
 * Checks, over live connections to the test server, how the item at 0,0 behaves when used: one
 * test steps its duration value through a fixed list and checks that a user without rights changes
 * nothing, and the other starts, stops and restarts rounds and checks how the room's other floor
 * items are reset. Each test first writes its own users, room and items with REPLACE, so a rerun
 * starts from the same rows. It then enters the room and drives the server by sending messages and
 * waiting on replies or room state.
 */
using System.Diagnostics;
using DorriVo.HabboHotel.Rooms;
using DorriVo.Util;
using Xunit;

namespace DorriVo.Tests
{
    public class FreezeCounterTests
    {
        [Fact]
        public void DurationStepsThroughTheListAndNeedsRights()
        {
            TestPlayer.Sql("REPLACE INTO users (id, username) VALUES (31, 'cara'), (32, 'dan')");
            TestPlayer.Sql("REPLACE INTO rooms (id, owner_id) VALUES (3, 31)");
            TestPlayer.Sql("REPLACE INTO items (id, user_id, room_id, base_item, x, y, extra_data) VALUES (301, 31, 3, 8, 0, 0, '0')");
            using (TestPlayer Cara = new TestPlayer("cara"))
            using (TestPlayer Dan = new TestPlayer("dan"))
            {
                Room Room = Cara.Enter(3);
                Dan.Enter(3);
                // Each send with value 2 moves the stored duration to the next entry. Starting
                // from '0', the eight sends go 30, 60, 120 and on to 600, then wrap back to 0, so
                // the loop ends on the value it started from.
                foreach (string Seconds in new[] { "30", "60", "120", "180", "240", "300", "600", "0" })
                {
                    Cara.Send(4, 301, 2);
                    Assert.Equal("YKA" + Seconds + "\u0002", Cara.Next(88));
                }
                // A value that is not in the list, such as 45, is expected to restart the cycle at
                // 0 rather than move to a neighbouring entry.
                Room.FloorItems[301].ExtraData = "45";
                Cara.Send(4, 301, 2);
                Assert.Equal("YKA0\u0002", Cara.Next(88));

                // Dan is not the owner, so neither the duration step nor the value-1 send that
                // starts a round in the other test may have any effect. Cara sees no update within
                // half a second, and the round flag stays off.
                Dan.Send(4, 301, 2);
                Dan.Send(4, 301, 1);
                Assert.Null(Cara.Next(88, null, 500));
                Assert.False(Room.frzTimer);
            }
        }

        [Fact]
        public void RoundResetsSeedsTheBoardsAndCountsDown()
        {
            TestPlayer.Sql("REPLACE INTO users (id, username) VALUES (41, 'eve'), (42, 'fay'), (43, 'gus')");
            TestPlayer.Sql("REPLACE INTO rooms (id, owner_id) VALUES (4, 41)");
            // Item 401 starts at '2', so the round started below ends after a short countdown. The
            // other four rows hold leftover values that starting a round must overwrite.
            TestPlayer.Sql("REPLACE INTO items (id, user_id, room_id, base_item, x, y, extra_data) VALUES " +
                "(401, 41, 4, 8, 0, 0, '2'), (402, 41, 4, 4, 1, 0, '99'), (403, 41, 4, 5, 2, 0, ''), (404, 41, 4, 2, 3, 0, '3000'), (405, 41, 4, 1, 4, 0, '11200')");
            using (TestPlayer Eve = new TestPlayer("eve"))
            using (TestPlayer Fay = new TestPlayer("fay"))
            using (TestPlayer Gus = new TestPlayer("gus"))
            {
                Room Room = Eve.Enter(4);
                Fay.Enter(4);
                Gus.Enter(4);
                // Eve and Gus share team 1, and Fay is alone on team 2 with two lives, so both
                // teams are in play when the round starts.
                Eve.User.GetClient().GetHabbo().frzTeam = 1;
                Gus.User.GetClient().GetHabbo().frzTeam = 1;
                Fay.User.GetClient().GetHabbo().frzTeam = 2;
                Fay.User.GetClient().GetHabbo().frzLives = 2;

                // Value 1 starts the round. Waiting for the flag to rise and then fall covers the
                // whole countdown down to '0'.
                Eve.Send(4, 401, 1);
                TestPlayer.WaitFor(() => Room.frzTimer);
                TestPlayer.WaitFor(() => !Room.frzTimer);
                Assert.Equal("0", Room.FloorItems[401].ExtraData);
                Assert.Equal("0", TestPlayer.Row("SELECT extra_data FROM items WHERE id = 401")[0]);
                // Starting the round set 402 from '99' to '60' and 403 from empty to '20', while
                // 404 and 405 were cleared to '0'.
                Assert.Equal("60", Room.FloorItems[402].ExtraData);
                Assert.Equal("20", Room.FloorItems[403].ExtraData);
                Assert.Equal("0", Room.FloorItems[404].ExtraData);
                Assert.Equal("0", Room.FloorItems[405].ExtraData);

                // Stopped and started again at once, the round still counts one step a second.
                Room.FloorItems[401].ExtraData = "10";
                Gus.User.GetClient().GetHabbo().frzLives = 1;
                Eve.Send(4, 401, 1);
                // Item 402 reporting '40' marks the second round as under way before it is stopped
                // and restarted.
                Assert.NotNull(Eve.Next(88, WireEncoding.EncodeInt32(402) + "40\u0002"));
                Stopwatch Clock = Stopwatch.StartNew();
                // Falling from 10 to 6 takes four one-second steps, so more than 2.5 seconds must
                // pass even with the restart in between. The assertion fails if the restart makes
                // the count step faster.
                Eve.Send(4, 401, 1);
                Eve.Send(4, 401, 1);
                Assert.NotNull(Eve.Next(88, WireEncoding.EncodeInt32(401) + "6\u0002"));
                Assert.True(Clock.Elapsed.TotalSeconds > 2.5);
                // This third send since the restart leaves the round stopped when the players
                // disconnect.
                Eve.Send(4, 401, 1);
            }
        }
    }
}
