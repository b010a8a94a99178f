using System;
using System.Collections;

using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace PrireLin.Services.Application.Communication.DeviceModelCommunicationService
{
	#region CommunicationOpenRequestParameters

	/// <summary>
	/// Used by Communication Open Request Stimulus
	/// </summary>
	/// <remarks>
	/// This class shall be serializable
	/// </remarks>
	[Serializable]
	public class DeviceModelCommunicationOpenRequestParameters : OpenRequestParameters
	{
		/// <summary>
		/// Context may be null; ToString handles that case separately.
		/// </summary>
		public readonly IDictionary Context;
		/// <summary>MayFail specifies whether or not the method is allowed to fail.</summary>
		public readonly bool		MayFail;

		public DeviceModelCommunicationOpenRequestParameters(IDictionary context)
		: this(context, false)
		{
		}

		/// <summary>
		/// The base receives an empty string; all data of this request is in Context and MayFail.
		/// </summary>
		public DeviceModelCommunicationOpenRequestParameters(IDictionary context, bool mayFail)
			: base(String.Empty)
		{
			this.Context = context;
			this.MayFail = mayFail;
		}

		#region Object Overrides

		public override string ToString()
		{
			if (this.Context != null)
				return "DeviceModelCommunicationOpenRequestParameters: " + this.Context + ", MayFail: " + this.MayFail;
			else
				return "DeviceModelCommunicationOpenRequestParameters: MayFail: " + this.MayFail;
		}

		/// <summary>
		/// Does not call the base, so only Context and MayFail make up the hash data.
		/// </summary>
		protected override void OnGetHashData(ArrayList customHashFields)
		{
			customHashFields.Add(this.Context);
			customHashFields.Add(this.MayFail);
		}

		#endregion
	}

	/// <summary>
	/// Used by Communication Close Request Stimulus
	/// </summary>
	/// <remarks>
	/// This class shall be serializable
	/// </remarks>
	[Serializable]
	public class DeviceModelCommunicationCloseRequestParameters : CloseRequestParameters
	{
		public readonly IDictionary Context;

		public DeviceModelCommunicationCloseRequestParameters(IDictionary context)
		{
			this.Context = context;
		}

		#region Object Overrides

		public override string ToString()
		{
			if (this.Context != null)
				return "DeviceModelCommunicationCloseRequestParameters: " + this.Context;
			else
				return base.ToString();
		}

		/// <summary>
		/// Adds Context on top of the base hash fields; a null Context is still added.
		/// </summary>
		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add(this.Context);
		}

		#endregion
	}

	/// <summary>
	/// Aborts a running request for this communication channel.
	/// </summary>
	/// <remarks>
	/// This class shall be serializable
	/// </remarks>
	[Serializable]
	public class DeviceModelCommunicationAbortRequestParameters : AbortRequestParameters
	{
		public readonly IDictionary Context;

		public DeviceModelCommunicationAbortRequestParameters(IDictionary context)
		{
			this.Context = context;
		}

		#region Object Overrides

		public override string ToString()
		{
			if (this.Context != null)
				return "DeviceModelCommunicationAbortRequestParameters: " + this.Context;
			else
				return base.ToString();
		}

		/// <summary>
		/// Base hash fields first, then Context, matching the close parameters.
		/// </summary>
		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add(this.Context);
		}

		#endregion
	}

	#endregion
}
