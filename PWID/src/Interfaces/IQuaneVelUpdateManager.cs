/*
 * Declares an update manager with a catalogue, a last update time, a refresh call, and package
 * download and install operations as Begin/End pairs. It also has events for state progress and
 * update info changes. Several members carry ObsoleteAttribute with false, which makes using them
 * a compiler warning rather than an error.
 */
using PWID.EventArgs;
using System;
using System.Collections.ObjectModel;
namespace PWID.Interfaces
{
    public interface IQuaneVelUpdateManager : IQuaneVelDescriptor
    {
        # region Properties
        /// <summary>
        /// Obsolete members still compile, so existing callers keep building. The attribute
        /// messages name IQuaneVelUpdateManager2 members as replacements.
        /// </summary>
        [Obsolete("No longer supported in QuaneVel 6.2 use IQuaneVelUpdateManager2.UpdatePackageList instead", false)]
        ReadOnlyCollection<IQuaneVelUpdateInfo> Collection { get; }
        IQuaneVelCatalogue UpdateCatalogue { get; }

        # endregion Properties
        # region Methods
        [Obsolete("No longer supported in QuaneVel 6.2 use IQuaneVelUpdateManager2.BeginDiscardPackageDownload", false)]
        IAsyncResult BeginDiscardPackageDownload(IQuaneVelUpdateInfo package, AsyncCallback callback, object state);

        /// <summary>
        /// The End methods carry no attribute, so calling them raises no warning even where the
        /// matching Begin call does.
        /// </summary>
        Boolean EndDiscardPackageDownload(IAsyncResult asyncResult);

        [Obsolete("No longer supported in QuaneVel 6.2", false)]
		IQuaneVelUpdateInfo GetUpdateInfo(IQuaneVelDescriptor sourceobject);
        [Obsolete("No longer supported in QuaneVel 6.2", false)]
		IQuaneVelUpdateInfo GetUpdateInfo(PWID.Enumerations.QuaneVelEnumUpdateInfoType infotype, string id);

        [Obsolete("No longer supported in QuaneVel 6.2 use IQuaneVelUpdateManager2.BeginInstall", false)]
        IAsyncResult BeginInstall(IQuaneVelUpdateInfo package, AsyncCallback callback, object state);

		void EndInstall(IAsyncResult asyncResult);

        /// <summary>
        /// LastUpdate is nullable, so callers must handle null before using the time.
        /// </summary>
        DateTime? LastUpdate { get; }

        [Obsolete("No longer supported in QuaneVel 6.2 use IQuaneVelUpdateManager2.BeginPauseDownload", false)]
        IAsyncResult BeginPauseDownload(IQuaneVelUpdateInfo package, AsyncCallback callback, object state);

        Boolean EndPauseDownload(IAsyncResult asyncResult);

        /// <summary>
        /// BeginRefresh takes only a verbose flag and is not marked obsolete.
        /// </summary>
        IAsyncResult BeginRefresh(bool verbose,  AsyncCallback callback, object state);

        Boolean EndRefresh(IAsyncResult asyncResult);

        [Obsolete("No longer supported in QuaneVel 6.2 use IQuaneVelUpdateManager2.BeginStartResumeDownload", false)]
        IAsyncResult BeginStartResumeDownload(IQuaneVelUpdateInfo package, AsyncCallback callback, object state);

        Boolean EndStartResumeDownload(IAsyncResult asyncResult);
        # endregion Methods
        # region Events
        event EventHandler<QuaneVelEventBaseArgs> StateProgressChanged;
        event EventHandler<QuaneVelEventBaseArgs> UpdateInfoChanged;

        #endregion Events
    }
}
