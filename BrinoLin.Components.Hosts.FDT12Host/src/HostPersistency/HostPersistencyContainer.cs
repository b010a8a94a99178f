/*
 * Reads and writes a host persistence record held in a MemoryStream. The record is a header of two
 * 32-bit integers, encoding version then encoding format, followed by embedded data that a
 * PersistentDataContainer reads and writes on the same stream. Load and Save keep that order, so
 * the inner container starts right after the header.
 */
using System;
using System.IO;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.HostPersistency
{
	internal class HostPersistencyContainer : PersistencyStream
	{
		#region < Constructors >

		/// <summary>
		/// Leaves version and format at 0 until Load reads them.
		/// </summary>
		public HostPersistencyContainer (MemoryStream stream)
			: base(stream)
		{
			_persistentDataContainer = new PersistentDataContainer(stream);
		}

		public HostPersistencyContainer (MemoryStream stream, int encodingVersion, int encodingFormat)
			: base(stream)
		{
			this._encodingVersion = encodingVersion;
			this._encodingFormat = encodingFormat;
			_persistentDataContainer = new PersistentDataContainer(stream);
		}

		#endregion

		#region < Public Methods >

		public int EncodingVersion
		{
			get
			{
				return _encodingVersion;
			}
			set
			{
				_encodingVersion = value;
			}
		}

		public int EncodingFormat
		{
			get
			{
				return _encodingFormat;
			}
			set
			{
				_encodingFormat = value;
			}
		}

		public PersistentDataContainer PersistentDataContainer
		{
			get
			{
				return _persistentDataContainer;
			}
		}

		public override void Load()
		{
			_encodingVersion = ReadInt32();
			_encodingFormat = ReadInt32();

			try
			{
				// Only errors in the embedded data are wrapped in HostException; a failure while
				// reading the header propagates unchanged.
				_persistentDataContainer.Load();
			}
			catch (Exception exception)
			{
				throw new HostException("Cannot load embedded persistent data",exception);
			}
		}

		public override void Save()
		{
			WriteInt32(_encodingVersion);
			WriteInt32(_encodingFormat);

			try
			{
				_persistentDataContainer.Save();
			}
			catch (Exception exception)
			{
				throw new HostException("Cannot save embedded persistent data",exception);
			}
		}

		#endregion

		#region < Private Fields >

		private int _encodingVersion;
		private int _encodingFormat;
		private readonly PersistentDataContainer _persistentDataContainer;

		#endregion
	}
}
