/*
 * Shows that a record data object whose VariantValue setter refused a value of the wrong type
 * still accepts a RecordValue afterwards, and passes that value's fields on to its members.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using Xunit;

namespace DataObjects.Tests
{
    public class RecordTests
    {
        public class PairRecord : ComplexRecordDataObjectBase
        {
            [NoConstraints, DAWritable]
            public I32DataObject A;

            [NoConstraints, DAWritable]
            public I32DataObject B;

            /// <summary>
            /// The getter builds the device value from A alone, and the setter ignores whatever it
            /// is given. The test uses only VariantValue.
            /// </summary>
            public override CoDIAValue RecordDeviceValue
            {
                get { return new I32Value(A.Value); }
                set { }
            }
        }

        public class RecordDevice : DataObjectContainerBase
        {
            public PairRecord Pair;
        }

        [Fact]
        public void RecordAcceptsAWriteAfterARefusedOne()
        {
            RecordDevice device = new RecordDevice();
            device.InitializeFull("Records", false);
            // The record's VariantValue is a RecordValue whose Value is keyed by member name, so
            // "A" addresses field A.
            RecordValue value = (RecordValue)device.Pair.VariantValue;
            value.Value["A"] = new I32Value(5);

            // An I32Value is not a RecordValue, so a PreconditionException is thrown.
            Assert.Throws<PreconditionException>(() => device.Pair.VariantValue = new I32Value(3));
            // Assigning the RecordValue after the refusal still works and copies its "A" entry
            // into the member A.
            device.Pair.VariantValue = value;

            Assert.Equal(5, device.Pair.A.Value);
        }
    }
}
