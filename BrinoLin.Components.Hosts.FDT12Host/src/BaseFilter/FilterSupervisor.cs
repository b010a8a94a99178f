/*
 * Builds the set of message filters for the running frame application and then signals that
 * initialization is done. There are two ways to choose filters. If the module config supplies an
 * override list, only the filters named there are added and the defaults are skipped entirely.
 * Otherwise the technical frame name picks a fixed set, and for some frames the frame version or
 * application frame name narrows it further. Every filter is built with the shared
 * RuntimeInformation and added through the compound base, and OnInitialized runs after either
 * branch.
 */
using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.Filters.Simple;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.BaseFilter
{
    /// <summary>
    /// This class is the supervisor for all installed filters.
    /// </summary>
    public class FilterSupervisor : CompoundFilterBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="BrinoLin.Components.Hosts.FDT12Host.BaseFilter.FilterSupervisor"/>.
        /// </summary>
        public FilterSupervisor(HostRuntimeInformation hostRuntimeInformation)
            : base(hostRuntimeInformation)
        {
        }

        /// <summary>
        /// Loads all installed filter for an specific technical application frame.
        /// </summary>
        public void Load()
        {
            // Any non-null list takes this branch, even an empty one. An empty override list
            // therefore leaves the supervisor with no filters at all rather than falling back to
            // the defaults.
            if (RuntimeInformation.FrameApplicationInformation.OverrideFilters != null)
            {
                // Logged as a warning because the frame-specific defaults below are bypassed
                // completely.
                Log.Warn(this, "Filters are overridden via module config - standard filters are not used");

                foreach(string filter in RuntimeInformation.FrameApplicationInformation.OverrideFilters)
                {
                    // Filters are added in the order they appear in the list. A name listed twice
                    // is added twice, because nothing here checks for duplicates.
                    Log.Warn(this, "Add filter " + filter);
                    // Matching is exact and case-sensitive, so a name that differs only in case
                    // falls through to the default case.
                    switch (filter)
                    {
                        case "AsyncCloseActiveXControlRequest":
                            this.Add(new AsyncCloseActiveXControlRequest(RuntimeInformation));
                            break;
                        case "AsyncOpenActiveXControlRequest":
                            this.Add(new AsyncOpenActiveXControlRequest(RuntimeInformation));
                            break;
                        case "AsyncLockUnlockDataset":
                            this.Add(new AsyncLockUnlockDataset(RuntimeInformation));
                            break;
                        case "OnInvokedFunctionFinishedAlwaysSuccess":
                            this.Add(new OnInvokedFunctionFinishedAlwaysSuccess(RuntimeInformation));
                            break;
                        case "OnProgress":
                            this.Add(new OnProgress(RuntimeInformation));
                            break;
                        case "SetCommunicationAddDummyParent":
                            this.Add(new SetCommunicationAddDummyParent(RuntimeInformation));
                            break;
                        default:
                            // An unrecognised name is reported as a contract failure. What happens
                            // after that depends on DbC.Fail.
                            DbC.Fail(this, "Unknown filter: " + filter);
                            break;
                    }
                }
            }
            else
            {
                // Only the technical frame name is matched by the switch below. The version and
                // the application frame name are consulted in single cases only.
                string technicalApplicationFrameName =
                        RuntimeInformation.FrameApplicationInformation.TechnicalFrameName;

                Version technicalApplicationFrameVersion =
                    RuntimeInformation.FrameApplicationInformation.Version;

                Log.Info(this, "Load default filter" + "\tfor\t" + technicalApplicationFrameName);
                // Frame names are compared exactly. A name with no case here adds no filters, and
                // OnInitialized still runs.
                switch (technicalApplicationFrameName)
                {
                    case "Quanevel":
                        // Only version 3.0 gets these filters. For example, 3.1 or 4.0 fails the
                        // Minor or Major test and adds nothing.
                        if (technicalApplicationFrameVersion.Major == 3 && technicalApplicationFrameVersion.Minor == 0)
                        {
                            this.Add(new AsyncCloseActiveXControlRequest(RuntimeInformation));
                            this.Add(new AsyncOpenActiveXControlRequest(RuntimeInformation));
                        }
                        break;
                    // This frame is the only default case that also installs the progress filter.
                    case "FieldCare":
                        this.Add(new AsyncCloseActiveXControlRequest(RuntimeInformation));
                        this.Add(new AsyncOpenActiveXControlRequest(RuntimeInformation));
                        this.Add(new OnProgress(RuntimeInformation));
                        break;
                    // This case adds four filters in a fixed order, starting with the dummy-parent
                    // communication filter.
                    case "dtmInspector":
                        this.Add(new SetCommunicationAddDummyParent(RuntimeInformation));
                        this.Add(new AsyncCloseActiveXControlRequest(RuntimeInformation));
                        this.Add(new AsyncOpenActiveXControlRequest(RuntimeInformation));
                        this.Add(new OnInvokedFunctionFinishedAlwaysSuccess(RuntimeInformation));
                        break;
                    case "DtmWorksClient":
                        this.Add(new AsyncCloseActiveXControlRequest(RuntimeInformation));
                        this.Add(new AsyncOpenActiveXControlRequest(RuntimeInformation));
                        break;
                    // Both frame names share the same close/open pair.
                    case "ABBCBF":
                    case "ABBComposer":
                        this.Add(new AsyncCloseActiveXControlRequest(RuntimeInformation));
                        this.Add(new AsyncOpenActiveXControlRequest(RuntimeInformation));
                        break;
                    case "FdtContainer":
                        // The close/open pair is installed for this technical frame unless the
                        // application frame name equals this exact string, in which case no
                        // filters are added.
                        if(RuntimeInformation.FrameApplicationInformation.ApplicationFrameName != "InvensysArchestra")
                        {
                            this.Add(new AsyncCloseActiveXControlRequest(RuntimeInformation));
                            this.Add(new AsyncOpenActiveXControlRequest(RuntimeInformation));
                        }
                        break;
                    // Only the close filter is installed here, without the matching open filter.
                    case "ABB800xA":
                        this.Add(new AsyncCloseActiveXControlRequest(RuntimeInformation));
                        break;
                }
            }

            // Runs after either branch, including when no filter was added.
            OnInitialized();
        }
    }
}
