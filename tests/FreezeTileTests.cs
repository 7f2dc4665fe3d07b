/*
 * Checks joining a team and using floor tiles in a round. The first test uses item 501 to join
 * team 1, then uses the tile beside the player and follows the blast along its lines to see which
 * tiles it reaches. The second test sends four uses, each failing one condition: a distant tile, a
 * frozen player, no team and no running round. It expects no reply to any of them.
 */
using DorriVo.HabboHotel.Rooms;
using DorriVo.HabboHotel.Users;
using DorriVo.Util;
using Xunit;

namespace DorriVo.Tests
{
    public class FreezeTileTests
    {
        [Fact]
        public void GateJoinsTeamAndAdjacentTileFreezesItsLines()
        {
            TestPlayer.Sql("REPLACE INTO users (id, username) VALUES (51, 'hal')");
            TestPlayer.Sql("REPLACE INTO rooms (id, owner_id) VALUES (5, 51)");
            TestPlayer.Sql("REPLACE INTO items (id, user_id, room_id, base_item, x, y, extra_data) VALUES (501, 51, 5, 9, 0, 0, ''), " +
                "(502, 51, 5, 1, 3, 2, ''), (503, 51, 5, 1, 4, 2, ''), (504, 51, 5, 1, 5, 2, ''), (505, 51, 5, 1, 6, 2, ''), " +
                "(506, 51, 5, 1, 7, 2, ''), (507, 51, 5, 1, 4, 3, ''), (508, 51, 5, 2, 5, 2, '0')");
            using (TestPlayer Hal = new TestPlayer("hal"))
            {
                Room Room = Hal.Enter(5);
                Habbo Habbo = Hal.User.GetClient().GetHabbo();
                Hal.Send(4, 501, 0);
                // Using 501 answers with the player's id followed by a fixed body and puts him on
                // team 1.
                Assert.Equal(WireEncoding.EncodeInt32(Hal.User.VirtualId) + "PJ", Hal.Next(485));
                Assert.Equal(1, Habbo.frzTeam);

                Room.frzTimer = true;
                Hal.Send(3, 2, 2);
                // Tile 502 at 3,2 is next to the player at 2,2, so the use counts.
                Hal.Send(4, 502, 0);
                Assert.Equal("Z}A1000\u0002", Hal.Next(88));
                // The ball is spent at once and only returns after the blast, so the count is 0
                // here and 1 once the tiles are frozen.
                Assert.Equal(0, Habbo.frzBalls);
                // Tile 505 at 6,2 is the farthest one reached, three steps past 502.
                TestPlayer.WaitFor(() => Room.FloorItems[505].ExtraData == "11200" && Habbo.frzBalls == 1);
                Assert.Equal("11200", Room.FloorItems[502].ExtraData);
                Assert.Equal("11200", Room.FloorItems[503].ExtraData);
                Assert.Equal("11200", Room.FloorItems[504].ExtraData);
                // Tile 506 at 7,2 lies beyond that reach, and 507 at 4,3 is on neither line
                // through 3,2, so neither changes.
                Assert.Equal("", Room.FloorItems[506].ExtraData);
                Assert.Equal("", Room.FloorItems[507].ExtraData);
                // Item 508 on the row may end up with any of seven values from 1000 to 7000, so
                // the test accepts each of them.
                Assert.Contains(Room.FloorItems[508].ExtraData, new[] { "1000", "2000", "3000", "4000", "5000", "6000", "7000" });
            }
        }

        [Fact]
        public void TileIgnoresFarFrozenTeamlessAndOutOfRoundClicks()
        {
            TestPlayer.Sql("REPLACE INTO users (id, username) VALUES (61, 'ivy')");
            TestPlayer.Sql("REPLACE INTO rooms (id, owner_id) VALUES (6, 61)");
            TestPlayer.Sql("REPLACE INTO items (id, user_id, room_id, base_item, x, y, extra_data) VALUES (601, 61, 6, 1, 5, 5, ''), (602, 61, 6, 1, 1, 0, '')");
            using (TestPlayer Ivy = new TestPlayer("ivy"))
            {
                Room Room = Ivy.Enter(6);
                Habbo Habbo = Ivy.User.GetClient().GetHabbo();
                Habbo.frzTeam = 1;
                Room.frzTimer = true;
                // Tile 601 at 5,5 is far from the player, so the use brings no reply.
                Ivy.Send(4, 601, 0);
                Assert.Null(Ivy.Next(88, null, 500));

                Habbo.frzFrozen = true;
                // From here on the near tile 602 at 1,0 is used, and each case differs from a
                // valid use in one condition only.
                Ivy.Send(4, 602, 0);
                Assert.Null(Ivy.Next(88, null, 500));

                Habbo.frzFrozen = false;
                Habbo.frzTeam = 0;
                Ivy.Send(4, 602, 0);
                Assert.Null(Ivy.Next(88, null, 500));

                Habbo.frzTeam = 1;
                Room.frzTimer = false;
                Ivy.Send(4, 602, 0);
                Assert.Null(Ivy.Next(88, null, 500));
                // The ball count is 1 after all four refused uses.
                Assert.Equal(1, Habbo.frzBalls);
            }
        }
    }
}
