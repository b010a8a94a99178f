/*
 * Data-bound lifecycle: Initialize also supplies an IDataManager for reads, writes and observers,
 * and the component exposes data paths.
 */
namespace PrireLin.Frameworks.GUIBase
{
    using BrinoLin.Infrastructure.Localization;

    public interface IManagedDataComponent : IManageableControl, IDataPathProvider
    {
        void Initialize(IDataManager dataManager, IInteractionManager interactionManager, IInformationManager informationManager, IResourceManager resourceManager);
        void Release(ReleaseReason reason);
    }
}
