/*
 * Checks that the IaM1 record block that ProfinetIaM builds from its Function and Location fields
 * carries a correct length field.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet;
using Xunit;

namespace DataObjects.Tests
{
    public class ProfinetTests
    {
        [Fact]
        public void IaM1BlockLengthCountsTheBytesAfterIt()
        {
            ProfinetIaM iam = new ProfinetIaM();
            iam.InitializeFull("IaM", false);
            iam.IaM1.Function.Value = "Pump";
            iam.IaM1.Location.Value = "Hall 2";

            // The block is built from the two field values set above.
            byte[] block = ((ByteArrayValue)iam.IaM1.RecordDeviceValue).Value;

            // Bytes 2 and 3 are read as a big-endian number that must equal the block length minus
            // its first 4 bytes. A 60-byte block, for example, must hold 0x00 and 0x38, which is
            // 56.
            Assert.Equal(block.Length - 4, (block[2] << 8) | block[3]);
        }
    }
}
