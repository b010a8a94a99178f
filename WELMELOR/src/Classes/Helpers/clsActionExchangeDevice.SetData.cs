using Jigfdt.Fdt100;
using OEMFDTContainer.Runtime;
using IxmeLix5;

namespace WELMELOR.Classes.Helpers
{
    /// <summary>
    /// The last step of the device exchange: the old device's bus address (read in the
    /// constructor, per FDT generation) and its tag go to the new device.
    /// </summary>
    public partial class clsActionExchangeDevice
    {
        /// <summary>Address information of an FDT 2 DTM for the protocol the parent offers.</summary>
        private object m_AddressInfoFdt2;

        /// <summary>Address information of an FDT 3 DTM for the protocol the parent offers.</summary>
        private object m_AddressInfoFdt3;

        private void StateMachine_SetData()
        {
            m_State = enumAddState.Done;
            clsProjectNode newnode = m_NewProjectNode as clsProjectNode;
            if (newnode != null)
            {
                using (clsCCProxyWrapper wrapper = newnode.GetProxyWrapper())
                {
                    IDTMProxy proxy = wrapper.GetProxy();
                    if (proxy is IFDT12xDTMProxy)
                    {
                        SetAddressInternal((IFDT12xDTMProxy)proxy);
                    }
                    else if (proxy is IFDT2DTMProxy && m_AddressInfoFdt2 != null)
                    {
                        ((IFDT2DTMProxy)proxy).SetAddressInfo(m_AddressInfoFdt2);
                    }
                    else if (proxy is IFdt3DtmProxy && m_AddressInfoFdt3 != null)
                    {
                        ((IFdt3DtmProxy)proxy).SetAddressInfo(m_AddressInfoFdt3);
                    }
                }
                if (!string.IsNullOrEmpty(m_NodeTag))
                {
                    newnode.SetTagname(m_NodeTag, false);
                }
            }
            SetState(enumPWActionState.Finished);
        }
    }
}
