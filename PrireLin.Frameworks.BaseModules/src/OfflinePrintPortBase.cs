using System;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService;
using PrireLin.Services.Application.DataAccess.PrintService;
using PrireLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Implementation;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using PrireLin.Frameworks.DataObjects.DefaultTrees;


namespace PrireLin.Frameworks.BaseModules
{
	/// <summary>
	/// Base class for modules used as front-end for offline printing
	/// </summary>
	public abstract class OfflinePrintPortBase : OfflinePortBase
	{	
		private FunctionExecutionServer _fServer;

		/// <summary>
		/// Creates the port for the given offline session
		/// </summary>
		protected OfflinePrintPortBase(OfflineSessionBase session)
			: base(false, false, session)	// only offline session needed
		{
		}

        /// <summary>
        /// Initializes the module and makes it ready to execute.
        /// </summary>
		protected override void Initialize()
        {
			// The Print function must be registered here before a client obtains the function
			// execution service from GetService.
			_fServer = new FunctionExecutionServer(this.SequenceDomain);
            FunctionDescriptor f = new FunctionDescriptor("Print", new FunctionDescriptor.StartFunctionDelegate (Print), null);
            _fServer.AddFunctionDescriptor(f);
		}

		/// <summary>
		/// Initializes services according to the given required services
		/// </summary>
		protected override void InitializeServicesRequest(RequiredServices requiredServices)
			=> InitializeServicesResponse();

        /// <summary>
        /// Retrieves an instance of the provided service which will be used by the client 
        /// of this component.
        /// </summary>
        /// <param name="serviceName">Type of the service</param>
        /// <param name="client">The client which will access the service instance returned due to this call</param>
        /// <returns></returns>
		public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
		{
			DbC.RequireNotDisposed(this, this.IsDisposed);

			if (serviceName==typeof(IFunctionExecutionServer))
			{
				// A single shared server is handed out; each request replaces its client, so only
				// the latest requester receives function notifications.
				this._fServer.SetClient(client as IFunctionExecutionClient);
				return this._fServer;
			}
			else if (serviceName==typeof(IPrintServer))
			{
				// Unlike the function server, a new print server is created for each request and
				// answers synchronously with the current print data.
				return new PrintServer(client as IPrintClient, this);
			}

			// delegate call to the default implementation
			return base.GetService(serviceName, client);
		}

		/// <summary>
		/// Dispose module.  Can overridden by subclasses to implement cleanup.
		/// </summary>
		/// <param name="disposing">If set to true, the module has to dispose itself, false otherwise</param>
		protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
			// The function server is created in Initialize and owned by this module, so it is
			// released here together with the module.
			if (disposing) this._fServer.Dispose ();
        }	

		/// <summary>
        /// Checks if the dataset is locked correctly (14.10.2004)
        /// </summary>
        /// <param name="tree">Tree to be checked for correct locking</param>
		protected internal override void CheckModuleDatasetLocking(PrireLin.Frameworks.DataObjects.Framework.IDataObjectTreeNode tree) 
        {

        }

        /// <summary>
        /// Activates the port.  No device communication is needed for 
        /// offline printing.
        /// </summary>
        /// <param name="context">Sequence context for current execution</param>
        protected override void Sequence_ActivateOfflinePort(SequenceContext context)
        {
            SingleStepSequence.Execute(context, c => { });
        }

        /// <summary>
        /// Deactivates the port after all pending sequences of the 
        /// sequence domain have finished.
        /// </summary>
        /// <param name="context">Sequence context for current execution</param>
        protected override void Sequence_DeactivateOfflinePort(SequenceContext context)
        {
            if (context == null) context = new SequenceContext();
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_DeactivateOfflinePort_Proxy);
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        [SequenceImplementationFound]
        private void Sequence_DeactivateOfflinePort_Proxy(SequenceContext context)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
            if (context.ExecutionPosition == 0)
            {
                // Deactivation waits until all pending sequences, including running prints, have
                // finished.
                Sequence_WaitSequenceDomainEmpty(context.NewChild(), this.SequenceDomain);
                context.Yield();							// wait for response
                if (context.WaitForResponse(1)) return;
                context.BreakAfterYield = true;
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

		/// <summary>
        /// Prints the current dataset
        /// </summary>
        /// <param name="handle">Handle of the function instance</param>
        /// <param name="parameters">Function parameters</param>
		object Print (FunctionInstanceHandle handle, FunctionParameters parameters)
		{
			// Starts the print as a sequence in this module's domain; the function result is
			// delivered later by Sequence_Print, so null is returned here.
			Sequence_Print (new SequenceContext (this.SequenceDomain), handle);
			return null;
		}

        /// <summary>
        /// Prints the current dataset
        /// </summary>
        /// <param name="context">Sequence context for current execution</param>
        /// <param name="handle">Handle of the function instance</param>
		private void Sequence_Print (SequenceContext context, FunctionInstanceHandle handle)
		{
			if (context == null) context = new SequenceContext();
			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_Print_Proxy);
			CoRoutine.ExecuteSequence(context, new object[] { handle });
		}

		[SequenceImplementationFound]
		private void Sequence_Print_Proxy (SequenceContext context)
		{
			Sequence_Print_Impl(context, (FunctionInstanceHandle)context.SequenceParameters[0]);
		}

		private void Sequence_Print_Impl (SequenceContext context, FunctionInstanceHandle handle)
		{
			PrintFunctionResult f=default(PrintFunctionResult);

			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
			if (context.ExecutionPosition == 0)
			{
			// Yields once through a timer round trip so the print data is built in a later step of
			// the sequence, not during the start call of the function.
			this.CreateTimer().SynchronizeRequest(context.RequestIdentifier);
			context.Yield();							// wait for response
			if (context.WaitForResponse(1)) return;
			context.BreakAfterYield = true;
			}

			// Completion is reported through the same server that registered the function, using
			// the handle from the start call.
			f=new PrintFunctionResult(this.GetPrintData());
			_fServer.FunctionExecutionFinishedNotification(handle, 
				BrinoLin.Infrastructure.Exceptions.CoDIAException.Success,
				f);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Returns the data to be printed.
		/// </summary>
		/// <returns>Root of the dataobjecttree which will be printed</returns>
		public abstract PrintTreenode GetPrintData();

        private class PrintServer : ServiceBase, IPrintServer
        {
            private readonly IPrintClient _client;
            private readonly OfflinePrintPortBase _parent;

            public PrintServer(IPrintClient client, OfflinePrintPortBase parent)
            {
                _client = client;
                _parent = parent;

            }

            #region IPrintServer Members

            /// <summary>
            /// Responds inside the request call, so the client sees the response before this method
            /// returns.
            /// </summary>
            public void GetPrintDataRequest(int requestId)
            {
                PrintTreenode p = this._parent.GetPrintData();
                _client.GetPrintDataResponse(requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException.Success, p);
            }

            #endregion
        }

        /// <summary>
        /// Enables the use of the visitor pattern to easily run thorugh all data
        /// objects in a group and add them to a print tree node
        /// </summary>
        protected class PrintVisitor : PrireLin.Frameworks.DataObjects.Framework.IDataObjectVisitor
        {
            private readonly PrintTreenode _node;
            private readonly BrinoLin.Infrastructure.Localization.IResourceManager _resourceManager;
            // auxiliary fields to stop descending at a specified data object (and stop at _maxDepth)
            private readonly string _stopAt;
            private bool _stop;
            private int _currentDepth;
            /// <summary>
            /// No depth limit unless the depth constructor is used.
            /// </summary>
            private readonly int _maxDepth = Int32.MaxValue;

            public PrintVisitor(PrintTreenode root, BrinoLin.Infrastructure.Localization.IResourceManager resourceManager)
            {
                _node = root;
                _resourceManager = resourceManager;
            }

            public PrintVisitor(PrintTreenode root, BrinoLin.Infrastructure.Localization.IResourceManager resourceManager, string stopAt)
                : this(root, resourceManager)
            {
                _stopAt = stopAt;
            }

            public PrintVisitor(PrintTreenode root, BrinoLin.Infrastructure.Localization.IResourceManager resourceManager, int maxDepth)
                : this(root, resourceManager)
            {
                _maxDepth = maxDepth;
            }

            /// <summary>
            /// Prints the dataobject associated with the treenode
            /// </summary>
            /// <param name="dataObject">Data Object to be printed in string format</param>
            public void AddDataObjectToTreenode(PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase dataObject)
            {
                AddDataObjectToTreenode(_node, _resourceManager, dataObject, null);
            }

            /// <summary>
            /// Prints the dataobject associated with the treenode
            /// </summary>
            /// <param name="dataObject">Data Object to be printed in string format</param>
            /// <param name="label">Labels used instead of the label of the data object</param>
            public void AddDataObjectToTreenode(PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase dataObject, params BrinoLin.BasicDataTypes.LocalizedStringValue[] label)
            {
                AddDataObjectToTreenode(_node, _resourceManager, dataObject, label);
            }

            /// <summary>
            /// Prints the dataobject associated with the treenode
            /// </summary>
            /// <param name="node">Node to be added to</param>
            /// <param name="resourceManager">Resource manager</param>
            /// <param name="dataObject">Data Object to be printed in string format</param>
            /// <param name="label">Labels used instead of the label of the data object</param>
            public static void AddDataObjectToTreenode(PrintTreenode node, BrinoLin.Infrastructure.Localization.IResourceManager resourceManager, PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase dataObject, BrinoLin.BasicDataTypes.LocalizedStringValue[] label)
            {
                // Min and max stay null except for numeric objects, so only numeric entries print
                // limits.
                BrinoLin.BasicDataTypes.CoDIAValue min = null, max = null;
                // Default value for types not handled below; each branch replaces it with a
                // printable string form.
                BrinoLin.BasicDataTypes.CoDIAValue val = dataObject.VariantValue;
                if (dataObject is PrireLin.Frameworks.DataObjects.DateTimeDataObject)
                {
                    // Date values are never taken from VariantValue; val is rebuilt from the
                    // display string or the formatted date below.
                    val = null;
                    var dtdo = dataObject as PrireLin.Frameworks.DataObjects.DateTimeDataObject;
                    // DateTime.MinValue is treated as "no date"; when the object carries a
                    // DateTimeMinValueDisplayString attribute, that text is printed instead of the
                    // formatted date.
                    if (dtdo.Value == DateTime.MinValue)
                    {
                        var displayStringAttr = dtdo.GetAttributeDataObject("DateTimeMinValueDisplayString") as PrireLin.Frameworks.DataObjects.StringDataObject;
                        if (displayStringAttr != null) val = displayStringAttr.VariantValue;
                    }
                    // Reached for every real date, and for MinValue when no display-string
                    // attribute exists; in that case MinValue itself is formatted.
                    if (val == null)
                    {
                        string formatString = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern;
                        var fsfDataObject = dtdo.GetAttributeDataObject("FormatString") as PrireLin.Frameworks.DataObjects.StringDataObject;
                        // A FormatString attribute overrides the culture's full date/time pattern
                        // only when it is non-empty.
                        if (fsfDataObject != null && !string.IsNullOrEmpty(fsfDataObject.Value)) formatString = fsfDataObject.Value;
                        val = new BrinoLin.BasicDataTypes.StringValue(dtdo.Value.ToString(formatString));
                    }
                }
                else if (dataObject is PrireLin.Frameworks.DataObjects.XmlDocumentDataObject)
                {
                    var xmlDoData = dataObject as PrireLin.Frameworks.DataObjects.XmlDocumentDataObject;
                    val = new BrinoLin.BasicDataTypes.StringValue(xmlDoData.StringValue);
                }
                else if (dataObject is PrireLin.Frameworks.DataObjects.EnumerationDataObjectBase)
                {
                    var enumData = dataObject as PrireLin.Frameworks.DataObjects.EnumerationDataObjectBase;
                    val = enumData.LabelValue;
                }
                else if (dataObject is PrireLin.Frameworks.DataObjects.BitEnumerationDataObjectBase)
                {
                    var enumData = dataObject as PrireLin.Frameworks.DataObjects.BitEnumerationDataObjectBase;
                    var origValue = enumData.VariantValue;
                    var sb = new System.Text.StringBuilder();
                    foreach (var entry in enumData.EnumEntries.Value)
                    {
                        if (entry.IsContainedIn(origValue))
                        {
                            // Joins the localized labels of all contained entries with ", ", in
                            // the order of EnumEntries, e.g. "A, C".
                            if (sb.Length > 0) sb.Append(", ");
                            sb.Append(GetText(resourceManager, entry.Label.Value));
                        }
                    }
                    string enumDataLabel = sb.ToString();
                    // "-/-" marks a bit enumeration with no set bit that matches a known entry, so
                    // the print never shows an empty value.
                    if (enumDataLabel.Length == 0) enumDataLabel = "-/-";
                    val = new BrinoLin.BasicDataTypes.StringValue(enumDataLabel);
                }
                else if (dataObject is PrireLin.Frameworks.DataObjects.Numeric)
                {
                    string formatString = (dataObject as PrireLin.Frameworks.DataObjects.Numeric).FormatString;
                    // An empty format string falls back to "{0}", so String.Format prints the
                    // plain boxed value. The same format is applied to Min, Max and the value so
                    // all three print alike.
                    if (formatString.Length == 0) formatString = "{0}";
                    min = new BrinoLin.BasicDataTypes.StringValue(String.Format(System.Globalization.CultureInfo.CurrentCulture, formatString, dataObject["Min"].BoxedValue));
                    max = new BrinoLin.BasicDataTypes.StringValue(String.Format(System.Globalization.CultureInfo.CurrentCulture, formatString, dataObject["Max"].BoxedValue));
                    val = new BrinoLin.BasicDataTypes.StringValue(String.Format(System.Globalization.CultureInfo.CurrentCulture, formatString, dataObject.VariantValue.BoxedValue));
                }
                else if (dataObject is PrireLin.Frameworks.DataObjects.ByteArrayDataObject)
                {
                    var baData = new System.Text.StringBuilder();
                    var value = (dataObject as PrireLin.Frameworks.DataObjects.ByteArrayDataObject).Value;
                    if (value != null && value.Length > 0)
                    {
                        for (int i = 0; i < value.Length; i++)
                            baData.AppendFormat("{0:X2}, ", value[i]);
                        // Drops the trailing ", " left after the last byte; only reached when at
                        // least one byte was appended, so the length never goes negative. Example:
                        // { 0x0A, 0xFF } gives "0A, FF".
                        baData.Length -= 2;
                    }
                    val = new BrinoLin.BasicDataTypes.StringValue(baData.ToString());
                }
                string lbl = "";
                // With no override labels, the data object's own label is localized; otherwise the
                // given labels are each localized and joined by single spaces, e.g. two labels
                // give "First Second".
                if (label == null)
                    lbl = GetText(resourceManager, dataObject.Label.Value);
                else
                {
                    foreach (var l in label)
                    {
                        if (lbl.Length > 0) lbl += " ";
                        lbl += GetText(resourceManager, l.Value);
                    }
                }

                AddDataObjectToTreenode(node, resourceManager, val, lbl, dataObject.Unit.Value, dataObject.Help.Value, min, max);
            }

            public static void AddDataObjectToTreenode(PrintTreenode node, BrinoLin.Infrastructure.Localization.IResourceManager resourceManager, BrinoLin.BasicDataTypes.CoDIAValue val, string label, BrinoLin.Infrastructure.Localization.LocalizedString unit, BrinoLin.Infrastructure.Localization.LocalizedString help, BrinoLin.BasicDataTypes.CoDIAValue min, BrinoLin.BasicDataTypes.CoDIAValue max)
            {
                node.Parameters.Add(new PrintParameterDescription(label, GetText(resourceManager, unit), GetText(resourceManager, help), min, max, val));
            }

            /// <summary>A text whose resource has no uuid is printed as its default text; a text given by name only (UnlocalizedString) is printed as given.</summary>
            private static string GetText(BrinoLin.Infrastructure.Localization.IResourceManager resourceManager, BrinoLin.Infrastructure.Localization.LocalizedString text)
            {
                return text is BrinoLin.Infrastructure.Localization.UnlocalizedString || !string.IsNullOrEmpty(text.Uuid) ? resourceManager.GetString(text) : text.DefaultText;
            }


            #region Implementation of IDataObjectVisitor

            void PrireLin.Frameworks.DataObjects.Framework.IDataObjectVisitor.VisitDataObject(PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase dataObject)
            {
                // Depth is counted by DescendHierarchy and AscendHierarchy, so objects are skipped
                // once the walk goes deeper than _maxDepth; non-printable and not-applicable
                // objects never produce an entry.
                if (_stop || _currentDepth > _maxDepth || !dataObject.IsPrintable || dataObject.IsNotApplicable) return;
                this.AddDataObjectToTreenode(dataObject);
            }

            void PrireLin.Frameworks.DataObjects.Framework.IDataObjectVisitor.DescendHierarchy(PrireLin.Frameworks.DataObjects.Framework.IDataObjectTreeNode descendingTo)
            {
                _currentDepth++;
                // Prefix match on the node name: any node whose name starts with _stopAt
                // suppresses its objects until the walk ascends from a node matching the same
                // prefix.
                if (_stopAt != null && descendingTo.Name.StartsWith(_stopAt)) _stop = true;
            }

            void PrireLin.Frameworks.DataObjects.Framework.IDataObjectVisitor.AscendHierarchy(PrireLin.Frameworks.DataObjects.Framework.IDataObjectTreeNode ascendingFrom)
            {
                _currentDepth--;
                // Clears the stop flag on leaving a matching node, so objects after that subtree
                // are printed again. The flag is a single bool, so leaving a nested matching node
                // inside another clears it while still in the outer one.
                if (_stopAt != null && ascendingFrom.Name.StartsWith(_stopAt)) _stop = false;
            }

            #endregion
        }
    }
}
