/*
 * Like IManagedComponent, but Initialize also supplies an IControlManager, with which manageable
 * controls can be registered and unregistered.
 */
namespace PrireLin.Frameworks.GUIBase
{
    using BrinoLin.Infrastructure.Localization;

    public interface IManagedControlContainer : IManageableControl
    {
        void Initialize(IControlManager controlManager, IInteractionManager interactionManager, IInformationManager informationManager, IResourceManager resourceManager);
        void Release(ReleaseReason reason);
    }
}
