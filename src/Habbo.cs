using DorriVo.HabboHotel.Rooms;

namespace DorriVo.HabboHotel.Users
{
    /// <summary>
    /// A logged-in player. The freeze fields start at the values that an eliminated player gets
    /// back: range 3, lives 3, one ball of type 0, and no team.
    /// </summary>
    internal class Habbo
    {
        internal readonly uint Id;
        internal readonly string Username;
        internal RoomUser CurrentRoomUser;
        internal int frzTeam = 0;
        internal int frzLives = 3;
        internal int frzBalls = 1;
        internal int frzBall = 0;
        internal int frzRange = 3;
        internal bool frzFrozen;
        internal bool frzShield;
        private readonly AvatarEffectsInventoryComponent AvatarEffectsInventoryComponent;

        internal Habbo(uint Id, string Username)
        {
            this.Id = Id;
            this.Username = Username;
            AvatarEffectsInventoryComponent = new AvatarEffectsInventoryComponent(this);
        }

        internal AvatarEffectsInventoryComponent GetAvatarEffectsInventoryComponent()
        {
            return AvatarEffectsInventoryComponent;
        }
    }
}
