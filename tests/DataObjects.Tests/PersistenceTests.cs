/*
 * Round-trips TestDevice's persistent data through DataObjectPersistenceManager. Save fills a tree
 * with Count 42 and Tag "Valve 7" and returns the persisted bytes, together with their version and
 * format. The tests load those bytes into a fresh tree, both as saved (format 1, zlib data) and
 * after inflating them to plain XML (format 0). A format 2 load is refused with an
 * AssertionException. After such a refusal, an edit must still raise the dirty event.
 */
using System.IO;
using System.IO.Compression;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using Xunit;

namespace DataObjects.Tests
{
    public class PersistenceTests
    {
        /// <summary>
        /// The second constructor argument, 3, is passed the same way wherever a manager is built
        /// in these tests.
        /// </summary>
        private static byte[] Save(out int version, out int format)
        {
            TestDevice device = TestDevice.Create("Dev");
            device.Count.Value = 42;
            device.Tag.Value = "Valve 7";
            return new DataObjectPersistenceManager(device.Treenode, 3).GetPersistence(out version, out format);
        }

        [Fact]
        public void CompressedPersistenceLoadsIntoAFreshTree()
        {
            int version, format;
            byte[] saved = Save(out version, out format);
            TestDevice loaded = TestDevice.Create("Dev");

            new DataObjectPersistenceManager(loaded.Treenode, 3).SetPersistence(saved, version, format, true);

            // The first test asserts that format 1 is what GetPersistence produces, and the second
            // test treats those bytes as zlib data.
            Assert.Equal(1, format);
            Assert.Equal(42, loaded.Count.Value);
            Assert.Equal("Valve 7", loaded.Tag.Value);
        }

        [Fact]
        public void PlainXmlPersistenceLoadsAndUnknownFormatsAreRefused()
        {
            int version, format;
            byte[] saved = Save(out version, out format);
            // zlib data: a two-byte header, the deflate data, a four-byte checksum.
            MemoryStream xml = new MemoryStream();
            // DeflateStream reads raw deflate data, so the 2-byte header at the front and the
            // 4-byte checksum at the end are skipped. For a 100-byte buffer, that means bytes 2 to
            // 95, a length of 100 - 6 = 94.
            using (DeflateStream inflater = new DeflateStream(new MemoryStream(saved, 2, saved.Length - 6), CompressionMode.Decompress))
                inflater.CopyTo(xml);
            TestDevice loaded = TestDevice.Create("Dev");
            DataObjectPersistenceManager manager = new DataObjectPersistenceManager(loaded.Treenode, 3);

            // Format 0 loads the inflated XML as it stands.
            manager.SetPersistence(xml.ToArray(), version, 0, true);

            Assert.Equal(42, loaded.Count.Value);
            // Format 2 is refused by an assertion rather than loaded.
            Assert.Throws<AssertionException>(() => manager.SetPersistence(xml.ToArray(), version, 2, true));
        }

        [Fact]
        public void AnEditAfterARefusedLoadMakesTheDataDirty()
        {
            int version, format;
            byte[] saved = Save(out version, out format);
            TestDevice loaded = TestDevice.Create("Dev");
            DataObjectPersistenceManager manager = new DataObjectPersistenceManager(loaded.Treenode, 3);
            bool dirty = false;
            // The handler keeps only the most recent isDirty value. The cause argument is ignored.
            manager.PersistenceDirtyChangeEvent += (isDirty, cause) => dirty = isDirty;

            // The refused load comes first, so the test can show it does not stop the manager from
            // tracking changes.
            Assert.Throws<AssertionException>(() => manager.SetPersistence(saved, version, 2, true));
            loaded.Count.Value = 5;

            // The edit after the refused load still raised the event with isDirty true.
            Assert.True(dirty);
            Assert.False(manager.DatasetIsInInitialState);
        }
    }
}
