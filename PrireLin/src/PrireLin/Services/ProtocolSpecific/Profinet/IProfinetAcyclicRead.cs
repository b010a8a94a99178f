using System;
using System.Collections.Generic;

namespace PrireLin.Services.ProtocolSpecific.Profinet
{
    /// <summary>
	/// This interface enables read access to profinet acyclic dataset.
	/// </summary>
    public interface IProfinetAcyclicRead : IDisposable
	{
		/// <summary>
		/// Reads a single acyclic response.
		/// </summary>
        /// <param name="api">Application process identifier of the dataset.</param>
        /// <param name="slot">Slot number the dataset has been read from.</param>
        /// <param name="subslot">Subslot number the dataset has been read from.</param>
        /// <param name="index">Index addresses the dataset via its index number.</param>
        /// <returns>the read data</returns>
        List<byte> Read(uint api, ushort slot, ushort subslot, ushort index);

        /// <summary>
        /// Reads a single acyclic response 
        /// </summary>
        /// <param name="api">Application process identifier of the dataset.</param>
        /// <param name="slot">Slot number the dataset has been read from.</param>
        /// <param name="subslot">Subslot number the dataset has been read from.</param>
        /// <param name="index">Index addresses the dataset via its index number.</param>
        /// <returns>Raw Response Pdu</returns>
        ProfinetResponse ReadRaw(uint api, ushort slot, ushort subslot, ushort index);
	}
}
