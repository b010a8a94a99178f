/*
 * Gives a catalogue node an asynchronous Begin/End pair that yields its persistent data as a
 * string.
 */
namespace PWID.Intern.Interfaces
{
    using System;

    public interface IQuaneVelCatalogueNodeInt
    {
        IAsyncResult BeginGetPersistentData(AsyncCallback callback, object state);
        string EndGetPersistentData(IAsyncResult asyncResult);
    }
}
