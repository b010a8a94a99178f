namespace PrireLin.Infrastructure.Helper
{
	/// <summary>
	/// A method that will handle the CollectionChanged event.
	/// </summary>
	public delegate void ObservableCollectionChangedEventHandler(object sender, ObservableCollectionChangedEventArgs e);
}
