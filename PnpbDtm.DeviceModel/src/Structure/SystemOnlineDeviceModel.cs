using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet;

namespace PnpbDtm.DeviceModel.Structure
{
    /// <summary>
    /// This is the root element of the Profinet-E-System DTM
    /// </summary>
    [TreenodeCommContext("Area", "Device")]
    public class SystemOnlineDeviceModel : ProfinetOnlineDeviceModelBase
    {
        /// <summary>
        /// Initializes all fields.
        /// </summary>
        /// <param name="name">Device internal name.</param>
        /// <param name="forceInternal">Switches to internal mode.</param>
        /// <param name="initializationFinished">Handle called after initialization has finished.</param>
        /// <param name="isSession">Set to <code>true</code> if session devices shall be included.</param>
        public override void Decorate(string name, bool forceInternal,
            DecorationFinishedHandler initializationFinished, bool isSession)
        {
            // Base decoration must run first so the Fap entries and their tree nodes exist before
            // their context is set.
            base.Decorate(name, forceInternal, initializationFinished, isSession);

            // Slot numbers are one-based: Fap[0] becomes ProfinetSlot 1 and Fap[3] ProfinetSlot 4.
            for (int iCnt = 0; iCnt < Fap.Length; iCnt++)
                Fap[iCnt].Treenode.SetContext("ProfinetSlot", (ushort)(iCnt + 1));
        }



        public Dap Dap;

        /// <summary>
        /// Fixed at four slots, which the slot numbering loop relies on.
        /// </summary>
        [DataObjectContainerArray( 4)]
        public Fap[] Fap;

    }
}
