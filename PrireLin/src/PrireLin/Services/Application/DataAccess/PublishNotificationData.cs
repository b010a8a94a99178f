/*
 * Carries one subscription's published data items together with the subscription id, and feeds
 * both into the custom hash and the text form.
 */
using System;

using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.Application.DataAccess
{
    /// <summary>
    /// Container class which holds data of any PublishNotification.
    /// </summary>
    [Serializable]
    public class PublishNotificationData : BrinoLin.BasicDataTypes.CustomHashDataServiceParameterBase
    {
        public readonly int SubscriptionId;
        public readonly BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.SubscriptionData[] Data;
        public PublishNotificationData(int subscriptionId,BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.SubscriptionData[] data)
        {
            SubscriptionId = subscriptionId;
            // The array is stored by reference, not copied.
            Data = data;
        }
        /// <summary>
        /// Support data hashing
        /// </summary>
        protected override void OnGetHashData(System.Collections.ArrayList customHashFields)
        {
            customHashFields.Add(SubscriptionId);
            // Adds each item separately after the id, so the hash covers every element;
            // ArrayList.AddRange throws when Data is null.
            customHashFields.AddRange(Data);
        }
        public override string ToString()
        {
            return base.ToString()+ " Id: " + SubscriptionId +" Data: "+StringUtils.ArrayToStringBuilder(Data);
        }
    }
}
