/*
 * Handles a player using a floor tile during a running round. It fires a delayed blast from the
 * tile, spreads it outward, lowers scores and freezes or eliminates players standing on hit tiles.
 * OnTrigger checks that the player is unfrozen, on a team, next to the tile and that the room's
 * frzTimer is set, then hands the blast to a pool worker that spends one of the player's frzBalls.
 * ApplyFreeze marks each hit tile, may give an es_box there a value, and queues a worker per
 * eligible player. Losing the last life resets the player, and when only one team has players left
 * the round ends by clearing frzTimer.
 */
using System.Threading;
using DorriVo.HabboHotel.Rooms;
using DorriVo.HabboHotel.GameClients;
using DorriVo.Messages;

namespace DorriVo.HabboHotel.Items.Interactors
{
    /// <summary>
    /// Holds no state of its own. The tile, the room's frzTimer and the frz fields on each player's
    /// Habbo carry everything, and many blasts and freezes can run at once on separate pool
    /// threads.
    /// </summary>
    class InteractorFreezeTile : FurniInteractor
    {
        internal override void OnPlace(GameClient Session, RoomItem Item)
        {
        }

        internal override void OnRemove(GameClient Session, RoomItem Item)
        {
        }

        /// <summary>
        /// The player is found by the session's username. UserHasRights and Request are never read,
        /// so any trigger from a player who meets the checks below fires a blast.
        /// </summary>
        internal override void OnTrigger(GameClient Session, RoomItem Item, int Request, bool UserHasRights)
        {
            RoomUser User = Item.GetRoom().GetRoomUserByHabbo(Session.GetHabbo().Username);
            // A frozen player cannot throw. A shielded player can, because only frzFrozen is
            // checked. Team 0 means not in the game, and elimination also sets it.
            if (!User.GetClient().GetHabbo().frzFrozen)
            {
                if (User.GetClient().GetHabbo().frzTeam != 0)
                {
                    // Outside a round nothing happens. The counter interactor sets and clears this
                    // flag, and the last-team check further down clears it as well.
                    if (Item.GetRoom().frzTimer)
                    {
                        // The player must be on the tile or on one of its eight neighbours. For a
                        // tile at (5,5), both the player's X and Y must be between 4 and 6.
                        if (Item.GetX == User.X || Item.GetX - 1 == User.X || Item.GetX + 1 == User.X)
                        {
                            if (Item.GetY == User.Y || Item.GetY - 1 == User.Y || Item.GetY + 1 == User.Y)
                            {
                                // The blast runs on a pool thread, so its sleeps never hold up the
                                // caller: two seconds before impact, then 200 ms per range step.
                                ThreadPool.QueueUserWorkItem(delegate
                                {
                                    // One ball is spent while the blast is in flight and returned
                                    // at the end, so a player with frzBalls 1 can have only one
                                    // blast pending at a time. Taking it is one step, so two quick
                                    // clicks cannot both take the same ball.
                                    if (Interlocked.Decrement(ref Session.GetHabbo().frzBalls) >= 0)
                                    {
                                        // The tile is set to 1000 and shown to the room, then the
                                        // worker waits two seconds. After that ApplyFreeze hits
                                        // this tile itself before any spread, so players standing
                                        // on the thrown tile are the first checked.
                                        Item.ExtraData = "1000";
                                        Item.UpdateState(false, true);
                                        Thread.Sleep(2000);
                                        ApplyFreeze(Item, Item);
                                        // frzBall chooses the spread shape, and 0 spreads along
                                        // the four straight lines. Step i hits the tiles exactly i
                                        // squares away in each line, one step every 200 ms. The
                                        // loop never passes 19, however large frzRange is, and
                                        // steps beyond frzRange are skipped without sleeping. So
                                        // frzRange 3 hits up to 12 tiles over 600 ms.
                                        if (User.GetClient().GetHabbo().frzBall == 0)
                                        {
                                            for (int i = 1; i < 20; i++)
                                            {
                                                if (User.GetClient().GetHabbo().frzRange >= i)
                                                {
                                                    Thread.Sleep(200);
                                                    // Each step scans every floor item and keeps only
                                                    // es_tile items at the target squares. A square with
                                                    // no es_tile is not hit, so a player standing there
                                                    // is not hit either.
                                                    foreach (RoomItem item in Item.GetRoom().FloorItems.Values)
                                                    {
                                                        if (item.GetBaseItem().Name == "es_tile")
                                                        {
                                                            if (item.GetX == Item.GetX && item.GetY == Item.GetY + i ||
                                                                item.GetX == Item.GetX && item.GetY == Item.GetY - i ||
                                                                item.GetX == Item.GetX + i && item.GetY == Item.GetY ||
                                                                item.GetX == Item.GetX - i && item.GetY == Item.GetY
                                                                )
                                                            {
                                                                ApplyFreeze(Item, item);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // Shape 1 hits the four diagonals instead. At step 2 from
                                        // (5,5) those are (7,7), (7,3), (3,7) and (3,3).
                                        // Afterwards frzBall is set back to 0, so this shape lasts
                                        // for one blast only.
                                        if (User.GetClient().GetHabbo().frzBall == 1)
                                        {
                                            for (int i = 1; i < 20; i++)
                                            {
                                                if (User.GetClient().GetHabbo().frzRange >= i)
                                                {
                                                    Thread.Sleep(200);
                                                    foreach (RoomItem item in Item.GetRoom().FloorItems.Values)
                                                    {
                                                        if (item.GetBaseItem().Name == "es_tile")
                                                        {
                                                            if (item.GetX == Item.GetX + i && item.GetY == Item.GetY + i ||
                                                                item.GetX == Item.GetX + i && item.GetY == Item.GetY - i ||
                                                                item.GetX == Item.GetX - i && item.GetY == Item.GetY + i ||
                                                                item.GetX == Item.GetX - i && item.GetY == Item.GetY - i
                                                                )
                                                            {
                                                                ApplyFreeze(Item, item);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            User.GetClient().GetHabbo().frzBall = 0;
                                        }
                                        // Shape 2 hits the diagonals and the straight lines, eight
                                        // tiles per step, so frzRange 3 reaches up to 24 tiles
                                        // besides the centre. A diagonal match needs both offsets
                                        // non-zero and a straight one needs one offset zero, so no
                                        // tile is hit twice in a step. frzBall is reset to 0
                                        // afterwards as well.
                                        if (User.GetClient().GetHabbo().frzBall == 2)
                                        {
                                            for (int i = 1; i < 20; i++)
                                            {
                                                if (User.GetClient().GetHabbo().frzRange >= i)
                                                {
                                                    Thread.Sleep(200);
                                                    foreach (RoomItem item in Item.GetRoom().FloorItems.Values)
                                                    {
                                                        if (item.GetBaseItem().Name == "es_tile")
                                                        {
                                                            if (item.GetX == Item.GetX + i && item.GetY == Item.GetY + i ||
                                                                item.GetX == Item.GetX + i && item.GetY == Item.GetY - i ||
                                                                item.GetX == Item.GetX - i && item.GetY == Item.GetY + i ||
                                                                item.GetX == Item.GetX - i && item.GetY == Item.GetY - i
                                                                )
                                                            {
                                                                ApplyFreeze(Item, item);
                                                            }
                                                            if (item.GetX == Item.GetX && item.GetY == Item.GetY + i ||
                                                                item.GetX == Item.GetX && item.GetY == Item.GetY - i ||
                                                                item.GetX == Item.GetX + i && item.GetY == Item.GetY ||
                                                                item.GetX == Item.GetX - i && item.GetY == Item.GetY
                                                                )
                                                            {
                                                                ApplyFreeze(Item, item);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            User.GetClient().GetHabbo().frzBall = 0;
                                        }
                                        // Gives back the ball spent at the start of this blast,
                                        // unless an elimination during it has already reset the
                                        // player's balls and team.
                                        if (Session.GetHabbo().frzTeam != 0)
                                        {
                                            Interlocked.Increment(ref Session.GetHabbo().frzBalls);
                                        }
                                    }
                                    else
                                    {
                                        // No ball was held: the one taken above is put back.
                                        Interlocked.Increment(ref Session.GetHabbo().frzBalls);
                                    }
                                });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Item is used only to reach the room, and Item2 is the tile being hit. Nothing happens
        /// once frzTimer is cleared, so spread steps that land after the round has ended change no
        /// tiles, boxes or players.
        /// </summary>
        public void ApplyFreeze(RoomItem Item, RoomItem Item2)
        {
            if (Item.GetRoom().frzTimer)
            {
                // The hit tile gets 11200 and is shown to the room before any box or player on
                // that square is handled.
                Item2.ExtraData = "11200";
                Item2.UpdateState(false, true);
                // One draw per call, shared by every es_box on this tile. 1 to 4 give 1000, and 5
                // to 10 give 2000 up to 7000 in steps of 1000, so 6 gives 3000. Any other value
                // leaves the box data as it was, but the update is still sent.
                int randomNumber = WinENV.GetRandomNumber(1, 11);
                foreach (RoomItem item in Item.GetRoom().FloorItems.Values)
                {
                    if (item.GetBaseItem().Name == "es_box")
                    {
                        if (Item2.GetX == item.GetX && Item2.GetY == item.GetY)
                        {
                            // Only a box still at 0 or null is changed. Once a hit has given it a
                            // value, later hits on that square leave it alone until the counter's
                            // next round start sets it back to 0.
                            if (item.ExtraData == "0" || item.ExtraData == null)
                            {
                                if (randomNumber <= 4)
                                {
                                    item.ExtraData = "1000";
                                }
                                if (randomNumber == 5)
                                {
                                    item.ExtraData = "2000";
                                }
                                if (randomNumber == 6)
                                {
                                    item.ExtraData = "3000";
                                }
                                if (randomNumber == 7)
                                {
                                    item.ExtraData = "4000";
                                }
                                if (randomNumber == 8)
                                {
                                    item.ExtraData = "5000";
                                }
                                if (randomNumber == 9)
                                {
                                    item.ExtraData = "6000";
                                }
                                if (randomNumber == 10)
                                {
                                    item.ExtraData = "7000";
                                }
                                item.UpdateState(false, true);
                            }
                        }
                    }
                }
                // Only players standing exactly on the hit tile count. Standing next to it is not
                // enough here, unlike the check for throwing.
                foreach (RoomUser User2 in Item.GetRoom().UserList)
                {
                    if (User2.X == Item2.GetX && User2.Y == Item2.GetY)
                    {
                        // Frozen and shielded players are skipped, which makes the freeze and the
                        // shield window after it protect against a second hit.
                        if (!User2.GetClient().GetHabbo().frzShield && !User2.GetClient().GetHabbo().frzFrozen)
                        {
                            // frzTimer is read again for each player, and players on team 0 are
                            // skipped, so eliminated players and players not in the game take no
                            // hits.
                            if (Item.GetRoom().frzTimer)
                            {
                                if (User2.GetClient().GetHabbo().frzTeam != 0)
                                {
                                    // Each hit player gets their own pool worker. The freeze below
                                    // sleeps for up to about 10 seconds, and several players can
                                    // stand on one tile.
                                    ThreadPool.QueueUserWorkItem(delegate
                                    {
                                        // The hit player's team loses 10 points straight away,
                                        // before the freeze starts; an empty board counts as 0.
                                        // Scores can go negative. The board is locked while it
                                        // changes, so two players hit at once both count.
                                        foreach (RoomItem item in Item.GetRoom().FloorItems.Values)
                                        {
                                            if (User2.GetClient().GetHabbo().frzTeam == 1)
                                            {
                                                if (item.GetBaseItem().Name == "es_score_r")
                                                {
                                                    lock (item)
                                                    {
                                                        if (item.ExtraData == "")
                                                        {
                                                            item.ExtraData = "0";
                                                        }
                                                        item.ExtraData = (int.Parse(item.ExtraData) - 10).ToString();
                                                        item.UpdateState(false, true);
                                                    }
                                                }
                                            }
                                            if (User2.GetClient().GetHabbo().frzTeam == 2)
                                            {
                                                if (item.GetBaseItem().Name == "es_score_g")
                                                {
                                                    lock (item)
                                                    {
                                                        if (item.ExtraData == "")
                                                        {
                                                            item.ExtraData = "0";
                                                        }
                                                        item.ExtraData = (int.Parse(item.ExtraData) - 10).ToString();
                                                        item.UpdateState(false, true);
                                                    }
                                                }
                                            }
                                            if (User2.GetClient().GetHabbo().frzTeam == 3)
                                            {
                                                if (item.GetBaseItem().Name == "es_score_b")
                                                {
                                                    lock (item)
                                                    {
                                                        if (item.ExtraData == "")
                                                        {
                                                            item.ExtraData = "0";
                                                        }
                                                        item.ExtraData = (int.Parse(item.ExtraData) - 10).ToString();
                                                        item.UpdateState(false, true);
                                                    }
                                                }
                                            }
                                            if (User2.GetClient().GetHabbo().frzTeam == 4)
                                            {
                                                if (item.GetBaseItem().Name == "es_score_y")
                                                {
                                                    lock (item)
                                                    {
                                                        if (item.ExtraData == "")
                                                        {
                                                            item.ExtraData = "0";
                                                        }
                                                        item.ExtraData = (int.Parse(item.ExtraData) - 10).ToString();
                                                        item.UpdateState(false, true);
                                                    }
                                                }
                                            }
                                        }
                                        // Team and remaining lives pick the sequence. Timing is
                                        // the same for all four teams, and only the effect numbers
                                        // differ. With 3 or 2 lives the player is frozen and
                                        // cannot walk for 5 seconds, then can walk again with
                                        // frzShield set for 5 more. A hit at t=0 leaves them open
                                        // again at t=10.
                                        if (User2.GetClient().GetHabbo().frzTeam == 1)
                                        {
                                            if (User2.GetClient().GetHabbo().frzLives == 3)
                                            {
                                                User2.GetClient().GetHabbo().frzFrozen = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(12);
                                                User2.CanWalk = false;
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzFrozen = false;
                                                User2.CanWalk = true;
                                                // The shield is set in the same pass that unfreezes
                                                // the player, so there is no moment between the two
                                                // phases when they can be hit.
                                                User2.GetClient().GetHabbo().frzShield = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(49);
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzShield = false;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(40);
                                            }
                                            else if (User2.GetClient().GetHabbo().frzLives == 2)
                                            {
                                                User2.GetClient().GetHabbo().frzFrozen = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(12);
                                                User2.CanWalk = false;
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzFrozen = false;
                                                User2.CanWalk = true;
                                                User2.GetClient().GetHabbo().frzShield = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(49);
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzShield = false;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(40);
                                            }
                                            else if (User2.GetClient().GetHabbo().frzLives == 1)
                                            {
                                                User2.GetClient().GetHabbo().frzFrozen = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(12);
                                                User2.CanWalk = false;
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzFrozen = false;
                                                User2.CanWalk = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(59);
                                                Thread.Sleep(2000);
                                            }
                                        }
                                        // Team 2 follows the same steps as team 1, with its own
                                        // shield and after-shield effect numbers.
                                        if (User2.GetClient().GetHabbo().frzTeam == 2)
                                        {
                                            if (User2.GetClient().GetHabbo().frzLives == 3)
                                            {
                                                User2.GetClient().GetHabbo().frzFrozen = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(12);
                                                User2.CanWalk = false;
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzFrozen = false;
                                                User2.CanWalk = true;
                                                User2.GetClient().GetHabbo().frzShield = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(50);
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzShield = false;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(41);
                                            }
                                            else if (User2.GetClient().GetHabbo().frzLives == 2)
                                            {
                                                User2.GetClient().GetHabbo().frzFrozen = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(12);
                                                User2.CanWalk = false;
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzFrozen = false;
                                                User2.CanWalk = true;
                                                User2.GetClient().GetHabbo().frzShield = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(50);
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzShield = false;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(41);
                                            }
                                            else if (User2.GetClient().GetHabbo().frzLives == 1)
                                            {
                                                User2.GetClient().GetHabbo().frzFrozen = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(12);
                                                User2.CanWalk = false;
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzFrozen = false;
                                                User2.CanWalk = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(59);
                                                Thread.Sleep(2000);
                                            }
                                        }
                                        // Team 3 follows the same steps and timing, with its own
                                        // pair of effect numbers.
                                        if (User2.GetClient().GetHabbo().frzTeam == 3)
                                        {
                                            if (User2.GetClient().GetHabbo().frzLives == 3)
                                            {
                                                User2.GetClient().GetHabbo().frzFrozen = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(12);
                                                User2.CanWalk = false;
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzFrozen = false;
                                                User2.CanWalk = true;
                                                User2.GetClient().GetHabbo().frzShield = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(51);
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzShield = false;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(42);
                                            }
                                            else if (User2.GetClient().GetHabbo().frzLives == 2)
                                            {
                                                User2.GetClient().GetHabbo().frzFrozen = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(12);
                                                User2.CanWalk = false;
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzFrozen = false;
                                                User2.CanWalk = true;
                                                User2.GetClient().GetHabbo().frzShield = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(51);
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzShield = false;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(42);
                                            }
                                            else if (User2.GetClient().GetHabbo().frzLives == 1)
                                            {
                                                User2.GetClient().GetHabbo().frzFrozen = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(12);
                                                User2.CanWalk = false;
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzFrozen = false;
                                                User2.CanWalk = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(59);
                                                Thread.Sleep(2000);
                                            }
                                        }
                                        // Team 4 follows the same steps and timing, with its own
                                        // pair of effect numbers.
                                        if (User2.GetClient().GetHabbo().frzTeam == 4)
                                        {
                                            if (User2.GetClient().GetHabbo().frzLives == 3)
                                            {
                                                User2.GetClient().GetHabbo().frzFrozen = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(12);
                                                User2.CanWalk = false;
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzFrozen = false;
                                                User2.CanWalk = true;
                                                User2.GetClient().GetHabbo().frzShield = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(52);
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzShield = false;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(43);
                                            }
                                            else if (User2.GetClient().GetHabbo().frzLives == 2)
                                            {
                                                User2.GetClient().GetHabbo().frzFrozen = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(12);
                                                User2.CanWalk = false;
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzFrozen = false;
                                                User2.CanWalk = true;
                                                User2.GetClient().GetHabbo().frzShield = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(52);
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzShield = false;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(43);
                                            }
                                            else if (User2.GetClient().GetHabbo().frzLives == 1)
                                            {
                                                User2.GetClient().GetHabbo().frzFrozen = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(12);
                                                User2.CanWalk = false;
                                                Thread.Sleep(5000);
                                                User2.GetClient().GetHabbo().frzFrozen = false;
                                                User2.CanWalk = true;
                                                User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(59);
                                                Thread.Sleep(2000);
                                            }
                                        }
                                        // The life is taken only after the freeze and shield
                                        // sleeps. During those seconds frzLives still shows the
                                        // old count, for example 3 until about 10 seconds after
                                        // the first hit. A round start in that window would fill
                                        // the team board using the old count.
                                        User2.GetClient().GetHabbo().frzLives--;
                                        // At 0 or below the player is out: effect 59 is shown, the
                                        // player is moved and, 2 seconds later, their effect is
                                        // cleared and their game fields are reset.
                                        if (User2.GetClient().GetHabbo().frzLives <= 0)
                                        {
                                            User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(59);
                                            foreach (RoomItem item in Item.GetRoom().FloorItems.Values)
                                            {
                                                // The player is placed on an es_exit square. With
                                                // several exits, the last one the loop visits wins,
                                                // and with none the player stays where they are.
                                                // UpdateNeeded is set after each move.
                                                if (item.GetBaseItem().Name == "es_exit")
                                                {
                                                    User2.X = item.GetX;
                                                    User2.Y = item.GetY;
                                                    User2.UpdateNeeded = true;
                                                }
                                            }
                                            Thread.Sleep(2000);
                                            User2.GetClient().GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(0);
                                            // Team 0 takes the player out of the count below and
                                            // stops them throwing or being hit, since OnTrigger
                                            // and ApplyFreeze both skip team 0. Range 3, lives 3,
                                            // one ball and shape 0 are the values a blast or life
                                            // check next reads.
                                            User2.GetClient().GetHabbo().frzTeam = 0;
                                            User2.GetClient().GetHabbo().frzRange = 3;
                                            User2.GetClient().GetHabbo().frzLives = 3;
                                            User2.GetClient().GetHabbo().frzBalls = 1;
                                            User2.GetClient().GetHabbo().frzBall = 0;

                                            // Counts the players still on each team after this
                                            // player's reset. The round is decided only when
                                            // exactly one count is above 0.
                                            int frz1 = 0;
                                            int frz2 = 0;
                                            int frz3 = 0;
                                            int frz4 = 0;

                                            foreach (RoomUser TeamUser in User2.GetRoom().UserList)
                                            {
                                                if (TeamUser.GetClient().GetHabbo().frzTeam == 1)
                                                {
                                                    frz1++;
                                                }
                                                if (TeamUser.GetClient().GetHabbo().frzTeam == 2)
                                                {
                                                    frz2++;
                                                }
                                                if (TeamUser.GetClient().GetHabbo().frzTeam == 3)
                                                {
                                                    frz3++;
                                                }
                                                if (TeamUser.GetClient().GetHabbo().frzTeam == 4)
                                                {
                                                    frz4++;
                                                }
                                            }

                                            // One team left: a message 481 carrying each of its
                                            // players' VirtualId is sent to the room. Then
                                            // frzTimer is cleared, which ends the counter's
                                            // countdown and makes any later hit do nothing. For
                                            // example, if team 1 has 2 players and team 3's last
                                            // player was just reset, frz1 is 2, the others are 0,
                                            // and two messages go out.
                                            if (frz1 > 0 && frz2 == 0 && frz3 == 0 && frz4 == 0)
                                            {
                                                foreach (RoomUser frzUser in Item.GetRoom().UserList)
                                                {
                                                    if (frzUser.GetClient().GetHabbo().frzTeam == 1)
                                                    {
                                                        ServerMessage frzMessage = new ServerMessage(481);
                                                        frzMessage.AppendInt32(frzUser.VirtualId);
                                                        Item.GetRoom().SendMessage(frzMessage);
                                                    }
                                                }
                                                Item.GetRoom().frzTimer = false;
                                            }
                                            // The next three checks mirror the first for teams 2,
                                            // 3 and 4. If every count is 0, none of the four match
                                            // and frzTimer stays set, so the counter keeps
                                            // running.
                                            if (frz1 == 0 && frz2 > 0 && frz3 == 0 && frz4 == 0)
                                            {
                                                foreach (RoomUser frzUser in Item.GetRoom().UserList)
                                                {
                                                    if (frzUser.GetClient().GetHabbo().frzTeam == 2)
                                                    {
                                                        ServerMessage frzMessage = new ServerMessage(481);
                                                        frzMessage.AppendInt32(frzUser.VirtualId);
                                                        Item.GetRoom().SendMessage(frzMessage);
                                                    }
                                                }
                                                Item.GetRoom().frzTimer = false;
                                            }
                                            if (frz1 == 0 && frz2 == 0 && frz3 > 0 && frz4 == 0)
                                            {
                                                foreach (RoomUser frzUser in Item.GetRoom().UserList)
                                                {
                                                    if (frzUser.GetClient().GetHabbo().frzTeam == 3)
                                                    {
                                                        ServerMessage frzMessage = new ServerMessage(481);
                                                        frzMessage.AppendInt32(frzUser.VirtualId);
                                                        Item.GetRoom().SendMessage(frzMessage);
                                                    }
                                                }
                                                Item.GetRoom().frzTimer = false;
                                            }
                                            if (frz1 == 0 && frz2 == 0 && frz3 == 0 && frz4 > 0)
                                            {
                                                foreach (RoomUser frzUser in Item.GetRoom().UserList)
                                                {
                                                    if (frzUser.GetClient().GetHabbo().frzTeam == 4)
                                                    {
                                                        ServerMessage frzMessage = new ServerMessage(481);
                                                        frzMessage.AppendInt32(frzUser.VirtualId);
                                                        Item.GetRoom().SendMessage(frzMessage);
                                                    }
                                                }
                                                Item.GetRoom().frzTimer = false;
                                            }
                                        }
                                    });
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
