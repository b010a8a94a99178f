/*
 * A panel that implements IDataPathProvider and ISupportInitialize by forwarding its data-path
 * members and BeginInit/EndInit to a DataPathProvider, which is created with this panel as its
 * owner. The private ResetDataPath and ShouldSerializeDataPath methods follow the designer naming
 * convention for the DataPath property. Because of this, the designer leaves an empty path out of
 * generated code and can reset the property to DataPath.Empty.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.Design;

namespace PrireLin.Frameworks.GUIBase
{
    [Designer(typeof(DataPathPanelDesigner)),
    ToolboxItem(true),
    ToolboxBitmap(typeof(Panel))]
    public class DataPathPanel : PrireLin.Components.GUI.NativeControls.AdvancedPanel, IDataPathProvider, ISupportInitialize
    {
        private PrireLin.Frameworks.GUIBase.AggregationClasses.DataPathProvider dataPathProviderImpl;

        public DataPathPanel()
        {
            // Created in the constructor because every member below dereferences
            // dataPathProviderImpl with no null check.
            this.dataPathProviderImpl = new DataPathProvider(this);
        }

        [Category("Codia Data"),
        RefreshProperties(RefreshProperties.All)]
        public DataPath DataPath
        {
            get { return dataPathProviderImpl.DataPath; }
            set { dataPathProviderImpl.DataPath = value; }
        }

        private void ResetDataPath()
        {
            this.DataPath = DataPath.Empty;
        }

        /// <summary>
        /// A zero-length path is not serialized, which matches the value ResetDataPath restores.
        /// </summary>
        private bool ShouldSerializeDataPath()
        {
            return dataPathProviderImpl.DataPath.Length > 0;
        }

        [DefaultValue(false),
        Category("Codia Data")]
        public bool DataPathValid
        {
            get { return dataPathProviderImpl.DataPathValid; }
            set { dataPathProviderImpl.DataPathValid = value; }
        }

        [Browsable(false)]
        public bool FullDataPathValid
        {
            get
            {
                return dataPathProviderImpl.FullDataPathValid;
            }
        }

        [Browsable(false)]
        public DataPath FullDataPath
        {
            get { return dataPathProviderImpl.FullDataPath; }
        }

        [DefaultValue(null),
        Category("Codia Data")]
        public IDataPathProvider RootPathProvider
        {
            get { return dataPathProviderImpl.RootPathProvider; }
            set { dataPathProviderImpl.RootPathProvider = value; }
        }

        [Category("Codia Events")]
        public event DataPathChangedEventHandler FullDataPathChanged
        {
            add { dataPathProviderImpl.FullDataPathChanged += value; }
            remove { dataPathProviderImpl.FullDataPathChanged -= value; }
        }

        /// <summary>
        /// Forwarded so the provider sees the designer's initialization bracket around its property
        /// assignments.
        /// </summary>
        public void BeginInit()
        {
            dataPathProviderImpl.BeginInit();
        }

        public void EndInit()
        {
            dataPathProviderImpl.EndInit();
        }
    }
}
