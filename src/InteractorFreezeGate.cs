/*
 * Clicking a gate item sets the clicking player's frzTeam from 1 to 4 according to the gate's
 * base-item name and sends the room the matching effect. Placing and removing a gate do nothing.
 */
using DorriVo.HabboHotel.GameClients;

namespace DorriVo.HabboHotel.Items.Interactors
{
    /// <summary>
    /// Interactor for the freeze team gates: clicking a gate puts the player on its team and shows
    /// that team's normal effect (red 40, green 41, blue 42, yellow 43).
    /// </summary>
    class InteractorFreezeGate : FurniInteractor
    {
        internal override void OnPlace(GameClient Session, RoomItem Item)
        {
        }

        internal override void OnRemove(GameClient Session, RoomItem Item)
        {
        }

        internal override void OnTrigger(GameClient Session, RoomItem Item, int Request, bool UserHasRights)
        {
            // Names are compared exactly; a name matching none of the four leaves team and effect
            // unchanged. Neither Request nor UserHasRights is read, so any player in the room can
            // change team.
            if (Item.GetBaseItem().Name == "es_gate_r")
            {
                Session.GetHabbo().frzTeam = 1;
                Session.GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(40);
            }
            if (Item.GetBaseItem().Name == "es_gate_g")
            {
                Session.GetHabbo().frzTeam = 2;
                Session.GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(41);
            }
            if (Item.GetBaseItem().Name == "es_gate_b")
            {
                Session.GetHabbo().frzTeam = 3;
                Session.GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(42);
            }
            if (Item.GetBaseItem().Name == "es_gate_y")
            {
                Session.GetHabbo().frzTeam = 4;
                Session.GetHabbo().GetAvatarEffectsInventoryComponent().ShowEffect(43);
            }
        }
    }
}
