/*
 * Wraps one ConfiguredDtm as an editable table row. It keeps the original object untouched and
 * sends all edits to a clone. The IP address is held as raw text beside the clone, so text that
 * does not parse survives until Validate rejects it. Validate checks the edited name and IP text
 * and shows an input-error message box. Reset discards the clone and the text. ConflictsWith
 * compares two rows by station name or by a specific IP, and IsConflicted stores the outcome
 * together with a tooltip text.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Drawing;
using PnioComm.Shared;
using PrireLin.Services.ProtocolSpecific.Profinet;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Components.GUI.NativeControls;
using BrinoLin.Infrastructure.Localization;


namespace PnioComm.Gui.Offline
{
    class DtmData
    {
        /// <summary>
        /// Backing field for IsConflicted; it is only changed through that property so that
        /// IsConflictedErrorInfo stays in step with it.
        /// </summary>
        private bool m_IsConflicted = false;
        /// <summary>
        /// Replaced in the constructor by the localized text. The IPADDRESS setter and Validate
        /// compare input against this same string, so entering exactly this text means automatic
        /// address detection.
        /// </summary>
        private string m_AutoIpAddressString = "{ auto }";

        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="DtmData"/> class.
        /// </summary>
        /// <param name="originalData">The configured DTM.</param>
        /// <param name="resourcemanager">The resourcemanager.</param>
        public DtmData(ConfiguredDtm originalData, IResourceManager resourcemanager)
        {
            OriginalData= originalData;
            // Edits go to the clone so OriginalData stays the baseline for Reset and for
            // Validate's name comparison.
            CurrentData = originalData.Clone() as ConfiguredDtm;
            ResourceManager = resourcemanager;
            m_AutoIpAddressString = ResourceManager.GetString("PnioComm.Gui.Offline.Strings", "ConfiguredDtmsTable.AutomaticIPAdressDetectionString",
                                                              "89f5e2ac-ef53-4ff9-b919-2dfbf381bb43",
                                                              "{ auto }",
                                                              "Address string shown in table when no IP is set in order to turn on automatic IP address detection by Tag");

            if (CurrentData.Ip.Equals(IPAddress.Any) || CurrentData.Ip.Equals(IPAddress.IPv6Any))
                m_IpAddress = m_AutoIpAddressString;
            else
                m_IpAddress = CurrentData.Ip.ToString();

        }

        #endregion

        #region Properties
        public ConfiguredDtm OriginalData
        {
            get;
            private set;
        }

        public ConfiguredDtm CurrentData
        {
            get;
            private set;
        }

        public bool IsConflicted
        {
            get { return m_IsConflicted; }
            // The setter does nothing when the value is unchanged. Setting true loads the
            // localized collision tooltip, and setting false clears it to an empty string.
            set
            {
                //Only update when needed
                if (m_IsConflicted != value)
                {
                    m_IsConflicted = value;
                    if (m_IsConflicted)
                    {
                        IsConflictedErrorInfo = ResourceManager.GetString("PnioComm.Gui.Offline.Strings", "ConfiguredDtmsTable.TagAddressCollisionHint",
                                                                          "5bf291a3-4f3e-4a54-a810-4ca443729998",
                                                                          "The NameOfStation/Address of this DTM conflicts with the NameOfStation/Address of another DTM!",
                                                                          "Tooltip text shown when user moves mouse over a cell of a conflicted DTM row.");
                    }
                    else
                    {
                        IsConflictedErrorInfo = "";
                    }
                }

            }
        }

        /// <summary>
        /// Empty when the row is not conflicted; it is initialised to "" rather than null.
        /// </summary>
        public string IsConflictedErrorInfo
        {
            get;
            private set;
        } = "";

        private IResourceManager ResourceManager
        {
            get; set;
        }



        public Image STATUS
        {
            get
            {
                // Only rows in the InitiallyInstantiated state get the modified-data icon; every
                // other state returns null, which leaves the cell blank.
                if (CurrentData.State == ConfiguredDtm.DtmState.InitiallyInstantiated)
                    return ResourceManager.GetImage("GUIBase.FdtIcons", "DataState.ValidModified", "e89c3dd9-b53b-4e21-a1c0-0716ada79733");
                else
                    return null;
            }
        }
        public string DTMTAG
        {
            get
            {
                return CurrentData.FdtTag;
            }
        }

        public string STATIONNAME
        {
            get
            {
                return CurrentData.NameOfStationUser;
            }
            set
            {
                // Null input is stored as an empty string, so NameOfStationUser never becomes null
                // through this setter.
                CurrentData.NameOfStationUser = (value != null) ? value : "";
            }
        }

        public string IPADDRESS
        {
            get
            {
                return m_IpAddress;
            }
            set
            {
                m_IpAddress = (value != null) ? value : "";

                if (string.IsNullOrEmpty(value) || value == m_AutoIpAddressString)
                {
                    CurrentData.Ip = IPAddress.Any;
                }
                else
                {
                    IPAddress ipaddress;

                    if (IPAddress.TryParse(value, out ipaddress))
                        CurrentData.Ip = ipaddress;
                }
            }
        }
        /// <summary>
        /// Set by the constructor and Reset from CurrentData.Ip, and by the IPADDRESS setter from
        /// user input.
        /// </summary>
        private string m_IpAddress = "";

        public string DEVICETYPE
        {
            get
            {
                return CurrentData.UltimateDeviceType;
            }
        }

        public string MANUFACTURER
        {
            get
            {
                return CurrentData.UltimateManufacturer;
            }
        }

        #endregion

        #region General Methods
        /// <summary>
        /// Validates the specified interactionmanager.
        /// </summary>
        /// <param name="interactionmanager">The interactionmanager.</param>
        public bool Validate(InteractionManager interactionmanager)
        {
            // The name is checked first, and the IP is checked only if the name passed, so at most
            // one message box appears per call. The name is tested only when it differs from
            // OriginalData's name, so an unchanged name is accepted whatever the helper would say.
            bool isvalid = true;


            var name = CurrentData.NameOfStationUser ?? "";
            //Check whether original was also invalid, as profinethelper was updated in the past!
            if (name != OriginalData.NameOfStationUser &&
                !ProfinetHelper.CanConvertNameOfStation_User2Protocol(name, false))
            {
                isvalid = false;
                interactionmanager.ShowFdtMessageBoxSure(new LocalizedString("PnioComm.Gui.Offline.Strings", "ConfiguredDtmsTable.InputError.MsgboxCaption", "288fcd9e-57f5-4956-bb9f-39b157d0894b",
                                                                        "Input Error",
                                                                        "Caption of message box shown when the user enters an invalid IP/tag"),
                                        new LocalizedString("PnioComm.Gui.Offline.Strings", "ConfiguredDtmsTable.NameOfStation.InputError.MsgboxText", "231ffd79-3f6f-422b-8b83-23cef8296133",
                                                                        "Entered value is not a valid PROFINET NameOfStation!",
                                                                        "Text of message box shown when the user enters an invalid NameOfStation"),
                                                                        null);
            }

            // The stored text is checked rather than CurrentData.Ip, because a failed parse in the
            // setter leaves Ip holding the old value. Empty text and the placeholder pass as
            // automatic detection.
            IPAddress iptemp;
            //Always regenerate IP even if not changed
            if (isvalid && !string.IsNullOrEmpty(m_IpAddress) && m_IpAddress != m_AutoIpAddressString && !IPAddress.TryParse(m_IpAddress, out iptemp))
            {
                isvalid = false;
                interactionmanager.ShowFdtMessageBoxSure(new LocalizedString("PnioComm.Gui.Offline.Strings", "ConfiguredDtmsTable.InputError.MsgboxCaption", "46172ba9-6e43-490f-875a-4a80842fd229",
                                                                        "Input Error",
                                                                        "Caption of message box shown when the user enters an invalid IP/tag"),
                                         new LocalizedString("PnioComm.Gui.Offline.Strings", "ConfiguredDtmsTable.IP.InputError.MsgboxText", "82387a50-72f5-4040-bc23-6e7f9b8d9d35",
                                                                         "Entered value is not a valid IP address!",
                                                                         "Text of message box shown when the user enters an invalid IP"),
                                                                         null);

            }


            return isvalid;

        }

        public void Reset()
        {
            // Cleared through the property so the tooltip text is emptied along with the flag.
            IsConflicted = false;
            // The clone drops all edits. m_IpAddress is rebuilt from the restored address, so the
            // IP text shown in the grid matches it.
            CurrentData = OriginalData.Clone() as ConfiguredDtm;
            if (CurrentData.Ip.Equals(IPAddress.Any) || CurrentData.Ip.Equals(IPAddress.IPv6Any))
                m_IpAddress = m_AutoIpAddressString;
            else
                m_IpAddress = CurrentData.Ip.ToString();
        }

        public bool ConflictsWith(DtmData compData)
        {
            bool conflicts = false;

            if(compData != null)
            {
                if (compData.CurrentData.NameOfStationUser == CurrentData.NameOfStationUser )
                {
                    conflicts = true;
                }
                else if(compData.CurrentData.Ip.Equals(CurrentData.Ip) && !CurrentData.Ip.Equals(IPAddress.Any) && !CurrentData.Ip.Equals(IPAddress.IPv6Any))
                {
                    conflicts = true;
                }

            }

            return conflicts;
        }


        #endregion
    }

}
