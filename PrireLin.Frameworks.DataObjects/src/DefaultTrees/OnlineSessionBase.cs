namespace PrireLin.Frameworks.DataObjects.DefaultTrees
{
    /// <summary>
	/// A complete default tree that can be used for each online session.
	/// In addition to the <see cref="OfflineSessionBase" />, derived trees provide addresses.
	/// </summary>
	public abstract class OnlineSessionBase : OfflineSessionBase
	{
	}
}
