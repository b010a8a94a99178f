namespace BrinoLin.Services.Application.UserInteraction.MessagingService
{
	/// <summary>
    /// This namespace contains classes that make up the <b>Messaging Service</b>, one of the services described in the <i>system services specification</i>.<p></p>
    /// The Messaging Service makes it possible for the automation system components to communicate with the user, e.g. over a graphical user interface.
    /// A message typically has to convey some status information (e.g. for error, alarm and general events in the system execution) and a user response
    /// (e.g. after an error, retry-or-cancel command execution or yes-no choices).
    /// The methods that make up this service allow for:<p></p>
    /// 
    /// <ul>
    /// <li>informing the user about potential consequences of an operation</li>
    /// <li>asking the user how an operation should proceed in such a case</li>
    /// </ul>
    /// <blockquote>
    /// The user response has to be handled <b>asynchronously</b>. That is, no service client should ever wait on a response from the Messaging Service,
    /// because this would block the user interface.
    /// </blockquote>
    /// <blockquote>
    /// The method <see cref='ShowMessage'/> is used to activate a message dialog.
    /// </blockquote>
    /// <p></p>
	/// Graphic notation of a sequence in which a service client uses this service to communicate with the user:
	/// <p></p>
	/// <img src="MessagingWorkflow.png">
	/// <p></p>
    /// </summary>
	public class NamespaceDoc
	{
	}
}
