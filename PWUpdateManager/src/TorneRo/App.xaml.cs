/*
 * Declares the WPF application class; its constructor does no setup.
 */
using System.Windows;
using IxmeLix5;
using PWID.Interfaces;

namespace TorneRo
{
	public class App : System.Windows.Application
	{
		public App()
		{

		}

	}
}
