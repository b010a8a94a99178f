/*
 * Restores per-module persistent data from a byte buffer in either of two encodings, and gathers
 * current module data into an XML document through a resumable sequence.
 * SetPersistentDataAnyFormat packs the version and format numbers into one key and dispatches to
 * the older converter path or the XML reader, which hands each module's bytes to
 * CModuleInformation. Sequence_GetPersistentData first asks the running modules for their data in
 * a child sequence, then writes every module's bytes as one ApplicationModule element and returns
 * the document with the current version and format numbers. PreInitSetRequiredParts must be called
 * before Initialize, which checks that the collaborator is set.
 */
namespace BrinoLin.Components.DeviceApplicationServer.LifetimeServer.PersistenceManagement
{
	using System;
	using System.Collections;
	using System.Globalization;
	using System.IO;
	using System.Text;
	using System.Xml;
	using BrinoLin.Components.DeviceApplicationServer.ModuleInformation;
	using BrinoLin.Frameworks.PreCoDIATransferPersistence;
	using BrinoLin.Infrastructure.AsynchronousExecution;
	using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
	using BrinoLin.Infrastructure.DesignByContract;
	using BrinoLin.Infrastructure.Exceptions;

	#region CPersistenceManagement

	public class CPersistenceManagement
	{
		#region Required collaborators

		/// <summary>
		/// Source and sink of all module data; set only by PreInitSetRequiredParts.
		/// </summary>
		private CModuleInformation _ModuleInformation;

		#endregion

		public void PreInitSetRequiredParts(CModuleInformation ModuleInformation)
		{
			_ModuleInformation = ModuleInformation;
		}

		public void Initialize()
		{
			DbC.Require(this, _ModuleInformation != null, "collaborators not set");
		}

		///
		///<summary>set data to default data</summary>
		///
		public void SetDefaultData()
		{
			_ModuleInformation.SetDefaultDataForAllModules();
		}

		public void SetPersistentDataAnyFormat(byte[] data, int DataVersion, int DataFormat, IDictionary moduleAliases)
		{
			DbC.Require(this,
				DataVersion >= 0 && DataVersion < 0xffff && DataFormat >= 0 && DataFormat < 0xffff,
				"DataVersion or DataFormat out of expected range");

			// Version in the high 16 bits, format in the low 16; the range check keeps the shift
			// inside a positive int. Example: version 1, format 1 gives 65537; version 0, format 0
			// gives 0.
			int versionformat = (DataVersion << 16) + DataFormat;

			switch(versionformat)
			{
				case ((int)PersistenceVersion.preCoDIATransferFormat.DASDataEncodingVersion << 16) + (int)PersistenceVersion.preCoDIATransferFormat.DASDataEncodingFormat:
					SetPersistentDataPreCoDIATransferFormat(data);
					break;

				case ((int)PersistenceVersion.current.DASDataEncodingVersion << 16) + (int)PersistenceVersion.current.DASDataEncodingFormat:
					SetPersistentDataCurrentFormat(data, moduleAliases);
					break;

				default:
					DbC.Fail(this, "unknown persistence data version/format, Version=" + DataVersion + " Format=" + DataFormat);
					break;
			}
		}

		public void SetPersistentDataPreCoDIATransferFormat(byte[] data)
		{
			Converter converter = new Converter();

			// The converter decodes the whole buffer into per-module records before any module is
			// set.
			PreCoDIATransferPersistence pd = converter.FromByteArray(data);

			for (int i = 0; i < pd.PreCoDIAModulePersistence.Length; i++)
			{
				PreCoDIATransferPersistencePreCoDIAModulePersistence moduledata = pd.PreCoDIAModulePersistence[i];

				if (!_ModuleInformation.IsKnownModule(moduledata.CoDIAModuleName))
				{

					// Creation date, tool and source are added so the failure shows which upgrade
					// file held the unknown module.
					DbC.Fail(this,
						"data for unknown module in upgrade persistency: " +
						" ModuleName: " + moduledata.CoDIAModuleName +
						" created: " + pd.CreationDate +
						" from: " + pd.CreatorToolName +
						"(" + pd.CreatorToolVersion + ")" +
						" source: " + pd.DataSourceDescForError);
				}

				_ModuleInformation.SetPersistencyForModule(moduledata.CoDIAModuleName, moduledata.Data, moduledata.Version, moduledata.Format);
			}
		}


		#region enum ModuleDataXMLEncoding

		/// <summary>
		/// Member names are written as the Encoding attribute by ToString and read back with
		/// case-sensitive Enum.Parse, so renaming a member makes stored data unreadable.
		/// </summary>
		private enum  ModuleDataXMLEncoding
		{
			none,
			base64,
			binhex,
			nullData
		}

		#endregion

		/// <summary>
		/// The current DAS numbers are the ones returned with generated data, so output of
		/// Sequence_GetPersistentData feeds back into the current-format branch of
		/// SetPersistentDataAnyFormat.
		/// </summary>
		private static class PersistenceVersion
		{
			internal static class current
			{
				internal const string XMLFormatMainVersion = "1";
				internal const string XMLFormatSubVersion = "1";

				internal const int DASDataEncodingVersion = 1;
				internal const int DASDataEncodingFormat = 1;
			}

			internal static class preCoDIATransferFormat
			{
				internal const int DASDataEncodingVersion = 0;
				internal const int DASDataEncodingFormat = 0;
			}
		}

		////< private>/////////////////////////////////////////////////////////////////
		public void SetPersistentDataCurrentFormat(byte[] data, IDictionary moduleAliases)
		{
			try
			{
				using (MemoryStream stream = new MemoryStream(data, false))
				{
					// With the resolver set to null, no external entities or DTDs are fetched
					// while reading.
					XmlTextReader xr = new XmlTextReader(stream);
					xr.WhitespaceHandling = WhitespaceHandling.None;
					xr.XmlResolver = null;

					xr.Read(); // XMLDecl
					xr.Read(); // DocumentType (missing)

					// With whitespace skipped, the two reads above leave the reader on the root
					// element, which this checks.
					DbC.Assert(this, xr.Name == "DeviceApplicationPersistency", "unexpected tag");

					xr.ReadStartElement("DeviceApplicationPersistency"); // invalid after this line!

					xr.ReadStartElement("ApplicationModules");

					// Each pass consumes one ApplicationModule element, so the loop stops at the
					// closing ApplicationModules tag.
					while (xr.Name == "ApplicationModule")
					{
						DbC.Assert(this, xr.Name == "ApplicationModule", "unexpected tag");

						// All attributes are read while the reader is still on the start tag; the
						// content reads below move it away.
						string moduleName = xr.GetAttribute("Name");

						string encode = xr.GetAttribute("Encoding");
						ModuleDataXMLEncoding encoding = (ModuleDataXMLEncoding)Enum.Parse(typeof(ModuleDataXMLEncoding), encode, false);

						string origSize = xr.GetAttribute("OriginalSize");

						int moduleDataVersion = XmlConvert.ToInt32(xr.GetAttribute("DataEncodingVersion"));
						int moduleDataFormat =  XmlConvert.ToInt32(xr.GetAttribute("DataEncodingFormat"));

						bool IsNull = xr.GetAttribute("IsNull") == "true";

						// OriginalSize sets the exact byte count the content must fill; an
						// unparsable or missing value throws into the catch below.
						int sizeTotal = int.Parse(origSize);
						// Aliases map a stored module name to the name it is restored under.
						if (moduleAliases.Contains(moduleName)) moduleName = (string)moduleAliases[moduleName];

						byte[] moduleData = new byte[sizeTotal];
						int offset = 0;

						switch(encoding)
						{
							case ModuleDataXMLEncoding.base64:
							{
								// Decoding continues in chunks until the buffer is full or the
								// reader has left this element.
								while (xr.Name == "ApplicationModule" && offset < moduleData.Length) // hack
								{
									int sizeRead = xr.ReadBase64(moduleData, offset, moduleData.Length - offset);
									offset += sizeRead;
									xr.Read();
								}

								DbC.Assert(this, offset == moduleData.Length, "incorrect amount of data in persistency");
							}
								break;

							case ModuleDataXMLEncoding.binhex:
							{
								while (xr.Name == "ApplicationModule" && offset < moduleData.Length) // hack
								{
									int sizeRead = xr.ReadBinHex(moduleData, offset, moduleData.Length - offset);
									offset += sizeRead;
									xr.Read();
								}

								DbC.Assert(this, offset == moduleData.Length, "incorrect amount of data in persistency");
							}
								break;

							case ModuleDataXMLEncoding.none:
							{
								// An empty module has no text to read, so the whole element is
								// skipped.
								if (moduleData.Length == 0) xr.Skip();
								while (xr.Name == "ApplicationModule" && offset < moduleData.Length) // hack
								{
									string strData = xr.ReadString();
									// The text was written as CDATA of UTF-8 decoded bytes, so
									// encoding it again gives back the stored byte count.
									int byteCount = Encoding.UTF8.GetBytes(strData, 0, strData.Length, moduleData, offset);
									offset += byteCount;
									xr.Read();
								}

								DbC.Assert(this, offset == moduleData.Length, "incorrect amount of data in persistency");
							}
								break;

							case ModuleDataXMLEncoding.nullData:
							{
								DbC.Assert(this, IsNull, "persistence: missing attribute: IsNull");
								// Null is passed on to SetPersistencyForModule as the module's
								// data, distinct from an empty array.
								moduleData = null;
								xr.Read();
							}
								break;

							default:
								moduleData = null;
								DbC.Fail(this, "unknown RequiredEncoding: " + encoding);
								break;
						}
						// A module element without a Name attribute is read but not stored.
						if (moduleName != null) _ModuleInformation.SetPersistencyForModule(moduleName, moduleData, moduleDataVersion, moduleDataFormat);

						// Some encodings already move past the end tag; this consumes it only when
						// the reader is still on it.
						if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "ApplicationModule")
							xr.ReadEndElement();
					}

					xr.ReadEndElement(); // </ApplicationModules>
					xr.ReadEndElement(); // </DeviceApplicationPersistency>

					DbC.Assert(this, xr.ReadState == ReadState.EndOfFile, "garbage after data");

					xr.Close();

				}
			}
			catch(Exception exception)
			{
				// Any exception from parsing, conversion or the module setter ends here as a
				// contract failure carrying the original exception.
				DbC.Fail(this, "can not set persistent data", exception);
			}
		}

		/// <summary>
		/// Picks CDATA text when the bytes decode as UTF-8 with no control characters and no CDATA end sequence, otherwise
		/// base64; null data gives nullData. Binhex is never chosen.
		/// </summary>
		private ModuleDataXMLEncoding GetBestEncoding(byte[] Data)
			// only for this special encoding attempt
		{
			ModuleDataXMLEncoding encoding;

			// Base64 is the fallback whenever the text test below fails or throws.
			encoding = ModuleDataXMLEncoding.base64;

			if (Data == null) encoding = ModuleDataXMLEncoding.nullData;
			else
			{
				try
				{
					bool bin = false;
					// The second constructor argument makes invalid UTF-8 throw; the empty catch
					// then keeps base64. Example: the bytes of "abc" give none, while the same
					// bytes followed by a newline give base64 because the newline is a control
					// character.
					string strData = new UTF8Encoding(false, true).GetString(Data);

					for (int j = 0; j < strData.Length; j++) if (char.IsControl(strData, j))
					{
						bin = true;
						break;
					}

					if (strData.IndexOf("]]>", StringComparison.Ordinal) >= 0) bin = true;

					if (!bin) encoding = ModuleDataXMLEncoding.none;
				}
				catch {}
			}

			return encoding;
		}

		////< private>/////////////////////////////////////////////////////////////////
		private void Sequence_GetPersistentData_Impl_F181B96B(SequenceContext context)
		{
			// All locals are pushed onto the context when the method yields and popped in reverse
			// order on resume, so adding a local needs a matching push and pop.
			byte[] data = null;

			////<variable>
			MemoryStream stream = null;
			XmlTextWriter xw = null;
			////<variable>
			string[] moduleNames = null;
			////<variable>
			int i = 0;
			////<variable>
			string moduleName = null;
			////<variable>
			int dataVersion = 0;
			////<variable>
			int dataFormat = 0;
			////<variable>
			byte[] moduleData = null;
			////<variable>
			ModuleDataXMLEncoding encoding = ModuleDataXMLEncoding.base64;
			////<variable>
			int size = 0;
			////<variable>
			ModuleDataXMLEncoding enc = 0;
			////<variable>
			object[] collectedResults = null;

			#region coroutine description

///<$coroutine-description>
///
///<branch location="PersistenceManagement.cs:191" />
///<summary>
///
///<para>
///check for each module if in state runing or active and than call ModuleApplicationClient.RequestPersistency to ask the module to send currently persistency to the application server
///	from app server.GetpersistencData
///		initializierung of a - n
///		for each aktive und running component: ModuleApplicationClient.RequestPersistency(requestId)
///	from component.RequestPersistency:
///		... if state is runing or active:
///			wenn (in state runing) state = RequestPersistency
///			persistence = _ApplicationLogic.GetPersistence();
///			wenn state==RequestPersistency => state = runing
///			ApplicationClient.RequestPersistencyResponse(Exception, requestId, persistence)
///</para>
///</summary>
///
///<input>
///	-  
///</input>
///
///<result name="return-value">
///	-  
///</result>
///
///<internalvalues>
///	-  
///</internalvalues>
///
///<exception name="CoDIATimeoutException">
///	- at minimum one module doesn't response withing a time limit
///</exception>
///
///<see-also ref="LifetimeServer" />
///<see-also ref="CModuleInformation.GetPersistenceDataFromRunningModules" />
///<design reference="DeviceApplicationServer_Detail_LifetimeServer.doc" position="PersistenceManagement" />
///
///<state-chart>
///<start state="Sequence_GetPersistentData" />
///<exit state="!Sequence_GetPersistentData" />
///<transition from="Sequence_GetPersistentData" to="Sequence_GetPersistentData" event="start($component) [count($component/state&lt;&gt;&#39;active&#39;) = 0] / CallMethodSynchronous($component, RequestPersistency);" />
///<transition from="Sequence_GetPersistentData" to="Sequence_GetPersistentData" event="RequestPersistency($port) / component($port).state = &#39;PersistencyDataCollected&#39;" />
///<transition from="Sequence_GetPersistentData" to="Sequence_GetPersistentData" event="TimerElapsed($port, $timer) [$component/state&lt;&gt;&#39;PersistencyDataCollected&#39; &amp;&amp; $timer.message==&#39;PersistencyDataError&#39;] / SetOutError(&quot;PersistencyDataError&quot;);" />
///</state-chart>
///
///</$coroutine-description>
			#endregion
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionRunning;

			// Any position other than 0 is a resume, so the saved locals must be restored before
			// the switch.
			if (context.ExecutionPosition != 0)
			{
				collectedResults = (object[])context.PopObject();
				encoding = (ModuleDataXMLEncoding)context.PopObject();
				size = (int)context.PopObject();
				enc = (ModuleDataXMLEncoding)context.PopObject();
				moduleData = (byte[])context.PopObject();
				dataFormat = (int)context.PopObject();
				dataVersion = (int)context.PopObject();
				moduleName = (string)context.PopObject();
				i = (int)context.PopObject();
				moduleNames = (string[])context.PopObject();
				xw = (XmlTextWriter)context.PopObject();
				stream = (MemoryStream)context.PopObject();
				data = (byte[])context.PopObject();
			}

			// Only positions 0 and 1 exist; a higher position means the sequence has already
			// returned its result.
			if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

			switch(context.ExecutionPosition)
			{
				case 0:
					#region Leaf_PersistenceManagement
					//+F!L1:Leaf_PersistenceManagement:&quot;PersistenceManagement.cs&quot;:190:Coroutine-Request Collect:pos=0:visited=0:l=Collect:s=active:ns=active
					if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
						System.Diagnostics.Debugger.Break();

				
					// A child sequence asks each running module for its data and stores the
					// answers in ModuleInformation; the XML below reads from there.
					_ModuleInformation.Sequence_RequestPersistencyFromRunningModules(context.NewChild());
					context.Yield();
					// When a response must be awaited, the switch is left so the locals are pushed
					// and the method returns; a later call resumes at position 1.
					if (context.WaitForResponse(1)) break;

					context.BreakAfterYield = true;
					#endregion
					// Otherwise the response is already in and the generation step runs in this
					// same call.
					goto case 1;

				case 1:
					#region Leaf_GeneratePersistenceData
					//+F!L2:Leaf_GeneratePersistenceData:&quot;PersistenceManagement.cs&quot;:201:Coroutine:l=GeneratePersistenceData:s=active:ns=active
				
					if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
						System.Diagnostics.Debugger.Break();

				
					stream = new MemoryStream();
					xw = new XmlTextWriter(stream, Encoding.UTF8);
					xw.Formatting = Formatting.Indented;

					xw.WriteStartDocument();

					xw.WriteStartElement("DeviceApplicationPersistency");
					xw.WriteAttributeString("Version", PersistenceVersion.current.XMLFormatMainVersion);
					xw.WriteAttributeString("SubVersion", PersistenceVersion.current.XMLFormatSubVersion);

					xw.WriteStartElement("ApplicationModules");

					// Every known module is written, not just those that answered in the collect
					// step.
					moduleNames = _ModuleInformation.GetAllModuleNames();

					for (i = 0; i < moduleNames.Length; i++)
					{
						moduleName = moduleNames[i];
						moduleData = _ModuleInformation.GetPersistencyForModule(moduleName, out dataVersion, out dataFormat);
						enc = GetBestEncoding(moduleData);

						// A null module gets size 0 and the nullData encoding, which the reader
						// turns back into null.
						size = (moduleData == null) ? 0 : moduleData.Length;
						xw.WriteStartElement("ApplicationModule");
						xw.WriteAttributeString("Name", moduleName);
						xw.WriteAttributeString("Encoding", enc.ToString());
						xw.WriteAttributeString("OriginalSize", size.ToString(CultureInfo.InvariantCulture));

						xw.WriteAttributeString("DataEncodingVersion", dataVersion.ToString(CultureInfo.InvariantCulture));
						xw.WriteAttributeString("DataEncodingFormat", dataFormat.ToString(CultureInfo.InvariantCulture));
						encoding = enc;
						switch(encoding)
						{
							case ModuleDataXMLEncoding.base64:
								// Binhex is never picked by GetBestEncoding but is written here so
								// the reader's binhex branch has a matching writer.
								xw.WriteBase64(moduleData, 0, moduleData.Length);
								break;

							case ModuleDataXMLEncoding.binhex:
								xw.WriteBinHex(moduleData, 0, moduleData.Length);
								break;

							case ModuleDataXMLEncoding.none:
								xw.WriteCData(Encoding.UTF8.GetString(moduleData, 0, moduleData.Length));
								break;

							case ModuleDataXMLEncoding.nullData:
								// Null data has no content, only this attribute, which the reader
								// requires for nullData.
								xw.WriteAttributeString("IsNull", "true");
								break;

							default:
								DbC.Fail(this, "unknown RequiredEncoding: " + encoding);
								break;
						}
						xw.WriteEndElement();
					}

					xw.WriteEndElement();

					xw.WriteEndElement();
					xw.WriteEndDocument();
					// Closing the writer flushes all pending output into the stream before its
					// bytes are taken.
					xw.Close();
					#endregion
					#region Leaf_FinishPersistenceData
					//+F!L3:Leaf_FinishPersistenceData:&quot;PersistenceManagement.cs&quot;:243:Leaf:l=FinishPersistenceData:s=active:ns=active
					data = stream.ToArray();
					// ToArray was called before this Close, and MemoryStream.ToArray also works
					// after a close.
					stream.Close();

					// The result array is the document bytes followed by the current version and
					// format numbers.
					collectedResults = new object[] { data, PersistenceVersion.current.DASDataEncodingVersion, PersistenceVersion.current.DASDataEncodingFormat };
					context.SetSequenceResult(CoDIAException.Success, collectedResults);
					#endregion
					context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionFinished;
					return;
			}

			context.PushObject(data);
			context.PushObject(stream);
			context.PushObject(xw);
			context.PushObject(moduleNames);
			context.PushObject(i);
			context.PushObject(moduleName);
			context.PushObject(dataVersion);
			context.PushObject(dataFormat);
			context.PushObject(moduleData);
			context.PushObject(encoding);
			context.PushObject(size);
			context.PushObject(enc);
			context.PushObject(collectedResults);
		}

		[SequenceImplementationFound]private void Sequence_GetPersistentData_Proxy_F181B96B(SequenceContext context) {
			object[] collectedParams = context.SequenceParameters;
			Sequence_GetPersistentData_Impl_F181B96B(context);
		}

		internal void Sequence_GetPersistentData(SequenceContext context) {
		    // The proxy wraps the implementation so the coroutine runner can call it by delegate.
		    SequenceFunction func = new SequenceFunction(this.Sequence_GetPersistentData_Proxy_F181B96B);

		    if (context == null)
		        context = new SequenceContext();

		    if (context.IsDisposed())
		        throw new ObjectDisposedException(
		            "SequenceContext",
		            "Sequence execution is already finished and SequenceContext object is disposed. " +
		            "Re-create the SequenceContext object or set it to null to start sequence again."
		        );

		    context.ContextInformation.SequenceFunction = func;
		    object[] collectedParams = new object[]{};
		    // The sequence takes no parameters, so an empty array is passed.
		    CoRoutine.ExecuteSequence(context, collectedParams);
		}
		
	}

	#endregion

}
