/*
 * Data component that also reports data state, announces edit starts and exposes its DataSource
 * with a change event.
 */
namespace PrireLin.Frameworks.GUIBase
{
    public interface IManagedDataControl : IManagedDataComponent, IManageableControl, IDataPathProvider, IDataStateProvider
    {
        event EditStartedEventHandler EditStarted;
        event DataSourceChangedEventHandler DataSourceChanged;

        DataSource DataSource { get; }
    }
}
