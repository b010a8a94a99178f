/*
 * Creates objects either in the current process or, given a channel URI, in the process behind
 * that URI. For the remote case a RemoteObjectActivator is first activated at that URI through
 * .NET Remoting, and its instance method then performs a local activation on that side.
 */
using System;
using System.Runtime.Remoting.Activation;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Infrastructure.Remoting
{
	/// <summary>
	/// <i>Remote</i> object activator
	/// </summary>
	public class RemoteObjectActivator : MarshalByRefObject
	{
		public static object CreateInstance(Type objectType)
		{
			return CreateInstance(null, objectType, null);
		}

		/// <summary>
		/// With channelUri null, the type is looked up in its own assembly by exact full name, and
		/// a public instance constructor matching args is chosen; null args selects the
		/// parameterless constructor.
		/// </summary>
		public static object CreateInstance(string channelUri, Type objectType, object[] args)
		{
			// Do <i>local activation</i>
			if (channelUri == null)
				return objectType.Assembly.CreateInstance(objectType.FullName, false, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, args, null, null);

			object[] activationAttributes = new object[] {new UrlAttribute(channelUri)};
			RemoteObjectActivator objectActivator = null;
			Exception constructionException = null;
			// Create the remote object activator
			try
			{
				// The UrlAttribute makes this an activation at channelUri. Any exception is kept
				// and handed to the assert below together with the failure message.
				objectActivator = Activator.CreateInstance(typeof(RemoteObjectActivator), null, activationAttributes) as RemoteObjectActivator;
			}
			catch (Exception e)
			{
				constructionException = e;
			}
			DbC.Assert(typeof(RemoteObjectActivator), objectActivator != null, "Remote object RemoteObjectActivator cannot be created.", constructionException);
			// Activate the remote object and return the result
			return objectActivator.CreateInstance(objectType, args);
		}

		/// <summary>
		/// Always performs local activation wherever this instance lives, so when called through a
		/// remote proxy the object is created in the remote process.
		/// </summary>
		public object CreateInstance(Type objectType, object[] args)
		{
			return CreateInstance(null, objectType, args);
		}
	}
}
