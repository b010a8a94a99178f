using IxmeLix.WPF.Classes.ViewModel;

namespace IxmeLix.WPF.Controls
{
    /// <summary>
    /// Shows the device and DTM version data of one catalogue entry, with a button for each other
    /// installed version that opens its info dialog.
    /// </summary>
    public partial class ctrlWPFDTMVersionInfo : ctrlBaseWpf
    {
        public ctrlWPFDTMVersionInfo()
        {
            InitializeComponent();

            AddTranslateControl(lblDevice);
            AddTranslateControl(lblDeviceVariants);
            AddTranslateControl(lblDeviceVendor);
            AddTranslateControl(lblDeviceVersion);
            AddTranslateControl(lblDeviceInfo);
            AddTranslateControl(lblDTM);
            AddTranslateControl(lblDTMComponent);
            AddTranslateControl(lblDTMFile);
            AddTranslateControl(lblDTMVendor);
            AddTranslateControl(lblDTMVersion);
            AddTranslateControl(lblDTMFDTVersion);
        }

        public void SetViewmodel(clsVMDTMVersionInfo viewmodel)
        {
            DataContext = viewmodel;
        }

        /// <summary>
        /// Always translates with Statics.Language (the library's own language file), whatever
        /// language the holder passes in.
        /// </summary>
        public override void SetLanguage(IxmeLix.Language.Classes.Language language)
        {
            base.SetLanguage(Statics.Language);
        }
    }
}
