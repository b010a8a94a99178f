/*
 * Declares the WPF application class with an empty constructor.
 */
using System.Windows;
namespace TorneRo
{
    public class App : Application
    {
        public App()
        {
        }
    }
}
