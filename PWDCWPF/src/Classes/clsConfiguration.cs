/*
 * Holds the add-in's per-user display settings, loaded once from the Settings subkey of the
 * current user's registry path when the object is built. Each writable property writes a changed
 * value straight back to the same key and raises PropertyChanged through the view-model base, so
 * bound views and the registry stay in step. Setting an unchanged value does nothing.
 * Representation also raises RepresentationChanged after its property notification.
 * AlwaysShowDeviceSelect, ShowAllErrors and ExchangeDeviceSupported have no setters, so they keep
 * their construction-time values for the object's lifetime.
 */
using System;
using System.Runtime.Serialization.Json;
using Microsoft.Win32;
using IxmeLix5;
using PWDCWPF.Classes.General;
using PWDCWPF.Classes.ViewModel;


namespace PWDCWPF.Classes
{
    public class clsConfiguration : clsViewModelBase
    {
        #region Fields
        /// <summary>
        /// Serves both as the registry value name and as the property name passed to
        /// OnPropertyChanged, so listeners that compare against this constant match the
        /// notification the setter raises.
        /// </summary>
        public const string CPROPERTY_SHOWINTERMEDIATESTATE = "ShowIntermediateState";
        private string m_Language = "";
        private bool m_AlwaysShowDeviceSelect = false;
        private bool m_ExchangeDeviceSupported = true;
        private enumRepresentation m_Representation;
        private string m_RegPath = "";
        private bool m_ShowAllErrors = false;
        private bool m_ShowIntermediateState = true;
        private bool m_ShowLastScan = true;
        private int m_TreeWidth = -1;

        #endregion
        #region Construction
        /// <summary>
        /// Needs an add-in with a UIKernel, because the registry path comes from its system
        /// information before any value is read; every later read and write in this class uses that
        /// path.
        /// </summary>
        public clsConfiguration(clsPWAddin addin)
        {
            m_RegPath = addin.UIKernel.SystemInformation.CurrentUserRegistryPath;
            // The stored number is cast to enumRepresentation without a range check, so the
            // IsDefined test below is what catches numbers the enum has no member for; such a
            // value becomes Dark.
            m_Representation = (enumRepresentation)clsToolFunctions.ToInt(clsRegistry.GetRegValue(Registry.CurrentUser, m_RegPath + @"\Settings", "{B4FBB95B-9759-40F0-A360-62F22E96B6BA}", "Representation", "0"), 0);
            if (!Enum.IsDefined(typeof(enumRepresentation), m_Representation))
                m_Representation = enumRepresentation.Dark;
            // The setters store flags as "1" or "0", but on reading any nonzero integer counts as
            // true, so a stored "2" also reads as true.
            m_ShowIntermediateState = clsToolFunctions.ToInt(clsRegistry.GetRegValue(Registry.CurrentUser, m_RegPath + @"\Settings", "{B4FBB95B-9759-40F0-A360-62F22E96B6BA}", CPROPERTY_SHOWINTERMEDIATESTATE, "1"), 1) != 0;
            m_ShowLastScan = clsToolFunctions.ToInt(clsRegistry.GetRegValue(Registry.CurrentUser, m_RegPath + @"\Settings", "{B4FBB95B-9759-40F0-A360-62F22E96B6BA}", "ShowLastScan", "1"), 1) != 0;
            // -1 is both the field's initial value and the fallback passed to the registry read
            // and to ToInt.
            m_TreeWidth = clsToolFunctions.ToInt(clsRegistry.GetRegValue(Registry.CurrentUser, m_RegPath + @"\Settings", "{B4FBB95B-9759-40F0-A360-62F22E96B6BA}", "TreeWidth", "-1"), -1);
            m_AlwaysShowDeviceSelect = clsToolFunctions.ToInt(clsRegistry.GetRegValue(Registry.CurrentUser, m_RegPath + @"\Settings", "{B4FBB95B-9759-40F0-A360-62F22E96B6BA}", "AlwaysShowDeviceSelect", "0"), 0) != 0;
            // Kept as the raw string, with no conversion or validation.
            m_Language = clsRegistry.GetRegValue(Registry.CurrentUser, m_RegPath + @"\Settings", "{B4FBB95B-9759-40F0-A360-62F22E96B6BA}", "Language", "").ToString();
            m_ShowAllErrors = clsToolFunctions.ToInt(clsRegistry.GetRegValue(Registry.CurrentUser, m_RegPath + @"\Settings", "{B4FBB95B-9759-40F0-A360-62F22E96B6BA}", "ShowAllErrors", "0"), 0) != 0;
            // Not read from the registry, so it is true after every construction and nothing in
            // this class changes it.
            m_ExchangeDeviceSupported = true;
        }
        #endregion
        #region Properties
        public bool AlwaysShowDeviceSelect
        {
            get
            {
                return m_AlwaysShowDeviceSelect;
            }
        }

        public bool ExchangeDeviceSupported
        {
            get { return m_ExchangeDeviceSupported; }
        }
        public string Language
        {
            get { return m_Language; }
            set
            {
                // The comparison guards the registry write as well as the notification, so
                // assigning the same value again touches neither.
                if (m_Language != value)
                {
                    m_Language = value;
                    clsRegistry.SetRegValue(Registry.CurrentUser, m_RegPath + @"\Settings", "{B4FBB95B-9759-40F0-A360-62F22E96B6BA}", "Language", value.ToString());
                    OnPropertyChanged("Language");
                }
            }
        }
        public enumRepresentation Representation
        {
            get { return m_Representation; }
            set
            {
                if (m_Representation != value)
                {
                    m_Representation = value;
                    // Stored as the enum's integer value, the form the constructor casts back when
                    // it reads it.
                    clsRegistry.SetRegValue(Registry.CurrentUser, m_RegPath + @"\Settings", "{B4FBB95B-9759-40F0-A360-62F22E96B6BA}", "Representation", ((int)value).ToString());
                    OnPropertyChanged("Representation");
                    // Copying the delegate first means a handler removed between the null test and
                    // the call cannot cause a NullReferenceException; the event fires only after
                    // the registry write and the PropertyChanged notification.
                    var tmp = RepresentationChanged;
                    if (tmp != null)
                        tmp(this, new EventArgs());
                }
            }
        }
        public bool ShowAllErrors
        {
            get
            {
                return m_ShowAllErrors;
            }
        }
        public bool ShowIntermediateState
        {
            get { return m_ShowIntermediateState; }
            set
            {
                if (m_ShowIntermediateState != value)
                {
                    m_ShowIntermediateState = value;
                    clsRegistry.SetRegValue(Registry.CurrentUser, m_RegPath + @"\Settings", "{B4FBB95B-9759-40F0-A360-62F22E96B6BA}", CPROPERTY_SHOWINTERMEDIATESTATE, value ? "1" : "0");
                    OnPropertyChanged(CPROPERTY_SHOWINTERMEDIATESTATE);
                }
            }
        }
        public bool ShowLastScan
        {
            get { return m_ShowLastScan; }
            set
            {
                if (m_ShowLastScan != value)
                {
                    m_ShowLastScan = value;
                    clsRegistry.SetRegValue(Registry.CurrentUser, m_RegPath + @"\Settings", "{B4FBB95B-9759-40F0-A360-62F22E96B6BA}", "ShowLastScan", value ? "1" : "0");
                    OnPropertyChanged("ShowLastScan");
                }
            }
        }
        public int TreeWidth
        {
            get { return m_TreeWidth; }
            set
            {
                if (m_TreeWidth != value)
                {
                    m_TreeWidth = value;
                    clsRegistry.SetRegValue(Registry.CurrentUser, m_RegPath + @"\Settings", "{B4FBB95B-9759-40F0-A360-62F22E96B6BA}", "TreeWidth", value.ToString());
                    OnPropertyChanged("TreeWidth");
                }
            }
        }
        #endregion
        public event EventHandler RepresentationChanged;
    }
}
