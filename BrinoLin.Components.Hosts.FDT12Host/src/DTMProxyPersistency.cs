/*
 * Packs a device application name and an opaque byte block into a versioned binary record, reads
 * it back, and stores the bytes in a COM property bag. Serialize writes these fields in order: an
 * unprefixed signature, a byte-order marker, a length-prefixed version string, a length-prefixed
 * GUID string, the length-prefixed name, and then the data length, its MD5 hash and the data
 * itself. The three-argument Deserialize uses the signature to tell this record apart from foreign
 * formats and hands foreign data to a converter. The two-argument Deserialize parses the rest of
 * the record. Read failures are kept in LastError instead of being thrown, and after a failure
 * EmbeddedData is replaced by an empty array.
 */
using System;
using System.IO;
using System.Security.Cryptography;

using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.Extensions.Fdt.PersistenceConversion;


using Jigfdt.COMInterop;

namespace BrinoLin.Components.Hosts.FDT12Host
{
    /// <summary>
    /// Keeps state between calls: a Deserialize fills the name, data, format flag and LastError
    /// that the properties below expose.
    /// </summary>
    public sealed class DTMProxyPersistency
    {
        private const string BrinoLinSignature = "BrinoLin.Framework";
        private const int MD5HashLength = 16;
        /// <summary>
        /// BitConverter writes in the machine's byte order, so a reader with the other byte order
        /// gets a different number back for this value and fails the check.
        /// </summary>
        private const int ByteOrderDetectionValue = 0x12345678;

        /// <summary>
        /// Stays null unless the naming constructor or a Deserialize call sets it. Serialize and
        /// GetPersistencyOverheadSize read its Length, so they need it to be non-null.
        /// </summary>
        private string _DeviceApplicationName = null;
        public string DeviceApplicationName
        {
            get { return _DeviceApplicationName; }
        }

        private byte[] _EmbeddedData = null;
        public byte[] EmbeddedData
        {
            get { return _EmbeddedData; }
            // The setter stores the given array reference, so later changes the caller makes to
            // that array show up in the next Serialize.
            set { _EmbeddedData = value; }
        }


        /// <summary>
        /// Set true when the three-argument Deserialize matched the signature and false when the
        /// converter was used. The no-converter path leaves it as it was.
        /// </summary>
        private bool _isBrinoLinFormat = false;
        public bool IsBrinoLinFormat
        {
            get { return _isBrinoLinFormat; }
        }
        

        /// <summary>
        /// Holds the failure of the last Deserialize. The two-argument Deserialize resets it to
        /// null at its start; Serialize never touches it.
        /// </summary>
        public Exception LastError = null;

        public bool HasErrors
        {
            get { return (LastError != null); }
        }

        /// <summary>
        /// Serialize always writes this version. The reader accepts any version up to it and reads
        /// the GUID field only from 1.1 on.
        /// </summary>
        private readonly Version _currentPersistencyVersion = new Version(1, 1, 0, 0);
        
        public DTMProxyPersistency(string deviceApplicationName)
        {
            _DeviceApplicationName = deviceApplicationName;
        }

        public DTMProxyPersistency()
        {
        }
        #region Helper methods for loading and saving of embedded data
        private void saveStringData(MemoryStream stream, string val)
        {
            saveStringData(stream, val, true);
        }

        /// <summary>
        /// Each char is written as one byte, so the length prefix counts chars and bytes alike, and
        /// Convert.ToByte throws OverflowException for a char above 255. For example, "DTM" becomes
        /// 03 00 00 00 on a little-endian machine, followed by three bytes.
        /// </summary>
        private void saveStringData(MemoryStream stream, string val, bool saveLength)
        {
            if (saveLength)
                stream.Write(BitConverter.GetBytes(val.Length), 0, 4);
            for (int i = 0; i < val.Length; i++)
                stream.WriteByte(Convert.ToByte(val[i]));
        }

        private void loadStringData(Stream stream, out string val)
        {
            int size = readInt32(stream);
            loadStringData(stream, out val, size);
        }

        /// <summary>
        /// This is the inverse mapping: each byte becomes the char with the same code. Bytes that
        /// Read does not fill stay 0, so a stream shorter than length yields trailing '\0'
        /// characters, which is enough to make the signature comparison fail.
        /// </summary>
        private void loadStringData(Stream stream, out string val, int length)
        {
            byte[] data = new byte[length];
            stream.Read(data, 0, length);
            System.Text.StringBuilder builder = new System.Text.StringBuilder(length);
            for (int i = 0; i < length; i++)
                builder.Append(Convert.ToChar(data[i]));
            val = builder.ToString();
        }

        private int readInt32(Stream stream)
        {
            byte[] sizeBytes = new byte[4];
            stream.Read(sizeBytes, 0, 4);
            return BitConverter.ToInt32(sizeBytes, 0);
        }

        private void writeInt32(MemoryStream stream, Int32 data)
        {
            byte[] dataBytes = BitConverter.GetBytes(data);
            stream.Write(dataBytes, 0, dataBytes.Length);
        }

        /// <summary>
        /// Mirrors the length-prefixed layout of saveStringData: one byte per char plus the 4-byte
        /// Int32 prefix.
        /// </summary>
        private int getStringDataSize(string data)
        {
            return (data.Length + 4);
        }
        #endregion

        /// <summary>
        /// Drops only the data; the name, format flag and LastError keep their values.
        /// </summary>
        public void Clear()
        {
            _EmbeddedData = null;
        }

        /// <summary>
        /// Each call creates a new GUID, so two saves of the same content get different
        /// identifiers. The GUID is both returned to the caller and written into the record.
        /// </summary>
        public byte[] Serialize(out Guid persistencyIdentifier)
        {
            System.IO.MemoryStream m = new System.IO.MemoryStream();

            persistencyIdentifier = Guid.NewGuid();

            // The signature has no length prefix because the reader reads exactly
            // BrinoLinSignature.Length bytes to recognise it.
            this.saveStringData(m, BrinoLinSignature, false);
            // The two-argument Deserialize reads this value back directly after the signature.
            this.writeInt32(m, ByteOrderDetectionValue);
            this.saveStringData(m, _currentPersistencyVersion.ToString());

            //Available since Persistency Version 1.1 
            this.saveStringData(m, persistencyIdentifier.ToString());

            this.saveStringData(m, _DeviceApplicationName);

            // Without data the record ends after the name, with no length, hash or data bytes.
            if (_EmbeddedData != null)
            {
                // Writes the length, then the 16 hash bytes, then the data, which is the order the
                // reader reads them in before comparing its own hash of the data with the stored
                // one.
                this.writeInt32(m, Convert.ToInt32(_EmbeddedData.Length));
                byte[] MD5Sum = new MD5CryptoServiceProvider().ComputeHash(_EmbeddedData);
                DbC.Assert(this, (MD5Sum.Length == MD5HashLength), "Constant MD5HashLength is incorrect");

                for (int i = 0; i < MD5Sum.Length; i++)
                    m.WriteByte(MD5Sum[i]);

                m.Write(_EmbeddedData, 0, _EmbeddedData.Length);
            }
            else
            {
                Log.Error(this, "Impossible to save data into stream.");
            }


            // ToArray copies the stream's contents, so the result stays valid after Close.
            byte[] result = m.ToArray();
            m.Close();

            return result;
        }

        /// <summary>
        /// Remembers the start position so that a non-matching stream can be rewound and passed
        /// whole to the converter, which requires a seekable stream.
        /// </summary>
        public void Deserialize(Stream stream, IPersistentDataConverter conv, out Guid persistencyIdentifier)
        {
            long startOffset = stream.Position;

            if (startOffset != 0)
                Log.Info(this, "Persistency stream does not start at 0: " + startOffset);

            string signature;

            this.loadStringData(stream, out signature, BrinoLinSignature.Length);

            // On a match the stream is left just after the signature, where the two-argument
            // overload expects to begin. The flag is set true even if that overload recorded an
            // error in LastError.
            if (signature == BrinoLinSignature)
            {
                Deserialize(stream, out persistencyIdentifier);
                _isBrinoLinFormat = true;
            }
            else
            {
                persistencyIdentifier = Guid.Empty;
                if (conv != null)
                {
                    stream.Position = startOffset;
                    // The converter fills the name and data directly, and its return value becomes
                    // LastError. The identifier stays Guid.Empty because this path reads no GUID.
                    LastError = conv.ConvertPersistData(stream, out _DeviceApplicationName, out _EmbeddedData);
                    _isBrinoLinFormat = false;
                }
                else
                {
                    // Clear data in case the frame sent corrupt demand data 
                    _EmbeddedData = new byte[0];
                    _DeviceApplicationName = String.Empty;
                    LastError = new Exception("Cannot interpret persistence stream (missing persistence adapter or corrupt data from frame)");
                }
            }

        }

        /// <summary>
        /// Expects the stream to be positioned just after the signature, as the other overload
        /// leaves it. On a stream still at the signature, it would read the first signature bytes
        /// as the byte-order marker.
        /// </summary>
        public void Deserialize(Stream stream, out Guid persistencyIdentifier)
        {
            persistencyIdentifier = Guid.Empty;

            try
            {
                this.LastError = null;

                int byteOrder = readInt32(stream);

                DbC.Ensure(this, (byteOrder == ByteOrderDetectionValue), "Wrong byte order for persistent data found. It doesn't correspond to this computer.");

                string version;
                this.loadStringData(stream, out version);
                Version v = new Version(version);
                // Version(string) throws on a malformed string, and that exception ends in the
                // catch below like any other.
                DbC.Assert(this, (v <= _currentPersistencyVersion), "Cannot handle persistency version: " + version);

                // A 1.0 record has no GUID field, so the name follows the version directly and the
                // identifier stays Guid.Empty.
                if (v >= new Version(1, 1, 0, 0))
                {
                    string persistencyGuidAsString;
                    this.loadStringData(stream, out persistencyGuidAsString);

                    persistencyIdentifier = new Guid(persistencyGuidAsString);
                }

                this.loadStringData(stream, out _DeviceApplicationName);

                // The length comes from the stream, so a negative value makes new byte[] throw,
                // and that exception also ends in LastError.
                int length = readInt32(stream);
                byte[] MD5Sum = new byte[MD5HashLength];
                stream.Read(MD5Sum, 0, MD5HashLength);

                _EmbeddedData = new byte[length];
                stream.Read(_EmbeddedData, 0, length);

                byte[] checkRun = new MD5CryptoServiceProvider().ComputeHash(_EmbeddedData);

                // Compares the stored hash byte by byte against the MD5 of the data just read, so
                // a single changed data bit fails here.
                for (int i = 0; i < MD5HashLength; i++)
                    DbC.Assert(this, (checkRun[i] == MD5Sum[i]), "Consistency checking for embedded data failed (MD5Sum incorrect).");

            }
            catch (Exception ex)
            {
                // Errors are stored and logged, not rethrown, so callers must check HasErrors. The
                // name may already hold a value read before the failure.
                this.LastError = ex;
                Log.Error(this, "Error reading data from project.", ex);
            }

            // Clear data in case the frame sent corrupt demand data 
            if (this.HasErrors)
                _EmbeddedData = new Byte[0];
        }

        public int GetPersistencyOverheadSize()
        {
            int length = 0;

            length += this.getStringDataSize(_DeviceApplicationName);
            length += this.getStringDataSize(BrinoLinSignature);
            length += this.getStringDataSize(_currentPersistencyVersion.ToString());
            length += this.getStringDataSize(Guid.Empty.ToString());
            length += MD5HashLength;
            length += sizeof(Int32);

            return length;
        }

        /// <summary>
        /// Stores the bytes as a single property named by the signature string, the same name
        /// LoadFromPropertyBag reads.
        /// </summary>
        public static void SaveToPropertyBag(UCOMIPropertyBag propertyBag, byte[] bytes)
        {
            object dataContainer = bytes;
            propertyBag.Write(BrinoLinSignature, ref dataContainer);
        }

        public static byte[] LoadFromPropertyBag(UCOMIPropertyBag propertyBag)
        {
            object dataContainer;

            // This is the correct behaviour, because we need not to have a specific UCOMIErrorLog
            // at this point in code execution.
            propertyBag.Read(BrinoLinSignature, out dataContainer, null);

            // The as cast yields null when the stored value is not a byte array.
            return (dataContainer as byte[]);
        }
    }
}
