using System;
using IxmeLix5;
using PWID.Enumerations;
using PWID.Interfaces;
using PWID.Intern.Interfaces;

namespace QuaneVel.Tests
{
    /// <summary>
    /// The tests' own user authentication, which the kernel loads instead of PWUA where a test's
    /// registry points PWUA at it (Installation.LogInAs): its log-in gives the role that the test
    /// grants, and None (the kernel refuses) where the test grants none. The shipped settings and
    /// the program never name it.
    /// </summary>
    public class TestUserAuthentication : IQuaneVelUserAuthenticationInt
    {
        internal static QuaneVelEnumUserRole GrantedRole = QuaneVelEnumUserRole.None;
        private QuaneVelEnumUserRole m_UserRole = QuaneVelEnumUserRole.None;

        private static IAsyncResult Done<T>(T value, AsyncCallback callback, object state)
        {
            AsyncResult<T> result = new AsyncResult<T>(callback, state);
            result.SetAsCompleted(value, true);
            return result;
        }

        public IAsyncResult BeginInitialise(IQuaneVelKernel kernel, AsyncCallback callback, object state) => Done(true, callback, state);
        public bool EndInitialise(IAsyncResult asyncResult) => ((AsyncResult<bool>)asyncResult).EndInvoke();

        public IAsyncResult BeginLogin(AsyncCallback callback, object state)
        {
            m_UserRole = GrantedRole;
            return Done(m_UserRole != QuaneVelEnumUserRole.None, callback, state);
        }

        public bool EndLogin(IAsyncResult asyncResult) => ((AsyncResult<bool>)asyncResult).EndInvoke();
        public IAsyncResult BeginSetLanguage(int languageid, AsyncCallback callback, object state) => Done(true, callback, state);
        public bool EndSetLanguage(IAsyncResult asyncResult) => ((AsyncResult<bool>)asyncResult).EndInvoke();
        public IAsyncResult BeginTerminate(AsyncCallback callback, object state) => Done(true, callback, state);
        public void EndTerminate(IAsyncResult asyncResult) => ((AsyncResult<bool>)asyncResult).EndInvoke();

        public string ExtendedSettings => "";
        public int Language => 0;
        public bool UserAuthenticationActive => true;
        public string UserName => "QuaneVel.Tests";
        public QuaneVelEnumUserRole UserRole => m_UserRole;
        public string Id => "PWUA";
        public string Version => "1";
        public QuaneVelEnumObjectTyp ObjectTyp => QuaneVelEnumObjectTyp.QUANEVEL_OBJECT_UNKNOWN;
    }
}
