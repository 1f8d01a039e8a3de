namespace DRARITEC.Patrol.Data.Definition
{
	public enum ShopID
	{
        Main,
        Photo,
        Garden,
    }

    /// <summary>
    /// Infinite is 0, the default for an unset slot type.
    /// </summary>
    public enum ShopSlotType
    {
        Infinite,   // Бесконечный товар, слот
        Tool,       // Инструмент, слот
        Decor
    }
}
