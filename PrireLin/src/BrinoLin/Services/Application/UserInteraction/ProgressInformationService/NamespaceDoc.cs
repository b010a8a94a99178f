using System;

namespace BrinoLin.Services.Application.UserInteraction.ProgressInformationService
{
	/// <summary>
	/// This namespace contains classes that make up the <b>Progress Information Service</b>, one of the services described in the <i>system services specification</i>. <p></p>
    /// 
    /// The Progress Information Service makes it possible for the automation system components to inform the user about the execution status of the current 
    /// operation. The central concept is the Progress Indicator entity, which can convey this information to the user.
    /// Each Progress Indicator also has a life cycle that must be observed by any service client that wants to use it.
    /// Broadly speaking, Progress Indicator instances hold three important pieces of information:
    /// <ul>
    /// <li>A <b>main text</b>, which can be thought of as description of the current operations that are being carried out.
    /// For example the main text could read "Going online to device xy...".
    /// </li>
    /// <li>Auxiliary <b>status information</b>, which can be used to give specific details of the currently carried out
    /// operation. E.g., if the main text reads "Going online to device xy...", the status text could read "Establishing physical connection...".
    /// </li>
    /// <li> <b>Progress information</b>, which is represented by the combination of two values: The current progress expressed in percent,
    /// and the currently acquired maximum value, which represents the 100 percent mark.
    /// </li>
    /// </ul>
    /// Progress Indicators come in two flavors:
    /// <ul>
    /// <li><b>Transient Progress Indicators</b> are removed as soon as the user acknowledges them, by clicking an OK button
    /// shown in the progress widget. This type of indication has higher priority than Persistent Progress Indicators, and can be used to create a
    /// nesting hierarchy: if the user acknowledges a Transient Progress Indicator, the Persistent Progress Indicator is shown again.
    /// </li>
    /// <li><b>Persistent Progress Indicators</b> stay active as long as an operation according to its "lifetime" (see below) is running, and
    /// contain progress information. E.g., one could imagine an active diagnose functionality that periodically accesses device data and could
    /// use a Persistent Progress Indicator to tell the user the number of device dats it has already acquired from the "total", which could also be 
    /// retrieved from the device. This form of progress indication has lower priority than Transient Progress Indicators.
    /// </li>
    /// </ul>
    /// Clients of the service are required to observe the following life cycle:
    /// <ol>
    /// <li>First, clients should use the <see cref='ProgressIndicatorFactory'/> to create a Progress Indicator 
    /// that conforms to the form described above. As stated above, a Transient Progress Indicator is front-ended by the OK button and can be used
    /// to create a nesting hierarchy.
    /// Therefore, the id of a Persistent Progress Indicator that was already create may be passed to the <see cref='ProgressIndicatorFactory'/>
    /// in order to achieve nesting of a Transient Progress Indicator within a Persistent one.
    /// </li>
    /// <li> Modify the Progress Indicator
    /// according to the current information you want to give the user. Do not assume that a Progress indicator object is bound to a widget by some
    /// underlying GUI. For a detailed description of object life time with respect to user interaction, see below.
    /// </li>
    /// </ol>
    /// 
    /// This sequence shows how a client would use the Service to communicate operation status information to the user:
	/// <p></p>
	/// <img src="ProgressIndicatorWorkflow.png">
	/// <p></p>
	/// Naturally the sequence diagram above shows the ideal case. The client does not know whether the user has acknowledged its Progress Indicator. 
	/// This might however already be the case when it still tries to access the Progress Indication. For this reason, every method called by a service 
	/// client has to be prepared to find a situation where it can no longer modify the indication's status.
	/// <p></p>
	/// In addition to this life time regime on the client end, the Service also defines a life time on the service end. Once a client has created an indicator, it is
	/// guaranteed to exist at least until one of the following events occurs:
	/// <ul>
	/// <li>The user acknowledges the Progress Indicator by clicking its OK button. This applies only to Transient Progress Indicators.
	/// </li>
	/// <li>The client that created the Progress Indicator removes it with a call to <see cref='RemoveProgressIndicator'/>. 
	/// </li>
	/// <li>The client that created the Progress Indicator informs the service that the operation was finished by calling <see cref='CompleteProgressIndicator'/>. Note that the service itself 
	/// does not make any assumptions on how the user interface interprets this event. However, by convention, a Transient Progress Indicator instance will still 
	/// need to be removed by the user's acknowledgment in this case.
	/// <p></p>
	/// It is strongly recommended to inform the Progress Indicator Service of every operation that gets started so the service can take appropriate action 
	/// to maintain system responsiveness.
	/// </li>
	/// </ul>
	/// 
	/// This ensures that at least for a finite amount of time, the Progress Indicator will be there for the client to access.
	/// 
	/// <h4><i>Client implementation notes in a nutshell:</i></h4>
	/// 
	/// <ol>
	/// <li>Call <see cref='IProgressIndicatorService'/>.<see cref='CreateProgressIndicator'/>() to create the Progress Indicator.
	/// <p>
	/// <b>Note:</b> Operation status can either "hang" from a transient and/or a persistent indicator. A Transient Progress Indicator is shown as a dialog to the user and allows him/her to abort it,
	/// while a persistent one is put into a referred status line.
	/// Transient Progress Indicators require a user response, so they should be coupled with:
	/// <ul>
    /// <li><b>Information messages</b> if the client wants to convey information to the user. They are synchronous, i.e. blocking the process until the user has confirmed them.
    /// <li><b>Error messages</b> if there has been an error during the operation. They are non-blocking.
    /// </ul>
    /// Example: If an operation has resulted in an error, the Progress Indicator itself should not be used to report the error message. In fact
    /// the progress indicator should be removed using a call to <see cref='RemoveProgressIndicator'/> prior to reporting the error using the Messaging Service.
    /// </p>
	/// </li>
	/// <li> From within the Function Implementations, these tasks should be accomplished by using appropriate methods of the <see cref='IProgressIndicator'/> interface.
	/// The object reference is passed as a parameter to the Function Implementation.
	/// Every call through this interface should be
	/// <ul>
	/// <li>enclosed with <i>TRY-FINALLY</i> to make sure the progress indicator is reset accordingly,
	/// otherwise the last progress information remains on the information bar of the user interface.
	/// </li>
	/// <li>Prepared to handle unavailable (abandoned) service objects. The progress indicator may have been
	/// disconnected by the <see cref='IProgressIndicatorService'/> because of user abort or because the progress indicator context has already been removed
	/// (by calling <see cref='RemoveProgressIndicator'/> or <see cref='CompleteProgressIndicator'/>).
	/// It is recommended to use the helper method <see cref='ProgressIndicatorResolver'/> to resolve the
	/// progress indicator reference, pass it as a parameter to the Function Implementation and discard all following calls through a Progress Indicator
	/// object if the reference is no longer valid.
	/// </li>
	/// <li>Advance the operation progress bar, if any.
	/// </li>
	/// </ul>
	/// The Progress Indicator Service offers methods to send progress status information to the user. These include:
	/// <ul>
	/// <li>Advancing the progress bar
	/// </li>
	/// <li>Setting a text to be displayed in the information bar's status area
	/// </li>
	/// <li>Setting a text to be displayed in the information bar's progress area
	/// </li>
	/// <li>Setting a text to be displayed as caption of   a modeless dialog box
	/// </li>
	/// <li>Asking the progress indicator "Abort Check" to see if a user request to abort exists
	/// </li>
	/// </ul>
	/// </li>
	/// <li> Call <see cref='RemoveProgressIndicator'/>() to manually remove the progress indicator in case of error. Note that the client may not be sure
	/// whether the indicator still exists. <i>Indicator removal should be protected by a try-catch statement to handle this situation.</i>
	/// </li>
	/// <li> Call <see cref='CompleteProgressIndicator'/>() to complete the Progress Indicator gracefully, e.g. on the user action.
	/// By convention, the indicator will still be available on the client until the user has acknowleged it (this does not apply to Persistent Progress Indicators) or the client has removed it (e.g. after
	/// handling a user action such as an operation cancel request). The implementation of CompleteProgressIndicator is recommended:
	///
	/// <font face="Courier New">
	/// public void Complete() {<br/>
	/// &nbsp;&nbsp;&nbsp;&nbsp;try {<br/>
	/// &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;_barId.CompleteProgressIndicator();<br/>
	/// &nbsp;&nbsp;&nbsp;&nbsp;}<br/>
	/// &nbsp;&nbsp;&nbsp;&nbsp;catch(BrinoLinServiceObjectUnavailableException) {<br/>
	/// &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;Trace.Write("Object already gone...");<br/>
	/// &nbsp;&nbsp;&nbsp;&nbsp;}<br/>
	/// }
	/// </font>
	/// </li>
	/// </ol>
	/// </summary>
	public class NamespaceDoc
	{
	}
}
