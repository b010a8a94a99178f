/*
 * Converts between raw persistent data and its encoded host form. Decode parses the stored bytes
 * with a HostPersistencyContainer and hands back the embedded data, version and format, reporting
 * failure instead of throwing. Encode wraps the stored bytes as embedded data under a given
 * version and format and returns the whole serialized stream. The same stored array is treated as
 * encoded input by Decode and as raw input by Encode.
 */
using System;
using System.IO;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.HostPersistency
{
	internal class HostPersistencyEncoder : IHostPersistencyEncoder
	{
		private byte[] _Data;
		private bool _HasLoadingErrors;

		public HostPersistencyEncoder (byte[] data)
		{
			DbC.RequireParameterNotNull(this, data);

			_HasLoadingErrors = false;
			_Data = data;
		}

		/// <summary>
		/// On any failure the outputs stay an empty array and two zeros, the error is logged and
		/// false is returned; each call also resets HasLoadingErrors.
		/// </summary>
		public bool Decode(out byte[] data, out int encodingVersion, out int encodingFormat)
		{
			bool succeeded = false;
			data = new byte[0];
			encodingVersion = 0;
			encodingFormat = 0;
			MemoryStream stream = new MemoryStream(_Data, false);
			HostPersistencyContainer persistencyContainer = new HostPersistencyContainer(stream);
			try
			{
				persistencyContainer.Load();
				data = persistencyContainer.PersistentDataContainer.Data;
				encodingVersion = persistencyContainer.EncodingVersion;
				encodingFormat = persistencyContainer.EncodingFormat;
				succeeded = true;
			}
			catch (Exception exception)
			{
				Log.Fatal(this, "Error during persistent data loading", exception);
			}
			stream.Close();

			_HasLoadingErrors = !succeeded;
			return succeeded;
		}

		public void Encode(out byte[] data, int encodingVersion, int encodingFormat)
		{
			MemoryStream stream = new MemoryStream();
			HostPersistencyContainer persistencyContainer = new HostPersistencyContainer(stream, encodingVersion, encodingFormat);
			try
			{
				persistencyContainer.PersistentDataContainer.Data = _Data;
				persistencyContainer.Save();

				stream.Position = 0;
				data = new byte[stream.Length];
				// Copies the full stream from its start, header included.
				stream.Read(data, 0, (int)stream.Length);
			}
			catch (Exception exception)
			{
				Log.Error(this, "Error during persistent data loading", exception);
				PrireLin.Infrastructure.Exceptions.ExceptionHelper.PreserveFullStackTrace(exception);
				// Unlike Decode, this method logs failures and then rethrows them to the caller.
				throw;
			}
			stream.Close();
		}

		public bool HasLoadingErrors
		{
			get
			{
				return _HasLoadingErrors;
			}
		}
	}
}
