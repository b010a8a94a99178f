/*
 * Declares the handler signature for events whose sender is a DatasetManagerBase.
 */
namespace BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider
{
    public delegate void DatasetEventDelegate(DatasetManagerBase sender);
}
