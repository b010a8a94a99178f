/*
 * WPF application class that adds nothing to the default Application constructor.
 */
using IxmeLix5;
using System.Windows;
using IxmeLix.WPF.Windows;
using IxmeLix.WPF;


namespace PasswordUtilities
{
    public class App : Application
	{
		public App() : base()
		{ }

	} // End of Class
}
