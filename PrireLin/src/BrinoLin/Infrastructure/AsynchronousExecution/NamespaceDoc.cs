namespace BrinoLin.Infrastructure.AsynchronousExecution {
    /// <summary>
    /// This namespace contains utilities which concern the correct administration and a safe
    /// and orderly termination of system related queues.
    /// </summary>
    public class NamespaceDoc {

    }
}
