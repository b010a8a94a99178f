/*
 * Parameters for opening a Profinet connection on a channel. They hold a station name,
 * manufacturer and device type ids, a local index, a system tag, and an optional IP address, all
 * fixed at construction. The hash data covers everything except the IP address.
 */
using System.Net;
using System.Collections;
using System;
namespace PrireLin.Services.ProtocolSpecific.Profinet
{
    [Serializable]
    public sealed class ProfinetOpenRequestParameters : BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters
    {
        public readonly string NameOfStation;
        public readonly ushort ManufacturerId;
        public readonly ushort DeviceTypeId;
        public readonly ushort LocalIndex;
        public readonly string SystemTag;
        public readonly IPAddress IpAddress; // optional, must be empty when not used.
        /// <summary>
        /// ip is null when the caller omits it, and no argument is checked.
        /// </summary>
        public ProfinetOpenRequestParameters(string channel, string nameOfStattion, ushort manufacturerId, ushort deviceTypeId, ushort localIndex, string systemTag, IPAddress ip = null)
            : base(channel)
        {
            NameOfStation = nameOfStattion;
            ManufacturerId = manufacturerId;
            DeviceTypeId = deviceTypeId;
            LocalIndex = localIndex;
            SystemTag = systemTag;
            IpAddress = ip;
        }
        /// <summary>
        /// Only the station name is shown. The ids, index, tag and address are not.
        /// </summary>
        public override string ToString()
        {
            return "ProfinetOpenRequestParameters: NameOfStation: " + NameOfStation;
        }
        #region IPayLoad Members
        /// <summary>
        /// IpAddress is not added, so requests that differ only in their IP address give the same
        /// hash fields.
        /// </summary>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            base.OnGetHashData(customHashFields);
            customHashFields.Add(NameOfStation);
            customHashFields.Add(ManufacturerId);
            customHashFields.Add(DeviceTypeId);
            customHashFields.Add(LocalIndex);
            customHashFields.Add(SystemTag);
        }
        #endregion
    }
}
