using System;

namespace PrireLin.Infrastructure.Helper
{
	/// <summary>
	/// Enum for the collection changed event.
	/// </summary>
	public enum ObservableCollectionChangedAction
	{
    /// <summary>
    /// Item is added, but not committed yet.
    /// </summary>
    Adding,
    
    /// <summary>
    /// Item is added.
    /// </summary>
    Added,
    
    /// <summary>
    /// Item is removed, but not committed yet.
    /// </summary>
    Removing,
    
    /// <summary>
    /// Item is removed.
    /// </summary>
    Removed,

    /// <summary>
    /// Old item is replaced, but not committed yet. May be followed by "Replaced".
    /// </summary>
    Replacing,

    /// <summary>
    /// Old item is replaced.
    /// </summary>
    Replaced,

    // CollectionHelper names the replacement of an item Setting/Set.
    Setting = Replacing,

    Set = Replaced,

    /// <summary>
    /// All items are removed.
    /// </summary>
    Cleared
	}
}
