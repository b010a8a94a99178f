using System.Linq;
using Caltevia.DeviceModel.DataObjects;
using Caltevia.FdtAdapter;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using Xunit;

namespace Caltevia.Tests
{
    public class FdtAdapterTests
    {
        private static CalteviaFdtAdapterDataset NewDataset()
        {
            CalteviaFdtAdapterDataset dataset = new CalteviaFdtAdapterDataset();
            dataset.InitializeFull("CalteviaFdtAdapter");
            return dataset;
        }

        /// <summary>
        /// A new device is a valve coupler: the master's configuration holds the four DO modules (slots 1-4) and
        /// eight empty slots, and the standard parameters carry the device's own ident number.
        /// </summary>
        [Fact]
        public void NewDeviceIsConfiguredAsValveCoupler()
        {
            SlaveBusParameterSet set = SlaveBusParameterSet.FromBinaryData(NewDataset().SlaveBusParameterSet.Value);

            byte[] doModule = { 0xC1, 0x81, 0x84, 0x93 };
            Assert.Equal(Enumerable.Repeat(doModule, 4).SelectMany(b => b).Concat(Enumerable.Repeat((byte)0x00, 8)), set.Cfg_Data);
            Assert.Equal(new byte[] { 0x0F, 0x8B }, set.Standard_Prm_Data.Skip(4).Take(2));
        }

        /// <summary>
        /// The counter input on slot 1 (no PA profile block) is the device's own module: its configuration goes to
        /// the master and its value and status are the slot's process channels.
        /// </summary>
        [Fact]
        public void CounterInputIsConfiguredWithItsProcessChannels()
        {
            CalteviaFdtAdapterDataset dataset = NewDataset();

            dataset.Slot[0].PluggedModule.Value = (int)ESlotModule.Ci;

            SlaveBusParameterSet set = SlaveBusParameterSet.FromBinaryData(dataset.SlaveBusParameterSet.Value);
            Assert.Equal(new byte[] { 0x42, 0x84, 0x07, 0x05 }, set.Cfg_Data.Take(4));
            Assert.Contains("SL01_OUTC_Value", dataset.DynamicProcessChannels.Value);
            Assert.Contains("SL01_OUTC_Status", dataset.DynamicProcessChannels.Value);
        }

        /// <summary>
        /// The ident number selection and the diagnosis mode go into the slave bus parameter set: the sensor
        /// input's profile ident number, and classic diagnosis in the user parameters.
        /// </summary>
        [Fact]
        public void IdentNumberAndDiagnosisModeGoIntoTheBusParameters()
        {
            CalteviaFdtAdapterDataset dataset = NewDataset();

            dataset.IdentNumberSelector.Value = (int)EIdentNumber.Profile_BI;
            dataset.DiagnosisMode.Value = (int)PrireLin.Services.ProtocolSpecific.Obtanor.ECondensedStatusDiag.DefaultDiagnosis;

            SlaveBusParameterSet set = SlaveBusParameterSet.FromBinaryData(dataset.SlaveBusParameterSet.Value);
            Assert.Equal(new byte[] { 0x97, 0x2B }, set.Standard_Prm_Data.Skip(4).Take(2));
            Assert.Equal(0, set.User_Prm_Data[4]);
        }
    }
}
