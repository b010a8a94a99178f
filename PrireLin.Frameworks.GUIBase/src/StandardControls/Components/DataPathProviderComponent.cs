/*
 * Design-time component that exposes data path settings by forwarding every property, event and
 * initialization call to an AggregationClasses.DataPathProvider created with this component as its
 * owner. BeginInit and EndInit pass straight through, so the designer-generated bracket around
 * property assignments reaches the inner provider.
 */
using System.ComponentModel.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Components
{
    [ToolboxItem(true)]
    public class DataPathProviderComponent : Component, IDataPathProvider, ISupportInitialize
    {
        private AggregationClasses.DataPathProvider dataPathProviderImpl;

        private IContainer components = null;

        public DataPathProviderComponent()
        {
            this.InitializeComponent();
            // Created after InitializeComponent and given this instance as its owner.
            this.dataPathProviderImpl = new AggregationClasses.DataPathProvider(this);
        }

        public DataPathProviderComponent(IContainer container)
        {
            // Adding itself to the container first lets the container dispose this component along
            // with its other members.
            container.Add(this);

            this.InitializeComponent();
            this.dataPathProviderImpl = new AggregationClasses.DataPathProvider(this);
        }

        [RefreshProperties(RefreshProperties.All)]
        [Category("Codia Data")]
        public DataPath DataPath
        {
            get { return this.dataPathProviderImpl.DataPath; }
            set { this.dataPathProviderImpl.DataPath = value; }
        }
        /// <summary>
        /// The designer finds Reset and ShouldSerialize methods named after a property by
        /// convention; resetting restores DataPath.Empty.
        /// </summary>
        private void ResetDataPath()
        {
            this.DataPath = DataPath.Empty;
        }
        private bool ShouldSerializeDataPath()
        {
            // Only a non-empty path is written into designer-generated code.
            return this.dataPathProviderImpl.DataPath.Length > 0;
        }

        [DefaultValue(false)]
        [Category("Codia Data")]
        public bool DataPathValid
        {
            get { return this.dataPathProviderImpl.DataPathValid; }
            set { this.dataPathProviderImpl.DataPathValid = value; }
        }

        [Browsable(false)]
        public bool FullDataPathValid
        {
            get { return this.dataPathProviderImpl.FullDataPathValid; }
        }

        [Browsable(false)]
        public DataPath FullDataPath
        {
            get { return this.dataPathProviderImpl.FullDataPath; }
        }

        [DefaultValue(null)]
        [Category("Codia Data")]
        public IDataPathProvider RootPathProvider
        {
            get { return this.dataPathProviderImpl.RootPathProvider; }
            set { this.dataPathProviderImpl.RootPathProvider = value; }
        }

        [Category("Codia Events")]
        public event DataPathChangedEventHandler FullDataPathChanged
        {
            // Handlers are stored on the inner provider, so subscribing here or there reaches the
            // same handler list.
            add { this.dataPathProviderImpl.FullDataPathChanged += value; }
            remove { this.dataPathProviderImpl.FullDataPathChanged -= value; }
        }

        public void BeginInit()
        {
            this.dataPathProviderImpl.BeginInit();
        }

        public void EndInit()
        {
            this.dataPathProviderImpl.EndInit();
        }

        /// <summary>
        /// Disposes the private components container before the base component cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
