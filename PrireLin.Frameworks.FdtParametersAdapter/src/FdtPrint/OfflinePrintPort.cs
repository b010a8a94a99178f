namespace PrireLin.Frameworks.FdtParametersAdapter.FdtPrint
{
    using System;
    using System.Xml;
    using System.Text;
    using System.Globalization;

    using BrinoLin.Frameworks.BasicDataObjects.Framework;
    using PrireLin.Services.Application.DataAccess.PrintService;

    using BrinoLin.BasicDataTypes;
    using BrinoLin.Frameworks.DeviceApplicationModules;
    using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
    using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
    using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Infrastructure.Localization;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Services.AbstractService;
    using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
    using BrinoLin.Services.Extension.Fdt.Implementation.Data.Extention.Application.UserInteraction.FunctionExecutionService;
    using BrinoLin.Infrastructure.Logging;
    using PrireLin.Services.Implementation.Application.DataAccess.PrintService;
    using PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService;
    using PrireLin.Infrastructure.Helper;

    /// <summary>
    /// This is the handler of the Print port. It provides the function PrintPort.
    /// Because of a missing support of function execution in offline mode, the GetPrintData
    /// request/response communication is implemented here as well.
    /// </summary>
    [ProvidedService(typeof(IFunctionExecutionServer), typeof(IFunctionExecutionClient))]
    [RequiredService("Print", typeof(IPrintServer))]
    public class OfflinePrintPort : DynamicPortBase
    {
        /// <summary>
        /// The constant alias name of the Print port.
        /// </summary>
        public const string PrintPortAlias = "Print";

        /// <summary>
        /// The internal function execution server that provides function execution support for offline mode.
        /// </summary>
        private FunctionExecutionServer _internalFunctionExecutionServer;

        /// <summary>
        /// The print server connected to the required Print service port.
        /// </summary>
        private IPrintServer _printServer;

        /// <summary>
        /// Initializes a new instance of the <see cref="OfflinePrintPort"/> class.
        /// </summary>
        public OfflinePrintPort()
            : base(false)
        { }

		/// <see cref="DtmPortBase.Initialize"/>
        protected override void Initialize()
        {
            // Offline mode has no host-side function execution, so this port serves "Print" itself
            // through its own server.
            _internalFunctionExecutionServer = new FunctionExecutionServer(SequenceDomain);
            FunctionDescriptor function = new FunctionDescriptor(PrintPortAlias, StartFunctionDelegate, CancelFunctionExecution);
            _internalFunctionExecutionServer.AddFunctionDescriptor(function);
        }

		/// <see cref="DtmPortBase.InitializeServicesRequest"/>
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // A service that is not an IPrintServer leaves this null, and the first print request
            // then fails.
            _printServer = requiredServices.GetService(PrintPortAlias, typeof(IPrintServer)) as IPrintServer;
            base.InitializeServicesResponse();
        }

		/// <see cref="DtmPortBase.GetService"/>
        public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
        {
            if (serviceName == typeof(IFunctionExecutionServer))
            {
                // Each request rebinds the internal server to the requesting client before handing
                // it out.
                _internalFunctionExecutionServer.SetClient(client as IFunctionExecutionClient);
                return _internalFunctionExecutionServer;
            }

            return base.GetService(serviceName, client);
        }

		/// <see cref="DtmPortBase.GetServiceClient"/>
        public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
        {
            if (portAliasName == PrintPortAlias && requestedService == typeof(IPrintServer))
            {
                return new PrintClient();
            }

            return base.GetServiceClient(portAliasName, requestedService);
        }

        /// <summary>
        /// Cancels an exiting function execution. (not supported by the auto print implementation)
        /// </summary>
        /// <param name="handle">
        /// Internal function execution context information.
        /// </param>
        /// <returns>
        /// Returns a value if the command is canceled (true) or if not (false).
        /// </returns>
        /// <remarks>
        /// Do not check for null value of handle becaue of Design by Contract
        /// on the public interface and that functional implementation should not
        /// allow to trigger this method with a null value.
        /// </remarks>
        protected bool CancelFunctionExecution(Object handle)
        {
            // Cancellation is never performed; every cancel request is reported as not cancelled.
            return false;
        }



        /// <summary>
        /// This represents an implementation of the function execution
        /// of the 'Print' function using the Sequence API.
        /// </summary>
        /// <param name="handle">The handle of the running function.</param>
        /// <param name="parameters">The function parameters.</param>
        /// <returns>No return value.</returns>
        private Object StartFunctionDelegate(FunctionInstanceHandle handle, FunctionParameters parameters)
        {
            // A new context is created for every start, so each print runs its own independent
            // sequence.
            this.Sequence_Print(
                new SequenceContext(SequenceDomain),
                handle,
                parameters );
            return null;
        }

        /// <summary>
        /// Resumable coroutine body. The first call runs with ExecutionPosition 0 and sends the
        /// request. If it suspends, the next call resumes with position 1 and continues at the
        /// response handling. Any other position is rejected.
        /// </summary>
        private void Sequence_Print_Impl_10A98A29(SequenceContext context, FunctionInstanceHandle handle, FunctionParameters parameters)
        {
            // local variables of the sequence
            CoDIAValueFunctionParameters         VARparameters      = null;
            PrintFunctionParameters              VARprintParameters = null;
            PrintClientData.GetPrintDataResponse VARresponse        = null;
            XmlDocument                          VARdoc             = null;
            XmlElement                           VARdocVariables    = null;

            string VARxmlString = null;
            string VARtechnicalFrameName = null;

            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;           
            if (context.ExecutionPosition != 0)
            {
                // restore variables from context
                VARtechnicalFrameName = (string)context.PopObject();
                VARxmlString = (string)context.PopObject();
                VARdocVariables = (XmlElement)context.PopObject();
				VARdoc = (XmlDocument)context.PopObject();
                VARresponse = (PrintClientData.GetPrintDataResponse)context.PopObject();
				VARprintParameters = (PrintFunctionParameters)context.PopObject();
				VARparameters = (CoDIAValueFunctionParameters)context.PopObject();
            }
                                  
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                {
                    throw new ExecutionFinishedException();
                }

                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break ();
			              
			    VARparameters = parameters as CoDIAValueFunctionParameters;
			
			    DbC.Require(this, VARparameters != null, "Parameters are not CoDIAValueFunctionParameters");
			
			    // Parameter[0] must be a LocalizedStringValue holding a resource key. It is
			    // translated below into the document title.
			    DbC.Require(this, VARparameters.Parameter.Length == 2, "Expected 2 CoDIAValue parameters");
			
			    // This can yield null without failing here. A null value only fails later, at
			    // CreateBaseDocument, after the print data has been fetched.
			    VARprintParameters = VARparameters.Parameters as PrintFunctionParameters;
			
			    _printServer.GetPrintDataRequest(context.RequestIdentifier);
                context.Yield();
                // True means the sequence must suspend until the response arrives. The locals and
                // the two call arguments are saved so the proxy can call this method again with
                // the same state.
                if (context.WaitForResponse(1))
                {
                    // store local variables on the sequence context
                    context.PushObject(VARparameters);
                    context.PushObject(VARprintParameters);
                    context.PushObject(VARresponse);
                    context.PushObject(VARdoc);
                    context.PushObject(VARdocVariables);
                    context.PushObject(VARxmlString);
                    context.PushObject(VARtechnicalFrameName);

                    //pass parameters to sequence function
                    context.SequenceParameters[0] = handle;
                    context.SequenceParameters[1] = parameters;
                    return;
                }

                // Reached when no suspension is needed. Execution falls through to the response
                // handling in this same call instead of returning.
                context.BreakAfterYield = true;
            }

            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break ();
			
			DbC.AssertResponseType(this, context, typeof(PrintClientData.GetPrintDataResponse));
			
			DbC.AssertResponseSuccess(this, context);
			
			VARresponse = context.ExecutionResult.Result as PrintClientData.GetPrintDataResponse;
			
			VARdoc = FdtDocumentation.CreateBaseDocument( this.ResourceManager.GetString((VARparameters.Parameter[0] as LocalizedStringValue).Value), VARprintParameters.DeviceName, VARprintParameters.DeviceVendor, VARprintParameters.DtmVersion, VARprintParameters.DtmDate, this.ResourceManager.GetString(VARprintParameters.DeviceDescription));
			
			VARtechnicalFrameName = this.TechnicalFrameName;
			
			// A "FieldCare" frame gets a single flat DocumentVariables element with dotted names.
			// Every other frame gets one nested DocumentVariables element per tree node.
			switch (VARtechnicalFrameName)
			{
				case "FieldCare":
				
					VARdocVariables = VARdoc.CreateElement("DocumentVariables", "x-schema:DTMDocumentationSchema.xml");
					VARdocVariables.SetAttribute("name", "x-schema:FDTDataTypesSchema.xml", "Parameters");
					VARdoc.DocumentElement.AppendChild(VARdocVariables);
			
					// The root node's own name is not part of the prefix. Only names of
					// descendants are prepended.
					AddTreeFlat(VARdocVariables, VARresponse.RootNode, string.Empty);
			
					break;
			
				default:
					AddTree(VARdoc.DocumentElement, VARresponse.RootNode);
					break;
			}
			
			VARxmlString = XmlDocumentFormatter.Format(VARdoc);
			
			Log.Info(this, "Created print document: " + VARxmlString);
			
			// This notification is the only result path. The function delegate itself always
			// returns null.
			_internalFunctionExecutionServer.FunctionExecutionFinishedNotification(handle, CoDIAException.Success, new FDTPrintFunctionResult(VARxmlString));
			
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound()]
        private void Sequence_Print_Proxy_10A98A29(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            this.Sequence_Print_Impl_10A98A29(context, (FunctionInstanceHandle)parameters[0], (FunctionParameters)parameters[1]);
        }

        private void Sequence_Print(
            SequenceContext context,
            FunctionInstanceHandle handle,
            FunctionParameters parameters)
        {
            SequenceFunction sequenceDel = new SequenceFunction(this.Sequence_Print_Proxy_10A98A29);
           
            // A null context is replaced by a fresh one. A context disposed after a finished run
            // cannot be reused.
            if (context == null)
            {
                context = new SequenceContext();
            }

            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext",
                    "Sequence execution is already finished and SequenceContext object is disposed. " +
                    "Re-create the SequenceContext object or set it to null to start sequence again.");
            }

            context.ContextInformation.SequenceFunction = sequenceDel;
            CoRoutine.ExecuteSequence(context, new Object[2] {
                handle,
                parameters
            });
        }

        /// <summary>
        /// Appends a new XML tree node to the parent node and calls itself (recursively) for all child nodes of the node.
        /// </summary>
        /// <param name="parentNode">
        /// An XML node representing any XML node within the Fdt print variable schema for parameters.
        /// </param>
        /// <param name="node">
        /// The Tree node to add to the parent XML node as base for the treenode-hierarchy within Fdt.
        /// </param>
        /// <remarks>
        /// It generates nested DocumentVariables elements, each holding the DocumentVariable
        /// elements of its tree node, to simulate the treenode hierarchy.
        /// </remarks>
        private void AddTree(XmlElement parentNode, PrintTreenode node)
        {
            // The root tree node also becomes a DocumentVariables element, named after node.Name,
            // directly under the document element. Each level nests inside its parent's element.
            XmlElement el = parentNode.OwnerDocument.CreateElement("DocumentVariables", "x-schema:DTMDocumentationSchema.xml");
            el.SetAttribute("name", "x-schema:FDTDataTypesSchema.xml", node.Name);
            parentNode.AppendChild(el);
            
            // Parameters are appended before the child elements, so a node's DocumentVariable
            // entries precede its nested DocumentVariables.
            AddParameters(el, node, String.Empty);
            foreach (PrintTreenode child in node.Subnodes)
            {
                AddTree(el, child);
            }
        }

        /// <summary>
        /// Appends a new XML tree node to the parent node and calls itself (recursively) for all child nodes of the node.
        /// </summary>
        /// <param name="parentNode">
        /// An XML node representing any XML node within the Fdt print variable schema for parameters.
        /// </param>
        /// <param name="node">
        /// The Tree node to add to the flat parent XML node encoding the (hierarchical) treenode-structure in the name attribute of the nodes.
        /// </param>
        /// <param name="prefix">
        /// The prefix to be added to the name attribute if no explicit name for the child node is specified.
        /// </param>
        private void AddTreeFlat(XmlElement parentNode, PrintTreenode node, String prefix)
        {
            AddParameters(parentNode, node, prefix);
                        
            foreach (PrintTreenode child in node.Subnodes)
            {
                // The prefix accumulates child names with a dot after each. Example: root "" →
                // child "Setup" gives "Setup." → grandchild "Basic" gives "Setup.Basic.", so a
                // parameter "Tag" there is named "Setup.Basic.Tag".
                AddTreeFlat(parentNode, child, prefix + child.Name + ".");
            }
        }

        /// <summary>
        /// It appends a sequence of Documentvariable values to the parent Xml node. 
        /// </summary>
        /// <param name="parentNode">
        /// Parent Xml node of the Documentvariable values
        /// </param>
        /// <param name="node">
        /// Print print tree node containing the parameters 
        /// </param>
        /// <param name="prefix">
        /// Prefix to be added to the name attribute if no explicit name for the child node is specified.
        /// </param>
        private void AddParameters(XmlElement parentNode, PrintTreenode node, String prefix)
        {
            //The order of the elements is relevant! see FDT 2.2 spec.
            foreach (PrintParameterDescription param in node.Parameters)
            {
                XmlElement variableNode = parentNode.OwnerDocument.CreateElement("DocumentVariable", "x-schema:DTMDocumentationSchema.xml");
                parentNode.AppendChild(variableNode);
                variableNode.SetAttribute("name", "x-schema:FDTDataTypesSchema.xml", prefix + param.Label);                                                
                variableNode.SetAttribute("descriptor", "x-schema:FDTDataTypesSchema.xml", param.Help);
                variableNode.SetAttribute("display", "x-schema:FDTDataTypesSchema.xml", this.CoDIAValueToFdtString(param.Value));               

				// The Unit subtree is written only for a non-empty unit. A null Unit would throw
				// here.
				if (param.Unit.Length != 0)
				{
					// Units are written as Unit/EnumeratorVariable/Variable/EnumeratorEntry, a
					// single entry with index 1 whose name is the unit text.
					XmlElement unitNode = parentNode.OwnerDocument.CreateElement("fdt",
						"Unit", "x-schema:FDTDataTypesSchema.xml");
					variableNode.AppendChild(unitNode);

					XmlElement unitEnumeratorVariableNode = parentNode.OwnerDocument.CreateElement("fdt",
						"EnumeratorVariable", "x-schema:FDTDataTypesSchema.xml");
					unitNode.AppendChild(unitEnumeratorVariableNode);

					XmlElement unitVariableNode = parentNode.OwnerDocument.CreateElement("fdt",
						"Variable", "x-schema:FDTDataTypesSchema.xml");
					unitEnumeratorVariableNode.AppendChild(unitVariableNode);
					XmlElement unitEntryNode = parentNode.OwnerDocument.CreateElement("fdt",
										"EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
										unitEntryNode.SetAttribute("index", "1");
										unitEntryNode.SetAttribute("name", param.Unit);
										unitVariableNode.AppendChild(unitEntryNode);
				}
            }                                  
        }

        /// <summary>
        /// It transforms any CoDIAValue-based values to a string. 
        /// Override this method in subclasses to allow device specific formatting (decimal separator/ thousands separator,etc.)
        /// </summary>
        /// <param name="value">
        /// Any CoDIA value containing a value as native object.
        /// </param>
        /// <returns>
        /// A string representing the input value.
        /// </returns>
        protected virtual String CoDIAValueToFdtString(CoDIAValue value)
        {
            //Special treatment for localized string: Translate it first
            if (value is LocalizedStringValue)
            {
                // A localized string is shown translated through the resource manager, not as its
                // raw key.
                return this.ResourceManager.GetString((value as LocalizedStringValue).Value);
            }
            // Formatting uses the current culture, so numeric display follows the host's regional
            // settings, for example 1.5 may appear as "1,5".
            return String.Format(CultureInfo.CurrentCulture, "{0}", value.BoxedValue);
        }
    }
}
