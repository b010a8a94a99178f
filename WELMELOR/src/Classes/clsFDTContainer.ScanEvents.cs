using System.Collections.Generic;

namespace WELMELOR.Classes
{
    /// <summary>
    /// The FDT 1.2.1 scan answers of the DTM (IDtmScanEvents): handed on to the observers registered for it
    /// (IQuaneVelProjectNode.BeginAddObjectCallbackObserver) that take scan events, such as a topology scan.
    /// </summary>
    internal partial class clsFDTContainer : Jigfdt.Fdt100.IDtmScanEvents
    {
        public void OnScanResponse(string invokeId, string response)
        {
            foreach (Jigfdt.Fdt100.IDtmScanEvents observer in GetScanObservers())
            {
                observer.OnScanResponse(invokeId, response);
            }
        }

        public void OnScanHardwareResponse(string invokeId, string response)
        {
            foreach (Jigfdt.Fdt100.IDtmScanEvents observer in GetScanObservers())
            {
                observer.OnScanHardwareResponse(invokeId, response);
            }
        }

        private List<Jigfdt.Fdt100.IDtmScanEvents> GetScanObservers()
        {
            lock (m_Observers)
            {
                return m_Observers.FindAll(o => o is Jigfdt.Fdt100.IDtmScanEvents).ConvertAll(o => (Jigfdt.Fdt100.IDtmScanEvents)o);
            }
        }
    }
}
