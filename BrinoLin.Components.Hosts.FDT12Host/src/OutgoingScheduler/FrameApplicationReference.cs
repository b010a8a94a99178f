/*
 * Holds one frame application container and exposes it through several FDT interface views, each
 * obtained by casting the same stored object on every property read.
 */
using Jigfdt.Fdt100;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Components.Hosts.FDT12Host.OutgoingScheduler
{
    public sealed class FrameApplicationReference
    {
        private readonly IFdtContainer _FrameApplication;

        public object FrameApplication { get { return _FrameApplication; } }

        /// <summary>
        /// The cast is checked on each read rather than at construction, so a wrapped object
        /// lacking this interface throws InvalidCastException here; the other cast properties
        /// behave the same way.
        /// </summary>
        public IDtmEvents DtmEvents { get { return (IDtmEvents)_FrameApplication; } }

        public IDtmScanEvents DtmScanEvents { get { return (IDtmScanEvents)_FrameApplication; } }

        public IFdtActiveX FdtActiveX { get { return (IFdtActiveX)_FrameApplication; } }

        public IFdtContainer FdtContainer { get { return _FrameApplication; } }
        
        public IDtmSingleDeviceDataAccessEvents DtmSingleDeviceDataAccessEvents
        { get { return (IDtmSingleDeviceDataAccessEvents)_FrameApplication; } }

        public IFdtDialog FdtDialog { get { return (IFdtDialog)_FrameApplication; } }

        public IFdtTopology FdtTopology { get { return (IFdtTopology)_FrameApplication; } }

        public IInternalDtmCallbacks Internal { get { return (IInternalDtmCallbacks)_FrameApplication; } }

        public FrameApplicationReference(IFdtContainer frameApplication)
        {
            // The null check comes before storing because every property reads the stored
            // reference.
            DbC.RequireParameterNotNull(this, frameApplication);
            _FrameApplication = frameApplication;
        }
    }
}
