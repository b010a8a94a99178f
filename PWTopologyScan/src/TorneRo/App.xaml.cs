namespace TorneRo
{
	using System.Windows;

	/// <summary>
	/// Application class
	/// </summary>
	public class App : Application
	{
	}
}
