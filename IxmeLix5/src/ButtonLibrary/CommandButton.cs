using System.Windows.Forms;

namespace IxmeLix5.ButtonLibrary
{
    /// <summary>
    /// Push button of the frame's button bars; the language helper translates its Text like a
    /// Button's.
    /// </summary>
    public class CommandButton : Button
    {
    }
}
