/*
 * Checks what happens to a player hit by a tile blast in a running round. The shared helper puts
 * an attacker on team 1 and a victim on team 2 with the round flag set, and each test then has the
 * attacker use the tile beside him. One test follows a single hit: the points taken from item 703,
 * the freeze, a second blast that is ignored during it, and the shield afterwards. The other gives
 * the victim one life and checks that the hit resets his game state and ends the round.
 */
using DorriVo.HabboHotel.Rooms;
using DorriVo.HabboHotel.Users;
using DorriVo.Util;
using Xunit;

namespace DorriVo.Tests
{
    public class FreezeHitTests
    {
        /// <summary>
        /// Puts the attacker on red at 2,2, next to the tile at 3,2, and the victim on green on
        /// the tile at 4,2, in a running round.
        /// </summary>
        private static Room StartRound(TestPlayer Attacker, TestPlayer Victim, uint RoomId)
        {
            Room Room = Attacker.Enter(RoomId);
            Victim.Enter(RoomId);
            Attacker.User.GetClient().GetHabbo().frzTeam = 1;
            Victim.User.GetClient().GetHabbo().frzTeam = 2;
            // The flag is set directly, so blasts count without any countdown running.
            Room.frzTimer = true;
            Attacker.Send(3, 2, 2);
            Victim.Send(3, 4, 2);
            // Only the victim's arrival on 4,2 is awaited before the room is returned.
            TestPlayer.WaitFor(() => Victim.User.X == 4);
            return Room;
        }

        [Fact]
        public void HitTakesTenFreezesThenShields()
        {
            TestPlayer.Sql("REPLACE INTO users (id, username) VALUES (71, 'jon'), (72, 'kim')");
            TestPlayer.Sql("REPLACE INTO rooms (id, owner_id) VALUES (7, 71)");
            TestPlayer.Sql("REPLACE INTO items (id, user_id, room_id, base_item, x, y, extra_data) VALUES (701, 71, 7, 1, 3, 2, ''), (702, 71, 7, 1, 4, 2, ''), (703, 71, 7, 5, 0, 0, '30')");
            using (TestPlayer Jon = new TestPlayer("jon"))
            using (TestPlayer Kim = new TestPlayer("kim"))
            {
                Room Room = StartRound(Jon, Kim, 7);
                Habbo Victim = Kim.User.GetClient().GetHabbo();
                // Using tile 701 at 3,2 blasts along its row and reaches the victim standing on
                // 702 at 4,2.
                Jon.Send(4, 701, 0);

                string Id = WireEncoding.EncodeInt32(Kim.User.VirtualId);
                Assert.NotNull(Kim.Next(485, Id + "PC"));
                // The hit takes ten from item 703, leaving '20' of its '30'.
                Assert.Equal("20", Room.FloorItems[703].ExtraData);
                Assert.True(Victim.frzFrozen);
                // A second blast during the freeze neither takes more points nor freezes again.
                TestPlayer.WaitFor(() => Jon.User.GetClient().GetHabbo().frzBalls == 1);
                Jon.Send(4, 701, 0);
                TestPlayer.WaitFor(() => !Kim.User.CanWalk);
                // Kim tries to walk while frozen. The walk must not happen, so when the freeze
                // ends he is still at x 4.
                Kim.Send(3, 8, 8);
                Assert.NotNull(Kim.Next(485, Id + "RL"));
                // Still '20', so the second blast took no points.
                Assert.Equal("20", Room.FloorItems[703].ExtraData);
                Assert.True(Victim.frzShield);
                Assert.False(Victim.frzFrozen);
                Assert.True(Kim.User.CanWalk);
                Assert.Equal(4, Kim.User.X);
            }
        }

        [Fact]
        public void LastLifeSendsPlayerToExitAndEndsRound()
        {
            TestPlayer.Sql("REPLACE INTO users (id, username) VALUES (81, 'lea'), (82, 'max')");
            TestPlayer.Sql("REPLACE INTO rooms (id, owner_id) VALUES (8, 81)");
            TestPlayer.Sql("REPLACE INTO items (id, user_id, room_id, base_item, x, y, extra_data) VALUES (801, 81, 8, 1, 3, 2, ''), (802, 81, 8, 1, 4, 2, ''), (803, 81, 8, 3, 9, 9, '')");
            using (TestPlayer Lea = new TestPlayer("lea"))
            using (TestPlayer Max = new TestPlayer("max"))
            {
                Room Room = StartRound(Lea, Max, 8);
                Habbo Victim = Max.User.GetClient().GetHabbo();
                // One life is left, and range and ball are set to values that the reset must
                // overwrite, so the check below covers every field.
                Victim.frzLives = 1;
                Victim.frzRange = 5;
                Victim.frzBall = 2;
                Lea.Send(4, 801, 0);

                // When the last life is lost, Lea sees a message carrying the victim's id and then
                // one carrying her own.
                Assert.NotNull(Lea.Next(34, WireEncoding.EncodeInt32(Max.User.VirtualId) + "QBQB"));
                Assert.Equal(WireEncoding.EncodeInt32(Lea.User.VirtualId), Lea.Next(481));
                TestPlayer.WaitFor(() => !Room.frzTimer);
                // After the hit the victim has team 0, range 3, lives 3, balls 1 and ball 0.
                Assert.Equal("0 3 3 1 0", Victim.frzTeam + " " + Victim.frzRange + " " + Victim.frzLives + " " + Victim.frzBalls + " " + Victim.frzBall);
            }
        }
    }
}
