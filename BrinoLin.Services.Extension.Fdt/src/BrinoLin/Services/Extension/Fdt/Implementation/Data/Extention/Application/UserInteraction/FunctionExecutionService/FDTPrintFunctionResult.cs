using System;

using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract; 
		

namespace BrinoLin.Services.Extension.Fdt.Implementation.Data.Extention.Application.UserInteraction.FunctionExecutionService
{
	#region FDTPrintFunctionResult

	/// <summary>
	/// Serializable implementation of FunctionResult to be used in this service.
	/// </summary>
	[Serializable] 
	public class FDTPrintFunctionResult : FunctionResult
	{
		/// <summary>
		/// Initializes a new instance of FDTPrintFunctionResult.
		/// </summary>
		/// <param name="xmlDocument">The FDT-PrintParameters as XMLDocument &lt;DocumentVariables/&gt;.</param>
		public FDTPrintFunctionResult( string xmlDocument )
		{
			DbC.RequireParameterNotNull( this, xmlDocument );
			// An empty string is rejected as well as null.
			DbC.Require( this, xmlDocument != String.Empty, "xmlSubtree must be valid xml subtree of type 'DocumentVariables'" );

			this.XmlDocument = xmlDocument;
		}

		/// <summary>
		/// The FDT-PrintParameters as XMLDocument &lt;DocumentVariables/&gt;.
		/// </summary>
		public readonly string XmlDocument;

		protected override void OnGetHashData( System.Collections.ArrayList customHashFields )
		{
			// The XML string alone makes up the hash data.
			customHashFields.Add( this.XmlDocument );
		}
	}
	#endregion
}
