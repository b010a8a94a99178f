/*
 * Checks one command data object that the device holds as a flag: after the command starts and
 * finishes with success, the device value turning false is expected to end the Success state while
 * the written value stays false.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects;
using Xunit;

namespace DataObjects.Tests
{
    public class CommandTests
    {
        public class SwitchDevice : DataObjectContainerBase
        {
            // A command that the device holds as a flag: true while it has finished with success.
            [NoConstraints, DAWritable]
            public BooleanDeviceCommandDataObject Reset;
        }

        [Fact]
        public void DeviceFlagFallingEndsTheSucceededCommand()
        {
            SwitchDevice device = new SwitchDevice();
            device.InitializeFull("Switch", false);
            device.Reset.StartCommand();
            device.Reset.ExecutionFinishedWithSuccess();

            // The falling flag is written only after the Success state is reached, so the
            // transition out of Success is what the test exercises.
            device.Reset.DeviceValue = new BooleanValue(false);

            Assert.NotEqual(ECommandState.Success, device.Reset.State);
            Assert.False(((BooleanValue)device.Reset.DeviceValue).Value);
        }
    }
}
