/*
 * Builds one license from named text parameters, then checks it against activation keys held by a
 * parent dictionary. AddParameter is called once per parameter and removes each accepted one from
 * the required list. Initialize then attaches the dictionary and checks the preconditions once.
 * LMDUpdate links the license to keys in the dictionary's activation key lists and recomputes
 * IsValid; it needs the parent set, and clones start without one. A companion list looks licenses
 * up by identifier and supplies a comparer that puts higher priority first.
 */
using System;
using System.Collections.Generic;
using PrireLin.Services.Application.Licensing.LicensingService;
using BrinoLin.Infrastructure.Logging;

namespace PrireLin.Components.LicensingServer.LicenseManagerData
{
    public class LMDLicenseDescriptor : LMDObject, ILicenseDescriptor
    {
        #region Constants + Variables
        /// <summary>
        /// Sentinel meaning "no end date". IsTimeLimited compares against it, and VerifyKeys resets
        /// _endDate to it when the chosen key is not time limited.
        /// </summary>
        private static readonly DateTime _defEndDate = new DateTime(9999, 1, 1);

        private const string PARAM_PRIORITY = "Priority";
        private const string PARAM_LICENSE_NAME = "LicenseName";
        private const string PARAM_LICENSED_OPERATIONS = "LicensedOperations";
        private const string PARAM_LICENSE_ACTIVATION_KEYS = "CWLicenseServer2Keys";
        private const string PARAM_DEVICE_BUNDLED = "DeviceBundled";
        private const string PARAM_STRICTFRAMEHANDLING = "StrictFrameHandling";
        /// <summary>
        /// Value format is comma-separated "a:b" pairs. For example "3:1,4:2" becomes two
        /// FilterDescriptors, (3,1) and (4,2).
        /// </summary>
        private const string PARAM_REQ_PREVERSION_ACTIVATION_KEYS = "RequiredPreVersionKeys";

        private readonly string _identifier;
        private string _name;
        private int _priority;
        private string[] _operations;
        // default: 9999-1-1
		private DateTime _endDate = _defEndDate;
        /// <summary>
        /// An empty array means no activation key is needed (RequiresActivationKey is false), so
        /// VerifyKeys passes without looking at keys.
        /// </summary>
        private int[] _cwLicenseServerKeys = new int[0];
        /// <summary>
        /// An empty array means this is not an upgrade license, and VerifyReqPrevVersionKeys
        /// passes.
        /// </summary>
        private LMDKeyDescriptorList.FilterDescriptor[] _reqPrevVersionKeys = new LMDKeyDescriptorList.FilterDescriptor[0];
        //default: false
        private bool _isEnabled;
        // default: false
        private bool _isValid;
        //default: false
        private bool _isDeviceBundled;
        private bool _isStrictFrameHandlingEnabled;
        //default: false
        private bool _preConditionsPassed;

        private LMDKeyDescriptorList _associatedKeys = new LMDKeyDescriptorList();
        private LMDKeyDescriptorList _associatedPrevVersionKeys = new LMDKeyDescriptorList();
        private LMDDictionary _parentDictionary;
        private LMDKeyDescriptor _utilizedKey;
        private LMDKeyDescriptor _utilizedPrevVersionKey;
        
        #endregion

        #region Constructors + Cloning

        /// <summary>
        /// Copy constructor behind MemberwiseClone. It clones the arrays and key lists and the
        /// utilized keys, and leaves the parent dictionary null, so a copy must be given a parent
        /// through Initialize before LMDUpdate is called on it.
        /// </summary>
        private LMDLicenseDescriptor(LMDLicenseDescriptor licenseObj) : base(licenseObj)
        {
            this._identifier = licenseObj._identifier;
			this._name = licenseObj._name;
			this._priority = licenseObj._priority;
			this._operations = licenseObj._operations.Clone() as string[];
            this._cwLicenseServerKeys = licenseObj._cwLicenseServerKeys.Clone() as int[];
            this._reqPrevVersionKeys = licenseObj._reqPrevVersionKeys.Clone() as LMDKeyDescriptorList.FilterDescriptor[];
            this._endDate = licenseObj._endDate;
            this._isEnabled = licenseObj._isEnabled;
            this._isValid = licenseObj._isValid;
            this._isDeviceBundled = licenseObj._isDeviceBundled;
            this._isStrictFrameHandlingEnabled = licenseObj._isStrictFrameHandlingEnabled;
            this._preConditionsPassed = licenseObj._preConditionsPassed;

            this._associatedKeys = licenseObj._associatedKeys.Clone();
            this._associatedPrevVersionKeys = licenseObj._associatedPrevVersionKeys.Clone();
            this._parentDictionary = null;
            this._utilizedKey = (licenseObj._utilizedKey != null) ? licenseObj._utilizedKey.Clone() : null;
            this._utilizedPrevVersionKey = (licenseObj._utilizedPrevVersionKey != null) ? licenseObj._utilizedPrevVersionKey.Clone() : null;
        }

        /// <summary>
        /// The four registered parameters must each be accepted by AddParameter, or
        /// VerifyPreConditions fails. DeviceBundled, StrictFrameHandling and RequiredPreVersionKeys
        /// are optional.
        /// </summary>
        public LMDLicenseDescriptor(string identifier)
        {
            this._identifier = identifier;

            // Add all known parameters that are required for each license descriptor
            this.AddParameter2RequireList(PARAM_PRIORITY);
            this.AddParameter2RequireList(PARAM_LICENSE_NAME);
            this.AddParameter2RequireList(PARAM_LICENSED_OPERATIONS);
            this.AddParameter2RequireList(PARAM_LICENSE_ACTIVATION_KEYS);
        }
        #endregion

        #region Properties

        public DateTime EndDate
        {
            get { return _endDate; }
        }

        public override string Identifier
        {
            get { return _identifier; }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }

        public bool IsDeviceBundled
        {
            get { return _isDeviceBundled; }
        }

        public bool IsStrictFrameHandlingEnabled
        {
            get { return _isStrictFrameHandlingEnabled; }
        }

        public IKeyDescriptor[] AssociatedKeys
        {
            get { return _associatedKeys.ToArray(); }
        }

        public IKeyDescriptor[] AssociatedPrevVersionKeys
        {
            get { return _associatedPrevVersionKeys.ToArray(); }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string[] Operations
        {
            get { return _operations; }
        }

        public int Priority
        {
            get { return _priority; }
        }

        public int[] CWLicenseServerKeys
        {
            get { return _cwLicenseServerKeys; }
        }
		
		/// <summary>
		/// True whenever _endDate differs from the sentinel. VerifyKeys sets _endDate to
		/// DateTime.MinValue when no associated key is active, so such a license also reports as
		/// time limited.
		/// </summary>
		public bool IsTimeLimited
		{
			get
            {
			    if (_endDate.Equals(_defEndDate)) return false;
                return true;
            }
		}

        public bool RequiresActivationKey
        {
            get { return _cwLicenseServerKeys.Length > 0; }
        }

        public bool IsValid
        {
            get { return _isValid; }
        }

        public LMDKeyDescriptor UtilizedKey
        {
            get { return _utilizedKey; }
        }

        public bool IsUpgradeLicense
        {
            get { return (this._reqPrevVersionKeys.Length > 0); }
        }
        #endregion

        #region Methods

        /// <summary>
        /// An empty operation list means every operation is allowed. Otherwise the match is exact
        /// and case-sensitive, so "read" does not match "Read".
        /// </summary>
        public bool IsOperationSupported(string operation)
        {
            bool isSupported = false;

            if (_operations.Length == 0) isSupported = true;
            else
            {
                foreach (string opationId in _operations)
                    if (operation.Equals(opationId))
                    {
                        isSupported = true;
                        break;
                    }
            }
            return isSupported;
        }

        /// <summary>
        /// A conversion failure is caught and returned as InvalidData, and the parameter stays on
        /// the required list. A repeated parameter overwrites the earlier value and only logs a
        /// warning. An unknown name returns UnknownParameter and the required list is left as it
        /// is.
        /// </summary>
        public override AddResult AddParameter(string param, string data)
        {
            AddResult result = AddResult.Ok;

            try
            {
                switch (param)
                {
                    case PARAM_PRIORITY:
                        this._priority = Convert.ToInt32(data);
                        break;
                    case PARAM_LICENSE_NAME:
                        this._name = data;
                        break;
                    case PARAM_LICENSED_OPERATIONS:
                        // The split does not trim, so "Read, Write" stores " Write", which
                        // IsOperationSupported will not match against "Write".
                        if (!string.IsNullOrEmpty(data)) this._operations = data.Split(',');
                        else this._operations = new string[0];
                        break;
                    case PARAM_DEVICE_BUNDLED:
                        // Empty text means false here, instead of letting Convert.ToBoolean throw.
                        if (data.Length == 0)
                        {
                            this._isDeviceBundled = false;
                            break;
                        }
                        this._isDeviceBundled = Convert.ToBoolean(data);
                        break;
                    case PARAM_LICENSE_ACTIVATION_KEYS:
                        if (!string.IsNullOrEmpty(data))
                        {
                            String[] keyStrings = data.Split(',');
                            this._cwLicenseServerKeys = new int[keyStrings.Length];
                            // Each part must parse as an Int32. Text such as "1,x" throws, which
                            // the catch below turns into InvalidData.
                            for (int i = 0; i < keyStrings.Length; i++) this._cwLicenseServerKeys[i] = Convert.ToInt32(keyStrings[i]);
                        }
                        else this._cwLicenseServerKeys = new int[0];
                        break;
                    case PARAM_STRICTFRAMEHANDLING:
                            // There is no empty check, so empty text throws in Convert.ToBoolean
                            // and is reported as InvalidData.
                            this._isStrictFrameHandlingEnabled = Convert.ToBoolean(data);
                        break;
                    case PARAM_REQ_PREVERSION_ACTIVATION_KEYS:
                        if (!string.IsNullOrEmpty(data))
                        {
                            String[] keyStrings = data.Split(',');
                            this._reqPrevVersionKeys = new LMDKeyDescriptorList.FilterDescriptor[keyStrings.Length];
                            for (int i = 0; i < keyStrings.Length; i++) 
                            {
                                String[] keyString = keyStrings[i].Split(':');
                                // An entry without a colon has no second part, so it throws and
                                // ends as InvalidData.
                                this._reqPrevVersionKeys[i] = new LMDKeyDescriptorList.FilterDescriptor(Convert.ToInt32(keyString[0]), Convert.ToInt32(keyString[1]));
                            }
                        }
                        else this._reqPrevVersionKeys = new LMDKeyDescriptorList.FilterDescriptor[0];
                        break;
                    default:
                        result = AddResult.UnknownParameter;
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Warn(typeof(LMDKeyDescriptor), "Exception in AddParameter "+ param, ex);
                result = AddResult.InvalidData;
            }
            // Only a successful parse removes the parameter from the required list. A false return
            // from the removal is logged as a parameter that was already set.
            if ((result == AddResult.Ok) && (!this.RemoveParameterFromRequireList(param))) Log.Warn(this, "Parameter "+param +" was already set.");

            return result;
        }

        /// <summary>
        /// Returns true only when validity changed. For example, going from invalid to valid after
        /// a key becomes active returns true; staying valid returns false.
        /// </summary>
        public override bool LMDUpdate()
        {
            bool oldIsValid = this._isValid;
            this.UpdateKeyReferences(this._parentDictionary.ActivationKeyList, this._parentDictionary.OnlineActivationKeyList);

            this._isValid = this.Verify();

            this.ClearPendingUpdateRequest();

            return !(oldIsValid == this._isValid);
        }

        /// <summary>
        /// Call this after all AddParameter calls, because the required-parameter check runs here
        /// only once.
        /// </summary>
        public void Initialize(LMDDictionary parentDic)
        {
            this._parentDictionary = parentDic;
            this._preConditionsPassed = this.VerifyPreConditions();
            this.LMDUpdate();
        }

        public LMDLicenseDescriptor Clone()
        {
            return this.MemberwiseClone() as LMDLicenseDescriptor;
        }

        public override LMDObject MemberwiseClone()
        {
            return new LMDLicenseDescriptor(this);
        }

        /// <summary>
        /// Device-bundled licenses take their keys from the online list, and all others from the
        /// regular list. Previous-version keys always come from the regular list. When no
        /// activation key is required, _associatedKeys is not replaced.
        /// </summary>
        private void UpdateKeyReferences(LMDKeyDescriptorList lakList, LMDKeyDescriptorList onlineLakList)
        {
            if (RequiresActivationKey)
            {
                if (this._isDeviceBundled)
                    this._associatedKeys = onlineLakList.Filter(this._cwLicenseServerKeys);
                else
                    this._associatedKeys = lakList.Filter(this._cwLicenseServerKeys);
            }
            
            if (IsUpgradeLicense)
            {
                this._associatedPrevVersionKeys = lakList.Filter(this._reqPrevVersionKeys);
            }
        }

        /// <summary>
        /// Fails when any required parameter is missing, when the license is device bundled without
        /// activation keys, or when _endDate is already in the past.
        /// </summary>
        private bool VerifyPreConditions()
        {
            // This license requires at least one parameter
            // but none is provided
            bool result = VerifyParameterRequirementsList();
            if (result && this.IsDeviceBundled && !this.RequiresActivationKey)
            {
                // device bundled licenses MUST have activation keys
                Log.Warn(this, "A device bundled license requires one ore more LAKs");
                result = false;
            }
			
            // The license has been expired
            if (result && (DateTime.Now > this._endDate)) result = false;

            return result;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, so key checks are skipped when the
        /// preconditions failed.
        /// </summary>
        private bool Verify()
        {
            bool result = _preConditionsPassed;
            if (result) result = VerifyKeys();
            if (result) result = VerifyReqPrevVersionKeys();
            return result;
        }

        /// <summary>
        /// Only the first active key in list order is used. For example, with keys [inactive A,
        /// active B ending on date X, active C], B becomes _utilizedKey and _endDate becomes X. If
        /// B had no time limit, _endDate would go back to the sentinel. If no key is active, the
        /// result is false and _endDate becomes DateTime.MinValue.
        /// </summary>
        private bool VerifyKeys()
        {
            bool result = true;
            if (RequiresActivationKey)
            {
                result = false;
                bool allKeysTimeLimited = true;
                DateTime latestEndDate = DateTime.MinValue;
                foreach (LMDKeyDescriptor lak in this._associatedKeys)
                {
                    if (lak.IsActive)
                    {
                        if (lak.IsTimeLimited)
                        {
                            latestEndDate = (latestEndDate < lak.EndDate) ? lak.EndDate : latestEndDate;
                        }
                        else allKeysTimeLimited = false;
                        result = true;
                        this._utilizedKey = lak;
                        break;
                    }
                }
                if (allKeysTimeLimited) this._endDate = latestEndDate;
                else this._endDate = _defEndDate;
            }
            return result;
        }

        /// <summary>
        /// Previous-version keys are tested with IsValid rather than IsActive, and the first valid
        /// one becomes _utilizedPrevVersionKey.
        /// </summary>
        private bool VerifyReqPrevVersionKeys()
        {
            bool result = true;
            if (IsUpgradeLicense)
            {
                result = false;
                foreach (LMDKeyDescriptor lak in this._associatedPrevVersionKeys)
                {
                    if (lak.IsValid)
                    {
                        result = true;
                        this._utilizedPrevVersionKey = lak;
                        break;
                    }
                }
            }
            return result;
        }
        #endregion
    }

    public class LMDLicenseDescriptorList : LMDObjectList<LMDLicenseDescriptor>
    {
        /// <summary>
        /// Looks up by identifier in the inner hash table and returns null when the identifier is
        /// absent, rather than throwing.
        /// </summary>
        public LMDLicenseDescriptor FindByIdentifier(string identifier)
        {
            if (this._innerHashTable.ContainsKey(identifier))
                return this._innerHashTable[identifier];
            else
                return null;
        }

        #region constructor + cloning
        public LMDLicenseDescriptorList()
        {
        }

        private LMDLicenseDescriptorList(LMDLicenseDescriptorList obj) : base(obj) { }
        #endregion

        #region cloning
        public override LMDObject MemberwiseClone()
        {
            return new LMDLicenseDescriptorList(this);
        }

        public LMDLicenseDescriptorList Clone()
        {
            return this.MemberwiseClone() as LMDLicenseDescriptorList;
        }
        #endregion

        /// <summary>
        /// A new comparer is created on each access.
        /// </summary>
        protected override IComparer<LMDLicenseDescriptor> Comparer
        {
            get { return new LMDLicenseDescriptorComparer(); }  
        }
        
    }

    class LMDLicenseDescriptorComparer : IComparer<LMDLicenseDescriptor>
    {
        #region IComparer<LMDLicenseDescriptor> Members
        /// <summary>
        /// The arguments are swapped, so the order is by descending priority. For example, x
        /// priority 5 and y priority 2 gives 2.CompareTo(5) = -1, so x comes first.
        /// </summary>
        public int Compare(LMDLicenseDescriptor x, LMDLicenseDescriptor y)
        {
            return (y.Priority.CompareTo(x.Priority));
        }

        #endregion
    }
}
