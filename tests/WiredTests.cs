/*
 * Checks the settings dialogs that room items open when the owner uses them, and that a user
 * without rights gets none. The saved settings are written to wired_items first, and each reply is
 * compared in full against a fixed body. The tests therefore pin both the stored values and their
 * order in the message.
 */
using DorriVo.HabboHotel.Rooms;
using Xunit;

namespace DorriVo.Tests
{
    public class WiredTests
    {
        [Fact]
        public void DialogsCarryTheSavedSettings()
        {
            TestPlayer.Sql("REPLACE INTO users (id, username) VALUES (91, 'ned'), (92, 'oli')");
            TestPlayer.Sql("REPLACE INTO rooms (id, owner_id) VALUES (9, 91)");
            TestPlayer.Sql("REPLACE INTO items (id, user_id, room_id, base_item, x, y, extra_data) VALUES (901, 91, 9, 21, 0, 0, ''), " +
                "(902, 91, 9, 28, 1, 0, ''), (903, 91, 9, 32, 2, 0, ''), (904, 91, 9, 34, 3, 0, ''), (905, 91, 9, 40, 4, 0, ''), " +
                "(906, 91, 9, 22, 5, 0, ''), (907, 91, 9, 21, 6, 0, ''), (908, 91, 9, 30, 7, 0, '')");
            // Deleting any rows for 906 and 907 makes them open with no saved settings, whatever
            // earlier runs left.
            TestPlayer.Sql("DELETE FROM wired_items WHERE item_id IN (906, 907)");
            // REPLACE keys on item_id, so each run starts from these exact values.
            TestPlayer.Sql("REPLACE INTO wired_items (item_id, extra1, extra2, extra3, extra4, extra5, extra6) VALUES " +
                "(901, NULL, '30', NULL, NULL, NULL, NULL), (902, '1', '7', '0', '0', '9', '0'), (903, NULL, 'hello', NULL, NULL, NULL, NULL), (904, NULL, '4', NULL, NULL, NULL, NULL), " +
                "(908, NULL, NULL, NULL, NULL, '7', '8')");
            using (TestPlayer Ned = new TestPlayer("ned"))
            {
                Ned.Enter(9);
                Ned.Send(4, 901, 0);
                // Next discards the messages it skips, so reading 88 before the dialog relies on
                // 88 arriving first.
                Assert.Equal("YaC1\u0002", Ned.Next(88));
                Assert.Equal("HQAHYsKYaCIRGHRAH\u0002IRGHRAH\u0002", Ned.Next(650));
                Ned.Send(4, 902, 0);
                Assert.Equal("HQAPASAHHQBXuKZaCHHIH\u0002HHIH\u0002", Ned.Next(650));
                Ned.Send(4, 903, 0);
                Assert.Equal("HQAHXvK[aChello\u0002HHSAHH\u0002", Ned.Next(651));
                Ned.Send(4, 904, 0);
                Assert.Equal("HQAHZvKXbCHHIPAH\u0002HHIPAH\u0002", Ned.Next(651));
                Ned.Send(4, 905, 0);
                Assert.Equal("HQAHXxKYbC", Ned.Next(651));
                // Move-rotate with two of its five slots set sends all five.
                Ned.Send(4, 908, 0);
                Assert.Equal("HQAQASAPBHHHZuKXcCJHHHPAHH\u0002JHHHPAHH\u0002", Ned.Next(651));

                // Items with no settings row yet still open their dialogs, with 0 and "".
                Ned.Send(4, 906, 0);
                Assert.Equal("HQAHZsKZbC\u0002", Ned.Next(650));
                // Item 907 shares 901's base item, but it has no settings row, so its dialog
                // carries default values instead of '30'.
                Ned.Send(4, 907, 0);
                Assert.Equal("HQAHYsK[bCIHHRAH\u0002IHHRAH\u0002", Ned.Next(650));
            }
        }

        [Fact]
        public void UserWithoutRightsGetsNothing()
        {
            TestPlayer.Sql("REPLACE INTO users (id, username) VALUES (93, 'pam'), (94, 'quin')");
            TestPlayer.Sql("REPLACE INTO rooms (id, owner_id) VALUES (10, 93)");
            TestPlayer.Sql("REPLACE INTO items (id, user_id, room_id, base_item, x, y, extra_data) VALUES (1001, 93, 10, 37, 0, 0, '')");
            using (TestPlayer Quin = new TestPlayer("quin"))
            {
                Room Room = Quin.Enter(10);
                // Quin does not own room 10, so using 1001 opens no dialog and leaves its value
                // empty.
                Quin.Send(4, 1001, 0);
                Assert.Null(Quin.Next(651, null, 500));
                Assert.Equal("", Room.FloorItems[1001].ExtraData);
            }
        }
    }
}
