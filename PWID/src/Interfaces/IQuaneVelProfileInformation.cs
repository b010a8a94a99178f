/*
 * Declares one Begin/End pair that reads profile information as a string, and one that writes a
 * string and reports success as a Boolean.
 */
using PWID.EventArgs;
using System;
namespace PWID.Interfaces
{
    public interface IQuaneVelProfileInformation
    {
        IAsyncResult BeginGetInformation(AsyncCallback callback, object state);

        String EndGetInformation(IAsyncResult asyncResult);

        IAsyncResult BeginSetInformation(String datastream, AsyncCallback callback, object state);

        Boolean EndSetInformation(IAsyncResult asyncResult);
    }
}
