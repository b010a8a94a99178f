/*
 * Extends IDataManager with Commit, Freeze, Rollback and SetAccessMode calls, plus suspending and
 * resuming observer registration.
 */
namespace PrireLin.Frameworks.GUIBase
{
    using BrinoLin.Services.Application.DataAccess;

    public interface IDataAccessManager : IDataManager
    {
        /// <summary>
        /// Commit, Freeze, Rollback and SetAccessMode each come in four overloads: bare, with a
        /// completion callback, with a server name, and with both. All return void, so a caller
        /// that needs the outcome passes the SessionActionCompleteNotificationDelegate.
        /// </summary>
        void Commit();
        void Commit(SessionActionCompleteNotificationDelegate actionCompleteNotification);
        void Commit(string server);
        void Commit(string server, SessionActionCompleteNotificationDelegate actionCompleteNotification);
        void Freeze();
        void Freeze(SessionActionCompleteNotificationDelegate actionCompleteNotification);
        void Freeze(string server);
        void Freeze(string server, SessionActionCompleteNotificationDelegate actionCompleteNotification);
        /// <summary>
        /// Suspension is read back as an int count, either overall through
        /// ObserverRegistrationSuspendedCount or for one handler here, and each Resume overload
        /// returns a bool.
        /// </summary>
        int GetObserverRegistrationSuspendedCount(object handler);
        bool ResumeObserverRegistration();
        bool ResumeObserverRegistration(object handler);
        void Rollback();
        void Rollback(SessionActionCompleteNotificationDelegate actionCompleteNotification);
        void Rollback(string server);
        void Rollback(string server, SessionActionCompleteNotificationDelegate actionCompleteNotification);
        void SetAccessMode(DataAccessService.DataAccessMode dataAccessMode);
        void SetAccessMode(DataAccessService.DataAccessMode dataAccessMode, SessionActionCompleteNotificationDelegate actionCompleteNotification);
        void SetAccessMode(DataAccessService.DataAccessMode dataAccessMode, string server);
        void SetAccessMode(DataAccessService.DataAccessMode dataAccessMode, string server, SessionActionCompleteNotificationDelegate actionCompleteNotification);
        void SuspendObserverRegistration();
        void SuspendObserverRegistration(object handler);

        int ObserverRegistrationSuspendedCount { get; }
    }
}
