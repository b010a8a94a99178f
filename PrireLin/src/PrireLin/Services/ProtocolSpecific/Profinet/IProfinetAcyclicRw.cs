using System;

namespace PrireLin.Services.ProtocolSpecific.Profinet
{
    /// <summary>
	/// This interface enables read/write access to profinet acyclic dataset.
	/// </summary>
    public interface IProfinetAcyclicRw : IProfinetAcyclicRead
	{
		/// <summary>
		/// Writes the value to the profinet device.
		/// </summary>
		/// <param name="slot">Slot number of the dataset to write.</param>
		/// <param name="subslot">Subslot number of the dataset to write.</param>
		/// <param name="index">Index addresses the dataset via its index number.</param>
	    /// <param name="api">Application process instance means</param>
		/// <param name="data">Byte[]</param>
	    void Write(uint api, ushort slot, ushort subslot, ushort index, byte[] data);

        /// <summary>
        /// Writes a single acyclic dataset and returns the raw response.
        /// </summary>
        /// <param name="api">Application process identifier of the dataset.</param>
        /// <param name="slot">Slot number of the dataset to write.</param>
        /// <param name="subslot">Subslot number of the dataset to write.</param>
        /// <param name="index">Index addresses the dataset via its index number.</param>
        /// <param name="data">data to be written</param>
        /// <returns>Raw Response Pdu</returns>
        ProfinetResponse WriteRaw(uint api, ushort slot, ushort subslot, ushort index, byte[] data);
	}
}
