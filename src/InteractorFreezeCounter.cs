/*
 * Lets a room item stepped by rights holders set a round length, then start or stop a timed round
 * for the whole room. OnTrigger with request 2 moves the item's ExtraData to the next entry in a
 * fixed chain of second counts. Request 1 either clears the room's frzTimer flag or starts a new
 * round on a thread-pool worker. That worker zeroes the score boards, boxes and tiles, fills each
 * team board from its players' remaining lives, then counts ExtraData down once a second through
 * DowngradeItemCount. The room's frzTimer and frzRound fields are shared with the tile interactor,
 * which reads the flag to decide whether hits count and clears it when one team is left.
 */
using System.Threading;
using DorriVo.HabboHotel.Rooms;
using DorriVo.HabboHotel.GameClients;

namespace DorriVo.HabboHotel.Items.Interactors
{
    /// <summary>
    /// State lives as whole-number text in ExtraData and reaches the room through UpdateState. The
    /// countdown calls int.Parse on the counter's ExtraData on every pass, so it must hold a number
    /// while a round runs.
    /// </summary>
    class InteractorFreezeCounter : FurniInteractor
    {
        /// <summary>
        /// A new counter starts at 0 seconds. A round started before any length is chosen ends on
        /// the worker's first pass, with no wait.
        /// </summary>
        internal override void OnPlace(GameClient Session, RoomItem Item)
        {
            Item.ExtraData = "0";
        }

        internal override void OnRemove(GameClient Session, RoomItem Item)
        {
        }

        /// <summary>
        /// Users without rights get nothing, whatever the request. Only requests 1 and 2 are acted
        /// on, and any other value is ignored.
        /// </summary>
        internal override void OnTrigger(GameClient Session, RoomItem Item, int Request, bool UserHasRights)
        {
            if (UserHasRights)
            {
                // Each press moves one step along 0, 30, 60, 120, 180, 240, 300, 600 and back to
                // 0. A value outside that chain falls to the last branch and resets to 0, and so
                // does 600. So does a number left by a stopped countdown: if a round was stopped
                // at 17, the next press gives 0.
                if (Request == 2)
                {
                    if (Item.ExtraData == "0")
                    {
                        Item.ExtraData = "30";
                        Item.UpdateState(false, true);
                    }
                    else if (Item.ExtraData == "30")
                    {
                        Item.ExtraData = "60";
                        Item.UpdateState(false, true);
                    }
                    else if (Item.ExtraData == "60")
                    {
                        Item.ExtraData = "120";
                        Item.UpdateState(false, true);
                    }
                    else if (Item.ExtraData == "120")
                    {
                        Item.ExtraData = "180";
                        Item.UpdateState(false, true);
                    }
                    else if (Item.ExtraData == "180")
                    {
                        Item.ExtraData = "240";
                        Item.UpdateState(false, true);
                    }
                    else if (Item.ExtraData == "240")
                    {
                        Item.ExtraData = "300";
                        Item.UpdateState(false, true);
                    }
                    else if (Item.ExtraData == "300")
                    {
                        Item.ExtraData = "600";
                        Item.UpdateState(false, true);
                    }
                    else
                    {
                        Item.ExtraData = "0";
                        Item.UpdateState(false, true);
                    }
                }
                else if (Request == 1)
                {
                    // Request 1 is a toggle. While a round runs it only clears the flag. The
                    // worker sees this at the top of its next pass, within about a second, and
                    // exits, leaving ExtraData at the second it had reached.
                    if (Item.GetRoom().frzTimer)
                    {
                        Item.GetRoom().frzTimer = false;
                    }
                    else
                    {
                        // The atomic increment returns this round's number, which the worker
                        // checks against frzRound on every pass. Take a stop and a quick restart
                        // that both land inside one sleep: the flag is true again when the old
                        // worker wakes. Without the round check that worker would keep going next
                        // to the new one, and the display would drop by two each second.
                        int Round = Interlocked.Increment(ref Item.GetRoom().frzRound);
                        // The flag is set before the work is queued. Hits on tiles therefore count
                        // from this moment, even while the boards are still being reset on the
                        // worker.
                        Item.GetRoom().frzTimer = true;
                        // All that follows runs on a thread-pool thread, so OnTrigger returns at
                        // once. The delegate captures Item, the counter whose ExtraData the
                        // countdown reads and lowers.
                        ThreadPool.QueueUserWorkItem(delegate
                        {
                            // First pass: every es_score_r, es_score_g, es_score_b, es_score_y,
                            // es_box and es_tile item is set to 0 and sent to the room. This
                            // clears the last round's scores, box values and tile states. Names
                            // are compared exactly here.
                            foreach (RoomItem item in Item.GetRoom().FloorItems.Values)
                            {
                                if (item.GetBaseItem().Name == "es_score_r")
                                {
                                    item.ExtraData = "0";
                                    item.UpdateState(false, true);
                                }
                                if (item.GetBaseItem().Name == "es_score_g")
                                {
                                    item.ExtraData = "0";
                                    item.UpdateState(false, true);
                                }
                                if (item.GetBaseItem().Name == "es_score_b")
                                {
                                    item.ExtraData = "0";
                                    item.UpdateState(false, true);
                                }
                                if (item.GetBaseItem().Name == "es_score_y")
                                {
                                    item.ExtraData = "0";
                                    item.UpdateState(false, true);
                                }
                                if (item.GetBaseItem().Name == "es_box")
                                {
                                    item.ExtraData = "0";
                                    item.UpdateState(false, true);
                                }
                                if (item.GetBaseItem().Name == "es_tile")
                                {
                                    item.ExtraData = "0";
                                    item.UpdateState(false, true);
                                }
                            }
                            // Second pass: each board gains 10 points for each remaining life of
                            // every room user on its team. Team 1 goes to es_score_r, 2 to
                            // es_score_g, 3 to es_score_b and 4 to es_score_y. For example, two
                            // team 1 players with 3 and 2 lives take es_score_r from 0 to 30 and
                            // then 50, with one update per player. Every board of a kind gets the
                            // full total, and team 0 users add nothing.
                            foreach (RoomItem item in Item.GetRoom().FloorItems.Values)
                            {
                                // Only this test lowercases the item name before comparing it. The
                                // other three boards are matched by exact name.
                                if (item.GetBaseItem().Name.ToLower() == "es_score_r")
                                {
                                    foreach (RoomUser User in Item.GetRoom().UserList)
                                    {
                                        if (User.GetClient().GetHabbo().frzTeam == 1)
                                        {
                                            // Empty text is read as 0 before parsing, for boards
                                            // the first pass did not set.
                                            if (item.ExtraData == "")
                                            {
                                                item.ExtraData = "0";
                                            }
                                            item.ExtraData = (int.Parse(item.ExtraData) + (10 * User.GetClient().GetHabbo().frzLives)).ToString();
                                            item.UpdateState(false, true);
                                        }
                                    }
                                }
                                if (item.GetBaseItem().Name == "es_score_g")
                                {
                                    foreach (RoomUser User in Item.GetRoom().UserList)
                                    {
                                        if (User.GetClient().GetHabbo().frzTeam == 2)
                                        {
                                            if (item.ExtraData == "")
                                            {
                                                item.ExtraData = "0";
                                            }
                                            item.ExtraData = (int.Parse(item.ExtraData) + (10 * User.GetClient().GetHabbo().frzLives)).ToString();
                                            item.UpdateState(false, true);
                                        }
                                    }
                                }
                                if (item.GetBaseItem().Name == "es_score_b")
                                {
                                    foreach (RoomUser User in Item.GetRoom().UserList)
                                    {
                                        if (User.GetClient().GetHabbo().frzTeam == 3)
                                        {
                                            if (item.ExtraData == "")
                                            {
                                                item.ExtraData = "0";
                                            }
                                            item.ExtraData = (int.Parse(item.ExtraData) + (10 * User.GetClient().GetHabbo().frzLives)).ToString();
                                            item.UpdateState(false, true);
                                        }
                                    }
                                }
                                if (item.GetBaseItem().Name == "es_score_y")
                                {
                                    foreach (RoomUser User in Item.GetRoom().UserList)
                                    {
                                        if (User.GetClient().GetHabbo().frzTeam == 4)
                                        {
                                            if (item.ExtraData == "")
                                            {
                                                item.ExtraData = "0";
                                            }
                                            item.ExtraData = (int.Parse(item.ExtraData) + (10 * User.GetClient().GetHabbo().frzLives)).ToString();
                                            item.UpdateState(false, true);
                                        }
                                    }
                                }
                            }
                            // Counts down one step per second while the round flag stays set.
                            // Reaching 0 ends the round by clearing frzTimer; an external stop or
                            // the last-team check in the tile interactor also ends the loop, and so
                            // does a newer round's start, which counts up frzRound.
                            while (Item.GetRoom().frzTimer && Item.GetRoom().frzRound == Round)
                            {
                                // With ExtraData at 30 this makes 30 passes. Each pass sleeps one
                                // second first and then takes one off, so the round lasts about 30
                                // seconds and the display shows 29 after the first second.
                                if (int.Parse(Item.ExtraData) > 0)
                                {
                                    Thread.Sleep(1000);
                                    DowngradeItemCount(Item);
                                }
                                else
                                {
                                    Item.GetRoom().frzTimer = false;
                                }
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Parses the counter's text, subtracts one and writes it back, so 30 becomes 29. Unlike
        /// the other state updates in this class, it passes true as UpdateState's first argument.
        /// The countdown loop calls it only while the value is above 0, so from there the value
        /// stops at 0.
        /// </summary>
        public void DowngradeItemCount(RoomItem Item)
        {
            int count = int.Parse(Item.ExtraData);
            count--;
            Item.ExtraData = count.ToString();
            Item.UpdateState(true, true);
        }
    }
}
