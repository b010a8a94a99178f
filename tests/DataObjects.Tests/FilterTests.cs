/*
 * Checks the device filter chain declared on TagDevice.Tag in both directions. From the device,
 * the bytes become ASCII text and trailing padding is trimmed. To the device, the text is padded
 * to 8 characters and turned back into bytes. A device value of the wrong type is refused, and the
 * data object's value stays as it was.
 */
using System.Text;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Filters;
using Xunit;

namespace DataObjects.Tests
{
    public class FilterTests
    {
        /// <summary>
        /// The filters carry indexes 0 and 1 to set the order of the chain. The 8 given to
        /// StringPadAndTrimRight is the width that the tests' values assume.
        /// </summary>
        public class TagDevice : DataObjectContainerBase
        {
            [NoConstraints, DAWritable]
            [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
            [ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 8)]
            public StringDataObject Tag;
        }

        [Fact]
        public void DeviceFilterChainConvertsBothWays()
        {
            TagDevice device = new TagDevice();
            device.InitializeFull("Tags", false);

            // "Valve   " is 8 characters: 5 letters and 3 spaces. Trimming leaves "Valve".
            device.Tag.DeviceValue = new ByteArrayValue(Encoding.ASCII.GetBytes("Valve   "), false);
            string fromDevice = device.Tag.Value;
            // "Pump" has 4 characters, so 4 spaces are added to reach the width of 8.
            device.Tag.Value = "Pump";
            byte[] toDevice = ((ByteArrayValue)device.Tag.DeviceValue).Value;

            Assert.Equal("Valve", fromDevice);
            Assert.Equal("Pump    ", Encoding.ASCII.GetString(toDevice));
        }

        [Fact]
        public void DeviceFilterRefusesAValueOfTheWrongType()
        {
            TagDevice device = new TagDevice();
            device.InitializeFull("Tags", false);

            // An I32Value is not the byte array the chain expects, so the setter throws a
            // PreconditionException.
            Assert.Throws<PreconditionException>(() => device.Tag.DeviceValue = new I32Value(3));
            // The refused assignment did not change the value: it remains the initial value of a
            // freshly initialized tree.
            Assert.Equal("", device.Tag.Value);
        }
    }
}
