/*
 * Handles a click on a wired item by a user with rights: it sets the item's state to "1" and sends
 * that user one settings message, built from the item's saved values. OnTrigger picks a branch by
 * the lower-cased base item name. A name it does not list gets no message, but the state change
 * still happens. Branches that need saved values read them from the item's wired_items row, one
 * query per column, inside a database client that is disposed before the message is built. Every
 * message starts with 0, 5, a count, that many ints, the sprite id and the item id; wf_trg_ names
 * use message 650 and all other names use 651.
 */
using DorriVo.HabboHotel.GameClients;
using DorriVo.Messages;
using DorriVo.Storage;

namespace DorriVo.HabboHotel.Items.Interactors
{
    /// <summary>
    /// Interactor whose only real work is in OnTrigger. The placement and removal hooks are
    /// overridden with empty bodies, so placing or removing a wired item runs no code from this
    /// class.
    /// </summary>
    internal class Interactorwired : FurniInteractor
    {

        /// <summary>
        /// Empty. Placing a wired item causes no database access, state change or message here, and
        /// nothing in this class writes the wired_items rows that OnTrigger reads.
        /// </summary>
        internal override void OnPlace(GameClient Session, RoomItem Item)
        {

        }

        /// <summary>
        /// Empty as well. Removing the item sends nothing, and this class leaves the item's
        /// wired_items row as it is.
        /// </summary>
        internal override void OnRemove(GameClient Session, RoomItem Item)
        {

        }

        /// <summary>
        /// The result depends on UserHasRights and the base item's name. The name tests form one
        /// if/else-if chain on Name.ToLower(), checked from top to bottom, so the first matching
        /// name wins and each call sends at most one message. The lowered name is computed again
        /// for each test, so an item that matches late in the chain, such as wf_xtra_random, runs
        /// every earlier comparison first. Because every literal is lower case, names differing
        /// only in letter case match the same branch.
        /// </summary>
        internal override void OnTrigger(GameClient Session, RoomItem Item, int Request, bool UserHasRights)
        {
            // Without rights the method returns before ExtraData is touched. Such a user does not
            // change the item's state, gets no settings message, and receives nothing that tells
            // them why.
            if (!UserHasRights)
                return;

            // This runs on every trigger by a user with rights, before any name test. A base item
            // name that matches no branch below still gets this state change. The value is
            // assigned, not flipped, so each trigger writes the same "1".
            Item.ExtraData = "1";
            // UpdateState runs after the assignment, so it sees the new value, and it is called
            // with false and true. It also runs before any database work, so a failure in a query
            // below comes after the state has been updated.
            Item.UpdateState(false, true);

            // Declared once and assigned in whichever branch matches; if no name matches, it stays
            // unassigned and nothing is sent. Each branch sends its own message instead of sharing
            // one send at the end, which is why unmatched names need no extra check.
            ServerMessage Message;
            // A trigger with no saved settings. There is no database read, the count in the header
            // is 0, and one fixed string follows.
            if (Item.GetBaseItem().Name.ToLower() == "wf_trg_enter_room")
            {
                // This header shape is shared by every message in the method: 0, then 5, then a
                // count, then that many ints, then the base item's SpriteId and the item id cast
                // to int. Here the count is 0, so SpriteId comes right after it. If a count is
                // changed without adding or removing the same number of ints, every later field
                // lands in the wrong place.
                Message = new ServerMessage(650);
                Message.AppendInt32(0);
                Message.AppendInt32(5);
                Message.AppendInt32(0);
                Message.AppendInt32(Item.GetBaseItem().SpriteId);
                Message.AppendInt32((int)Item.Id);
                // The suffix strings in this method are fixed literals, chosen per item type and
                // never built from saved settings. Keep each one exactly as written, because it is
                // appended as it stands to the message body.
                Message.AppendStringWithBreak("\x2HHSAH");
                Session.SendMessage(Message);
            }
            else if (Item.GetBaseItem().Name.ToLower() == "wf_trg_periodically")
            {
                // The interval is read as an int by ReadInt32 from column extra2 of the
                // wired_items row whose item_id equals Item.Id. The client is disposed at the end
                // of the single-statement using, before the message is built.
                int seconds;
                using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
                    seconds = dbClient.ReadInt32("SELECT extra2 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                // Message id 650, as in every wf_trg_ branch.
                Message = new ServerMessage(650);
                Message.AppendInt32(0);
                Message.AppendInt32(5);
                Message.AppendInt32(0);
                Message.AppendInt32(Item.GetBaseItem().SpriteId);
                Message.AppendInt32((int)Item.Id);
                // After the header, the saved value is sent as the pair 1 then seconds, followed
                // by the suffix, and the whole group is written twice. For example, seconds = 10
                // gives 1, 10, "HRAH", 1, 10, "HRAH". wf_trg_at_given_time and
                // wf_trg_score_achieved use the same shape with their own suffixes.
                Message.AppendInt32(1);
                Message.AppendInt32(seconds);
                Message.AppendStringWithBreak("HRAH");
                Message.AppendInt32(1);
                Message.AppendInt32(seconds);
                Message.AppendStringWithBreak("HRAH");
                Session.SendMessage(Message);

            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_trg_says_something")
            {
                // The text is read from extra1 with two queries on the same client. query_assoc
                // checks for a row, and only when it returns non-null does query_string fetch the
                // same column. With no row the text is the empty string, and query_string is not
                // called at all.
                string message;
                using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
                    message = (dbClient.query_assoc("SELECT extra1 FROM wired_items WHERE item_id = '" + Item.Id + "' LIMIT 1") != null)
                        ? dbClient.query_string("SELECT extra1 FROM wired_items WHERE item_id = '" + Item.Id + "' LIMIT 1") : "";
                Message = new ServerMessage(650);
                Message.AppendInt32(0);
                Message.AppendInt32(5);
                Message.AppendInt32(0);
                Message.AppendInt32(Item.GetBaseItem().SpriteId);
                Message.AppendInt32((int)Item.Id);
                // The saved text is the only field after the header. Unlike the numeric triggers,
                // it is not repeated and has no fixed suffix. The empty string from the no-row
                // case is still appended, so the message always has this field.
                Message.AppendStringWithBreak(message);
                Session.SendMessage(Message);
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_trg_at_given_time")
            {
                // Same read as wf_trg_periodically, also from extra2. The two branches differ only
                // in the suffix written after each value pair.
                int seconds;
                using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
                    seconds = dbClient.ReadInt32("SELECT extra2 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                Message = new ServerMessage(650);
                Message.AppendInt32(0);
                Message.AppendInt32(5);
                Message.AppendInt32(0);
                Message.AppendInt32(Item.GetBaseItem().SpriteId);
                Message.AppendInt32((int)Item.Id);
                // For example, a saved 0 still sends 1, 0, "IKH" twice; this branch has no special
                // case for an unset value.
                Message.AppendInt32(1);
                Message.AppendInt32(seconds);
                Message.AppendStringWithBreak("IKH");
                Message.AppendInt32(1);
                Message.AppendInt32(seconds);
                Message.AppendStringWithBreak("IKH");
                Session.SendMessage(Message);
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_trg_score_achieved")
            {
                // The score threshold is also kept in extra2, the column the two timed triggers
                // use for seconds. What that column means depends on the item type that owns the
                // row.
                int score;
                using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
                    score = dbClient.ReadInt32("SELECT extra2 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                Message = new ServerMessage(650);
                Message.AppendInt32(0);
                Message.AppendInt32(5);
                Message.AppendInt32(0);
                Message.AppendInt32(Item.GetBaseItem().SpriteId);
                Message.AppendInt32((int)Item.Id);
                // Same group of 1, value and suffix written twice, with the score as the value. A
                // saved 250 sends 1, 250, "HRBH", 1, 250, "HRBH" after the header.
                Message.AppendInt32(1);
                Message.AppendInt32(score);
                Message.AppendStringWithBreak("HRBH");
                Message.AppendInt32(1);
                Message.AppendInt32(score);
                Message.AppendStringWithBreak("HRBH");
                Session.SendMessage(Message);
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_trg_game_ends")
            {
                // No saved settings. It sends the count-0 header and the same fixed string as
                // wf_trg_game_starts, so the two messages differ only in SpriteId and item id.
                Message = new ServerMessage(650);
                Message.AppendInt32(0);
                Message.AppendInt32(5);
                Message.AppendInt32(0);
                Message.AppendInt32(Item.GetBaseItem().SpriteId);
                Message.AppendInt32((int)Item.Id);
                Message.AppendStringWithBreak("\x2HHPBH");
                Session.SendMessage(Message);
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_trg_game_starts")
            {
                // Same code as the wf_trg_game_ends branch. If only one of the two is edited,
                // their messages stop matching.
                Message = new ServerMessage(650);
                Message.AppendInt32(0);
                Message.AppendInt32(5);
                Message.AppendInt32(0);
                Message.AppendInt32(Item.GetBaseItem().SpriteId);
                Message.AppendInt32((int)Item.Id);
                Message.AppendStringWithBreak("\x2HHPBH");
                Session.SendMessage(Message);
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_trg_walks_off_furni")
            {
                // Seven ints are read by name: count from extra1, furnisSelected from extra2, and
                // Furni1 to Furni5 from extra3 to extra7.
                int count,
                    furnisSelected,
                    Furni1,
                    Furni2,
                    Furni3,
                    Furni4,
                    Furni5;
                // One client serves all seven single-column queries and is disposed when the block
                // ends, before any message is built, so it is not held while sending. Every query
                // repeats the same item_id filter, so reading seven columns takes seven separate
                // queries.
                using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
                {
                    count = dbClient.ReadInt32("SELECT extra1 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    furnisSelected = dbClient.ReadInt32("SELECT extra2 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    // A value of 0 in any Furni slot counts as empty in the cascade below; any
                    // other value counts as set.
                    Furni1 = dbClient.ReadInt32("SELECT extra3 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni2 = dbClient.ReadInt32("SELECT extra4 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni3 = dbClient.ReadInt32("SELECT extra5 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni4 = dbClient.ReadInt32("SELECT extra6 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni5 = dbClient.ReadInt32("SELECT extra7 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                }

                // Sets how many ints to send by finding the highest set slot, testing Furni4 first
                // and working down to furnisSelected. The count is one more than the slot's
                // number: Furni4 gives 5, Furni3 gives 4, furnisSelected alone gives 1, and
                // nothing set gives 0. Slots below the chosen one are sent even when they are 0;
                // slots above it are known to be 0 and are left out.
                if (Furni4 != 0)
                {
                    // Count 5, then furnisSelected and Furni1 to Furni4 in that fixed order, then
                    // SpriteId and item id. For example, furnisSelected = 4 with Furni1 to Furni4
                    // = 101, 102, 103, 104 sends 0, 5, 5, 4, 101, 102, 103, 104 before SpriteId.
                    Message = new ServerMessage(650);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(5);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Furni2);
                    Message.AppendInt32(Furni3);
                    Message.AppendInt32(Furni4);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHIH");
                    Message.AppendStringWithBreak("HHIH");
                    Session.SendMessage(Message);
                }
                else if (Furni3 != 0)
                {
                    // Reached only when Furni4 is 0; count 4 covers furnisSelected and Furni1 to
                    // Furni3. Furni1 = 0, Furni2 = 0, Furni3 = 77 still lands here and sends 4,
                    // furnisSelected, 0, 0, 77, because the test looks at the highest slot, not at
                    // how many slots are filled.
                    Message = new ServerMessage(650);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(4);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Furni2);
                    Message.AppendInt32(Furni3);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHIH");
                    Message.AppendStringWithBreak("HHIH");
                    Session.SendMessage(Message);
                }
                else if (Furni2 != 0)
                {
                    // Furni4 and Furni3 are 0 at this point; count 3 sends furnisSelected, Furni1
                    // and Furni2.
                    Message = new ServerMessage(650);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(3);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Furni2);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHIH");
                    Message.AppendStringWithBreak("HHIH");
                    Session.SendMessage(Message);
                }
                else if (Furni1 != 0)
                {
                    // Furni1 is the only non-zero slot among those tested here, so count 2 sends
                    // furnisSelected and Furni1. A furnisSelected of 0 is still sent in its place.
                    Message = new ServerMessage(650);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(2);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHIH");
                    Message.AppendStringWithBreak("HHIH");
                    Session.SendMessage(Message);
                }
                else if (furnisSelected != 0)
                {
                    // Furni1 to Furni4 are all 0 but furnisSelected is not, so it is sent alone
                    // with count 1.
                    Message = new ServerMessage(650);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(1);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHIH");
                    Message.AppendStringWithBreak("HHIH");
                    Session.SendMessage(Message);
                }
                else
                {
                    // Every tested value is 0, so the count is 0 and SpriteId follows right after
                    // it. The suffix pair is the same as in the other five branches for this item
                    // type, so every outcome of the cascade ends the same way.
                    Message = new ServerMessage(650);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(0);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHIH");
                    Message.AppendStringWithBreak("HHIH");
                    Session.SendMessage(Message);
                }
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_trg_walks_on_furni")
            {
                // Reads the same seven columns as wf_trg_walks_off_furni and builds its messages
                // with the same cascade, count rule and suffix. The two branches are copies, so
                // changing the layout of only one makes their messages differ.
                int count,
                    furnisSelected,
                    Furni1,
                    Furni2,
                    Furni3,
                    Furni4,
                    Furni5;
                using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
                {
                    count = dbClient.ReadInt32("SELECT extra1 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    furnisSelected = dbClient.ReadInt32("SELECT extra2 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni1 = dbClient.ReadInt32("SELECT extra3 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni2 = dbClient.ReadInt32("SELECT extra4 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni3 = dbClient.ReadInt32("SELECT extra5 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni4 = dbClient.ReadInt32("SELECT extra6 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni5 = dbClient.ReadInt32("SELECT extra7 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                }

                // Same highest-slot test as the walks-off branch. For example, furnisSelected = 2,
                // Furni1 = 55, Furni2 = 56 and the rest 0 fails the Furni4 and Furni3 tests and
                // sends count 3 with 2, 55, 56.
                if (Furni4 != 0)
                {
                    Message = new ServerMessage(650);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(5);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Furni2);
                    Message.AppendInt32(Furni3);
                    Message.AppendInt32(Furni4);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHIH");
                    Message.AppendStringWithBreak("HHIH");
                    Session.SendMessage(Message);
                }
                else if (Furni3 != 0)
                {
                    Message = new ServerMessage(650);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(4);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Furni2);
                    Message.AppendInt32(Furni3);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHIH");
                    Message.AppendStringWithBreak("HHIH");
                    Session.SendMessage(Message);
                }
                else if (Furni2 != 0)
                {
                    Message = new ServerMessage(650);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(3);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Furni2);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHIH");
                    Message.AppendStringWithBreak("HHIH");
                    Session.SendMessage(Message);
                }
                else if (Furni1 != 0)
                {
                    Message = new ServerMessage(650);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(2);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHIH");
                    Message.AppendStringWithBreak("HHIH");
                    Session.SendMessage(Message);
                }
                else if (furnisSelected != 0)
                {
                    // Only furnisSelected is non-zero here, so it goes out alone with count 1,
                    // between the 5 and SpriteId.
                    Message = new ServerMessage(650);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(1);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHIH");
                    Message.AppendStringWithBreak("HHIH");
                    Session.SendMessage(Message);
                }
                else
                {
                    // Nothing selected: a count-0 header and the shared suffix pair.
                    Message = new ServerMessage(650);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(0);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHIH");
                    Message.AppendStringWithBreak("HHIH");
                    Session.SendMessage(Message);
                }
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_trg_state_changed")
            {
                // A third copy of the seven-column read and highest-slot cascade. Only the fixed
                // suffix differs from the two walk triggers: "HHPAH" instead of "HHIH".
                int count,
                    furnisSelected,
                    Furni1,
                    Furni2,
                    Furni3,
                    Furni4,
                    Furni5;
                using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
                {
                    count = dbClient.ReadInt32("SELECT extra1 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    furnisSelected = dbClient.ReadInt32("SELECT extra2 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni1 = dbClient.ReadInt32("SELECT extra3 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni2 = dbClient.ReadInt32("SELECT extra4 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni3 = dbClient.ReadInt32("SELECT extra5 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni4 = dbClient.ReadInt32("SELECT extra6 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni5 = dbClient.ReadInt32("SELECT extra7 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                }

                // For example, furnisSelected = 1 with only Furni1 = 900 skips the first three
                // tests and sends 0, 5, 2, 1, 900, then SpriteId and item id, then the suffix
                // twice.
                if (Furni4 != 0)
                {
                    Message = new ServerMessage(650);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(5);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Furni2);
                    Message.AppendInt32(Furni3);
                    Message.AppendInt32(Furni4);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHPAH");
                    Message.AppendStringWithBreak("HHPAH");
                    Session.SendMessage(Message);
                }
                else if (Furni3 != 0)
                {
                    Message = new ServerMessage(650);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(4);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Furni2);
                    Message.AppendInt32(Furni3);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHPAH");
                    Message.AppendStringWithBreak("HHPAH");
                    Session.SendMessage(Message);
                }
                else if (Furni2 != 0)
                {
                    Message = new ServerMessage(650);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(3);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Furni2);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHPAH");
                    Message.AppendStringWithBreak("HHPAH");
                    Session.SendMessage(Message);
                }
                else if (Furni1 != 0)
                {
                    Message = new ServerMessage(650);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(2);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHPAH");
                    Message.AppendStringWithBreak("HHPAH");
                    Session.SendMessage(Message);
                }
                else if (furnisSelected != 0)
                {
                    // Count 1 case: furnisSelected is the only value sent, and it is the only
                    // non-zero one among those tested.
                    Message = new ServerMessage(650);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(1);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHPAH");
                    Message.AppendStringWithBreak("HHPAH");
                    Session.SendMessage(Message);
                }
                else
                {
                    Message = new ServerMessage(650);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(0);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHPAH");
                    Message.AppendStringWithBreak("HHPAH");
                    Session.SendMessage(Message);
                }
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_act_move_rotate")
            {
                // Ten columns, extra1 to extra10, are read in order into moves, furnisSelected,
                // moveFurni, rotateFurni and Furni1 to Furni6. For this item type the slot list
                // starts at extra5, two columns later than in the list triggers, because extra3
                // and extra4 hold moveFurni and rotateFurni.
                int moves,
                    furnisSelected,
                    moveFurni,
                    rotateFurni,
                    Furni1,
                    Furni2,
                    Furni3,
                    Furni4,
                    Furni5,
                    Furni6;
                // All ten reads share one client, which is disposed before the message is built.
                using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
                {
                    moves = dbClient.ReadInt32("SELECT extra1 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    furnisSelected = dbClient.ReadInt32("SELECT extra2 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    moveFurni = dbClient.ReadInt32("SELECT extra3 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    rotateFurni = dbClient.ReadInt32("SELECT extra4 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni1 = dbClient.ReadInt32("SELECT extra5 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni2 = dbClient.ReadInt32("SELECT extra6 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni3 = dbClient.ReadInt32("SELECT extra7 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni4 = dbClient.ReadInt32("SELECT extra8 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni5 = dbClient.ReadInt32("SELECT extra9 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni6 = dbClient.ReadInt32("SELECT extra10 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                }

                // Unlike the other list dialogs, the count of 5 here covers Furni1 to Furni5, and
                // any of them set sends all five, the empty slots as 0. furnisSelected is not sent.
                if (Furni5 != 0 || Furni4 != 0 || Furni3 != 0 || Furni2 != 0 || Furni1 != 0)
                {
                    // Message id 651 from here on, as in every wf_act_, wf_cnd_ and wf_xtra_
                    // branch. For example, Furni2 = 300 alone sends 0, 5, 5, 0, 300, 0, 0, 0: the
                    // count stays 5 however many slots are filled.
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(5);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Furni2);
                    Message.AppendInt32(Furni3);
                    Message.AppendInt32(Furni4);
                    Message.AppendInt32(Furni5);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("JHHHPAHH");
                    Message.AppendStringWithBreak("JHHHPAHH");
                    Session.SendMessage(Message);
                }
                else if (Furni4 == 0 && Furni3 == 0 && Furni2 == 0 && Furni1 == 0)
                {
                    // Reached only when the first test failed, which means Furni1 to Furni5 are
                    // all 0, so the else-if condition holds whenever control gets here. The
                    // message is then the count-0 header plus the same suffix pair as the filled
                    // case.
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(0);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("JHHHPAHH");
                    Message.AppendStringWithBreak("JHHHPAHH");
                    Session.SendMessage(Message);
                }
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_act_teleport_to")
            {
                // Reads only six columns, extra1 to extra6, into count, furnisSelected and Furni1
                // to Furni4. The cascade below matches the list triggers except for message id 651
                // and its own suffix.
                int count,
                    furnisSelected,
                    Furni1,
                    Furni2,
                    Furni3,
                    Furni4;
                using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
                {
                    count = dbClient.ReadInt32("SELECT extra1 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    furnisSelected = dbClient.ReadInt32("SELECT extra2 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni1 = dbClient.ReadInt32("SELECT extra3 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni2 = dbClient.ReadInt32("SELECT extra4 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni3 = dbClient.ReadInt32("SELECT extra5 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni4 = dbClient.ReadInt32("SELECT extra6 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                }

                // Highest-slot cascade again. For example, furnisSelected = 3 with Furni1 to
                // Furni3 = 10, 11, 12 and Furni4 = 0 sends count 4 with 3, 10, 11, 12.
                if (Furni4 != 0)
                {
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(5);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Furni2);
                    Message.AppendInt32(Furni3);
                    Message.AppendInt32(Furni4);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHPBHH");
                    Message.AppendStringWithBreak("HHPBHH");
                    Session.SendMessage(Message);
                }
                else if (Furni3 != 0)
                {
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(4);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Furni2);
                    Message.AppendInt32(Furni3);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHPBHH");
                    Message.AppendStringWithBreak("HHPBHH");
                    Session.SendMessage(Message);
                }
                else if (Furni2 != 0)
                {
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(3);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Furni2);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHPBHH");
                    Message.AppendStringWithBreak("HHPBHH");
                    Session.SendMessage(Message);
                }
                else if (Furni1 != 0)
                {
                    // For example, furnisSelected = 0 with Furni1 = 501 lands here and sends count
                    // 2 with 0 and 501; this branch does not check furnisSelected.
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(2);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHPBHH");
                    Message.AppendStringWithBreak("HHPBHH");
                    Session.SendMessage(Message);
                }
                else if (furnisSelected != 0)
                {
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(1);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHPBHH");
                    Message.AppendStringWithBreak("HHPBHH");
                    Session.SendMessage(Message);
                }
                else
                {
                    // No selection at all: count 0 and the suffix pair only.
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(0);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHPBHH");
                    Message.AppendStringWithBreak("HHPBHH");
                    Session.SendMessage(Message);
                }
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_act_show_message")
            {
                // The text comes from extra2 here, not from extra1 as in wf_trg_says_something. It
                // uses the same pair of queries, checking for a row before fetching, and a missing
                // row gives the empty string.
                string text;
                using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
                    text = (dbClient.query_assoc("SELECT extra2 FROM wired_items WHERE item_id = '" + Item.Id + "' LIMIT 1") != null)
                        ? dbClient.query_string("SELECT extra2 FROM wired_items WHERE item_id = '" + Item.Id + "' LIMIT 1") : "";

                // The header has count 0; no list values are sent for this item type.
                Message = new ServerMessage(651);
                Message.AppendInt32(0);
                Message.AppendInt32(5);
                Message.AppendInt32(0);
                Message.AppendInt32(Item.GetBaseItem().SpriteId);
                Message.AppendInt32((int)Item.Id);
                // The saved text goes first and the fixed suffix follows, unlike the
                // says-something trigger, which sends the text alone. An empty text still takes up
                // its field, so the suffix always comes second.
                Message.AppendStringWithBreak(text);
                Message.AppendStringWithBreak("HHSAHH");
                Session.SendMessage(Message);
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_act_match_to_sshot")
            {
                // Six columns, extra2 to extra7, are read; extra1 is not read for this item type.
                // furnisSelected and Furni1 to Furni4 drive the same highest-slot cascade as the
                // list triggers, with message id 651.
                int furnisSelected,
                    Furni1,
                    Furni2,
                    Furni3,
                    Furni4,
                    Furni5;
                using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
                {
                    furnisSelected = dbClient.ReadInt32("SELECT extra2 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni1 = dbClient.ReadInt32("SELECT extra3 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni2 = dbClient.ReadInt32("SELECT extra4 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni3 = dbClient.ReadInt32("SELECT extra5 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni4 = dbClient.ReadInt32("SELECT extra6 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni5 = dbClient.ReadInt32("SELECT extra7 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                }

                // For example, Furni3 = 40 and Furni4 = 41 with the rest 0 takes this first branch
                // and sends count 5 with 0, 0, 0, 40, 41.
                if (Furni4 != 0)
                {
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(5);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Furni2);
                    Message.AppendInt32(Furni3);
                    Message.AppendInt32(Furni4);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHKHH");
                    Message.AppendStringWithBreak("HHKHH");
                    Session.SendMessage(Message);
                }
                else if (Furni3 != 0)
                {
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(4);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Furni2);
                    Message.AppendInt32(Furni3);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHKHH");
                    Message.AppendStringWithBreak("HHKHH");
                    Session.SendMessage(Message);
                }
                else if (Furni2 != 0)
                {
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(3);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Furni2);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHKHH");
                    Message.AppendStringWithBreak("HHKHH");
                    Session.SendMessage(Message);
                }
                else if (Furni1 != 0)
                {
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(2);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHKHH");
                    Message.AppendStringWithBreak("HHKHH");
                    Session.SendMessage(Message);
                }
                else if (furnisSelected != 0)
                {
                    // Only furnisSelected is set, so it goes out alone with count 1 ahead of
                    // SpriteId.
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(1);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHKHH");
                    Message.AppendStringWithBreak("HHKHH");
                    Session.SendMessage(Message);
                }
                else
                {
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(0);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHKHH");
                    Message.AppendStringWithBreak("HHKHH");
                    Session.SendMessage(Message);
                }
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_act_reset_timers")
            {
                // One column, extra2, holds timeSelected. It only chooses which fixed suffix pair
                // follows the header; no list slots are sent.
                int timeSelected;
                using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
                {
                    timeSelected = dbClient.ReadInt32("SELECT extra2 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                }

                // Zero has its own else branch; any other value builds the header first and then
                // picks the suffix. Both paths use a count-0 header, so the suffix string is the
                // only difference between outcomes.
                if (timeSelected != 0)
                {
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(0);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    // Each value from 1 to 20 maps to its own literal suffix, written twice. Any
                    // other non-zero value, such as 21 or -3, falls to the final else and gets the
                    // same "HHIHH" pair as a saved 0, so the message cannot tell those values
                    // apart from 0.
                    if (timeSelected == 1)
                    {
                        Message.AppendStringWithBreak("HHIIH");
                        Message.AppendStringWithBreak("HHIIH");
                    }
                    else if (timeSelected == 2)
                    {
                        Message.AppendStringWithBreak("HHIJH");
                        Message.AppendStringWithBreak("HHIJH");
                    }
                    else if (timeSelected == 3)
                    {
                        Message.AppendStringWithBreak("HHIKH");
                        Message.AppendStringWithBreak("HHIKH");
                    }
                    else if (timeSelected == 4)
                    {
                        Message.AppendStringWithBreak("HHIPAH");
                        Message.AppendStringWithBreak("HHIPAH");
                    }
                    else if (timeSelected == 5)
                    {
                        Message.AppendStringWithBreak("HHIQAH");
                        Message.AppendStringWithBreak("HHIQAH");
                    }
                    else if (timeSelected == 6)
                    {
                        Message.AppendStringWithBreak("HHIRAH");
                        Message.AppendStringWithBreak("HHIRAH");
                    }
                    else if (timeSelected == 7)
                    {
                        Message.AppendStringWithBreak("HHISAH");
                        Message.AppendStringWithBreak("HHISAH");
                    }
                    else if (timeSelected == 8)
                    {
                        Message.AppendStringWithBreak("HHIPBH");
                        Message.AppendStringWithBreak("HHIPBH");
                    }
                    else if (timeSelected == 9)
                    {
                        Message.AppendStringWithBreak("HHIQBH");
                        Message.AppendStringWithBreak("HHIQBH");
                    }
                    else if (timeSelected == 10)
                    {
                        Message.AppendStringWithBreak("HHIRBH");
                        Message.AppendStringWithBreak("HHIRBH");
                    }
                    else if (timeSelected == 11)
                    {
                        Message.AppendStringWithBreak("HHISBH");
                        Message.AppendStringWithBreak("HHISBH");
                    }
                    else if (timeSelected == 12)
                    {
                        Message.AppendStringWithBreak("HHIPCH");
                        Message.AppendStringWithBreak("HHIPCH");
                    }
                    else if (timeSelected == 13)
                    {
                        Message.AppendStringWithBreak("HHIQCH");
                        Message.AppendStringWithBreak("HHIQCH");
                    }
                    else if (timeSelected == 14)
                    {
                        Message.AppendStringWithBreak("HHIRCH");
                        Message.AppendStringWithBreak("HHIRCH");
                    }
                    else if (timeSelected == 15)
                    {
                        Message.AppendStringWithBreak("HHISCH");
                        Message.AppendStringWithBreak("HHISCH");
                    }
                    else if (timeSelected == 16)
                    {
                        Message.AppendStringWithBreak("HHIPDH");
                        Message.AppendStringWithBreak("HHIPDH");
                    }
                    else if (timeSelected == 17)
                    {
                        Message.AppendStringWithBreak("HHIQDH");
                        Message.AppendStringWithBreak("HHIQDH");
                    }
                    else if (timeSelected == 18)
                    {
                        Message.AppendStringWithBreak("HHIRDHH");
                        Message.AppendStringWithBreak("HHIRDHH");
                    }
                    else if (timeSelected == 19)
                    {
                        Message.AppendStringWithBreak("HHISDH");
                        Message.AppendStringWithBreak("HHISDH");
                    }
                    else if (timeSelected == 20)
                    {
                        Message.AppendStringWithBreak("HHIPEH");
                        Message.AppendStringWithBreak("HHIPEH");
                    }
                    else
                    {
                        Message.AppendStringWithBreak("HHIHH");
                        Message.AppendStringWithBreak("HHIHH");
                    }
                    // A single send after whichever suffix pair the chain chose. It sits outside
                    // the chain, so every non-zero value reaches it.
                    Session.SendMessage(Message);
                }
                else
                {
                    // timeSelected of 0 gets the same header and the same "HHIHH" pair as the
                    // out-of-range fallback above, built separately.
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(0);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHIHH");
                    Message.AppendStringWithBreak("HHIHH");
                    Session.SendMessage(Message);
                }
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_act_give_score")
            {
                // points comes from extra2 and furniReceive from extra3. There is no cascade, and
                // both values are sent whatever they hold.
                int points,
                    furniReceive;
                using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
                {
                    points = dbClient.ReadInt32("SELECT extra2 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    furniReceive = dbClient.ReadInt32("SELECT extra3 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                }

                {
                    // These braces form a plain block with no condition, so it runs every time
                    // this branch is reached.
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(0);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    // After the count-0 header comes the group 2, points, furniReceive, suffix,
                    // written twice. For example, points = 10 and furniReceive = 3 give 2, 10, 3,
                    // "HRAHH", 2, 10, 3, "HRAHH".
                    Message.AppendInt32(2);
                    Message.AppendInt32(points);
                    Message.AppendInt32(furniReceive);
                    Message.AppendStringWithBreak("HRAHH");
                    Message.AppendInt32(2);
                    Message.AppendInt32(points);
                    Message.AppendInt32(furniReceive);
                    Message.AppendStringWithBreak("HRAHH");
                    Session.SendMessage(Message);
                }
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_act_toggle_state")
            {
                // Same six columns as wf_act_match_to_sshot: furnisSelected from extra2, and
                // Furni1 to Furni5 from extra3 to extra7.
                int furnisSelected,
                    Furni1,
                    Furni2,
                    Furni3,
                    Furni4,
                    Furni5;
                using (DatabaseClient dbClient = CaldaRia.GetDatabase().GetClient())
                {
                    furnisSelected = dbClient.ReadInt32("SELECT extra2 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni1 = dbClient.ReadInt32("SELECT extra3 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni2 = dbClient.ReadInt32("SELECT extra4 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni3 = dbClient.ReadInt32("SELECT extra5 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni4 = dbClient.ReadInt32("SELECT extra6 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                    Furni5 = dbClient.ReadInt32("SELECT extra7 FROM wired_items WHERE item_id = '" + Item.Id + "'");
                }

                // The outer cascade sets the count and the slots sent, exactly as in the list
                // branches. Inside each branch a second chain picks the suffix from the slot
                // values themselves, so the same number of slots can get different suffixes
                // depending on what the slots hold.
                if (Furni4 != 0)
                {
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(5);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Furni2);
                    Message.AppendInt32(Furni3);
                    Message.AppendInt32(Furni4);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);

                    // Tests the values 1 to 20 in ascending order against all five slots,
                    // including Furni5, and stops at the first value found in any slot, so the
                    // smallest value from 1 to 20 present anywhere wins. For example, Furni1 = 15
                    // and Furni3 = 3 match at 3 first and append "HHHKH". Slots holding 0,
                    // negatives or values above 20 never match; if nothing matches, "HHHHH" is
                    // used.
                    if (Furni1 == 1 || Furni2 == 1 || Furni3 == 1 || Furni4 == 1 || Furni5 == 1)
                    {
                        Message.AppendStringWithBreak("HHHIH");
                        Message.AppendStringWithBreak("HHHIH");
                    }
                    else if (Furni1 == 2 || Furni2 == 2 || Furni3 == 2 || Furni4 == 2 || Furni5 == 2)
                    {
                        Message.AppendStringWithBreak("HHHJH");
                        Message.AppendStringWithBreak("HHHJH");
                    }
                    else if (Furni1 == 3 || Furni2 == 3 || Furni3 == 3 || Furni4 == 3 || Furni5 == 3)
                    {
                        Message.AppendStringWithBreak("HHHKH");
                        Message.AppendStringWithBreak("HHHKH");
                    }
                    else if (Furni1 == 4 || Furni2 == 4 || Furni3 == 4 || Furni4 == 4 || Furni5 == 4)
                    {
                        Message.AppendStringWithBreak("HHHPAH");
                        Message.AppendStringWithBreak("HHHPAH");
                    }
                    else if (Furni1 == 5 || Furni2 == 5 || Furni3 == 5 || Furni4 == 5 || Furni5 == 5)
                    {
                        Message.AppendStringWithBreak("HHHQAH");
                        Message.AppendStringWithBreak("HHHQAH");
                    }
                    else if (Furni1 == 6 || Furni2 == 6 || Furni3 == 6 || Furni4 == 6 || Furni5 == 6)
                    {
                        Message.AppendStringWithBreak("HHHRAH");
                        Message.AppendStringWithBreak("HHHRAH");
                    }
                    else if (Furni1 == 7 || Furni2 == 7 || Furni3 == 7 || Furni4 == 7 || Furni5 == 7)
                    {
                        Message.AppendStringWithBreak("HHHSAH");
                        Message.AppendStringWithBreak("HHHSAH");
                    }
                    else if (Furni1 == 8 || Furni2 == 8 || Furni3 == 8 || Furni4 == 8 || Furni5 == 8)
                    {
                        Message.AppendStringWithBreak("HHHPBH");
                        Message.AppendStringWithBreak("HHHPBH");
                    }
                    else if (Furni1 == 9 || Furni2 == 9 || Furni3 == 9 || Furni4 == 9 || Furni5 == 9)
                    {
                        Message.AppendStringWithBreak("HHHQBH");
                        Message.AppendStringWithBreak("HHHQBH");
                    }
                    else if (Furni1 == 10 || Furni2 == 10 || Furni3 == 10 || Furni4 == 10 || Furni5 == 10)
                    {
                        Message.AppendStringWithBreak("HHHRBH");
                        Message.AppendStringWithBreak("HHHRBH");
                    }
                    else if (Furni1 == 11 || Furni2 == 11 || Furni3 == 11 || Furni4 == 11 || Furni5 == 11)
                    {
                        Message.AppendStringWithBreak("HHHSBH");
                        Message.AppendStringWithBreak("HHHSBH");
                    }
                    else if (Furni1 == 12 || Furni2 == 12 || Furni3 == 12 || Furni4 == 12 || Furni5 == 12)
                    {
                        Message.AppendStringWithBreak("HHHPCH");
                        Message.AppendStringWithBreak("HHHPCH");
                    }
                    else if (Furni1 == 13 || Furni2 == 13 || Furni3 == 13 || Furni4 == 13 || Furni5 == 13)
                    {
                        Message.AppendStringWithBreak("HHHQCH");
                        Message.AppendStringWithBreak("HHHQCH");
                    }
                    else if (Furni1 == 14 || Furni2 == 14 || Furni3 == 14 || Furni4 == 14 || Furni5 == 14)
                    {
                        Message.AppendStringWithBreak("HHHRCH");
                        Message.AppendStringWithBreak("HHHRCH");
                    }
                    else if (Furni1 == 15 || Furni2 == 15 || Furni3 == 15 || Furni4 == 15 || Furni5 == 15)
                    {
                        Message.AppendStringWithBreak("HHHSCH");
                        Message.AppendStringWithBreak("HHHSCH");
                    }
                    else if (Furni1 == 16 || Furni2 == 16 || Furni3 == 16 || Furni4 == 16 || Furni5 == 16)
                    {
                        Message.AppendStringWithBreak("HHHPDH");
                        Message.AppendStringWithBreak("HHHPDH");
                    }
                    else if (Furni1 == 17 || Furni2 == 17 || Furni3 == 17 || Furni4 == 17 || Furni5 == 17)
                    {
                        Message.AppendStringWithBreak("HHHQDH");
                        Message.AppendStringWithBreak("HHHQDH");
                    }
                    else if (Furni1 == 18 || Furni2 == 18 || Furni3 == 18 || Furni4 == 18 || Furni5 == 18)
                    {
                        Message.AppendStringWithBreak("HHHRDHH");
                        Message.AppendStringWithBreak("HHHRDHH");
                    }
                    else if (Furni1 == 19 || Furni2 == 19 || Furni3 == 19 || Furni4 == 19 || Furni5 == 19)
                    {
                        Message.AppendStringWithBreak("HHHSDH");
                        Message.AppendStringWithBreak("HHHSDH");
                    }
                    else if (Furni1 == 20 || Furni2 == 20 || Furni3 == 20 || Furni4 == 20 || Furni5 == 20)
                    {
                        Message.AppendStringWithBreak("HHHPEH");
                        Message.AppendStringWithBreak("HHHPEH");
                    }
                    else
                    {
                        Message.AppendStringWithBreak("HHHHH");
                        Message.AppendStringWithBreak("HHHHH");
                    }
                    // One send after the suffix chain for the count-5 case.
                    Session.SendMessage(Message);
                }
                else if (Furni3 != 0)
                {
                    // Count 4 case. The suffix chain below is a full copy of the count-5 one and
                    // still tests Furni4, which is 0 here, so among unsent slots only Furni5 can
                    // add a match.
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(4);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Furni2);
                    Message.AppendInt32(Furni3);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);

                    // For example, Furni1 = 21, Furni2 = 22, Furni3 = 2 and Furni5 = 0 skip the
                    // value-1 test and match at 2, appending "HHHJH"; 21 and 22 are outside the
                    // tested range.
                    if (Furni1 == 1 || Furni2 == 1 || Furni3 == 1 || Furni4 == 1 || Furni5 == 1)
                    {
                        Message.AppendStringWithBreak("HHHIH");
                        Message.AppendStringWithBreak("HHHIH");
                    }
                    else if (Furni1 == 2 || Furni2 == 2 || Furni3 == 2 || Furni4 == 2 || Furni5 == 2)
                    {
                        Message.AppendStringWithBreak("HHHJH");
                        Message.AppendStringWithBreak("HHHJH");
                    }
                    else if (Furni1 == 3 || Furni2 == 3 || Furni3 == 3 || Furni4 == 3 || Furni5 == 3)
                    {
                        Message.AppendStringWithBreak("HHHKH");
                        Message.AppendStringWithBreak("HHHKH");
                    }
                    else if (Furni1 == 4 || Furni2 == 4 || Furni3 == 4 || Furni4 == 4 || Furni5 == 4)
                    {
                        Message.AppendStringWithBreak("HHHPAH");
                        Message.AppendStringWithBreak("HHHPAH");
                    }
                    else if (Furni1 == 5 || Furni2 == 5 || Furni3 == 5 || Furni4 == 5 || Furni5 == 5)
                    {
                        Message.AppendStringWithBreak("HHHQAH");
                        Message.AppendStringWithBreak("HHHQAH");
                    }
                    else if (Furni1 == 6 || Furni2 == 6 || Furni3 == 6 || Furni4 == 6 || Furni5 == 6)
                    {
                        Message.AppendStringWithBreak("HHHRAH");
                        Message.AppendStringWithBreak("HHHRAH");
                    }
                    else if (Furni1 == 7 || Furni2 == 7 || Furni3 == 7 || Furni4 == 7 || Furni5 == 7)
                    {
                        Message.AppendStringWithBreak("HHHSAH");
                        Message.AppendStringWithBreak("HHHSAH");
                    }
                    else if (Furni1 == 8 || Furni2 == 8 || Furni3 == 8 || Furni4 == 8 || Furni5 == 8)
                    {
                        Message.AppendStringWithBreak("HHHPBH");
                        Message.AppendStringWithBreak("HHHPBH");
                    }
                    else if (Furni1 == 9 || Furni2 == 9 || Furni3 == 9 || Furni4 == 9 || Furni5 == 9)
                    {
                        Message.AppendStringWithBreak("HHHQBH");
                        Message.AppendStringWithBreak("HHHQBH");
                    }
                    else if (Furni1 == 10 || Furni2 == 10 || Furni3 == 10 || Furni4 == 10 || Furni5 == 10)
                    {
                        Message.AppendStringWithBreak("HHHRBH");
                        Message.AppendStringWithBreak("HHHRBH");
                    }
                    else if (Furni1 == 11 || Furni2 == 11 || Furni3 == 11 || Furni4 == 11 || Furni5 == 11)
                    {
                        Message.AppendStringWithBreak("HHHSBH");
                        Message.AppendStringWithBreak("HHHSBH");
                    }
                    else if (Furni1 == 12 || Furni2 == 12 || Furni3 == 12 || Furni4 == 12 || Furni5 == 12)
                    {
                        Message.AppendStringWithBreak("HHHPCH");
                        Message.AppendStringWithBreak("HHHPCH");
                    }
                    else if (Furni1 == 13 || Furni2 == 13 || Furni3 == 13 || Furni4 == 13 || Furni5 == 13)
                    {
                        Message.AppendStringWithBreak("HHHQCH");
                        Message.AppendStringWithBreak("HHHQCH");
                    }
                    else if (Furni1 == 14 || Furni2 == 14 || Furni3 == 14 || Furni4 == 14 || Furni5 == 14)
                    {
                        Message.AppendStringWithBreak("HHHRCH");
                        Message.AppendStringWithBreak("HHHRCH");
                    }
                    else if (Furni1 == 15 || Furni2 == 15 || Furni3 == 15 || Furni4 == 15 || Furni5 == 15)
                    {
                        Message.AppendStringWithBreak("HHHSCH");
                        Message.AppendStringWithBreak("HHHSCH");
                    }
                    else if (Furni1 == 16 || Furni2 == 16 || Furni3 == 16 || Furni4 == 16 || Furni5 == 16)
                    {
                        Message.AppendStringWithBreak("HHHPDH");
                        Message.AppendStringWithBreak("HHHPDH");
                    }
                    else if (Furni1 == 17 || Furni2 == 17 || Furni3 == 17 || Furni4 == 17 || Furni5 == 17)
                    {
                        Message.AppendStringWithBreak("HHHQDH");
                        Message.AppendStringWithBreak("HHHQDH");
                    }
                    else if (Furni1 == 18 || Furni2 == 18 || Furni3 == 18 || Furni4 == 18 || Furni5 == 18)
                    {
                        Message.AppendStringWithBreak("HHHRDHH");
                        Message.AppendStringWithBreak("HHHRDHH");
                    }
                    else if (Furni1 == 19 || Furni2 == 19 || Furni3 == 19 || Furni4 == 19 || Furni5 == 19)
                    {
                        Message.AppendStringWithBreak("HHHSDH");
                        Message.AppendStringWithBreak("HHHSDH");
                    }
                    else if (Furni1 == 20 || Furni2 == 20 || Furni3 == 20 || Furni4 == 20 || Furni5 == 20)
                    {
                        Message.AppendStringWithBreak("HHHPEH");
                        Message.AppendStringWithBreak("HHHPEH");
                    }
                    else
                    {
                        Message.AppendStringWithBreak("HHHHH");
                        Message.AppendStringWithBreak("HHHHH");
                    }
                    Session.SendMessage(Message);
                }
                else if (Furni2 != 0)
                {
                    // Count 3 case. Furni3 and Furni4 are 0 here, so in effect the suffix chain
                    // looks at Furni1, Furni2 and Furni5.
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(3);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Furni2);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);

                    // For example, Furni1 = 20 and Furni2 = 19 match first at 19, so the value-19
                    // suffix "HHHSDH" is appended, not the value-20 one.
                    if (Furni1 == 1 || Furni2 == 1 || Furni3 == 1 || Furni4 == 1 || Furni5 == 1)
                    {
                        Message.AppendStringWithBreak("HHHIH");
                        Message.AppendStringWithBreak("HHHIH");
                    }
                    else if (Furni1 == 2 || Furni2 == 2 || Furni3 == 2 || Furni4 == 2 || Furni5 == 2)
                    {
                        Message.AppendStringWithBreak("HHHJH");
                        Message.AppendStringWithBreak("HHHJH");
                    }
                    else if (Furni1 == 3 || Furni2 == 3 || Furni3 == 3 || Furni4 == 3 || Furni5 == 3)
                    {
                        Message.AppendStringWithBreak("HHHKH");
                        Message.AppendStringWithBreak("HHHKH");
                    }
                    else if (Furni1 == 4 || Furni2 == 4 || Furni3 == 4 || Furni4 == 4 || Furni5 == 4)
                    {
                        Message.AppendStringWithBreak("HHHPAH");
                        Message.AppendStringWithBreak("HHHPAH");
                    }
                    else if (Furni1 == 5 || Furni2 == 5 || Furni3 == 5 || Furni4 == 5 || Furni5 == 5)
                    {
                        Message.AppendStringWithBreak("HHHQAH");
                        Message.AppendStringWithBreak("HHHQAH");
                    }
                    else if (Furni1 == 6 || Furni2 == 6 || Furni3 == 6 || Furni4 == 6 || Furni5 == 6)
                    {
                        Message.AppendStringWithBreak("HHHRAH");
                        Message.AppendStringWithBreak("HHHRAH");
                    }
                    else if (Furni1 == 7 || Furni2 == 7 || Furni3 == 7 || Furni4 == 7 || Furni5 == 7)
                    {
                        Message.AppendStringWithBreak("HHHSAH");
                        Message.AppendStringWithBreak("HHHSAH");
                    }
                    else if (Furni1 == 8 || Furni2 == 8 || Furni3 == 8 || Furni4 == 8 || Furni5 == 8)
                    {
                        Message.AppendStringWithBreak("HHHPBH");
                        Message.AppendStringWithBreak("HHHPBH");
                    }
                    else if (Furni1 == 9 || Furni2 == 9 || Furni3 == 9 || Furni4 == 9 || Furni5 == 9)
                    {
                        Message.AppendStringWithBreak("HHHQBH");
                        Message.AppendStringWithBreak("HHHQBH");
                    }
                    else if (Furni1 == 10 || Furni2 == 10 || Furni3 == 10 || Furni4 == 10 || Furni5 == 10)
                    {
                        Message.AppendStringWithBreak("HHHRBH");
                        Message.AppendStringWithBreak("HHHRBH");
                    }
                    else if (Furni1 == 11 || Furni2 == 11 || Furni3 == 11 || Furni4 == 11 || Furni5 == 11)
                    {
                        Message.AppendStringWithBreak("HHHSBH");
                        Message.AppendStringWithBreak("HHHSBH");
                    }
                    else if (Furni1 == 12 || Furni2 == 12 || Furni3 == 12 || Furni4 == 12 || Furni5 == 12)
                    {
                        Message.AppendStringWithBreak("HHHPCH");
                        Message.AppendStringWithBreak("HHHPCH");
                    }
                    else if (Furni1 == 13 || Furni2 == 13 || Furni3 == 13 || Furni4 == 13 || Furni5 == 13)
                    {
                        Message.AppendStringWithBreak("HHHQCH");
                        Message.AppendStringWithBreak("HHHQCH");
                    }
                    else if (Furni1 == 14 || Furni2 == 14 || Furni3 == 14 || Furni4 == 14 || Furni5 == 14)
                    {
                        Message.AppendStringWithBreak("HHHRCH");
                        Message.AppendStringWithBreak("HHHRCH");
                    }
                    else if (Furni1 == 15 || Furni2 == 15 || Furni3 == 15 || Furni4 == 15 || Furni5 == 15)
                    {
                        Message.AppendStringWithBreak("HHHSCH");
                        Message.AppendStringWithBreak("HHHSCH");
                    }
                    else if (Furni1 == 16 || Furni2 == 16 || Furni3 == 16 || Furni4 == 16 || Furni5 == 16)
                    {
                        Message.AppendStringWithBreak("HHHPDH");
                        Message.AppendStringWithBreak("HHHPDH");
                    }
                    else if (Furni1 == 17 || Furni2 == 17 || Furni3 == 17 || Furni4 == 17 || Furni5 == 17)
                    {
                        Message.AppendStringWithBreak("HHHQDH");
                        Message.AppendStringWithBreak("HHHQDH");
                    }
                    else if (Furni1 == 18 || Furni2 == 18 || Furni3 == 18 || Furni4 == 18 || Furni5 == 18)
                    {
                        Message.AppendStringWithBreak("HHHRDHH");
                        Message.AppendStringWithBreak("HHHRDHH");
                    }
                    else if (Furni1 == 19 || Furni2 == 19 || Furni3 == 19 || Furni4 == 19 || Furni5 == 19)
                    {
                        Message.AppendStringWithBreak("HHHSDH");
                        Message.AppendStringWithBreak("HHHSDH");
                    }
                    else if (Furni1 == 20 || Furni2 == 20 || Furni3 == 20 || Furni4 == 20 || Furni5 == 20)
                    {
                        Message.AppendStringWithBreak("HHHPEH");
                        Message.AppendStringWithBreak("HHHPEH");
                    }
                    else
                    {
                        Message.AppendStringWithBreak("HHHHH");
                        Message.AppendStringWithBreak("HHHHH");
                    }
                    Session.SendMessage(Message);
                }
                else if (Furni1 != 0)
                {
                    // Count 2 case. Furni1 and Furni5 are the only tested slots that can be
                    // non-zero here.
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(2);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Furni1);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);

                    // For example, Furni1 = 7 with Furni5 = 0 matches at 7 and appends "HHHSAH".
                    if (Furni1 == 1 || Furni2 == 1 || Furni3 == 1 || Furni4 == 1 || Furni5 == 1)
                    {
                        Message.AppendStringWithBreak("HHHIH");
                        Message.AppendStringWithBreak("HHHIH");
                    }
                    else if (Furni1 == 2 || Furni2 == 2 || Furni3 == 2 || Furni4 == 2 || Furni5 == 2)
                    {
                        Message.AppendStringWithBreak("HHHJH");
                        Message.AppendStringWithBreak("HHHJH");
                    }
                    else if (Furni1 == 3 || Furni2 == 3 || Furni3 == 3 || Furni4 == 3 || Furni5 == 3)
                    {
                        Message.AppendStringWithBreak("HHHKH");
                        Message.AppendStringWithBreak("HHHKH");
                    }
                    else if (Furni1 == 4 || Furni2 == 4 || Furni3 == 4 || Furni4 == 4 || Furni5 == 4)
                    {
                        Message.AppendStringWithBreak("HHHPAH");
                        Message.AppendStringWithBreak("HHHPAH");
                    }
                    else if (Furni1 == 5 || Furni2 == 5 || Furni3 == 5 || Furni4 == 5 || Furni5 == 5)
                    {
                        Message.AppendStringWithBreak("HHHQAH");
                        Message.AppendStringWithBreak("HHHQAH");
                    }
                    else if (Furni1 == 6 || Furni2 == 6 || Furni3 == 6 || Furni4 == 6 || Furni5 == 6)
                    {
                        Message.AppendStringWithBreak("HHHRAH");
                        Message.AppendStringWithBreak("HHHRAH");
                    }
                    else if (Furni1 == 7 || Furni2 == 7 || Furni3 == 7 || Furni4 == 7 || Furni5 == 7)
                    {
                        Message.AppendStringWithBreak("HHHSAH");
                        Message.AppendStringWithBreak("HHHSAH");
                    }
                    else if (Furni1 == 8 || Furni2 == 8 || Furni3 == 8 || Furni4 == 8 || Furni5 == 8)
                    {
                        Message.AppendStringWithBreak("HHHPBH");
                        Message.AppendStringWithBreak("HHHPBH");
                    }
                    else if (Furni1 == 9 || Furni2 == 9 || Furni3 == 9 || Furni4 == 9 || Furni5 == 9)
                    {
                        Message.AppendStringWithBreak("HHHQBH");
                        Message.AppendStringWithBreak("HHHQBH");
                    }
                    else if (Furni1 == 10 || Furni2 == 10 || Furni3 == 10 || Furni4 == 10 || Furni5 == 10)
                    {
                        Message.AppendStringWithBreak("HHHRBH");
                        Message.AppendStringWithBreak("HHHRBH");
                    }
                    else if (Furni1 == 11 || Furni2 == 11 || Furni3 == 11 || Furni4 == 11 || Furni5 == 11)
                    {
                        Message.AppendStringWithBreak("HHHSBH");
                        Message.AppendStringWithBreak("HHHSBH");
                    }
                    else if (Furni1 == 12 || Furni2 == 12 || Furni3 == 12 || Furni4 == 12 || Furni5 == 12)
                    {
                        Message.AppendStringWithBreak("HHHPCH");
                        Message.AppendStringWithBreak("HHHPCH");
                    }
                    else if (Furni1 == 13 || Furni2 == 13 || Furni3 == 13 || Furni4 == 13 || Furni5 == 13)
                    {
                        Message.AppendStringWithBreak("HHHQCH");
                        Message.AppendStringWithBreak("HHHQCH");
                    }
                    else if (Furni1 == 14 || Furni2 == 14 || Furni3 == 14 || Furni4 == 14 || Furni5 == 14)
                    {
                        Message.AppendStringWithBreak("HHHRCH");
                        Message.AppendStringWithBreak("HHHRCH");
                    }
                    else if (Furni1 == 15 || Furni2 == 15 || Furni3 == 15 || Furni4 == 15 || Furni5 == 15)
                    {
                        Message.AppendStringWithBreak("HHHSCH");
                        Message.AppendStringWithBreak("HHHSCH");
                    }
                    else if (Furni1 == 16 || Furni2 == 16 || Furni3 == 16 || Furni4 == 16 || Furni5 == 16)
                    {
                        Message.AppendStringWithBreak("HHHPDH");
                        Message.AppendStringWithBreak("HHHPDH");
                    }
                    else if (Furni1 == 17 || Furni2 == 17 || Furni3 == 17 || Furni4 == 17 || Furni5 == 17)
                    {
                        Message.AppendStringWithBreak("HHHQDH");
                        Message.AppendStringWithBreak("HHHQDH");
                    }
                    else if (Furni1 == 18 || Furni2 == 18 || Furni3 == 18 || Furni4 == 18 || Furni5 == 18)
                    {
                        Message.AppendStringWithBreak("HHHRDHH");
                        Message.AppendStringWithBreak("HHHRDHH");
                    }
                    else if (Furni1 == 19 || Furni2 == 19 || Furni3 == 19 || Furni4 == 19 || Furni5 == 19)
                    {
                        Message.AppendStringWithBreak("HHHSDH");
                        Message.AppendStringWithBreak("HHHSDH");
                    }
                    else if (Furni1 == 20 || Furni2 == 20 || Furni3 == 20 || Furni4 == 20 || Furni5 == 20)
                    {
                        Message.AppendStringWithBreak("HHHPEH");
                        Message.AppendStringWithBreak("HHHPEH");
                    }
                    else
                    {
                        Message.AppendStringWithBreak("HHHHH");
                        Message.AppendStringWithBreak("HHHHH");
                    }
                    Session.SendMessage(Message);
                }
                else if (furnisSelected != 0)
                {
                    // Count 1 case. Furni1 to Furni4 must all be 0 to get here, so the suffix
                    // chain can match only on Furni5; if Furni5 is also 0, it ends at the "HHHHH"
                    // fallback.
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(1);
                    Message.AppendInt32(furnisSelected);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);

                    // For example, furnisSelected = 8 with Furni5 = 0 falls through all twenty
                    // tests, because the chain never compares furnisSelected itself.
                    if (Furni1 == 1 || Furni2 == 1 || Furni3 == 1 || Furni4 == 1 || Furni5 == 1)
                    {
                        Message.AppendStringWithBreak("HHHIH");
                        Message.AppendStringWithBreak("HHHIH");
                    }
                    else if (Furni1 == 2 || Furni2 == 2 || Furni3 == 2 || Furni4 == 2 || Furni5 == 2)
                    {
                        Message.AppendStringWithBreak("HHHJH");
                        Message.AppendStringWithBreak("HHHJH");
                    }
                    else if (Furni1 == 3 || Furni2 == 3 || Furni3 == 3 || Furni4 == 3 || Furni5 == 3)
                    {
                        Message.AppendStringWithBreak("HHHKH");
                        Message.AppendStringWithBreak("HHHKH");
                    }
                    else if (Furni1 == 4 || Furni2 == 4 || Furni3 == 4 || Furni4 == 4 || Furni5 == 4)
                    {
                        Message.AppendStringWithBreak("HHHPAH");
                        Message.AppendStringWithBreak("HHHPAH");
                    }
                    else if (Furni1 == 5 || Furni2 == 5 || Furni3 == 5 || Furni4 == 5 || Furni5 == 5)
                    {
                        Message.AppendStringWithBreak("HHHQAH");
                        Message.AppendStringWithBreak("HHHQAH");
                    }
                    else if (Furni1 == 6 || Furni2 == 6 || Furni3 == 6 || Furni4 == 6 || Furni5 == 6)
                    {
                        Message.AppendStringWithBreak("HHHRAH");
                        Message.AppendStringWithBreak("HHHRAH");
                    }
                    else if (Furni1 == 7 || Furni2 == 7 || Furni3 == 7 || Furni4 == 7 || Furni5 == 7)
                    {
                        Message.AppendStringWithBreak("HHHSAH");
                        Message.AppendStringWithBreak("HHHSAH");
                    }
                    else if (Furni1 == 8 || Furni2 == 8 || Furni3 == 8 || Furni4 == 8 || Furni5 == 8)
                    {
                        Message.AppendStringWithBreak("HHHPBH");
                        Message.AppendStringWithBreak("HHHPBH");
                    }
                    else if (Furni1 == 9 || Furni2 == 9 || Furni3 == 9 || Furni4 == 9 || Furni5 == 9)
                    {
                        Message.AppendStringWithBreak("HHHQBH");
                        Message.AppendStringWithBreak("HHHQBH");
                    }
                    else if (Furni1 == 10 || Furni2 == 10 || Furni3 == 10 || Furni4 == 10 || Furni5 == 10)
                    {
                        Message.AppendStringWithBreak("HHHRBH");
                        Message.AppendStringWithBreak("HHHRBH");
                    }
                    else if (Furni1 == 11 || Furni2 == 11 || Furni3 == 11 || Furni4 == 11 || Furni5 == 11)
                    {
                        Message.AppendStringWithBreak("HHHSBH");
                        Message.AppendStringWithBreak("HHHSBH");
                    }
                    else if (Furni1 == 12 || Furni2 == 12 || Furni3 == 12 || Furni4 == 12 || Furni5 == 12)
                    {
                        Message.AppendStringWithBreak("HHHPCH");
                        Message.AppendStringWithBreak("HHHPCH");
                    }
                    else if (Furni1 == 13 || Furni2 == 13 || Furni3 == 13 || Furni4 == 13 || Furni5 == 13)
                    {
                        Message.AppendStringWithBreak("HHHQCH");
                        Message.AppendStringWithBreak("HHHQCH");
                    }
                    else if (Furni1 == 14 || Furni2 == 14 || Furni3 == 14 || Furni4 == 14 || Furni5 == 14)
                    {
                        Message.AppendStringWithBreak("HHHRCH");
                        Message.AppendStringWithBreak("HHHRCH");
                    }
                    else if (Furni1 == 15 || Furni2 == 15 || Furni3 == 15 || Furni4 == 15 || Furni5 == 15)
                    {
                        Message.AppendStringWithBreak("HHHSCH");
                        Message.AppendStringWithBreak("HHHSCH");
                    }
                    else if (Furni1 == 16 || Furni2 == 16 || Furni3 == 16 || Furni4 == 16 || Furni5 == 16)
                    {
                        Message.AppendStringWithBreak("HHHPDH");
                        Message.AppendStringWithBreak("HHHPDH");
                    }
                    else if (Furni1 == 17 || Furni2 == 17 || Furni3 == 17 || Furni4 == 17 || Furni5 == 17)
                    {
                        Message.AppendStringWithBreak("HHHQDH");
                        Message.AppendStringWithBreak("HHHQDH");
                    }
                    else if (Furni1 == 18 || Furni2 == 18 || Furni3 == 18 || Furni4 == 18 || Furni5 == 18)
                    {
                        Message.AppendStringWithBreak("HHHRDHH");
                        Message.AppendStringWithBreak("HHHRDHH");
                    }
                    else if (Furni1 == 19 || Furni2 == 19 || Furni3 == 19 || Furni4 == 19 || Furni5 == 19)
                    {
                        Message.AppendStringWithBreak("HHHSDH");
                        Message.AppendStringWithBreak("HHHSDH");
                    }
                    else if (Furni1 == 20 || Furni2 == 20 || Furni3 == 20 || Furni4 == 20 || Furni5 == 20)
                    {
                        Message.AppendStringWithBreak("HHHPEH");
                        Message.AppendStringWithBreak("HHHPEH");
                    }
                    else
                    {
                        Message.AppendStringWithBreak("HHHHH");
                        Message.AppendStringWithBreak("HHHHH");
                    }
                    Session.SendMessage(Message);
                }
                else
                {
                    // All of furnisSelected and Furni1 to Furni4 are 0. The empty-value suffix pair
                    // is used and the value chain is not consulted.
                    Message = new ServerMessage(651);
                    Message.AppendInt32(0);
                    Message.AppendInt32(5);
                    Message.AppendInt32(0);
                    Message.AppendInt32(Item.GetBaseItem().SpriteId);
                    Message.AppendInt32((int)Item.Id);
                    Message.AppendStringWithBreak("HHHHH");
                    Message.AppendStringWithBreak("HHHHH");
                    Session.SendMessage(Message);
                }
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_cnd_time_less_than")
            {
                // The condition and extra items from here to the end read no saved settings. Each
                // sends only the count-0 header with SpriteId and item id, with no string after
                // it.
                Message = new ServerMessage(651);
                Message.AppendInt32(0);
                Message.AppendInt32(5);
                Message.AppendInt32(0);
                Message.AppendInt32(Item.GetBaseItem().SpriteId);
                Message.AppendInt32((int)Item.Id);
                Session.SendMessage(Message);
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_cnd_match_snapshot")
            {
                // Same bare header as wf_cnd_time_less_than, with no database access; only
                // SpriteId and item id change between items.
                Message = new ServerMessage(651);
                Message.AppendInt32(0);
                Message.AppendInt32(5);
                Message.AppendInt32(0);
                Message.AppendInt32(Item.GetBaseItem().SpriteId);
                Message.AppendInt32((int)Item.Id);
                Session.SendMessage(Message);
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_cnd_trggrer_on_frn")
            {
                // Another bare count-0 header with message id 651; the name is matched exactly as
                // written in the literal.
                Message = new ServerMessage(651);
                Message.AppendInt32(0);
                Message.AppendInt32(5);
                Message.AppendInt32(0);
                Message.AppendInt32(Item.GetBaseItem().SpriteId);
                Message.AppendInt32((int)Item.Id);
                Session.SendMessage(Message);
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_cnd_furnis_hv_avtrs")
            {
                // Same five-int body as the other condition branches, followed by SpriteId and
                // item id and nothing else.
                Message = new ServerMessage(651);
                Message.AppendInt32(0);
                Message.AppendInt32(5);
                Message.AppendInt32(0);
                Message.AppendInt32(Item.GetBaseItem().SpriteId);
                Message.AppendInt32((int)Item.Id);
                Session.SendMessage(Message);
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_cnd_time_more_than")
            {
                // Bare header again; its content is the same as the wf_cnd_time_less_than branch
                // apart from the item's own SpriteId and id.
                Message = new ServerMessage(651);
                Message.AppendInt32(0);
                Message.AppendInt32(5);
                Message.AppendInt32(0);
                Message.AppendInt32(Item.GetBaseItem().SpriteId);
                Message.AppendInt32((int)Item.Id);
                Session.SendMessage(Message);
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_xtra_unseen")
            {
                // Extra items get the same bare count-0 message as the conditions; nothing is read
                // or appended.
                Message = new ServerMessage(651);
                Message.AppendInt32(0);
                Message.AppendInt32(5);
                Message.AppendInt32(0);
                Message.AppendInt32(Item.GetBaseItem().SpriteId);
                Message.AppendInt32((int)Item.Id);
                Session.SendMessage(Message);
            }

            else if (Item.GetBaseItem().Name.ToLower() == "wf_xtra_random")
            {
                // Last name in the chain. Any base item name not matched by this point sends
                // nothing, though ExtraData was already set to "1" above.
                Message = new ServerMessage(651);
                Message.AppendInt32(0);
                Message.AppendInt32(5);
                Message.AppendInt32(0);
                Message.AppendInt32(Item.GetBaseItem().SpriteId);
                Message.AppendInt32((int)Item.Id);
                Session.SendMessage(Message);
            }
        }
    }
}
