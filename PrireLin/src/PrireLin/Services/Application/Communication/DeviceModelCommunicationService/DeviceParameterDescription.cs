using System;
using System.Collections;
using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Services.Application.Communication.DeviceModelCommunicationService
{
    /// <summary>
    /// Class that designates a unique device parameter.
    /// </summary>
    [Serializable]
    public class DeviceParameterDescription : CustomHashDataServiceParameterBase, ICloneable
    {
        /// <summary>
        /// Device parameter name, as specified in the device model
        /// </summary>
        public readonly string DeviceParameterName;
        
        /// <summary>
        /// The context of the communication (<see cref="CommunicationContext"/>).
        /// </summary>
        public readonly IDictionary Context;

        /// <summary>
        /// Unique client id
        /// </summary>
        public readonly int ClientId;

        /// <summary>
        /// Default constructor, needed for xml serializer
        /// </summary>
        public DeviceParameterDescription()
            : this(String.Empty, null,0)
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceParameterName">device parameter name</param>
        /// <param name="context">The context (<see cref="CommunicationContext"/>).</param>
        /// <param name="clientId">identifier of the client requesting this device parameter</param>
        public DeviceParameterDescription(string deviceParameterName, IDictionary context, int clientId)
        {
            DeviceParameterName = deviceParameterName;
            Context = context;
            ClientId = clientId;
        }

        /// <summary>
        /// For debugging purposes
        /// </summary>
        /// <returns>A string representation of this instance</returns>
        public override String ToString()
        {
            // Context is printed with its type's ToString, which for a plain dictionary is only
            // the type name.
            return DeviceParameterName + " [" + Context + "] (" + ClientId + ")";
        }

        /// <summary>
        /// Clone Operator implementation.
        /// </summary>
        /// <returns>A shallow copy of this instance</returns>
        Object ICloneable.Clone()
        {
            // A shallow copy: the clone shares the same Context dictionary, so a change made
            // through one is seen by the other.
            return MemberwiseClone();
        }

        /// <summary>
        /// Clone Operator implementation.
        /// </summary>
        /// <returns>A shallow copy of this instance</returns>
        public DeviceParameterDescription Clone()
        {
            return ((DeviceParameterDescription)MemberwiseClone());
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(DeviceParameterName);
            // The dictionary is hashed as a reference, so two descriptions only match when they
            // share the same Context instance.
            customHashFields.Add(Context);
            customHashFields.Add(ClientId);
        }

        /// <summary>
        /// Class used by &lt;SubscriptionExtension&gt; to order device parameters
        /// </summary>
        public class DeviceParameterComparer : IComparer<DeviceParameterDescription> 
        {
            /// <summary>
            /// Order: refresh types other than Oneshot first, then the Area string in ordinal
            /// order, then the parameter name in ordinal order. Null Context or null arguments
            /// throw.
            /// </summary>
            public int Compare(DeviceParameterDescription x, DeviceParameterDescription y)
            {
                bool xIsOneshot = false;
                bool yIsOneshot = false;

                object xrtobj = x.Context["RefreshType"];
                // A RefreshType entry that is not that enum type throws an InvalidCastException; a
                // missing entry counts as not Oneshot.
                if (xrtobj != null && (CommunicationContext.RefreshType) xrtobj == CommunicationContext.RefreshType.Oneshot)
                    xIsOneshot = true;

                object yrtobj = y.Context["RefreshType"];
                if (yrtobj != null && (CommunicationContext.RefreshType) yrtobj == CommunicationContext.RefreshType.Oneshot)
                    yIsOneshot = true;

                // This check triggers the subscription request to first find the areas 
                // with device parameters which are subscribed to refresh type different 
                // than oneshot  and then go ahead with the oneshot.
                if (xIsOneshot != yIsOneshot)
                {
                    if (xIsOneshot) 
                        return 1;
                    return -1;
                }

                // An Area entry that is missing or not a string becomes null; CompareOrdinal sorts
                // null before any string.
                string xArea = x.Context["Area"] as string;
                string yArea = y.Context["Area"] as string;
                // This checks the actual area number. First net area
                int area = String.CompareOrdinal(xArea, yArea);
                if (area != 0)
                    return area;

                int deviceParam = String.CompareOrdinal(x.DeviceParameterName, y.DeviceParameterName);
                if (deviceParam != 0)
                    return deviceParam;

                // No difference
                return 0;
            }           
        }
    }
}
