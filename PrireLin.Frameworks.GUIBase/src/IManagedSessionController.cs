using PrireLin.Frameworks.GUIBase.ServiceSupport;
using BrinoLin.Infrastructure.Localization;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Interface for controlling all methods and properties of a managed session controller
    /// </summary>
    public interface IManagedSessionController : IManageableControl
    {
        #region Methods

        /// <summary>
        /// Initialize SessionController.
        /// </summary>
        /// <param name="sessionManager">The session controller's link to the session manager.</param>
        /// <param name="interactionManager">The session controller's link to the interaction manager.</param>
        /// <param name="informationManager">The session controller's link to the information manager.</param>
        /// <param name="resourceManager">The session controller's link to the resource manager.</param>
        void Initialize(ISessionManager sessionManager, IInteractionManager interactionManager, IInformationManager informationManager, IResourceManager resourceManager);
        /// <summary>
        /// Releases the controller.
        /// </summary>
        /// <param name="reason">Forced unregistrations (in case the controller was unregistered, but not destroyed yet)
        /// are reported by specifying the reason with ReleaseReason.
        /// Standard-controls have that capability, as GuiBase connects the controls by events with the managing controller,
        /// but a user-defined control usually calls a method like "SessionControllerHelper.UnregisterControlSessionController".
        /// This leads to a forced unregistration, and a SessionController has to release all internal resources.</param>
        void Release(ReleaseReason reason);

        #endregion
    }
}
