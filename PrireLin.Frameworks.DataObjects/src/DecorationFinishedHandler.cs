/*
 * Wraps one parameterless event and raises it only when a handler is attached.
 */
namespace PrireLin.Frameworks.DataObjects
{
    public class DecorationFinishedHandler
    {
        public event DecorationFinishedDelegate DecorationFinished;

        public void RaiseFinished()
        {
            if (DecorationFinished != null)
                DecorationFinished();
        }
    }
}
