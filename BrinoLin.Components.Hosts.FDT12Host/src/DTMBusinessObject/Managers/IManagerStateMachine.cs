/*
 * Declares a contract to send and execute an integer signal and read the current state.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers
{
    internal interface IManagerStateMachine
    {
        bool SendAndExecute(int signal, params object[] args);
        string CurrentState { get; }
    }
}
