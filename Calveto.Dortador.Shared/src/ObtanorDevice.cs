using System;
using System.Collections;
using System.Runtime.CompilerServices;
using BrinoLin.BasicDataTypes;

namespace Calveto.Dortador.Shared
{
	/// <summary>
	/// An instance of this class is constructed for each obtanor device (slaves only) detected by a "scan".
	/// </summary>
	[Serializable]
	public class ObtanorDevice : CustomHashDataServiceParameterBase, ICloneable
	{
        /// <summary>
	    /// Channel (Obtanor channel) of the scanned device
	    /// </summary>
	    public readonly string Channel;

	    /// <summary>
	    /// Channel number of the scanned device
	    /// </summary>
	    public readonly uint ChannelNo;

	    /// <summary>
	    /// Address of the device
	    /// </summary>
	    public readonly ushort Address;

	    /// <summary>
	    /// Ident number of the device
	    /// </summary>
	    public readonly ushort IdentNo;

	    /// <summary>
	    /// Tag of the device, might be null the device does not provide Identification & Maintenance data
	    /// </summary>
	    public readonly string Tag;

	    /// <summary>
	    /// Device Id (Device no. + DeviceType), Order id or an empty string depending on the IM data provided by the device
	    /// </summary>
	    public readonly string DeviceIdOrOrderId;

        /// <summary>
	    /// If set to true, the address has been updated from the station editor (i.e. by the user)
	    /// but not written back to the field device so far
	    /// </summary>
	    public bool IsModified;

	    /// <summary>
	    /// A new address, the user wants to assign to this device; 0 if no address has been entered so far
	    /// </summary>
		public ushort NewAddress;

        /// <summary>
		/// Utility function for cloning, that can handle null passed as argument to be cloned by getting null back
		/// optionally additional update IsModified to the given value, if provided.
		/// </summary>
		public static ObtanorDevice Clone(ObtanorDevice device, bool? isModified = null)
	    {
	        // Returns null for a null device; isModified is applied only when a value is given, so
	        // passing null keeps the clone's current flag.
	        ObtanorDevice clone = null;
	        if (device != null)
	        {
	            // MemberwiseClone gives a shallow copy, so the clone keeps the same strings and
	            // the same IsModified and NewAddress values as the source.
	            clone = device.Clone() as ObtanorDevice;
                if (isModified != null)
                {
                    clone.IsModified = (bool)isModified;
                }
	        }
            return clone;
	    }

	    public ObtanorDevice(string channel, uint channelNo, ushort address, ushort identNo, string tag, string deviceIdOrOrderId)
	    {
	        Channel = channel;
	        ChannelNo = channelNo;
	        Address = address;
	        // NewAddress starts equal to Address, so an unedited device carries its current
	        // address rather than 0.
	        NewAddress = address;
	        IdentNo = identNo;
	        Tag = tag;
	        DeviceIdOrOrderId = deviceIdOrOrderId;
            IsModified = false;
	    }

	    /// <summary>
	    /// Every field except ChannelNo is part of the hash data, so a change to NewAddress or
	    /// IsModified alone changes the hash.
	    /// </summary>
	    protected override void OnGetHashData(ArrayList customHashFields)
	    {
	        customHashFields.Add(Address);
            customHashFields.Add(NewAddress);
	        customHashFields.Add(Channel);
	        customHashFields.Add(IdentNo);
	        customHashFields.Add(Tag);
	        customHashFields.Add(DeviceIdOrOrderId);
            customHashFields.Add(IsModified);
	    }

		public object Clone()
		{
			return MemberwiseClone();
		}

        /// <summary>
		/// Returns a string which represents the current instance.
		/// </summary>
		/// <returns>A string that represents the current instance.</returns>
		public override string ToString()
		{
			// Only the address, the tag and the channel number are shown; the tag may be null and
			// then shows as empty.
			return string.Format("ObtanorDevice (address={0}, tag={1}) on Spur {2}", Address, Tag, ChannelNo);
		}
	}
}
