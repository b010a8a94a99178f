using PWID.Classes;
using IxmeLix5;

namespace SOLRIREL
{
    /// <summary>
    /// An error handed to IQuaneVelErrorHandler.BeginAdd and waiting in the kernel's open error list
    /// until it is added to the error collection and its async result is completed.
    /// </summary>
    internal class clsErrorItem
    {
        internal clsErrorItem(string invokeid, QuaneVelErrorDescriptor err, AsyncResult<QuaneVelErrorDescriptor> result)
        {
            Invokeid = invokeid;
            Err = err;
            Result = result;
        }

        internal string Invokeid { get; }
        internal QuaneVelErrorDescriptor Err { get; }
        internal AsyncResult<QuaneVelErrorDescriptor> Result { get; }
    }
}
