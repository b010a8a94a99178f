using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider;

namespace BasicDataObjects.Tests
{
    /// <summary>A device's settings as a module declares them: persistent values, one of them not DA-writable, in a sub-container.</summary>
    public class TestChannel : BasicDataObjectContainerBase
    {
        [Persistent, DAWritable, U32Default(4)]
        public U32DataObject Gain;
    }

    public class TestSettings : BasicDataObjectContainerBase
    {
        [Persistent, DAWritable, StringDefault("tag-1")]
        public StringDataObject DeviceTag;

        [Persistent, U32Default(7)]
        public U32DataObject Serial;

        public TestChannel Channel;

        public static TestSettings Create(string name)
        {
            TestSettings settings = new TestSettings();
            settings.InitializeFull(name);
            return settings;
        }
    }
}
