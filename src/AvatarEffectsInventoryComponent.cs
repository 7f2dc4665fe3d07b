using DorriVo.HabboHotel.Rooms;
using DorriVo.Messages;

namespace DorriVo.HabboHotel.Users
{
    internal class AvatarEffectsInventoryComponent
    {
        private readonly Habbo Habbo;

        internal AvatarEffectsInventoryComponent(Habbo Habbo)
        {
            this.Habbo = Habbo;
        }

        /// <summary>
        /// Shows the effect on the player in their room: the room gets the player's VirtualId and
        /// the effect id (header 485). A player in no room shows nothing.
        /// </summary>
        internal void ShowEffect(int EffectId)
        {
            RoomUser User = Habbo.CurrentRoomUser;
            if (User == null)
            {
                return;
            }
            ServerMessage Message = new ServerMessage(485);
            Message.AppendInt32(User.VirtualId);
            Message.AppendInt32(EffectId);
            User.GetRoom().SendMessage(Message);
        }
    }
}
