using DorriVo.HabboHotel.Rooms;
using DorriVo.HabboHotel.Users;
using DorriVo.Util;
using Xunit;

namespace DorriVo.Tests
{
    public class FreezeHitTests
    {
        [Fact]
        public void HitTakesTenFreezesThenShields()
        {
            TestPlayer.Sql("REPLACE INTO users (id, username) VALUES (71, 'jon'), (72, 'kim')");
            TestPlayer.Sql("REPLACE INTO rooms (id, owner_id) VALUES (7, 71)");
            TestPlayer.Sql("REPLACE INTO items (id, user_id, room_id, base_item, x, y, extra_data) VALUES (701, 71, 7, 1, 3, 2, ''), (702, 71, 7, 1, 4, 2, ''), (703, 71, 7, 5, 0, 0, '30')");
            using (TestPlayer Jon = new TestPlayer("jon"))
            using (TestPlayer Kim = new TestPlayer("kim"))
            {
                Room Room = Jon.Enter(7);
                Kim.Enter(7);
                Habbo Victim = Kim.User.GetClient().GetHabbo();
                Jon.User.GetClient().GetHabbo().frzTeam = 1;
                Victim.frzTeam = 2;
                Room.frzTimer = true;
                Jon.Send(3, 2, 2);
                Kim.Send(3, 4, 2);
                TestPlayer.WaitFor(() => Kim.User.X == 4);
                Jon.Send(4, 701, 0);

                string Id = WireEncoding.EncodeInt32(Kim.User.VirtualId);
                Assert.NotNull(Kim.Next(485, Id + "PC"));
                Assert.Equal("20", Room.FloorItems[703].ExtraData);
                Assert.True(Victim.frzFrozen);
                Assert.False(Kim.User.CanWalk);
                Kim.Send(3, 8, 8);
                Assert.NotNull(Kim.Next(485, Id + "RL"));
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
                Room Room = Lea.Enter(8);
                Max.Enter(8);
                Habbo Victim = Max.User.GetClient().GetHabbo();
                Lea.User.GetClient().GetHabbo().frzTeam = 1;
                Victim.frzTeam = 2;
                Victim.frzLives = 1;
                Victim.frzRange = 5;
                Victim.frzBall = 2;
                Room.frzTimer = true;
                Lea.Send(3, 2, 2);
                Max.Send(3, 4, 2);
                TestPlayer.WaitFor(() => Max.User.X == 4);
                Lea.Send(4, 801, 0);

                Assert.NotNull(Lea.Next(34, WireEncoding.EncodeInt32(Max.User.VirtualId) + "QBQB"));
                Assert.Equal(WireEncoding.EncodeInt32(Lea.User.VirtualId), Lea.Next(481));
                Assert.False(Room.frzTimer);
                Assert.Equal("0 3 3 1 0", Victim.frzTeam + " " + Victim.frzRange + " " + Victim.frzLives + " " + Victim.frzBalls + " " + Victim.frzBall);
            }
        }
    }
}
