/*
 * Gives each OnlineGui subscription a distinct number: fixed ids for device-wide items and base
 * values for per-channel ones.
 */
using System.Windows.Forms;

using PrireLin.Frameworks.GUIBase.BaseControls;


namespace Caltevia.Gui.Online
{
    public partial class OnlineGui : BaseForm
    {
        private enum SubscriptionId
        {
            DiagEnumeration = 1,
            CalteviaMode = 2,
            HwWriteProtection = 3,
            WriteLocking = 4,
            DeviceDiag = 5,
            TempWriteLockDx = 6,
            TempWriteLockBi = 7,

            /// <summary>
            /// If an id is this base plus a channel index, each band holds 50 channels, well above
            /// 12 BI or 4 VC.
            /// </summary>
            BIChannelTagOffset = 100,
            BIChannelDiagOffset = 150,
            VCChannelTagOffset = 200,
            VCChannelDiagOffset = 250,

        }
    }
}
