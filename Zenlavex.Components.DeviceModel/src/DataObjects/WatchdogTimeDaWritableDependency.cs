using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects.Framework;

namespace Zenlavex.Components.DeviceModel.DataObjects
{
    /// <summary>
    /// Turns the watchdog time's data-access write access on or off from the watchdog mode and the
    /// system diagnosis.
    /// </summary>
    class WatchdogTimeDaWritableDependency : ArgumentListeningDependencyBase
    {
        public override void PerformDbCChecks()
        {
            // Arguments[0] must be an enumeration; Calculate casts it to the EWatchdogMode
            // enumeration.
            DbC.Require(this, Arguments[0] is EnumerationDataObjectBase, "Alex screwed up a private dependency");
        }

        /// <summary>
        /// Dependency evaluation
        /// </summary>
        /// <param name="sender"></param>
        public override void Calculate(object sender)
        {
            // Read without a null check; Arguments[0] is required by the check above.
            EWatchdogMode watchdogMode = (Arguments[0] as GenericNonExtendableEnumerationDataObject<EWatchdogMode>).Value;
            // When no diagnosis argument is given, no lock bits are set, so only the mode decides.
            ESystemDiagnosis systemDiag = ESystemDiagnosis.None;
            if (Arguments[1] != null)
            {
                // The bit enumeration is read as its U32 value so its bits can be tested as
                // ESystemDiagnosis flags.
                systemDiag = (ESystemDiagnosis)((U32DataObject)(Arguments[1] as BitEnumerationDataObject)).Value;
            }

            // The value is not writable unless the watchdog mode is Fixed, or when the cyclic parameters are
            // locked; it is writable in every other case.
            if ((watchdogMode != EWatchdogMode.Fixed) || (systemDiag & ESystemDiagnosis.CyclicParametersLocked) != 0)
            {
                (DataObject as IDataObjectStateWritable).IsDAWritable = false;
            }
            else
            {
                (DataObject as IDataObjectStateWritable).IsDAWritable = true;
            }
        }
    }
}
