using System.Linq;
using BrinoLin.BasicDataTypes;
using Caltevia.DeviceModel.DataObjects;
using Caltevia.DeviceModel.Structure;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Frameworks.DataObjects.Framework;
using Xunit;

namespace Caltevia.Tests
{
    public class DeviceSetupTests
    {
        /// <summary>A value entered on a screen: the data access server's write, marked session-modified.</summary>
        private static void EnterAsTheScreenDoes(U8DataObject dataObject, byte value)
        {
            dataObject.SetVariantValueAndFlags(new U8Value(value), EDataObjectFlags.SessionModified, EDataObjectFlags.None);
        }

        private static SystemOfflineSession CreateSession()
        {
            SystemOfflineSession session = new SystemOfflineSession();
            session.InitializeFull("Caltevia", true);
            return session;
        }

        /// <summary>
        /// The basic device setup offers the ident numbers of the chosen device mode: switching to
        /// sensor input hides the valve coupler's own ident numbers and moves a valve-coupler-only
        /// selection back to "Automatic".
        /// </summary>
        [Fact]
        public void ModeChangeOffersThatModesIdentNumbers()
        {
            SystemOfflineSession session = CreateSession();
            DeviceSetupContainerOffline setup = session.DeviceSetup;
            setup.CALTEVIA_MODE.Value = (int)ECalteviaMode.VC;
            setup.IDENT_NUMBER_SELECTOR.Value = (int)EIdentNumber.FD0_VC;

            setup.CALTEVIA_MODE.Value = (int)ECalteviaMode.BI;

            int[] visible = setup.IDENT_NUMBER_SELECTOR.EnumEntries.Value.Where(e => e.Visible).Select(e => (int)e.Value.Value).ToArray();
            Assert.Contains((int)EIdentNumber.FD0_BI, visible);
            Assert.DoesNotContain((int)EIdentNumber.FD0_VC, visible);
            Assert.Equal((int)EIdentNumber.Automatic, setup.IDENT_NUMBER_SELECTOR.Value);
        }

        /// <summary>
        /// A valve's test interval outside 5 s .. 18 h 12 min 15 s that the user enters is marked
        /// invalid (the code's message names the range); an interval inside it is valid again.
        /// </summary>
        [Fact]
        public void TestIntervalOutsideItsRangeIsInvalid()
        {
            SystemOfflineSession session = CreateSession();
            CycleTestTimeRecord interval = session.VCTransducerBlock[0].CYCLE_TEST_TIME;
            interval.Minutes.Value = 0;
            interval.Seconds.Value = 0;

            EnterAsTheScreenDoes(interval.Hours, 19);
            bool tooLong = interval.Hours.AreConstraintsSatisfied;
            EnterAsTheScreenDoes(interval.Hours, 1);

            Assert.False(tooLong);
            Assert.True(interval.Hours.AreConstraintsSatisfied);
        }

        /// <summary>
        /// The project keeps the device's offline parameters: a valve's fail-safe time and the device
        /// mode saved from the offline dataset come back in a freshly created one.
        /// </summary>
        [Fact]
        public void OfflineParametersSurviveSaveAndLoad()
        {
            SystemOfflineDeviceModel saved = new SystemOfflineDeviceModel();
            saved.InitializeFull("Caltevia", false);
            saved.PhysicalBlock.CALTEVIA_MODE.Value = (int)ECalteviaMode.BI;
            saved.DOFunctionBlock[2].FSAFE_TIME.Value = 12.5f;
            int version, format;
            byte[] data = new DataObjectPersistenceManager(saved.Treenode, 1).GetPersistence(out version, out format);

            SystemOfflineDeviceModel loaded = new SystemOfflineDeviceModel();
            loaded.InitializeFull("Caltevia", false);
            new DataObjectPersistenceManager(loaded.Treenode, 1).SetPersistence(data, version, format, true);

            Assert.Equal((int)ECalteviaMode.BI, loaded.PhysicalBlock.CALTEVIA_MODE.Value);
            Assert.Equal(12.5f, loaded.DOFunctionBlock[2].FSAFE_TIME.Value);
        }
    }
}
