using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PrireLin.Components.GUI.NativeControls.Classes;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;

using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
	#region <iodule> tag types

    /// <summary>
    /// Top level element
    /// </summary>
    [XmlRoot("DeviceCommunication",
        Namespace = "http://devicecommunication.example/DeviceCommunication",
        IsNullable = false)]
    [XmlTypeAttribute(Namespace = "http://devicecommunication.example/DeviceCommunication")]
    public class DeviceCommunication
    {
        /// <summary>
        /// Device DeviceParameters (read-only and read/write)
        /// </summary>
        public TDeviceLayout DeviceLayout;
        /// <summary>
        /// Device Transaction Request and Response creation
        /// </summary>
        public TDeviceTransactions DeviceTransactions;
		
		/// <summary>
        /// Load a device communication configuration file
		/// </summary>
		/// <param name="xmlFile">Stream to load device communication config from</param>
		/// <param name="datatypes">Mapping of "datatype" property values to types,
        /// {knownDatatypes,applDatatypes} for DataTypeUnitConversionService data types</param>
        /// <param name="converters">Mapping of "converter" property values to types,
        /// {knownConverters,applConverters} for device/service specific data type conversion class types</param>
		/// <returns>DeviceCommunication instance that has been loaded from xmlFile</returns>
		public static DeviceCommunication LoadXml(Stream xmlFile,
            IDictionary<string, Type> datatypes, IDictionary<string, Type> converters)
        {
			DeviceCommunication	dc;
			
			// create the serializer
			XmlSerializer serializer = PrecompiledXmlSerializer.CreateSerializer(typeof(DeviceCommunication));

            // These readers are closed in the finally below. Closing the StreamReader also closes
            // the caller's xmlFile stream.
            StreamReader sreader     = new StreamReader(xmlFile);
            XmlTextReader xreader    = new XmlTextReader(sreader);
            // With no resolver, external entities and DTDs named in the file are not fetched.
            xreader.XmlResolver      = null;
            XmlSchemaSet schemaSet   = new XmlSchemaSet();
            
            // add the DeviceModelCommunication schema to our schema set
            schemaSet.Add("http://devicecommunication.example/DeviceCommunication",
                new XmlTextReader(ResourceManager.GetEmbeddedResourceFromAssembly(
                    typeof(DeviceCommunication).Assembly,
                    "PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Resources.DeviceCommunication.xsd")));
            
            // create XML-Reader that validates our config file
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType    = ValidationType.Schema;
            settings.Schemas.Add(schemaSet);
            // The validating reader wraps xreader, so schema errors are raised while Deserialize
            // reads and abort the load.
            XmlReader validator        = XmlReader.Create(xreader, settings);

            try
            {
                // make sure the stream disposed afterwards - even if an exception is thrown
                // load from stream and deserialize
                dc = (DeviceCommunication) serializer.Deserialize(validator);
            }
            finally
            {
                // Closed from the outermost reader inward, even when validation or deserialization
                // throws.
                validator.Close();
                xreader.Close();
                sreader.Close();
            }

            // make sure there are valid tags in the config file
			DbC.Assert(typeof(DeviceCommunication), dc!=null,
				"Failed to load DeviceCommunication config file");
			// The schema may let these sections be left out, so they are checked here before the
			// unfolding and linking steps below use them.
			DbC.Assert(typeof(DeviceCommunication), dc.DeviceLayout!=null,
				"DeviceCommunication config file has no parameters");
			DbC.Assert(typeof(DeviceCommunication), dc.DeviceTransactions!=null,
				"DeviceCommunication config file has no transactions");
			DbC.Assert(typeof(DeviceCommunication), dc.DeviceLayout.DeviceParameterClasses!=null,
				"DeviceCommunication config file has no parameter classes");
            
			// Resolve/expand transaction groups which specify "read" or "write" as target.
            // We do it here, because design mistake on our side defined keywords read/write for
            // transaction/transactionregion target.
            // Now every read/write transaction needs an additional match to type in TransactionArea/TransactionRegion.
            // NOTE: deviceparameters of this group are STILL NOT assigned to transactions at this point.
			if (dc.DeviceTransactions.TransactionAreas!=null)
				foreach (TransactionArea ta in dc.DeviceTransactions.TransactionAreas)
					ta.UnfoldReadWriteTransactions();
			// Unfolding has to happen before AssignTransactionsToParameters, which dispatches on
			// IsRead/IsWrite and fails on any other type.
			if (dc.DeviceTransactions.TransactionRegions!=null)
				foreach (TransactionRegion tr in dc.DeviceTransactions.TransactionRegions)
					tr.UnfoldReadWriteTransactions();
            
			// Parse data types
            // NOTE: each deviceparameter of all deviceparameterclasses gets assigned
            // the actual "datatype" and "converter" object instances
			foreach (DeviceParameterClass dpc in dc.DeviceLayout.DeviceParameterClasses)
				dpc.Initialize(datatypes, converters);
            
			// propagate deviceParameterClasses to all deviceParameterArea/deviceParameterRegion tags
            // NOTE: this builds up the tree structure of all deviceparameters in the device
			if (dc.DeviceLayout.DeviceParameterAreas!=null)
				foreach (DeviceParameterArea dpa in dc.DeviceLayout.DeviceParameterAreas)
					dpa.AssignDeviceParameterClasses(dc.DeviceLayout.DeviceParameterClasses,null);
			// Classes are initialized first so that every parameter placed in the tree already
			// carries its datatype and converter objects.
			if (dc.DeviceLayout.DeviceParameterRegions!=null)
				foreach (DeviceParameterRegion dpr in dc.DeviceLayout.DeviceParameterRegions)
					dpr.AssignDeviceParameterClasses(dc.DeviceLayout.DeviceParameterClasses,null);

            // make sure device parameter names are unique
			dc.DeviceLayout.CheckUniqueness();

            // make sure deviceparameter areas are unique
			if (dc.DeviceLayout.DeviceParameterAreas!=null)
				foreach (DeviceParameterArea dpa in dc.DeviceLayout.DeviceParameterAreas)
					dpa.CheckUniqueness();

            // now we have to assign back the transactions to the deviceparameters,
            // to make it possible that a deviceparameter can find the
            // transaction(s) which are used to read/write it.
			dc.AssignTransactionsToParameters();

			// Every transaction parameter is now linked to its device parameter, and
			// InitializationFinished has run on all areas and regions.
			return dc;
		}

        /// <summary>
        /// Find device parameter by its name and device parameter area
        /// </summary>
        /// <param name="name">name of device parameter</param>
        /// <param name="area">name of area where device parameter lies in</param>
        /// <returns>device parameter or null if not found</returns>
		public DeviceParameter FindDeviceParameter(string name, string area)
		{
			// Lookups are only valid after LoadXml has built the layout.
			DbC.Assert(this, DeviceLayout!=null, "DeviceLayout is null");
			DbC.Assert(this, name!=null, "name is null");
			return this.DeviceLayout.FindDeviceParameter(name, area);
		}

        /// <summary>
        /// Returns all transactions found in the transaction areas of this configuration
        /// </summary>
        /// <returns>array of transactions</returns>
		public Transaction[] GetAllTransactions() 
		{
			List<Transaction> transactions = new List<Transaction>();
			// Only TransactionAreas are walked; top-level TransactionRegions are not part of the
			// result.
			TDeviceTransactions t = DeviceTransactions;
			if (t.TransactionAreas!=null)
			{
				for (int i = 0; i < t.TransactionAreas.Length; i++)
				{
					transactions.AddRange(t.TransactionAreas[i].GetAllTransactions());
				}
			}
			// An empty array, never null, when there are no areas.
			return transactions.ToArray();
		}

        /// <summary>
        /// Assigns transactions to parameters, in order to be able to find transactions from parameters (device side)
        /// </summary>
		public void AssignTransactionsToParameters()
		{
			// Must run only once per configuration: a second run would fail the "already created"
			// asserts, or append every transaction a second time.
			if (DeviceTransactions.TransactionAreas!=null)
				AssignTransactionsToParameters(DeviceTransactions.TransactionAreas);
			// Top-level regions use an empty area name for parameter lookup, whereas regions
			// inside an area use that area's name.
			if (DeviceTransactions.TransactionRegions!=null)
				AssignTransactionsToParameters(DeviceTransactions.TransactionRegions, String.Empty);
						
			// Called only after all links exist, since the areas may freeze or index their
			// read/write transaction lists.
			if (DeviceLayout.DeviceParameterAreas!=null)
				foreach (DeviceParameterArea dpa in DeviceLayout.DeviceParameterAreas)
					dpa.InitializationFinished();
			if (DeviceLayout.DeviceParameterRegions!=null)
				foreach (DeviceParameterRegion dpr in DeviceLayout.DeviceParameterRegions)
					dpr.InitializationFinished();
		}

		private void AssignTransactionsToParameters(TransactionArea[] tas)
		{
			DbC.Assert(this, tas!=null,"tas != null");
			for (int i = 0; i < tas.Length; i++)
			{
				TransactionArea ta = tas[i];
				DbC.Assert(this, ta!=null,"ta != null");
				if (ta.Transactions!=null)
					AssignTransactionsToParameters(ta.Transactions, ta.name);
				if (ta.TransactionRegions!=null)
					AssignTransactionsToParameters(ta.TransactionRegions, ta.name);
			}
		}
		
		private void AssignTransactionsToParameters(TransactionRegion[] trs, string area)
		{
			DbC.Assert(this, trs!=null,"trs != null");
			for (int i = 0; i < trs.Length; i++)
			{
				TransactionRegion tr = trs[i];
				DbC.Assert(this, tr!=null,"tr != null");
				if (tr.Transactions!=null)
					AssignTransactionsToParameters(tr.Transactions, area);					
				if (tr.TransactionRegions!=null)
					AssignTransactionsToParameters(tr.TransactionRegions, area);
			}
		}

		private void AssignTransactionsToParameters(Transaction[] ts, string area)
		{
			DbC.Assert(this, ts!=null,"ts != null");
			for (int i = 0; i < ts.Length; i++)
			{
				Transaction t = ts[i];
				DbC.Assert(this, t!=null,"t != null");				
				AssignTransactionsToParameters(t, area);
			}
		}

		private void AssignTransactionsToParameters(Transaction t, string area) 
		{
			DbC.Assert(this, t!=null,"t != null");
			
			// make sure type fits to transaction parameters
			t.CheckType();
			
			// A transaction with no parameters links nothing. Parameters must not be null, or this
			// loop throws.
			for (int i = 0; i < t.Parameters.Length; i++)
			{
				Parameter p = t.Parameters[i];
				DbC.Assert(this, p!=null,"Transaction parameter is null");
				// A parameter that is missing from the given area is a configuration error and
				// fails the load.
				DeviceParameter dp = this.FindDeviceParameter(p.name, area);
				DbC.Assert(this, dp!=null, "No matching device parameter found for transaction parameter: "+
					p.name+"@"+area);
				p.deviceParameter = dp;

				// append transaction to readTransactions or writeTransactions
				// We'll use these later to determine the correct read transaction if a value update is requested.
				if (t.IsRead)
				{
					if (dp._readTransactions == null)
					{
						// The public readTransactions view must not exist yet; creating the
						// backing list after it would leave the view out of sync.
						DbC.Assert(this, dp.readTransactions==null,"dp.readTransactions already created, can't re-created dp._readTransactions!");
						dp._readTransactions = new List<Transaction>();
					}
					// Transaction order follows the order in the file. Later code that picks a
					// read transaction depends on this order.
					dp._readTransactions.Add(t);
					DbC.Assert(this,
						dp._parameterclass.access == DeviceParameterClass.AccessReadWrite ||
						dp._parameterclass.access == DeviceParameterClass.AccessReadOnly  ||
						dp._parameterclass.access == DeviceParameterClass.AccessWriteOnly, // it's okay we're collecting the _readTransactions, because we need those also for _writeTransactions!
						"Invalid access type for parameter in read transaction: " + dp._parameterclass.access);
				}
				else if (t.IsWrite)
				{
					if (dp._writeTransactions == null)
					{
						DbC.Assert(this, dp.writeTransactions==null,"dp.writeTransactions already created, can't re-created dp._writeTransactions!");
						dp._writeTransactions = new List<Transaction>();
					}
					// Write-only parameters may also collect read transactions (see above), but
					// read-only ones never receive write transactions.
					dp._writeTransactions.Add(t);
					DbC.Assert(this, 
						dp._parameterclass.access == DeviceParameterClass.AccessReadWrite ||
						dp._parameterclass.access == DeviceParameterClass.AccessWriteOnly,
						"Invalid access type for parameter in write transaction: " + dp._parameterclass.access);
				}
				else
					DbC.Fail(this, "Invalid transaction type: " + t.type + " on transaction " + t.id);
			}
		}
    }
	#endregion
} // end namespace
