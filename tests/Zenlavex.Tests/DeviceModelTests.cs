/*
 * Checks the offline device model of the interface unit, and each test starts from a fresh model
 * from NewModel so no state carries over. One test saves parameters through
 * DataObjectPersistenceManager and loads them into a second model. Another feeds an older DTM's
 * key-value hashtable to an internal loader found by reflection. The rest change module, master
 * and segment settings, then read the channel assignment's private user parameter bytes or check
 * which parameters are writable.
 */
using System;
using System.Collections;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Frameworks.DataObjects.Framework;
using Xunit;
using Zenlavex.Components.DeviceModel.DataObjects;
using Zenlavex.Components.DeviceModel.Structure;

namespace Zenlavex.Tests
{
    public class DeviceModelTests
    {
        // a slave bus parameter set of the interface unit (ident number 0x09A8, configuration 0xB0)
        private const string SlaveBusParameterSet = "00230000000000000000000000000000000C000A0A0009A8000000000003B000020002";

        private static SystemOfflineDeviceModel NewModel()
        {
            SystemOfflineDeviceModel model = new SystemOfflineDeviceModel();
            model.InitializeFull("Dataset", false);
            return model;
        }

        [Fact]
        public void OfflineParametersSurviveThePersistenceRoundTrip()
        {
            SystemOfflineDeviceModel model = NewModel();
            model.Sk3DeviceInformation.TAG.Value = "IU-4711";
            model.Segment[2].TAG.Value = "Boiler";
            model.MbpMasterSettings.RETRY_LIMIT.Value = 5;
            model.MbpMasterSettings.WATCHDOG.Mode.Value = EWatchdogMode.Fixed;
            model.MbpMasterSettings.WATCHDOG.Time.Value = 12.5;
            model.ChannelAssignment.ModuleConfiguration.Value = EModuleConfiguration.PABusConfigurationDiag;
            int version, format;
            // The saved bytes come with a version and a format through out parameters, and
            // SetPersistence needs both back. Both managers are built with the same second
            // argument.
            byte[] saved = new DataObjectPersistenceManager(model.Treenode, 3).GetPersistence(out version, out format);

            SystemOfflineDeviceModel loaded = NewModel();
            new DataObjectPersistenceManager(loaded.Treenode, 3).SetPersistence(saved, version, format, true);

            Assert.Equal("IU-4711", loaded.Sk3DeviceInformation.TAG.Value);
            Assert.Equal("Boiler", loaded.Segment[2].TAG.Value);
            // Segment[3] was never changed, so its default tag "Segment4" must come through the
            // round trip next to the changed one.
            Assert.Equal("Segment4", loaded.Segment[3].TAG.Value);
            Assert.Equal(5, loaded.MbpMasterSettings.RETRY_LIMIT.Value);
            Assert.Equal(EWatchdogMode.Fixed, loaded.MbpMasterSettings.WATCHDOG.Mode.Value);
            Assert.Equal(12.5, loaded.MbpMasterSettings.WATCHDOG.Time.Value);
            Assert.Equal(EModuleConfiguration.PABusConfigurationDiag, loaded.ChannelAssignment.ModuleConfiguration.Value);
        }

        /// <summary>
        /// The older DTM's data (a BinaryFormatter hashtable, as StaticMainPort hands it on) fills the
        /// offline model; the ADM tag comes from the key the FDT adapter reads as well.
        /// </summary>
        [Fact]
        public void OlderDtmDataIsTakenOver()
        {
            Hashtable data = new Hashtable();
            data["~/tag"] = "Old IU";
            data["~/address"] = "23";
            // Channel keys run from 1 to 4 while Segment is indexed from 0, so "mbpchannel/4/tag"
            // is expected in Segment[3].
            for (int i = 1; i <= 4; i++) data["mbpchannel/" + i + "/tag"] = "Seg" + i;
            data["devicedata/location"] = "Hall 3";
            data["devicedata/num_mbp_segments"] = "2";
            data["mbpmaster/responder_parameter"] = "11";
            data["mbpmaster/retry_limit"] = "3";
            data["mbpmaster/watchdog/mode"] = "1";
            data["mbpmaster/watchdog/time"] = "37";
            data["mbpmaster/master_address"] = "1";
            foreach (string key in new[] { "max_set_address", "max_hpgap", "max_gc", "max_c2", "max_gap_scan", "min_slave_interval" })
                data["mbpmaster/cycle_parameter/" + key] = "1";
            foreach (string key in new[] { "preamble_length", "t_qui", "t_set", "max_tsdr", "min_tsdr", "t_slot" })
                data["mbpmaster/master_parameter/" + key] = "1";
            data["devicedata/dma_observer_enable"] = "True";
            data["identification/dmatag"] = "ADM-1";
            data["mbpmaster/modul"] = "2";
            data["protectedbychannelassignment"] = "False";
            data["mbpmaster/slavebusparamset"] = SlaveBusParameterSet;

            SystemOfflineDeviceModel model = NewModel();
            // The loader is looked up by full name, and its static Load is invoked with a null
            // target. If the type or method name changes, GetType or GetMethod returns null and
            // the test fails with a NullReferenceException.
            Type loader = typeof(SystemOfflineDeviceModel).Assembly.GetType("Zenlavex.Components.DeviceModel.OldPersistenceLoader");
            loader.GetMethod("Load").Invoke(null, new object[] { model, data });

            Assert.Equal("Old IU", model.Sk3DeviceInformation.TAG.Value);
            Assert.Equal(23, model.ObtanorAddress.Address.Value);
            Assert.Equal("Seg4", model.Segment[3].TAG.Value);
            Assert.Equal(2, model.MbpMasterSettings.NUM_MBP_SEGMENTS.Value);
            Assert.Equal(EWatchdogMode.Fixed, model.MbpMasterSettings.WATCHDOG.Mode.Value);
            // The stored "37" is expected as 3.7, a value in tenths. The comparison to 6 decimal
            // places absorbs the floating point rounding of that conversion.
            Assert.Equal(3.7, model.MbpMasterSettings.WATCHDOG.Time.Value, 6);
            Assert.Equal("ADM-1", model.AdmParameters.TAG.Value);
            // The old module value "2" is expected to map to PABusConfiguration.
            Assert.Equal(EModuleConfiguration.PABusConfiguration, model.ChannelAssignment.ModuleConfiguration.Value);
            // BitConverter.ToString gives uppercase hex bytes joined by hyphens. With the hyphens
            // removed, the result must equal the stored hex string, so the loader has to produce
            // the same bytes in the same order.
            Assert.Equal(SlaveBusParameterSet, BitConverter.ToString(model.ChannelAssignment.SlaveBusParameterSet.Value).Replace("-", ""));
        }

        /// <summary>
        /// The channel assignment's user parameter data follows the module and the PA master settings;
        /// the ADM alarm observer flag counts only with the ADM module.
        /// </summary>
        [Fact]
        public void UserParameterDataFollowsModuleAndMasterSettings()
        {
            SystemOfflineDeviceModel model = NewModel();
            model.AdmParameters.DMA_OBSERVER_ENABLE.Value = true;
            model.ChannelAssignment.ModuleConfiguration.Value = EModuleConfiguration.Default;
            // The ADM observer flag was set above, yet the Default module gives only two zero
            // bytes.
            byte[] defaultModule = GetUserPrm(model);
            Assert.Equal(new byte[] { 0x00, 0x00 }, defaultModule);

            model.MbpMasterSettings.WATCHDOG.Mode.Value = EWatchdogMode.Fixed;
            model.MbpMasterSettings.WATCHDOG.Time.Value = 5.0;
            model.MbpMasterSettings.RETRY_LIMIT.Value = 2;
            model.MbpMasterSettings.NUM_MBP_SEGMENTS.Value = 3;
            model.ChannelAssignment.ModuleConfiguration.Value = EModuleConfiguration.PABusConfiguration;
            // Traced from the settings above: the watchdog time 5.0 appears as 50 (tenths, as in
            // the takeover test), the retry limit 2 as 2 and the segment count 3 as 3. The test
            // calls nothing between setting the values and reading the bytes, so the bytes follow
            // the settings by themselves.
            Assert.Equal(new byte[] { 0x00, 0x01, 0x01, 50, 2, 3 }, GetUserPrm(model));

            model.ChannelAssignment.ModuleConfiguration.Value = EModuleConfiguration.PABusConfigurationDiag;
            // Switching only the module to the diagnostic configuration changes the first byte
            // from 0x00 to 0x02.
            Assert.Equal(0x02, GetUserPrm(model)[0]);
        }

        private static byte[] GetUserPrm(SystemOfflineDeviceModel model)
        {
            // UserPrmData is a non-public instance field read by reflection. Renaming it makes
            // GetField return null, and the test then fails.
            object userPrm = typeof(Zenlavex.Components.DeviceModel.Container.ChannelAssignmentContainer)
                .GetField("UserPrmData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(model.ChannelAssignment);
            return ((PrireLin.Frameworks.DataObjects.ByteArrayDataObject)userPrm).Value;
        }

        /// <summary>
        /// A segment's tag is writable only while the segment is activated, and the fixed watchdog time
        /// only in the fixed watchdog mode.
        /// </summary>
        [Fact]
        public void WritabilityFollowsActivatedSegmentsAndWatchdogMode()
        {
            SystemOfflineDeviceModel model = NewModel();
            model.MbpMasterSettings.NUM_MBP_SEGMENTS.Value = 2;
            // With two segments, indexes 0 and 1 are writable and index 2 is not.
            Assert.True(((IDataObjectStateWritable)model.Segment[1].TAG).IsDAWritable);
            Assert.False(((IDataObjectStateWritable)model.Segment[2].TAG).IsDAWritable);
            model.MbpMasterSettings.NUM_MBP_SEGMENTS.Value = 4;
            // Raising the count to 4 must update writability at once, without reloading the model.
            Assert.True(((IDataObjectStateWritable)model.Segment[3].TAG).IsDAWritable);

            model.MbpMasterSettings.WATCHDOG.Mode.Value = EWatchdogMode.Transparent;
            Assert.False(((IDataObjectStateWritable)model.MbpMasterSettings.WATCHDOG.Time).IsDAWritable);
            model.MbpMasterSettings.WATCHDOG.Mode.Value = EWatchdogMode.Fixed;
            Assert.True(((IDataObjectStateWritable)model.MbpMasterSettings.WATCHDOG.Time).IsDAWritable);
        }
    }
}
