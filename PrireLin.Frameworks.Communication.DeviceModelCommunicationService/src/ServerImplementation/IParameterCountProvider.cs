/*
 * Declares a lookup that returns an integer count for a parameter name.
 */
namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
    public interface IParameterCountProvider
    {
        int GetParameterCount( string paramName );
    }
}
