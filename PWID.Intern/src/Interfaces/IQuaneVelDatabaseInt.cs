/*
 * Declares a database component driven through asynchronous Begin/End pairs: each Begin call
 * returns an IAsyncResult that the matching End call takes to obtain the outcome, mostly a bool.
 * Initialisation receives the IQuaneVelKernel; data and templates are loaded, saved or reset by
 * string name; the language is set by integer id and read back through Language; BeginTerminate
 * ends the lifecycle with a void End.
 */
namespace PWID.Intern.Interfaces
{
    using PWID.Interfaces;
    using System;

    public interface IQuaneVelDatabaseInt
    {
        IAsyncResult BeginInitialise(IQuaneVelKernel kernel, AsyncCallback callback, object state);
        bool EndInitialise(IAsyncResult asyncResult);
        IAsyncResult BeginLoadData(string name, AsyncCallback callback, object state);
        bool EndLoadData(IAsyncResult asyncResult);
        IAsyncResult BeginLoadTemplate(string name, AsyncCallback callback, object state);
        bool EndLoadTemplate(IAsyncResult asyncResult);
        IAsyncResult BeginResetData(string name, AsyncCallback callback, object state);
        bool EndResetData(IAsyncResult asyncResult);
        IAsyncResult BeginSaveData(string name, AsyncCallback callback, object state);
        bool EndSaveData(IAsyncResult asyncResult);
        IAsyncResult BeginSaveTemplate(string name, AsyncCallback callback, object state);
        bool EndSaveTemplate(IAsyncResult asyncResult);
        IAsyncResult BeginSetLanguage(int languageid, AsyncCallback callback, object state);
        bool EndSetLanguage(IAsyncResult asyncResult);
        IAsyncResult BeginTerminate(AsyncCallback callback, object state);
        void EndTerminate(IAsyncResult asyncResult);

        int Language
        {
            get;
        }
    }
}
