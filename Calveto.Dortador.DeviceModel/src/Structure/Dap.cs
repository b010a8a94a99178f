using System;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;

namespace Calveto.Dortador.DeviceModel.Structure
{
    /// <summary>
    /// Container node for the device access point, holding the I&amp;M data, the system info record
    /// and the derived device type.
    /// </summary>
    [TreenodeCommContext("Area", "DAP")]
    public class Dap : DataObjectContainerBase
    {
        public ProfinetIaM IaM;

        [DeviceParameter]
        public SystemInfo SystemInfo;

        /// <summary>
        /// Virtual parameter with no record of its own: its value is forwarded from
        /// IaM.IaM0.OrderId; without forward flags the forwarder only clears SessionModified, so
        /// the forwarding does not mark the value as changed by the user.
        /// </summary>
        [VirtualDeviceParameter]
        [ParameterDependency(typeof(VariantValueAndFlagsForwarder), new object[] { VariantValueAndFlagsForwarder.ForwardFlags.None }, new String[] { "IaM.IaM0.OrderId", })]
        [ConstantLabel("Calveto.Dortador.DeviceModel.Strings", "Dap.DeviceType.Label", "637cd67a-5688-4178-a909-751d095e1dfe", "Device ID", "n.a.")]
        [NoConstraints]
        public StringDataObject DeviceType;
    }
}
