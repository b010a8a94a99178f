/*
 * Empty WPF Application subclass with no startup code or resources of its own.
 */
using System.Windows;

namespace TorneRo
{
    public class App : Application
    {
    }
}
