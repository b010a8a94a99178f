using BrinoLin.Services.Application.Communication;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.RequestDescriptions  
{
	/// <summary>
	/// A request description used when made asynchronous request. It will report successfully writing a device parameter, but not call the client to deliver values back.
	/// </summary>
	public class NonFiringWriteParameterRequestDescription : WriteParameterRequestDescription
	{
		/// <summary>
		/// Filled only when Fire runs, so it stays null until the request has completed.
		/// </summary>
		private PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterValue[] _writeResponseValues;

		/// <summary>
		/// Gets the device parameters. 
		/// </summary>
		/// <value>The read response values.</value>
		public PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterValue[] ReadResponseValues
		{
			// Returns the values written, despite the property name; null before Fire has run.
			get { return _writeResponseValues; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NonFiringWriteParameterRequestDescription"/> class.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		/// <param name="client">The client.</param>
		/// <param name="requestId">The request id.</param>
		/// <param name="handle">The handle.</param>
		/// <param name="clientRef">The client ref.</param>
		public NonFiringWriteParameterRequestDescription(PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceParameterValue[] parameters, 
			PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient client,
			int requestId, ConnectionHandle handle, int clientRef) : base (parameters, client, requestId, handle, clientRef)
		{
		}

		/// <summary>
		/// Fires this instance.
		/// </summary>
		override protected void Fire()
		{
			// Keeps the response values instead of passing them to the client, which is why this
			// request never reports back.
			_writeResponseValues = this.ResponseValues;
		}
	}
}
