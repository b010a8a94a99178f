/*
 * Lifecycle contract: Initialize hands over interaction, information and resource managers, and
 * Release is passed a ReleaseReason.
 */
namespace PrireLin.Frameworks.GUIBase
{
    using BrinoLin.Infrastructure.Localization;

    public interface IManagedComponent : IManageableControl
    {
        void Initialize(IInteractionManager interactionManager, IInformationManager informationManager, IResourceManager resourceManager);
        void Release(ReleaseReason reason);
    }
}
