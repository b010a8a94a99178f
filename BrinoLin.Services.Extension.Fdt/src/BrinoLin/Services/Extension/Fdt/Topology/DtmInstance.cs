using System;

using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Implementation.Clients;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

 
namespace BrinoLin.Services.Extension.Fdt.Topology
{

	#region DtmInstance

	/// <summary>
	/// DtmInstance includes the instance reference to a created DTM instance. This can be assigned to an object, which supports the interface IDtmInstance.
	/// This instance reference can alter over the time. If a DTM instance is newly created, the client must assign the given DtmInstance to the its
	/// objects, which souldh support the interface IDtmInstance.
	/// </summary>
	[Serializable]
	public sealed class DtmInstance : CustomHashDataServiceParameterBase
	{
		/// <summary>
		/// Creates a new instance of DtmInstance.
		/// </summary>
		/// <param name="dtmReference">DTM-ID of the instance the new DtmInstance is connected to.</param>
		public DtmInstance(DtmReference dtmReference)
		{
			// Rejects a null reference up front so the hash data added below never holds null.
			DbC.RequireParameterNotNull(this, dtmReference);
			this.DtmReference = dtmReference;
		}

		/// <summary>
		/// Gets the DTM-ID of the instance currently managed by this DtmInstances.
		/// </summary>
		public readonly DtmReference DtmReference;


		/// <summary>
		/// Static DtmInstance representing the "current" DTM.
		/// </summary>
		/// <remarks>
		/// The "current" DTM is surely not the bestdefined DTM instance, but sometimes needed for fixing some 
		/// problems (for example the ValueProvider used for SinVal is not registered as instance within the DTM 
		/// which is updated by the device in non-TM-mode). Therefore this static DtmInstance can be used.
		/// Generally it is nearly useless for QuaneVel and for any programs, which have DTM-Hosting behind themselves.
		/// </remarks>
		public static readonly DtmInstance CurrentDtm = new DtmInstance(DtmReference.CurrentDtmReference);


		/// <summary>
		/// Only the reference contributes to the hash data, so two instances with equal references
		/// hash alike.
		/// </summary>
		protected override void OnGetHashData( System.Collections.ArrayList customHashFields )
		{
			customHashFields.Add( this.DtmReference );
		}


	}
	#endregion
}
