namespace DorriVo.HabboHotel.Items
{
    /// <summary>
    /// A base item: what every item of one kind shares.
    /// </summary>
    internal class Item
    {
        internal readonly string Name;
        internal readonly int SpriteId;
        internal readonly string InteractionType;

        internal Item(string Name, int SpriteId, string InteractionType)
        {
            this.Name = Name;
            this.SpriteId = SpriteId;
            this.InteractionType = InteractionType;
        }
    }
}
