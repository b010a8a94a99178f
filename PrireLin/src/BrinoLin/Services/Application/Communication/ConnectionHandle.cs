using System;
using System.Collections;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

namespace BrinoLin.Services.Application.Communication
{
	/// <summary>
	/// Class to be used as a connection handle. A new instance is returned every time 
	/// a connection is opened, and can be used as a reference to that connection instance.
	/// </summary>
	[Serializable]
	public class ConnectionHandle : CustomHashDataServiceParameterBase
	{
		/// <summary>
		/// The name of the connection
		/// </summary>
		public readonly string ConnectionName;

		/// <summary>
		/// The client reference of the client that opened this connection
		/// </summary>
		public readonly int ClientReference;

		/// <summary>
		/// Constructor for this class
		/// </summary>
		/// <param name="connectionName">the name of the connection for the client who opens it</param>
		/// <param name="clientReference">a unique client id generated once by the Communication Manager Service</param>
		public ConnectionHandle(string connectionName, int clientReference)
		{
			// Null, an empty name or a negative reference fail the contract checks here, so a
			// handle that exists always has a non-empty name and a reference of 0 or more.
			DbC.RequireParameterNotNull(this, connectionName);
			DbC.Require(this, connectionName != String.Empty, "Connection name cannot be empty");
			DbC.Require(this, clientReference >= 0, "Wrong client reference found");

			ConnectionName = connectionName;
			ClientReference = clientReference;
		}

		/// <summary>Retrieves a string that represents the object</summary>
		/// <returns>a string that represents this object</returns>
		public override string ToString()
		{
			return base.ToString() + " Name: " + ConnectionName + " (Client Reference: " + ClientReference + ")";
		}

		/// <summary>
		/// Two handles with the same name and client reference give equal hash data, even when they
		/// come from different open calls.
		/// </summary>
		protected override void OnGetHashData(ArrayList customHashFields)
		{
			customHashFields.Add(ConnectionName);
			customHashFields.Add(ClientReference);
		}
	}
}
