/*
 * Models a cycle test interval as three byte fields (hours, minutes, seconds) that the device
 * exchanges as one 16-bit count of seconds. Each field carries the same nested cross-field
 * constraint, which checks that the combined time lies from 5 to 65535 seconds once any of the
 * three is modified in the session, alongside a per-field maximum. RecordDeviceValue packs the
 * three device values into the 16-bit value and splits an incoming one back into them. A
 * session-only string shows the three values formatted together.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DataObjects.ConstraintsAndDependencies;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.DefaultTrees;

namespace Caltevia.DeviceModel.DataObjects
{
    public class CycleTestTimeRecord : SimpleRecordDataObjectBase
    {
        /// <summary>
        /// Cross-field check attached to all three time fields, each time with its arguments named
        /// in the order Hours, Minutes, Seconds.
        /// </summary>
        private class MaxTimeConstraint : ConstraintBase
        {
            public override void PerformDbCChecks()
            {
                // Calculate casts each argument by position, so exactly three U8DataObject
                // arguments are required, in that order.
                DbC.Require(this, Arguments.Length == 3, $"Three arguments are required!");
                DbC.Require(this, Arguments[0] is U8DataObject, $"Argument 1 needs to be U8DataObject!");
                DbC.Require(this, Arguments[1] is U8DataObject, $"Argument 2 needs to be U8DataObject!");
                DbC.Require(this, Arguments[2] is U8DataObject, $"Argument 3 needs to be U8DataObject!");
            }

            public override bool Calculatable()
            {
                // Null arguments are skipped rather than blocking; any other argument that is not
                // source-synchronized, has uncalculatable dependencies or is not applicable makes
                // the whole constraint not calculatable.
                foreach (var argument in Arguments)
                {
                    if (argument == null)
                        continue;
                    if (!argument.IsSourceSynchronized ||
                        argument.DependenciesNotCalculatable || 
                        argument.IsNotApplicable)
                        return false;
                }

                return true;
            }

            public override bool Calculate()
            {
                // When none of the three fields has changed in this session, the existing values
                // are accepted without computing a total.
                if (!Arguments[0].IsSessionModified &&
                    !Arguments[1].IsSessionModified &&
                    !Arguments[2].IsSessionModified)
                    return true;

                var hours = (Arguments[0] as U8DataObject).Value;
                var minutes = (Arguments[1] as U8DataObject).Value;
                var seconds = (Arguments[2] as U8DataObject).Value;
                // Example: 1 h 2 min 3 s gives 3600 + 120 + 3 = 3723 seconds.
                var totalseconds = hours * 60 * 60 + minutes * 60 + seconds;

                // The upper bound 65535 is the largest 16-bit value RecordDeviceValue can send,
                // which is exactly 18 h 12 min 15 s (64800 + 720 + 15); 18 h with 13 min already
                // exceeds it even though each field is within its own maximum.
                return totalseconds >= 5 && totalseconds <= 65535;
            }
        }


        [ConstantHelp("Caltevia.DeviceModel.Strings", "CYCLE_TEST_TIME.Seconds.Help", "ffabd9d7-8237-4372-9d85-1a1a40c932f9", "", ".")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "CYCLE_TEST_TIME.Seconds.Label", "093c2a50-2ae2-4482-8f38-967f7956aa5a", "secs.", ".")]
        [ConstantErrorHelp("Caltevia.DeviceModel.Strings", "CYCLE_TEST_TIME.ErrorHelp", "72275da9-9189-4212-911e-2f9db1e3fa6b", "Test interval needs to be between 5 seconds and 18 hours, 12 minutes, 15 seconds.", ".")]
        [Constraint(typeof(MaxTimeConstraint), EConstraintDependencyUsage.Both, "Hours", "Minutes", "Seconds")]
        [Constraint(typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.Both)]
        [DAWritableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "^.CYCLE_TEST_CMD", true)]
        [Persistent]        
        [ConstantU8Max(59)]
        [ConstantU8Default(0)]
        public U8DataObject Seconds;

        [ConstantHelp("Caltevia.DeviceModel.Strings", "CYCLE_TEST_TIME.Minutes.Help", "10598cda-1318-49eb-b341-1bc373b8b6d9", "", ".")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "CYCLE_TEST_TIME.Minutes.Label", "09681b93-317f-46be-b46b-12ea1ed118cd", "mins.", ".")]
        [ConstantErrorHelp("Caltevia.DeviceModel.Strings", "CYCLE_TEST_TIME.ErrorHelp", "8f92dd39-7ea0-48cf-8e1b-d62834d42aa4", "Test interval needs to be between 5 seconds and 18 hours, 12 minutes, 15 seconds.", ".")]
        [Constraint(typeof(MaxTimeConstraint), EConstraintDependencyUsage.Both, "Hours", "Minutes", "Seconds")]
        [Constraint(typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.Both)]
        [DAWritableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "^.CYCLE_TEST_CMD", true)]
        [Persistent]        
        [ConstantU8Max(59)]
        [ConstantU8Default(0)]
        public U8DataObject Minutes;

        /// <summary>
        /// The defaults give 12 h 0 min 0 s, that is 43200 seconds; the maximum of 18 alone does
        /// not keep the total within 65535, which is left to MaxTimeConstraint.
        /// </summary>
        [ConstantHelp("Caltevia.DeviceModel.Strings", "CYCLE_TEST_TIME.Hours.Help", "be741b69-767c-4601-897d-9461cb704fac", "", ".")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "CYCLE_TEST_TIME.Hours.Label", "1dd28e57-70fd-4cc4-b5e7-bd1715c534f0", "hrs.", ".")]
        [ConstantErrorHelp("Caltevia.DeviceModel.Strings", "CYCLE_TEST_TIME.ErrorHelp", "4d0ab7af-fea7-4ae3-bc77-7ebd8ddb92e9", "Test interval needs to be between 5 seconds and 18 hours, 12 minutes, 15 seconds.", ".")]
        [Constraint(typeof(MaxTimeConstraint), EConstraintDependencyUsage.Both, "Hours", "Minutes", "Seconds")]
        [Constraint(typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.Both)]
        [DAWritableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "^.CYCLE_TEST_CMD", true)]
        [Persistent]        
        [ConstantU8Max(18)]
        [ConstantU8Default(12)]
        public U8DataObject Hours;

        /// <summary>
        /// Display-only text built from Hours, Minutes and Seconds through the format parameter; it
        /// is session-only and has no constraints of its own.
        /// </summary>
        [ConstantHelp("Caltevia.DeviceModel.Strings", "CYCLE_TEST_TIME.Help", "f8985226-bdce-4f3e-9040-1a1ea749b595", "Time between the single function test cycles.", ".")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "CYCLE_TEST_TIME.Label", "6f9c082b-c393-419c-a66c-3bdd962cc963", "Test interval", ".")]
        // No constraints
        [NoConstraints]
        // Parameters
        [ParameterDependency(typeof(StringFormatParameterDependency), new object[] { "Caltevia.DeviceModel.Strings", "CYCLE_TEST_TIME.FullTimeString.FormatString", "101c8457-87b3-4411-9e73-b88dd0f19621", "{0} hrs.; {1} mins.; {2} secs.", "." }, "Hours", "Minutes", "Seconds")]
        [SessionOnlyDataObject]
        public LocalizedStringDataObject TimeString;



        public override CoDIAValue RecordDeviceValue
        {
            get
            {
                // Clamps to 0xffff before the cast, so an over-range combination such as 18:59:59
                // (68399 s) is sent as 65535 instead of wrapping to a small value.
                return new U16Value((ushort)(Math.Min(0xffff,
                    (Hours.DeviceValue as U8Value).Value * 60 * 60 +
                    (Minutes.DeviceValue as U8Value).Value * 60 +
                    (Seconds.DeviceValue as U8Value).Value)));
            }
            set
            {
                // Splits the count by repeated division: 65535 gives 15 s, then 1092 minutes,
                // giving 12 min and 18 h; this inverts the getter for any value up to 65535, and
                // the hours can never exceed 18, so the byte cast keeps them.
                var totalseconds = (value as U16Value).Value;
                Seconds.DeviceValue = new U8Value((byte)(totalseconds % 60));
                totalseconds = (ushort)(totalseconds / 60);
                Minutes.DeviceValue = new U8Value((byte)(totalseconds % 60));
                totalseconds = (ushort)(totalseconds / 60);
                Hours.DeviceValue = new U8Value((byte)(totalseconds));
            }
        }
    }
}
