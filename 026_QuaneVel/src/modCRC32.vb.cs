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
        
    }
}
