/*
 * Copies settings between a SystemOfflineSession and this container's fields through two commands
 * whose handlers Decorate attaches. InitializeValues freezes the session manager, resets the
 * fields, loads the operating mode, the ident selector and the per-channel values from the
 * session's physical and transducer blocks, and clears the modified state. WriteValues copies the
 * fields back into the session, then unfreezes and applies it. Only InitializeValues freezes and
 * only WriteValues unfreezes, so the two handlers form a pair: load first, edit, then write.
 */
using System;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using Caltevia.DeviceModel;
using Caltevia.DeviceModel.Structure;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace Caltevia.DeviceModel.DataObjects {
    public class DeviceSetupContainerOffline : DeviceSetupContainer{
        /// <summary>
        /// Writable command that reloads the fields from the session; it has no effect until
        /// Decorate subscribes its handler.
        /// </summary>
        [DAWritable()]
        [NoConstraints()]
        public CommandDataObject InitializeValues;

        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession) {
            // The base call runs before the subscriptions, and WriteValues, which this class uses
            // but does not declare, gets its handler here as well.
            base.Decorate(name, forceInternal, initializationFinished, isSession);
            InitializeValues.ExecuteCommandEvent += new EventHandler<CommandExecutionEventArgs>(InitializeValues_ExecuteCommandEvent);
            WriteValues.ExecuteCommandEvent += new EventHandler<CommandExecutionEventArgs>(WriteValues_ExecuteCommandEvent);
        }

        //---------------------------
        #region Code Section
        //---------------------------


        private void InitializeValues_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e) {
            // The session container must be a SystemOfflineSession; otherwise the as-cast gives
            // null and the first member access below throws.
            SystemOfflineSession systemSession = (_datasetSessionManager.SessionManager.Session.Container as SystemOfflineSession);
            // The freeze stays in place after this handler returns and is released only by
            // Unfreeze in WriteValues_ExecuteCommandEvent.
            _datasetSessionManager.SessionManager.Freeze();

            // This runs before the loads, so every field set below replaces the value it leaves.
            ResetValuesToDefaults();

            // Each field takes the session value with no flags set and the not-source-synchronized
            // flag cleared, so it shows as in step with the session.
            CALTEVIA_MODE.SetVariantValueAndFlags(new I32Value(systemSession.PhysicalBlock.CALTEVIA_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
            IDENT_NUMBER_SELECTOR.SetVariantValueAndFlags(new I32Value(systemSession.PhysicalBlock.IDENT_NUMBER_SELECTOR.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
            // Channels are grouped three per transducer block: block n gives channel 3n+1 from
            // SENSOR_MODE, 3n+2 from SENSOR_A_MODE and 3n+3 from SENSOR_B_MODE, so block 2 gives
            // channels 7, 8 and 9.
            BI_Channel2_Enabled.SetVariantValueAndFlags(new BooleanValue(systemSession.VCTransducerBlock[0].SENSOR_A_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
            BI_Channel3_Enabled.SetVariantValueAndFlags(new BooleanValue(systemSession.VCTransducerBlock[0].SENSOR_B_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
            BI_Channel5_Enabled.SetVariantValueAndFlags(new BooleanValue(systemSession.VCTransducerBlock[1].SENSOR_A_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
            BI_Channel6_Enabled.SetVariantValueAndFlags(new BooleanValue(systemSession.VCTransducerBlock[1].SENSOR_B_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
            BI_Channel8_Enabled.SetVariantValueAndFlags(new BooleanValue(systemSession.VCTransducerBlock[2].SENSOR_A_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
            BI_Channel9_Enabled.SetVariantValueAndFlags(new BooleanValue(systemSession.VCTransducerBlock[2].SENSOR_B_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
            BI_Channel11_Enabled.SetVariantValueAndFlags(new BooleanValue(systemSession.VCTransducerBlock[3].SENSOR_A_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
            BI_Channel12_Enabled.SetVariantValueAndFlags(new BooleanValue(systemSession.VCTransducerBlock[3].SENSOR_B_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);

            // The on-time belongs to a block, and it is stored on the first channel of each triple
            // (1, 4, 7, 10).
            BI_Channel1_SensorOnTime.SetVariantValueAndFlags(new I32Value(systemSession.VCTransducerBlock[0].SENSOR_ON_TIME.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
            BI_Channel4_SensorOnTime.SetVariantValueAndFlags(new I32Value(systemSession.VCTransducerBlock[1].SENSOR_ON_TIME.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
            BI_Channel7_SensorOnTime.SetVariantValueAndFlags(new I32Value(systemSession.VCTransducerBlock[2].SENSOR_ON_TIME.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
            BI_Channel10_SensorOnTime.SetVariantValueAndFlags(new I32Value(systemSession.VCTransducerBlock[3].SENSOR_ON_TIME.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);

            BI_Channel1_Enabled.SetVariantValueAndFlags(new BooleanValue(systemSession.VCTransducerBlock[0].SENSOR_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
            BI_Channel4_Enabled.SetVariantValueAndFlags(new BooleanValue(systemSession.VCTransducerBlock[1].SENSOR_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
            BI_Channel7_Enabled.SetVariantValueAndFlags(new BooleanValue(systemSession.VCTransducerBlock[2].SENSOR_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
            BI_Channel10_Enabled.SetVariantValueAndFlags(new BooleanValue(systemSession.VCTransducerBlock[3].SENSOR_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
            // Only block 0 supplies a BI mode; the enum is cast to int because the field holds an
            // I32Value.
            BI_Channel1_Mode.SetVariantValueAndFlags(new I32Value((int)systemSession.VCTransducerBlock[0].SENSOR_BI_MODE.Value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);




            // This comes after all loads, so the values just copied in are not left marked as
            // modified.
            ResetSessionModified();

            // Success is reported unconditionally once the copy is done.
            e.Command.ExecutionFinishedWithSuccess();

        }

        private void WriteValues_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e) {
            SystemOfflineSession systemSession = (_datasetSessionManager.SessionManager.Session.Container as SystemOfflineSession);
            // The mode and ident selector are written back in every mode, before the BI check
            // below.
            systemSession.PhysicalBlock.CALTEVIA_MODE.Value = CALTEVIA_MODE.Value;
            systemSession.PhysicalBlock.IDENT_NUMBER_SELECTOR.Value = IDENT_NUMBER_SELECTOR.Value;

            // Block and channel values are written back only in sensor-input mode; in any other mode
            // only the operating mode and ident selection reach the session, so edits to channel
            // fields are dropped.
            if (CALTEVIA_MODE.Value == (int)ECalteviaMode.BI) {
                // This is the reverse of the load mapping: block n takes channels 3n+1, 3n+2 and
                // 3n+3.
                systemSession.VCTransducerBlock[0].SENSOR_MODE.Value = BI_Channel1_Enabled.Value;
                systemSession.VCTransducerBlock[0].SENSOR_A_MODE.Value = BI_Channel2_Enabled.Value;
                systemSession.VCTransducerBlock[0].SENSOR_B_MODE.Value = BI_Channel3_Enabled.Value;
                systemSession.VCTransducerBlock[1].SENSOR_MODE.Value = BI_Channel4_Enabled.Value;
                systemSession.VCTransducerBlock[1].SENSOR_A_MODE.Value = BI_Channel5_Enabled.Value;
                systemSession.VCTransducerBlock[1].SENSOR_B_MODE.Value = BI_Channel6_Enabled.Value;
                systemSession.VCTransducerBlock[2].SENSOR_MODE.Value = BI_Channel7_Enabled.Value;
                systemSession.VCTransducerBlock[2].SENSOR_A_MODE.Value = BI_Channel8_Enabled.Value;
                systemSession.VCTransducerBlock[2].SENSOR_B_MODE.Value = BI_Channel9_Enabled.Value;
                systemSession.VCTransducerBlock[3].SENSOR_MODE.Value = BI_Channel10_Enabled.Value;
                systemSession.VCTransducerBlock[3].SENSOR_A_MODE.Value = BI_Channel11_Enabled.Value;
                systemSession.VCTransducerBlock[3].SENSOR_B_MODE.Value = BI_Channel12_Enabled.Value;

                // The stored int is cast back to EBiMode with no range check, so any integer
                // passes through.
                systemSession.VCTransducerBlock[0].SENSOR_BI_MODE.Value = (EBiMode)BI_Channel1_Mode.Value;

                // The int fields are narrowed to ushort; in the default unchecked context, 70000
                // becomes 4464 and -1 becomes 65535.
                systemSession.VCTransducerBlock[0].SENSOR_ON_TIME.Value = (ushort)BI_Channel1_SensorOnTime.Value;
                systemSession.VCTransducerBlock[1].SENSOR_ON_TIME.Value = (ushort)BI_Channel4_SensorOnTime.Value;
                systemSession.VCTransducerBlock[2].SENSOR_ON_TIME.Value = (ushort)BI_Channel7_SensorOnTime.Value;
                systemSession.VCTransducerBlock[3].SENSOR_ON_TIME.Value = (ushort)BI_Channel10_SensorOnTime.Value;


                // In BI mode, any of the four output function blocks whose target mode is
                // Automatic is switched to OutOfService, and blocks in other modes keep their
                // target.
                for (int i = 0; i < 4; i++)
                    if (systemSession.DOFunctionBlock[i].StdBlockParameters.TARGET_MODE.Value == (int)EBlockMode.Automatic)
                        systemSession.DOFunctionBlock[i].StdBlockParameters.TARGET_MODE.Value = (int)EBlockMode.OutOfService;
            }
            
            // This runs in every mode, releasing the freeze taken in InitializeValues before Apply
            // pushes the session changes.
            _datasetSessionManager.SessionManager.Unfreeze();
            _datasetSessionManager.SessionManager.Apply();
            e.Command.ExecutionFinishedWithSuccess();

        }


        #endregion
    }
}
