using IxmeLix5;

namespace QuaneVel
{
    /// <summary>
    /// The table has 256 entries, one for each byte value; m_Initialized marks that it has been
    /// filled so this is done only once.
    /// </summary>
    static class modCRC32
    {
        // Die Initialisierung der Lookup-Tabelle muss nur beim
        // ersten Mal geschehen.
        private static bool m_Initialized = false;

        // Die Lookup-Tabelle: Sie enhält 256 Einträge.
        private static long[] Crc32Table = new long[256];

        /// <summary>
        /// CRC-32 (polynomial EDB88320) of the text's characters taken as bytes (ANSI); crc is the
        /// start value, -1 for a new checksum.
        /// </summary>
        public static int GetCrc32(string text, int crc)
        {
            if (!m_Initialized)
            {
                for (long i = 0; i < 256; i++)
                {
                    long value = i;
                    for (int bit = 0; bit < 8; bit++)
                    {
                        value = (value & 1) != 0 ? (value >> 1) ^ 0xEDB88320L : value >> 1;
                    }
                    Crc32Table[i] = value;
                }
                m_Initialized = true;
            }
            long result = crc & 0xFFFFFFFFL;
            foreach (byte b in System.Text.Encoding.Default.GetBytes(text ?? ""))
            {
                result = (result >> 8) ^ Crc32Table[(result ^ b) & 0xFF];
            }
            return unchecked((int)~result);
        }
    }
}
