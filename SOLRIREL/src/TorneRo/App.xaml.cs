/*
 * Declares the WPF application class, which has no members of its own here.
 */
using System.Resources;
using PWID;
using IxmeLix5;
using IxmeLix.WPF.Classes;
using System.Windows;

namespace TorneRo
{
    public class App : Application
    {
    }
}
