/*
 * Tests the dataset's persistence round trip through DatasetManager.PersistenceManager. A dataset
 * is saved with GetPersistence, loaded into a second dataset with SetPersistence and reset with
 * SetDefault, and the dirty notifications are checked along the way, including after a load that
 * fails.
 */
using System.Collections.Generic;
using System.Text;
using BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider;
using BrinoLin.Infrastructure.DesignByContract;
using Xunit;

namespace BasicDataObjects.Tests
{
    public class DatasetPersistenceTests
    {
        [Fact]
        public void DatasetSavedToXmlLoadsBackIntoAFreshDataset()
        {
            List<bool> dirtyChanges = new List<bool>();
            TestSettings saved = TestSettings.Create("Dataset");
            DatasetManager savedManager = new DatasetManager(saved.ToplevelTreenode, 1, (dirty, info) => dirtyChanges.Add(dirty));
            Assert.Equal(4u, saved.Channel.Gain.Value);

            saved.DeviceTag.Value = "pump-7";
            saved.Channel.Gain.Value = 12;
            int encodingVersion, encodingFormat;
            byte[] data = savedManager.PersistenceManager.GetPersistence(out encodingVersion, out encodingFormat);

            Assert.Contains("<CoDIAPersistence>", Encoding.UTF8.GetString(data));
            // Two edits raise a single true, so dirty is reported only when it changes, and saving
            // reports false.
            Assert.Equal(new[] { true, false }, dirtyChanges);

            TestSettings loaded = TestSettings.Create("Dataset");
            DatasetManager loadedManager = new DatasetManager(loaded.ToplevelTreenode, 1, (dirty, info) => { });
            // The encoding version and format returned by the save must be passed back to the load
            // unchanged.
            loadedManager.PersistenceManager.SetPersistence(data, encodingVersion, encodingFormat, true);

            Assert.Equal("pump-7", loaded.DeviceTag.Value);
            Assert.Equal(12u, loaded.Channel.Gain.Value);
            // Once saved data has been loaded, the dataset no longer counts as being in its
            // initial state.
            Assert.False(loadedManager.PersistenceManager.DatasetIsInInitialState);

            // SetDefault puts back the starting values, here tag "tag-1" and Gain 4.
            loadedManager.PersistenceManager.SetDefault(true);
            Assert.Equal("tag-1", loaded.DeviceTag.Value);
            Assert.Equal(4u, loaded.Channel.Gain.Value);
        }

        [Fact]
        public void EditAfterAFailedLoadStillMarksTheDatasetDirty()
        {
            TestSettings newer = TestSettings.Create("Dataset");
            int encodingVersion, encodingFormat;
            byte[] data = new DatasetManager(newer.ToplevelTreenode, 1, (dirty, info) => { }).PersistenceManager.GetPersistence(out encodingVersion, out encodingFormat);
            // Saved by a newer version whose dataset has a value this one lacks.
            data = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(data).Replace("\"Serial\"", "\"SerialV2\""));

            List<bool> dirtyChanges = new List<bool>();
            TestSettings loaded = TestSettings.Create("Dataset");
            DatasetManager loadedManager = new DatasetManager(loaded.ToplevelTreenode, 1, (dirty, info) => dirtyChanges.Add(dirty));
            // The load of a value this dataset lacks throws AssertionException instead of skipping
            // the unknown entry.
            Assert.Throws<AssertionException>(() => loadedManager.PersistenceManager.SetPersistence(data, encodingVersion, encodingFormat, true));

            loaded.DeviceTag.Value = "pump-8";

            // The dataset still reports dirty after the failed load, exactly once, when it is
            // first edited.
            Assert.Equal(new[] { true }, dirtyChanges);
        }
    }
}
