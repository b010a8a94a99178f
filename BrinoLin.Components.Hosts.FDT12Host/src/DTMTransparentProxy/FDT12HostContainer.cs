/*
 * Keeps at most one FDT12Host for a runtime and brackets its lifetime. Create builds the host from
 * the given paths and adaptors plus the shared RuntimeInformation, ExecuteDirect and the FDT12Host
 * property expose it, and Close disposes it and clears the reference. IsValid combines the
 * presence of an instance with the proxy state held in RuntimeInformation. Callers are expected to
 * call Create before ExecuteDirect and Close once the DTM is done with the host.
 */
using System;
using System.Reflection;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.GuiThreadAccess;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy
{
    /// <summary>
    /// Holds and manages the lifecycle of the FDT 1.2 host instance.
    /// </summary>
    public sealed class FDT12HostContainer
    {
        /// <summary>
        /// Null until Create runs and null again after Close; every member reads this single
        /// reference.
        /// </summary>
        private FDT12Host _FDT12Host;
        /// <summary>
        /// Holds all information about the specific runtime this system is executed in.
        /// </summary>
        private readonly RuntimeInformation _RuntimeInformation;

        /// <summary>
        /// Initializes a new instance of the <see cref="FDT12HostContainer"/> class.
        /// </summary>
        /// <param name="runtimeInformation">Information about the runtime, which is constant during the lifetime of the host.</param>
        public FDT12HostContainer(RuntimeInformation runtimeInformation)
        {
            // Kept for the container's lifetime: Close uses its ExceptionsHandler, IsValid reads
            // its DTMProxyState, and Create passes it to every host it builds.
            _RuntimeInformation = runtimeInformation;
        }

        /// <summary>
        /// Called after the host has been used by a DTM. The host instance will be removed and
        /// the host container will return to a state of being not initialized at all.
        /// </summary>
        public void Close()
        {
            // Close on an empty container does nothing, so repeated calls are harmless.
            if (_FDT12Host != null)
            {
                Log.Info(this, "Closing host ...");

                if (_FDT12Host != null)
                {
                    try
                    {
                        _FDT12Host.Dispose();
                    }
                    catch (Exception ex)
                    {
                        // A Dispose failure goes to the runtime's exception handler instead of
                        // propagating, so the reference below is still cleared.
                        _RuntimeInformation.ExceptionsHandler.ProcessExceptionHandling(MethodBase.GetCurrentMethod(), ex, true, false);
                    }
                    
                }
                // Runs even when Dispose threw, so the container always ends up uninitialized.
                _FDT12Host = null;
            }
        }

        /// <summary>
        /// This method creates a host by the given information.
        /// </summary>
        /// <param name="systemTag">SystemTag for the new host.</param>
        /// <param name="hostPath">Installation directory of the FDT 1.2 host.</param>
        /// <param name="frameAdaptor">Frame specific adaptor object.</param>
        /// <param name="thisDtm">The DTM which is associated with the newly created host instance.</param>
        /// <param name="frameInfo">A description for the business object.</param>
        public void Create(string systemTag, string hostPath, IFrameSpecificAdaptor frameAdaptor, IOutgoingCallsThreadProvider guiThreadAccess, DTMTransparentProxyBase thisDtm, FrameApplicationInformation frameInfo, bool beta)
        {
            // Cleared before construction, so if the FDT12Host constructor throws, the container
            // stays empty rather than keeping the earlier instance.
            _FDT12Host = null;
            Log.Info(this, "Creating host");

            _FDT12Host = new FDT12Host(hostPath, systemTag, frameAdaptor, _RuntimeInformation, thisDtm, guiThreadAccess, frameInfo, beta);
        }

        /// <summary>
        /// Determines whether the host is valid.
        /// </summary>
        public bool IsValid()
        {
            // Both conditions must hold: an existing host whose proxy state is anything other than
            // HostActive or FDTStateExistingCreated is reported as not valid.
            return null != _FDT12Host
                   && (_RuntimeInformation.DTMProxyState == DTMProxyState.HostActive
                       || _RuntimeInformation.DTMProxyState == DTMProxyState.FDTStateExistingCreated);
        }

        public object[] ExecuteDirect(string callerSystemTag, string functionName, string[] functionParameters)
        {
            // There is no null check, so this must only be called after Create and before Close.
            return _FDT12Host.ExecuteDirect(callerSystemTag, functionName, functionParameters);
        }

        /// <summary>
        /// Gets reference to the current host instance
        /// </summary>
        public FDT12Host FDT12Host
        {
            get { return _FDT12Host; }
        }
    }
}
