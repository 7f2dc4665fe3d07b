using DorriVo.HabboHotel.GameClients;

namespace DorriVo.HabboHotel.Items
{
    /// <summary>
    /// The behaviour of one interaction type, shared by every item of that type.
    /// </summary>
    internal abstract class FurniInteractor
    {
        internal abstract void OnPlace(GameClient Session, RoomItem Item);

        internal abstract void OnRemove(GameClient Session, RoomItem Item);

        internal abstract void OnTrigger(GameClient Session, RoomItem Item, int Request, bool UserHasRights);
    }
}
