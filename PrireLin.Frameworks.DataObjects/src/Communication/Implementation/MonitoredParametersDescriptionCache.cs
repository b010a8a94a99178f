/*
 * Keeps, next to the inherited two-way map between dataobject and client id, a third table from
 * each dataobject to its device parameter description. The overload of Add below registers the
 * pair through the base class and then stores the description, while Remove and Clear act on the
 * base tables first and then on this one, so all tables stay in step.
 */
using System.Collections;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using DeviceModelCommunicationService = PrireLin.Services.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Frameworks.DataObjects.Communication.Implementation
{
	/// <summary>
	/// takes MonitoredParameters and cache them by dataobject together with description/higher level device model infromation like indexes, etc.
	/// </summary>
	internal class MonitoredParametersDescriptionCache : MonitoredParametersCache
	{
		#region Description

		private readonly Hashtable _dataObjectToDesc = new Hashtable();

		public void Add(IDataObjectBase dataObject, int clientId, DeviceModelCommunicationService.DeviceParameterDescription description)
		{
			// The base Add asserts that neither the client id nor the dataobject is already
			// registered, so this fails before any description is stored.
			base.Add(dataObject, clientId);
			SetDescription(dataObject,description);
		}

		/// <summary>
		/// clears the cache
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			_dataObjectToDesc.Clear();
		}

		public DeviceModelCommunicationService.DeviceParameterDescription GetDescription(IDataObjectBase dataObject)
		{
			// Returns null for a dataobject with no description, including one added through the
			// inherited Add that assigns an id.
			return _dataObjectToDesc[dataObject] as DeviceModelCommunicationService.DeviceParameterDescription;
		}

		public void SetDescription(IDataObjectBase dataObject, DeviceModelCommunicationService.DeviceParameterDescription description)
		{
			_dataObjectToDesc[dataObject] = description;
		}

		public override int Remove(IDataObjectBase dataObject)
		{
			// The base Remove asserts that the dataobject is registered, so the description is
			// dropped only for a known dataobject.
			int clientId = base.Remove(dataObject);

			_dataObjectToDesc.Remove(dataObject);

			return clientId;
		}
		#endregion
	}
}
