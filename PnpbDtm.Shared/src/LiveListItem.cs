/*
 * Immutable record of one live-list entry, set once by the constructor, whose six fields all feed
 * the hash data; Clone gives a shallow copy that shares the same DiagImage object.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;
using System;
using System.Collections;

namespace PnpbDtm.Shared
{
    [Serializable]
    public class LiveListItem : CustomHashDataServiceParameterBase, ICloneable
    {
        /// <summary>
        /// Address and IdentNo are ushort here, while ConfiguredDtm uses uint for both, so values
        /// widen implicitly when passed into ConfiguredDtm but need an explicit cast the other way.
        /// </summary>
        public readonly ushort Address;
        public readonly ushort IdentNo;
        public readonly LocalizedImage DiagImage;
        public readonly ECustomDeviceDiag CustomDeviceDiag;
        public readonly ECustomDeviceStatus CustomDeviceStatus;
        public readonly bool IsMaster;

        public LiveListItem(ushort address, ushort identNo, LocalizedImage diagImage, ECustomDeviceDiag customDeviceDiag, ECustomDeviceStatus customDeviceStatus, bool isMaster)
        {
            Address = address;
            IdentNo = identNo;
            DiagImage = diagImage;
            CustomDeviceDiag = customDeviceDiag;
            CustomDeviceStatus = customDeviceStatus;
            IsMaster = isMaster;
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(Address);
            customHashFields.Add(IdentNo);
            customHashFields.Add(DiagImage);
            customHashFields.Add(CustomDeviceDiag);
            customHashFields.Add(CustomDeviceStatus);
            customHashFields.Add(IsMaster);
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
