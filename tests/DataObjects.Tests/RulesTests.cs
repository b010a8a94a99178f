/*
 * Checks two declarative rules on RulesDevice. A MinMaxConstraint on Percent marks values outside
 * 0..100 but does not block them. A Dependency makes Mirror follow Source through a
 * VariantValueForwarder.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using Xunit;

namespace DataObjects.Tests
{
    public class RulesTests
    {
        public class RulesDevice : DataObjectContainerBase
        {
            [ConstantI32Min(0), ConstantI32Max(100), Constraint(typeof(MinMaxConstraint)), DAWritable]
            public I32DataObject Percent;

            [NoConstraints, DAWritable]
            public I32DataObject Source;

            /// <summary>
            /// Mirror is not DAWritable. Its value comes only from the forwarder, which reads
            /// Source.
            /// </summary>
            [NoConstraints, Dependency(typeof(VariantValueForwarder), "Source")]
            public I32DataObject Mirror;
        }

        private static RulesDevice Create()
        {
            RulesDevice device = new RulesDevice();
            device.InitializeFull("Rules", false);
            return device;
        }

        [Fact]
        public void MinMaxConstraintMarksAValueOutsideTheRange()
        {
            RulesDevice device = Create();

            // 150 lies above the maximum of 100, yet the assignment does not throw. The constraint
            // only reports the violation.
            device.Percent.Value = 150;
            bool outside = device.Percent.AreConstraintsSatisfied;
            // 100 is the maximum itself, and the later assert shows the bound is inclusive.
            device.Percent.Value = 100;

            Assert.False(outside);
            Assert.True(device.Percent.AreConstraintsSatisfied);
        }

        [Fact]
        public void ForwarderRecomputesTheDependentValue()
        {
            RulesDevice device = Create();

            // Setting Source is enough. The test never touches Mirror, so it can only get 17
            // through the dependency.
            device.Source.Value = 17;

            Assert.Equal(17, device.Mirror.Value);
        }
    }
}
