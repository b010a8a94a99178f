using System;
using System.Collections;

namespace PrireLin.Services.ProtocolSpecific.FF
{
    /// <summary>
    /// Response to a FF SM IDENTIFY request.
    /// </summary>
    [Serializable]
    public class FFSmIdentifyResponse : FFResponse
    {
        /// <summary>
        /// The tag.
        /// </summary>
        public readonly string Tag;
        /// <summary>
        /// The device id.
        /// </summary>
        public readonly string DeviceId;

        /// <summary>
        /// Initializes a new instance of the FFSmIdentifyResponse class.
        /// </summary>
        /// <param name="reference">An identifier for the request.</param>
        /// <param name="tag">The tag.</param>
        /// <param name="deviceId">The device id.</param>
        public FFSmIdentifyResponse(uint reference, string tag, string deviceId) : base(reference, 0x00, 0x00)
        {
            // Either value may be null; ToString then leaves that part out.
            Tag = tag;
            DeviceId = deviceId;
        }

        /// <summary>
        /// Returns a human-friendly text representation of the object for logging/debugging purposes.
        /// </summary>
        /// <returns>A human-friendly text representation of the object.</returns>
        public override string ToString()
        {
            // Fields that are null are not appended, so the text never shows an empty label.
            string text = base.ToString();
            if (Tag != null)
            {
                text = text + " Tag: " + Tag;
            }
            if (DeviceId != null)
            {
                text = text + " DeviceId: " + DeviceId;
            }
            return text;
        }

        /// <summary>
        /// Adds fields that should be included when calculating the hash code.
        /// </summary>
        /// <param name="customHashFields">A list of the fields to be included.</param>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            // Tag and DeviceId are added after the base fields, so two responses with equal base
            // data still hash apart by these values.
            base.OnGetHashData(customHashFields);
            customHashFields.Add(Tag);
            customHashFields.Add(DeviceId);
        }
    }
}
