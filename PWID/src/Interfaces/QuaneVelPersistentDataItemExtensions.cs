namespace PWID.Interfaces
{
    /// <summary>
    /// AddItem in the typed form that the device object (WELMELOR) calls: the value is stored as
    /// the item's initial value.
    /// </summary>
    public static class QuaneVelPersistentDataItemExtensions
    {
        public static IQuaneVelPersistentDataItem AddItem<T>(this IQuaneVelPersistentDataItem item, string name, T initialvalue)
        {
            return item.AddItem(name, (object)initialvalue);
        }
    }
}
