/*
 * Declares the internal authentication component, itself an IQuaneVelDescriptor, with asynchronous
 * Begin/End pairs for initialisation with the kernel, login, language and termination. Its
 * properties expose whether authentication is active, the user name and role, and an
 * extended-settings string.
 */
namespace PWID.Intern.Interfaces
{
    using PWID.Enumerations;
    using PWID.Interfaces;
    using System;

    public interface IQuaneVelUserAuthenticationInt : IQuaneVelDescriptor
    {
        IAsyncResult BeginInitialise(IQuaneVelKernel kernel, AsyncCallback callback, object state);
        bool EndInitialise(IAsyncResult asyncResult);
        IAsyncResult BeginLogin(AsyncCallback callback, object state);
        bool EndLogin(IAsyncResult asyncResult);
        IAsyncResult BeginSetLanguage(int languageid, AsyncCallback callback, object state);
        bool EndSetLanguage(IAsyncResult asyncResult);

        IAsyncResult BeginTerminate(AsyncCallback callback, object state);

        void EndTerminate(IAsyncResult asyncResult);

        string ExtendedSettings { get; }
        int Language { get; }
        bool UserAuthenticationActive { get; }
        string UserName { get; }
        QuaneVelEnumUserRole UserRole { get; }

    }
}
