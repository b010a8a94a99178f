/*
 * Asynchronous diagnosis refresh of a project node: Begin takes a cyclic-update flag, Cancel takes
 * the pending IAsyncResult, and End yields a QuaneVelDiagnosisDataItem.
 */
namespace PWID.Intern.Interfaces
{
    using PWID.Classes;
    using System;

    public interface IQuaneVelProjectNodeDiagnosisInt
    {
        void ClearHistoryList();
        QuaneVelDiagnosisDataItem EndUpdateDiagnosisData(IAsyncResult asyncResult);
        bool CancelUpdateDiagnosisData(IAsyncResult asyncResult);
        IAsyncResult BeginUpdateDiagnosisData(bool cyclicupdate, AsyncCallback callback, object state);
    }
}
