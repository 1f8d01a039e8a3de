namespace DRARITEC.Patrol.Data.Definition
{
    public class CollectibleItem
    {
        /// <summary>
        /// The encyclopedia pages of a collectible, numbered as its stars: a familiar has all four,
        /// a plant only the note (1 star) and the photo (4 stars).
        /// </summary>
        public enum CollectibleItemSubType
        {
            Note = 1,
            Sound = 2,
            Material = 3,
            Photo = 4
        }
    }
}
