using System;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;

namespace PWID.Enumerations
{
/// <summary>
/// Window display typ.
/// </summary>
public enum QuaneVelEnumWindowDisplayTyp
{
	/// <summary>
	/// The values are written out so each name keeps its number. Renumbering changes the meaning of
	/// any integer already cast to or from this enum, so add new members with new numbers rather
	/// than reusing or shifting old ones.
	/// </summary>
	ID_STANDARD = 0,
	ID_MODAL_FIXEDBORDER = 1,
	ID_MODAL_SIZINGBORDER = 2,
	ID_DOCKABLE = 3,
	ID_FULLSCREEN = 4,
	ID_EMBEDDED_FULLSCREEN = 5,
	ID_APPLICATION = 6,
	ID_STANDARD_ENTIRE_PROJECT = 7,

	// The same values under the names the callers use.
	Standard = ID_STANDARD,
	Modal = ID_MODAL_FIXEDBORDER,
	MODAL = ID_MODAL_FIXEDBORDER,
	ModalWindowScalable = ID_MODAL_SIZINGBORDER,
	Sizable = ID_MODAL_SIZINGBORDER,
	WindowAppType_Executable = ID_APPLICATION,
	// The display type a window gets when its source gives none.
	OnScreen = ID_STANDARD,
	ContentModeless = ID_STANDARD,

	// Display types whose value the code does not show get values of their own.
	ApplicationModal = 8,
	MainApplicationModal = 9,
	MessageBox = 10,
	NotModalVisible = 11,
	TabWindow = 12,
	Window = 13,
}

/// <summary>
/// Defines the window state of the window.
/// </summary>
public enum QuaneVelEnumWindowState
{
	/// <summary>
	/// These members have no explicit values, so they are numbered from 0 in declaration order.
	/// Inserting or reordering a member shifts the numbers of the ones after it.
	/// </summary>
	Normal,
	Minimized,
	Maximized,
}

/// <summary>
/// Window container typ.
/// </summary>
public enum QuaneVelEnumWindowTyp
{
	/// <summary>
	/// These are numbered implicitly from 0 in declaration order. Append new container types at the
	/// end so existing numeric values keep their meaning.
	/// </summary>
	ID_WINDOW_MDI,
	ID_WINDOW_MODAL,
	ID_WINDOW_APPLICATION,
	ID_WINDOW_PROGRESS,

	// The progress windows report these names.
	NonModal = ID_WINDOW_PROGRESS,
	ModalityLess = ID_WINDOW_PROGRESS,

	// Container types whose value the code does not show get values of their own.
	Undefined,
	Dtm,
}
}

namespace PWID.Interfaces
{
/// <summary>
/// Interface to descripe a QuaneVel device environment action provider.
/// </summary>
public interface IQuaneVelAction
{
	/// <summary>
	/// Creates a new project.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	/// <param name="mode">The transaction mode.</param>
	/// <returns>Returns an interface to track the status of the action.</returns>
	IAsyncResult BeginNewProject(String invokeid, String name, QuaneVelEnumSaveMode mode, AsyncCallback callback, object state);

	/// <summary>
	/// Creates a new project.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	/// <param name="mode">The transaction mode.</param>
	/// <returns>Returns an interface to track the status of the action.</returns>
	IAsyncResult BeginNewProject(String invokeid, String name, QuaneVelEnumSaveMode mode, QuaneVelEnumErrorMode errormode, AsyncCallback callback, object state);

	/// <summary>
	/// Query the current status of an async operation.
	/// </summary>
	/// <param name="asyncResult">The interface to track the status of the action.</param>
	bool EndNewProject(IAsyncResult asyncResult);

	/// <summary>
	/// This event occurs before a project was create.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.Action"/> interface.
	/// </remarks>
	event EventHandler<QuaneVelEventBeforeActionProjectArgs> BeforeNewProjectEvent;

	/// <summary>
	/// This event occurs after a project was create.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.Action"/> interface.
	/// </remarks>
	event EventHandler<QuaneVelEventActionProjectArgs> NewProjectEvent;

	/// <summary>
	/// Opens a existing project.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	/// <param name="mode">The transaction mode.</param>
	/// <returns>Returns an interface to track the status of the action.</returns>
	IAsyncResult BeginOpenProject(String invokeid, String name, QuaneVelEnumSaveMode mode, AsyncCallback callback = null, object state = null);

	/// <summary>
	/// Opens a existing project.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	/// <param name="mode">The transaction mode.</param>
	/// <returns>Returns an interface to track the status of the action.</returns>
	IAsyncResult BeginOpenProject(String invokeid, String name, QuaneVelEnumSaveMode mode, QuaneVelEnumErrorMode errormode, AsyncCallback callback, object state);

	/// <summary>
	/// Query the current status of an async operation.
	/// </summary>
	/// <param name="asyncResult">The interface to track the status of the action.</param>
	bool EndOpenProject(IAsyncResult asyncResult);

	/// <summary>
	/// Opens a existing parameterizationtemplate, please see here for <see cref="https://confluence.fdt-jip.eu/display/FdtInformation/Parametrierung%2EOpenFdtTemplateAsync"/>.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	/// <param name="mode">The transaction mode.</param>
	/// <returns>Returns an interface to track the status of the action.</returns>
	IAsyncResult BeginOpenTemplate(String invokeid, String name, QuaneVelEnumSaveMode mode, AsyncCallback callback = null, object state = null);

	/// <summary>
	/// Query the current status of an async operation.
	/// </summary>
	/// <param name="asyncResult">The interface to track the status of the action.</param>
	bool EndOpenTemplate(IAsyncResult asyncResult);

	/// <summary>
	/// This event occurs before a project was opened.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.Action"/> interface.
	/// </remarks>
	event EventHandler<QuaneVelEventBeforeActionProjectArgs> BeforeOpenProjectEvent;

	/// <summary>
	/// This event occurs after a project was opened.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.Action"/> interface.
	/// </remarks>
	event EventHandler<QuaneVelEventActionProjectArgs> OpenProjectEvent;

	/// <summary>
	/// Saves the current project under the same or another name.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	/// <returns>Returns an interface to track the status of the action.</returns>
	IAsyncResult BeginSaveProject(String invokeid, String name, bool safecopy, AsyncCallback callback, object state);

	/// <summary>
	/// Query the current status of an async operation.
	/// </summary>
	/// <param name="asyncResult">The interface to track the status of the action.</param>
	bool EndSaveProject(IAsyncResult asyncResult);

	/// <summary>
	/// Saves the parameterizationtemplate, please see here for <see cref="https://confluence.fdt-jip.eu/display/FdtInformation/Parametrierung%2ESaveFdtTemplateAsync"/>.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	/// <returns>Returns an interface to track the status of the action.</returns>
	IAsyncResult BeginSaveTemplate(String invokeid, String name, AsyncCallback callback, object state);

	/// <summary>
	/// Query the current status of an async operation.
	/// </summary>
	/// <param name="asyncResult">The interface to track the status of the action.</param>
	bool EndSaveTemplate(IAsyncResult asyncResult);

	/// <summary>
	/// This event occurs before a project was saved.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.Action"/> interface.
	/// </remarks>
	event EventHandler<QuaneVelEventBeforeActionProjectSaveArgs> BeforeSaveProjectEvent;

	/// <summary>
	/// This event occurs after a project was saved.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.Action"/> interface.
	/// </remarks>
	event EventHandler<QuaneVelEventActionProjectSaveArgs> SaveProjectEvent;

	/// <summary>
	/// Scan the device catalogue for new device types.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	/// <returns>Returns an interface to track the status of the action.</returns>
	IAsyncResult BeginScanDeviceCatalogue(String invokeid, AsyncCallback callback, object state);

	/// <summary>
	/// Scan the device catalogue for new device types.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	/// <returns>Returns an interface to track the status of the action.</returns>
	IAsyncResult BeginScanDeviceCatalogue(String invokeid, System.Threading.CancellationToken canceltoken, AsyncCallback callback, object state);

	/// <summary>
	/// Query the current status of an async operation.
	/// </summary>
	/// <param name="asyncResult">The interface to track the status of the action.</param>
	bool EndScanDeviceCatalogue(IAsyncResult asyncResult);

	/// <summary>
	/// This event occurs if the ECI must validate the the preparation of device catalogue scan.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.Action"/> interface.
	/// </remarks>
	event EventHandler<QuaneVelEventCancelBaseArgs> ScanDeviceCatalogueValidEvent;

	/// <summary>
	/// This event occurs before the environment has scanned the device catalogue for new device types.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.Action"/> interface.
	/// </remarks>
	event EventHandler<QuaneVelEventBeforeActionBaseArgs> BeforeScanDeviceCatalogueEvent;

	/// <summary>
	/// This event occurs after the environment has scanned the device catalogue for new device types.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.Action"/> interface.
	/// </remarks>
	event EventHandler<QuaneVelEventActionBaseArgs> ScanDeviceCatalogueEvent;

	/// <summary>
	/// Removes the save copy of the current project.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	/// <returns>Returns an interface to track the status of the action.</returns>
	IAsyncResult BeginKillSaveCopy(String invokeid, String name, AsyncCallback callback, object state);

	/// <summary>
	/// Query the current status of an async operation.
	/// </summary>
	/// <param name="asyncResult">The interface to track the status of the action.</param>
	bool EndKillSaveCopy(IAsyncResult asyncResult);

	/// <summary>
	/// This event occurs after a Save Prozess has finished.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.Action"/> interface.
	/// </remarks>
	event EventHandler<QuaneVelEventActionProjectArgs> KillSaveCopyEvent;
}

/// <summary>
/// Interface to descripe a QuaneVel device environment action provider 2.
/// </summary>
public interface IQuaneVelAction2 : IQuaneVelAction
{
	/// <summary>
	/// This event occurs after a project was opened.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.Action"/> interface.
	/// </remarks>
	event EventHandler<QuaneVelEventActionProjectArgs> OpenTemplateEvent;

	/// <summary>
	/// Scan the device catalogue for new device types.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	/// <param name="dtmid">The DTM ID</param>
	/// <returns>Returns an interface to track the status of the action.</returns>
	IAsyncResult BeginScanDeviceCatalogue(String invokeid, System.Threading.CancellationToken canceltoken, string dtmid, AsyncCallback callback, object state);
}

/// <summary>
/// Interface to describe the kernel on client site.
/// </summary>
public interface IQuaneVelAddinKernel : IQuaneVelDescriptor
{
	/// <summary>
	/// Fetch the menu data in an async context.
	/// </summary>
	IAsyncResult BeginGetMenu(PWID.Enumerations.QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node, AsyncCallback callback = null, object state = null);

	/// <summary>
	/// Query the menu fetch process.
	/// </summary>
	System.Collections.ObjectModel.ReadOnlyCollection<PWID.Classes.QuaneVelMenuItem> EndGetMenu(IAsyncResult asyncResult);

	/// <summary>
	/// Notifies QuaneVel System on start that a new project was loaded.
	/// </summary>
	IAsyncResult BeginInitialise(IQuaneVelUIKernel kernel, AsyncCallback callback, object state);

	/// <summary>
	/// Query the process that notifies QuaneVel System on start that a new project was loaded.
	/// </summary>
	bool EndInitialise(IAsyncResult asyncResult);

	/// <summary>
	/// A numeric language ID.
	/// <remarks>Set by call of <seealso cref="BeginSetLanguage"/>.</remarks>
	/// </summary>
	int Language { get; }

	/// <summary>
	/// This event occurs if a DTM has changed the IAddinKernel Menu.
	/// </summary>
	event EventHandler<QuaneVelEventMenuChangedArgs> MenuChangedEvent;

	/// <summary>
	/// Notifies QuaneVel System if the user has changed the used language.
	/// <remarks>The client will handle the call from QuaneVel over the <see cref="IQuaneVelControl"/> interface assincron.</remarks>
	/// </summary>
	IAsyncResult BeginSetLanguage(int languageid, AsyncCallback callback, object state);

	/// <summary>
	/// Query the process that notifies QuaneVel System language is changed.
	/// </summary>
	bool EndSetLanguage(IAsyncResult asyncResult);

	/// <summary>
	/// Instantiates the user interface (windows or control).
	/// </summary>
	/// <returns>Reference Id.</returns>
	IAsyncResult BeginStartApplication(QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state);

	/// <summary>
	/// Query the statuts of the instantiates the user interface (windows or control) process.
	/// </summary>
	/// <returns>Reference Id.</returns>
	string EndStartApplication(IAsyncResult asyncResult);

	/// <summary>
	/// Close application.
	/// </summary>
	IAsyncResult BeginTerminateApplication(string refid, AsyncCallback callback, object state);

	/// <summary>
	/// Query the close application process.
	/// </summary>
	bool EndTerminateApplication(IAsyncResult asyncResult);

	/// <summary>
	/// Typ of the DTM.
	/// </summary>
	QuaneVelEnumAddinTyp AddinTyp { get; }

	/// <summary>
	/// Unloads the DTM from system resources.
	/// </summary>
	IAsyncResult BeginUnload(AsyncCallback callback, object state);

	/// <summary>
	/// Query the process that unloads the DTM from system resources.
	/// </summary>
	bool EndUnload(IAsyncResult asyncResult);
}

/// <summary>
/// Interface to describe a critical action provider.
/// </summary>
public interface IQuaneVelAsyncActionProvider : IQuaneVelDescriptor
{
	/// <summary>
	/// Run the critical job.
	/// </summary>
	IAsyncResult BeginStartAction(AsyncCallback callback, Object state);

	/// <summary>
	/// Query the running job.
	/// </summary>
	bool EndStartAction(IAsyncResult asyncResult);

	/// <summary>
	/// Cancel the running job.
	/// </summary>
	void CancelAction(IAsyncResult asyncResult);

	/// <summary>
	/// This is the caption for the job, read from the provider.
	/// </summary>
	String Caption { get; }

	/// <summary>
	/// This carries messages from the running job while BeginStartAction is in progress.
	/// </summary>
	event EventHandler<QuaneVelEventMessageArgs> MessageEvent;
}

/// <summary>
/// Status of an async action.
/// </summary>
public interface IQuaneVelAsyncResult : IAsyncResult
{
	/// <summary>
	/// Read this before calling RequestCancel. The interface offers cancellation on every result,
	/// but this flag says whether this particular operation accepts it.
	/// </summary>
	bool CanBeCanceled { get; }
	/// <summary>
	/// This is the flag a long-running operation polls. It reports that cancellation was asked for,
	/// not that the operation has already stopped.
	/// </summary>
	bool IsCancellationRequested { get; }
	/// <summary>
	/// The bool result lets the caller tell an accepted request from a refused one. A false result
	/// leaves the operation running.
	/// </summary>
	bool RequestCancel();
	/// <summary>
	/// This uses CancelEventHandler, so its CancelEventArgs carries a Cancel flag that a handler
	/// can set.
	/// </summary>
	event System.ComponentModel.CancelEventHandler Cancel;
}

/// <summary>
/// Interface to describe the device catalog environment node.
/// </summary>
public interface IQuaneVelCatalogue : IQuaneVelNodePersistentData
{
	/// <summary>
	/// Current catalog collection.
	/// </summary>
	System.Collections.ObjectModel.ReadOnlyCollection<IQuaneVelCatalogueNode> Collection { get; }
}

/// <summary>
/// Interface to describe a device environment catalog node.
/// </summary>
public interface IQuaneVelCatalogueNode : IQuaneVelDescriptor, IQuaneVelNodePersistentData
{
	/// <summary>
	/// Use on first if the QuaneVel System was save into a other OEM approach.
	/// </summary>
	bool Changed { get; }

	/// <summary>
	/// This event ocourres only if the old devices should be converted bevor the first access on a concrated device and approach.
	/// </summary>
	[Obsolete("Will be never thrown", false)]
	event EventHandler<QuaneVelEventBaseArgs> ChangedEvent;

	/// <summary>
	/// This is a text description, separate from Name and from the vendor-defined Vendor.
	/// </summary>
	String Description { get; }

	/// <summary>
	/// This is a Bitmap, kept apart from the Icon property below. The two images are exposed
	/// separately, so callers choose which one suits their display.
	/// </summary>
	System.Drawing.Bitmap DeviceBitmap { get; }

	/// <summary>
	/// This is typed only as IQuaneVelDescriptor. A caller needs a cast to reach any richer
	/// interface on it.
	/// </summary>
	IQuaneVelDescriptor DeviceObject { get; }

	/// <summary>
	/// The device type is identified by this ID together with DeviceTypeVersion. The DTM is
	/// identified separately by DTMId and DTMVersion.
	/// </summary>
	String DeviceTypeId { get; }

	String FDTDeviceType { get; }

	/// <summary>
	/// Versions and their dates are exposed as strings. Comparing them as text does not give
	/// numeric or chronological order.
	/// </summary>
	String DeviceTypeVersion { get; }

	/// <summary>
	/// This date is a string, not a DateTime. It must be parsed before use in any date comparison.
	/// </summary>
	String DeviceTypeVersionDate { get; }

	/// <summary>
	/// This is the version of the DTM itself, independent of DeviceTypeVersion.
	/// </summary>
	String DTMVersion { get; }

	/// <summary>
	/// This date is a string, like DeviceTypeVersionDate.
	/// </summary>
	String DTMVersionDate { get; }

	/// <summary>
	/// This identifies the DTM. The same ID can be passed to the
	/// IQuaneVelAction2.BeginScanDeviceCatalogue overload that takes a dtmid.
	/// </summary>
	String DTMId { get; }

	/// <summary>
	/// This is the catalogue group the node is listed under.
	/// </summary>
	String Group { get; }

	/// <summary>
	/// The icon that QuaneVel should be shown for the node.
	/// </summary>
	/// <value>The icon.</value>
	System.Drawing.Icon Icon { get; }

	/// <summary>
	/// This is the display name. IQuaneVelCatalogueNode4 adds AlternativeName beside it.
	/// </summary>
	String Name { get; }

	/// <summary>
	/// Flags the node as private. Its effect is decided by the environment, not by this interface.
	/// </summary>
	bool PrivateNode { get; }

	/// <summary>
	/// This is the ProgId, kept beside DTMId because the two are different identifiers.
	/// </summary>
	String ProgId { get; }

	/// <summary>
	/// This is the root path of the DTM files.
	/// </summary>
	String DtmRootPath { get; }

	/// <summary>
	/// These are the protocols the device needs from its parent. SupportedProtocols lists the ones
	/// it offers to children.
	/// </summary>
	System.Collections.ObjectModel.ReadOnlyCollection<QuaneVelProtocol> RequiredProtocols { get; }

	/// <summary>
	/// The change is asynchronous. Visible reflects it only after EndSetVisible completes, and
	/// VisibleEvent is the event to watch, because SetVisibleEvent is marked obsolete as an error.
	/// </summary>
	IAsyncResult BeginSetVisible(String invokeid, bool visible, AsyncCallback callback, object state);

	/// <summary>
	/// Pass the IAsyncResult returned by BeginSetVisible. The bool reports whether the visibility
	/// change was applied.
	/// </summary>
	bool EndSetVisible(IAsyncResult asyncResult);

	/// <summary>
	/// This event ocourres if the visibility states is changed.
	/// </summary>
	[Obsolete("Will be never thrown", true)]
	event EventHandler<QuaneVelEventActionBaseArgs> SetVisibleEvent;

	/// <summary>
	/// The version of FDT specification used for device development.
	/// </summary>
	String SpecVersion { get; }

	/// <summary>
	/// These are the protocols the device offers. Compare them with another node's
	/// RequiredProtocols to decide whether it can be placed below this one.
	/// </summary>
	System.Collections.ObjectModel.ReadOnlyCollection<QuaneVelProtocol> SupportedProtocols { get; }

	/// <summary>
	/// Returns whether this device supports the given use case.
	/// </summary>
	bool UseCaseSupported(QuaneVelEnumDeviceUseCase usecase);

	/// <summary>
	/// A human readable vendor name, defined by the device manufacturer.
	/// </summary>
	String Vendor { get; }

	/// <summary>
	/// Defines if the node should be shown or not.
	/// </summary>
	/// <value>Visible or hidden.</value>
	bool Visible { get; }

	/// <summary>
	/// This event ocourres if the visibility states is changed.
	/// </summary>
	event EventHandler<QuaneVelEventBaseArgs> VisibleEvent;
}

/// <summary>
/// Interface 2 to describe a device environment catalog node
/// </summary>
public interface IQuaneVelCatalogueNode2 : IQuaneVelCatalogueNode
{
	/// <summary>
	/// True if the <see cref="IQuaneVelCatalogueNode"/> instanz are available.
	/// </summary>
	bool Available { get; }

	/// <summary>
	/// Last added time this <see cref="IQuaneVelCatalogueNode"/> node.
	/// </summary>
	DateTime? LastAdded { get; }
}

/// <summary>
/// Interface 3 to describe a device environment catalog node
/// </summary>
public interface IQuaneVelCatalogueNode3 : IQuaneVelCatalogueNode2
{
	/// <summary>
	/// A accossiated <see cref="IQuaneVelUpdatePackage"/> item.
	/// </summary>
	IQuaneVelUpdatePackage UpdatePackage { get; }

	/// <summary>
	/// True if the catalognode insert to the <see cref="IQuaneVelProjectNode"/> tree, otherwise false.
	/// </summary>
	bool IsValidParentNode(IQuaneVelProjectNode2 projnod);
}

/// <summary>
/// Interface 4 to describe a device environment catalog node
/// </summary>
public interface IQuaneVelCatalogueNode4 : IQuaneVelCatalogueNode3
{
	/// <summary>
	/// This is an extra display name, besides Name.
	/// </summary>
	string AlternativeName { get; }
	/// <summary>
	/// Lists the other versions of this catalogue entry that are not active. They are typed as
	/// IQuaneVelCatalogueNode4, so they expose the same members as this one.
	/// </summary>
	System.Collections.ObjectModel.ReadOnlyCollection<IQuaneVelCatalogueNode4> InactiveVersionList { get; }
	/// <summary>
	/// Points to the active version of this catalogue entry. It is typed as
	/// IQuaneVelCatalogueNode4, so it offers the same version members.
	/// </summary>
	IQuaneVelCatalogueNode4 ActiveVersion { get; }
}

/// <summary>
/// Finder structure to read out additional data of a catalogue node
/// </summary>
public interface IQuaneVelCatalogueNodeInfo
{
	/// <summary>
	/// A string that specifies the internal document format used by the device.
	/// </summary>
	string ClassificationDomain { get; }

	/// <summary>
	/// Describes the classification of the device in user readable form.
	/// </summary>
	System.Collections.ObjectModel.ReadOnlyCollection<QuaneVelClassification> Classifications { get; }

	/// <summary>
	/// The currently selected version of the available datasetformats.
	/// </summary>
	QuaneVelDatasetFormat CurrentDatasetFormat { get; }

	/// <summary>
	/// Version objects of the referenced Dataset Format.
	/// </summary>
	System.Collections.ObjectModel.ReadOnlyCollection<QuaneVelDatasetFormat> DataSetFormats { get; }

	/// <summary>
	/// Version objects of the referenced Device Variants.
	/// </summary>
	System.Collections.ObjectModel.ReadOnlyCollection<QuaneVelDeviceVariant> DeviceVariants { get; }

	/// <summary>
	/// References to documents representing additional device information.
	/// </summary>
	System.Collections.ObjectModel.ReadOnlyCollection<QuaneVelDocument> Documents { get; }

	/// <summary>
	/// Identification information which may not be available for all devices.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	IAsyncResult BeginGetIdentificationInformation(String invokeid, string protocollid, AsyncCallback callback, object state);

	/// <summary>
	/// Collect the data.
	/// </summary>
	object EndGetIdentificationInformation(IAsyncResult asyncResult);

	/// <summary>
	/// This event occurs when information for a device catalog node is requested from the EnvironmentInfo.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.Action2"/> interface.
	/// </remarks>
	event EventHandler<QuaneVelEventActionIdentificationInformationArgs> GetIdentificationInformationEvent;

	/// <summary>
	/// A collection of protocols supported by the device to be searchable by an ECI.
	/// </summary>
	System.Collections.ObjectModel.ReadOnlyCollection<QuaneVelProtocol> SupportedScanProtocols { get; }
}

/// <summary>
/// Interface to descripe the device environment clipboard.
/// </summary>
public interface IQuaneVelClipboard : IQuaneVelDescriptor
{
	/// <summary>
	/// Copy a <see cref="IQuaneVelProjectNode"/> into the clipboard.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	IAsyncResult BeginAddProjectNode(String invokeid, IQuaneVelProjectNode projectnode, AsyncCallback callback, object state);

	/// <summary>
	/// Query the action for copy a <see cref="IQuaneVelProjectNode"/> into the clipboard.
	/// </summary>
	String EndAddProjectNode(IAsyncResult asyncResult);

	/// <summary>
	/// This event occurs before a project node is copy into the clipboard.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.Clipboard"/> interface.
	/// <para>see : <seealso cref="IQuaneVelClipboard.Collection"/>, <seealso cref="IQuaneVelClipboardNode.Children"/>, <seealso cref="IQuaneVelClipboardNode.Parents"/></para>
	/// </remarks>
	event EventHandler<QuaneVelEventActionClipboardNodeArgs> AddClipboardNodeEvent;

	/// <summary>
	/// Clear the clipboard.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	IAsyncResult BeginClear(String invokeid, AsyncCallback callback, object state);

	/// <summary>
	/// Query the action for clear the clipboard.
	/// </summary>
	bool EndClear(IAsyncResult asyncResult);

	/// <summary>
	/// This event occurs before the content of the clipboard is cleared.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.Clipboard"/> interface.
	/// <para>see : <seealso cref="IQuaneVelClipboard.Collection"/>, <seealso cref="IQuaneVelClipboardNode.Children"/>, <seealso cref="IQuaneVelClipboardNode.Parents"/></para>
	/// </remarks>
	event EventHandler<QuaneVelEventActionBaseArgs> ClearEvent;

	/// <summary>
	/// Current clipboard collection.
	/// </summary>
	/// <value>A list of project tree nodes.</value>
	System.Collections.ObjectModel.ReadOnlyCollection<IQuaneVelClipboardNode> Collection { get; }

	/// <summary>
	/// Find a project node into the clipboard.
	/// </summary>
	IQuaneVelClipboardNode GetClipboardNode(String id);

	/// <summary>
	/// Find a project node by tagname into the clipboard.
	/// </summary>
	/// <seealso cref="IQuaneVelClipboardNode.Tagname"/>
	System.Collections.ObjectModel.ReadOnlyCollection<IQuaneVelClipboardNode> GetClipboardtNodeByTag(String tagname);
}

/// <summary>
/// Interface to descripe a clipboard node.
/// </summary>
public interface IQuaneVelClipboardNode : IQuaneVelDescriptor
{
	/// <summary>
	/// This is the address of the node as text.
	/// </summary>
	String Address { get; }

	/// <summary>
	/// The caption is the place holder for the device nodes tag name, its maximum length is 32 characters.
	/// </summary>
	String Caption { get; }

	/// <summary>
	/// This event occurs if the caption is changed, only current use by QuaneVel.
	/// </summary>
	event EventHandler<QuaneVelEventBaseArgs> CaptionEvent;

	/// <summary>
	/// The catalogue node source object of this instance.
	/// </summary>
	IQuaneVelCatalogueNode CatalogueObject { get; }

	/// <summary>
	/// A collection of child nodes.
	/// </summary>
	/// <value>Device tree nodes.</value>
	System.Collections.ObjectModel.ReadOnlyCollection<IQuaneVelClipboardNode> Children { get; }

	/// <summary>
	/// Comments for the project node.
	/// <remarks><Remark>Use on your own.</Remark></remarks>
	/// </summary>
	String Comment { get; }

	/// <summary>
	/// Creation time of this node.
	/// </summary>
	DateTime CreationDate { get; }

	/// <summary>
	/// This is the device name, separate from Caption, which holds the tag name limited to 32
	/// characters.
	/// </summary>
	String DeviceName { get; }

	/// <summary>
	/// The icon that QuaneVel should be shown for the node.
	/// </summary>
	/// <value>The icon.</value>
	System.Drawing.Icon Icon { get; }

	/// <summary>
	/// A collection of parents, that are not equal to the current project node.
	/// </summary>
	/// <value>Device tree nodes.</value>
	System.Collections.ObjectModel.ReadOnlyCollection<IQuaneVelClipboardNode> Parents { get; }

	/// <summary>
	/// The container of item.
	/// </summary>
	IQuaneVelPersistentDataItem PersistentData { get; }

	/// <summary>
	/// The tagname is the place holder for the device nodes tag name, its maximum length is 254 characters.
	/// <remarks><Remark>Use on your own.</Remark></remarks>
	/// </summary>
	String Tagname { get; }

	/// <summary>
	/// Says which kind of project node was copied. Check it before treating the node as a device.
	/// </summary>
	QuaneVelEnumProjectNodeTyp NodeTyp { get; }

	/// <summary>
	/// This is the visibility state of the node.
	/// </summary>
	bool Visible { get; }
}

/// <summary>
/// Interface to descripe a configuration window action provider.
/// </summary>
public interface IQuaneVelControl : IQuaneVelDescriptor
{
	/// <summary>
	/// Instantiate the configuration window.
	/// </summary>
	IAsyncResult BeginInitialise(IQuaneVelWindow wnd, IQuaneVelDescriptor srcobj, PWID.Enumerations.QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback = null, object state = null);

	/// <summary>
	/// Query the instance process of the configuration window.
	/// </summary>
	bool EndInitialise(IAsyncResult asyncResult);

	/// <summary>
	/// Return the current ID of the used language.
	/// </summary>
	int Language { get; }

	/// <summary>
	/// Notify the configurationwindow that the language is changed.
	/// </summary>
	IAsyncResult BeginSetLanguage(int languageid, AsyncCallback callback, object state);

	/// <summary>
	/// Query the process that notifies QuaneVel System language is changed.
	/// </summary>
	bool EndSetLanguage(IAsyncResult asyncResult);

	/// <summary>
	/// Unload the configuration window.
	/// </summary>
	IAsyncResult BeginUnload(AsyncCallback callback, object state);

	/// <summary>
	/// Query the process that unloads the configuration window.
	/// </summary>
	bool EndUnload(IAsyncResult asyncResult);

	/// <summary>
	/// Returns the preferred size of the user interface.
	/// </summary>
	System.Drawing.Size StandardSize { get; }

	/// <summary>
	/// This event occurs when the preferred size of the user interface has changed.
	/// </summary>
	event EventHandler<QuaneVelEventBaseArgs> StandardSizeChanged;
}

/// <summary>
/// Interface 1 to descripe a configuration window action provider.
/// </summary>
public interface IQuaneVelControl1 : IQuaneVelControl
{
	/// <summary>
	/// This event occurs if the configuration window requests to be unloaded.
	/// </summary>
	event EventHandler<QuaneVelEventCancelBaseArgs> RequestUnloadEvent;

	/// <summary>
	/// Shows or make it visible.
	/// </summary>
	IAsyncResult BeginShow(AsyncCallback callback, object state);

	/// <summary>
	/// Request of the configuration window shows operation.
	/// </summary>
	void EndShow(IAsyncResult asyncResult);
}

/// <summary>
/// Interface 2 to descripe a configuration window action provider.
/// </summary>
public interface IQuaneVelControl2 : IQuaneVelControl1
{
	/// <summary>
	/// True if the window can shown with its preferences, otherwise false to take the default settings.
	/// </summary>
	bool RestoreModalWindowPosition { get; }

	/// <summary>
	/// This is the user interface type of this window. It has the same enum type as the typ
	/// parameter of BeginInitialise.
	/// </summary>
	QuaneVelEnumUserinterfaceType UiTyp { get; }

	/// <summary>
	/// This is the extra type information that goes with UiTyp, in the same form as the typinfo
	/// string passed to BeginInitialise.
	/// </summary>
	string UiTypInfo { get; }
}

/// <summary>
/// Interface to describe the user interface settings.
/// </summary>
public interface IQuaneVelControlInformation
{
	/// <summary>
	/// Fetch the user interface settings, like the window style, in a async context.
	/// </summary>
	IAsyncResult BeginGetUserInterfaceInfo(PWID.Enumerations.QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback = null, object state = null);

	/// <summary>
	/// Query the user interface settings fetch process.
	/// </summary>
	QuaneVelUserInterfaceInformation EndGetUserInterfaceInfo(IAsyncResult asyncResult);
}

/// <summary>
/// Interface 1 to describe the user interface settings.
/// </summary>
public interface IQuaneVelControlInformation1 : IQuaneVelControlInformation
{
	/// <summary>
	/// Fetch the additional user interface settings, like the window style, in a async context.
	/// </summary>
	IAsyncResult BeginGetEditUIInterfaceInfo(AsyncCallback callback, object state);

	/// <summary>
	/// Query the additional user interface settings fetch process.
	/// </summary>
	QuaneVelUserInterfaceInformation EndGetGetEditUIInterfaceInfo(IAsyncResult asyncResult);
}

/// <summary>
/// Interface to descripe the device database.
/// </summary>
public interface IQuaneVelDatabase : IQuaneVelDescriptor
{
	/// <summary>
	/// This event ocourres after saving the database completed.
	/// <remarks><Remark>The SaveProject interface can access only up to system node attribute changes for objects of type project or system.</Remark></remarks>
	/// </summary>
	event EventHandler<QuaneVelEventActionProjectArgs> AfterSaveEvent;

	/// <summary>
	/// This event ocourres before saving the database.
	/// <remarks><Remark>The SaveProject interface can access only up to system node attribute changes for objects of type project or system.</Remark></remarks>
	/// </summary>
	event EventHandler<QuaneVelEventBaseArgs> BeforeSaveEvent;

	/// <summary>
	/// Creates a new QuaneVelPersistentDataItem item, like a <see cref="IQuaneVelPersistentDataItem.PersistentData"/>.
	/// </summary>
	IAsyncResult BeginAddPersistentObject(IQuaneVelDescriptor descriptor, AsyncCallback callback, Object state);

	/// <summary>
	/// Creates a new QuaneVelPersistentDataItem item, like a <see cref="IQuaneVelPersistentDataItem.PersistentData"/>.
	/// </summary>
	IAsyncResult BeginAddPersistentObject(IQuaneVelDescriptor descriptor, IQuaneVelDescriptor parent, AsyncCallback callback, Object state);

	/// <summary>
	/// Query the process that creates a new QuaneVelPersistentDataItem item, like a <see cref="IQuaneVelPersistentDataItem.PersistentData"/>.
	/// </summary>
	IQuaneVelPersistentDataItem EndAddPersistentObject(IAsyncResult asyncResult);

	/// <summary>
	/// This event ocourres after updating the database.
	/// </summary>
	event EventHandler<QuaneVelEventActionProjectArgs> UpdatedEvent;

	/// <summary>
	/// Removes the QuaneVelPersistentDataItem item from the collection.
	/// </summary>
	IAsyncResult BeginRemovePersistentObject(IQuaneVelDescriptor descriptor, AsyncCallback callback, object state);

	/// <summary>
	/// Query the process that removes the `QuaneVelPersistentDataItem` item from the collection.
	/// </summary>
	bool EndRemovePersistentObject(IAsyncResult asyncResult);
}

/// <summary>
/// Interface to describe a QuaneVel environment object.
/// </summary>
public interface IQuaneVelDescriptor
{
	/// <summary>
	/// The ID of the DTM adendum.
	/// </summary>
	String Id { get; }

	/// <summary>
	/// The version number of the DTM adendum.
	/// </summary>
	String Version { get; }

	/// <summary>
	/// This lets callers tell object kinds apart when holding only an IQuaneVelDescriptor, without
	/// testing each interface.
	/// </summary>
	PWID.Enumerations.QuaneVelEnumObjectTyp ObjectTyp { get; }
}

/// <summary>
/// Interface to descripe a QuaneVel device reference object.
/// </summary>
public interface IQuaneVelDevice : IQuaneVelDescriptor
{
	/// <summary>
	/// Instantiate the device menu.
	/// </summary>
	IAsyncResult BeginGetMenu(QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node, AsyncCallback callback, object state);

	/// <summary>
	/// Query the instance process of the device menu.
	/// </summary>
	System.Collections.ObjectModel.ReadOnlyCollection<QuaneVelMenuItem> EndGetMenu(IAsyncResult asyncResult);

	/// <summary>
	/// Instantiates the user interface (windows or control).
	/// </summary>
	IAsyncResult BeginStartApplication(PWID.Enumerations.QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state);

	/// <summary>
	/// Query the statuts of the instantiates the user interface (windows or control) process.
	/// </summary>
	string EndStartApplication(IAsyncResult asyncResult);
}

/// <summary>
/// Interface to descripe a diagnosis environments collection.
/// </summary>
public interface IQuaneVelDiagnosis
{
	/// <summary>
	/// Instantiate the diagnosis engin to cancel it.
	/// </summary>
	IAsyncResult BeginCancelDiagnosisUpdate(String invokeid, AsyncCallback callback, object state);

	/// <summary>
	/// Query the procass for cancel the diagnosis update.
	/// </summary>
	bool EndCancelDiagnosisUpdate(IAsyncResult asyncResult);

	/// <summary>
	/// This event occurs if is a cancel update request detected.
	/// <remarks><Remark>Please attache the event handler if you expecting a request from the diagnosis engine.</Remark></remarks>
	/// </summary>
	event EventHandler<QuaneVelEventActionBaseArgs> CancelDiagnosisUpdateEvent;

	/// <summary>
	/// A instance flag that indicated tthe diagnosis was active, if the flag will set to false the diagnosis is done.
	/// </summary>
	bool Active { get; }

	/// <summary>
	/// This event ocourres if a diagnosis updateprocess was active.
	/// </summary>
	event EventHandler<QuaneVelEventBaseArgs> ActiveEvent;

	/// <summary>
	/// Instantiate the process for delivery the diagnosis collection.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	IAsyncResult BeginDiagnosisUpdate(String invokeid, System.Collections.ObjectModel.ReadOnlyCollection<IQuaneVelProjectNode> nodes, bool cyclicUpdate, int minCycleTime, AsyncCallback callback = null, object state = null);

	/// <summary>
	/// Query the instance procass for delivery the diagnosis collection.
	/// </summary>
	bool EndDiagnosisUpdate(IAsyncResult asyncResult);

	/// <summary>
	/// This event occurs if the diagnosis data is updated to the clients.
	/// </summary>
	event EventHandler<QuaneVelEventActionDiagnosisUpdateArgs> DiagnosisUpdateEvent;

	/// <summary>
	/// This event occurs if the diagnosis data is updated for a project node a existing device node.
	/// </summary>
	event EventHandler<QuaneVelEventDiagnosisDataItemArgs> ProjectNodeDiagnosisUpdateEvent;

	/// <summary>
	/// This event occurs after the diagnosis update has been performed for all sortet project nodes.
	/// </summary>
	event EventHandler<QuaneVelEventActionUpdateCyleFinishArgs> DiagnosisUpdateCycleFinishedEvent;

	/// <summary>
	/// This event occurs before the diagnosis has started for the sortet project nodes.
	/// <remarks><Remark>QuaneVel only.</Remark></remarks>
	/// </summary>
	event EventHandler<QuaneVelEventProjectNodeArgs> BeforeStartProjectnodeDiagnosisUpdateEvent;
}

/// <summary>
/// Interface 2 to descripe a diagnosis environments collection.
/// </summary>
public interface IQuaneVelDiagnosis2 : IQuaneVelDiagnosis
{
	/// <summary>
	/// Instantiate the diagnosis engin to cancel it.
	/// </summary>
	IAsyncResult BeginCancelDiagnosisUpdate(String invokeid, bool disconnectnodes, AsyncCallback callback, object state);
}


/// <summary>
/// Interface to descripe the notifier.
/// </summary>
public interface IQuaneVelErrorHandler
{
	/// <summary>
	/// Request to cancel diagnosis update in progress.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	IAsyncResult BeginAcknowledge(String invokeid, AsyncCallback callback, object state);

	/// <summary>
	/// Query the the diagnosis update cancellation process.
	/// </summary>
	bool EndAcknowledge(IAsyncResult asyncResult);

	/// <summary>
	/// This event occurs if on request of cancellation.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.ErrorHandler"/> interface.
	/// </remarks>
	event EventHandler<QuaneVelEventActionBaseArgs> AcknowledgeEvent;

	/// <summary>
	/// Adds a new error description to the error descriptor collection.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	IAsyncResult BeginAdd(String invokeid, IQuaneVelDescriptor src, string desc, AsyncCallback callback, object state);

	/// <summary>
	/// Query the process that adds a new error description to the error descriptor collection.
	/// </summary>
	QuaneVelErrorDescriptor EndAdd(IAsyncResult asyncResult);

	/// <summary>
	/// This event occurs if a error descriptor was added to the collection.
	/// </summary>
	event EventHandler<PWID.EventArgs.QuaneVelEventActionErrorDescriptorArgs> AddEvent;

	/// <summary>
	/// Current error descriptor collection.
	/// </summary>
	/// <value>A collection of error descriptors.</value>
	System.Collections.ObjectModel.ReadOnlyCollection<QuaneVelErrorDescriptor> Collection { get; }

	/// <summary>
	/// Remove all error descriptors from the collection.
	/// </summary>
	IAsyncResult BeginClear(String invokeid, AsyncCallback callback, object state);

	/// <summary>
	/// Query the process that removes all error descriptors from the collection.
	/// </summary>
	bool EndClear(IAsyncResult asyncResult);

	/// <summary>
	/// This event occurs on clear the error descriptor collection.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.ErrorHandler"/> interface.
	/// </remarks>
	event EventHandler<QuaneVelEventActionBaseArgs> ClearEvent;
}

/// <summary>
/// Interface to descripe automation functions.
/// </summary>
public interface IQuaneVelFactory : IQuaneVelDescriptor
{
	/// <summary>
	/// Unlike most members here, this call is synchronous and returns the loaded object directly as
	/// a descriptor.
	/// </summary>
	IQuaneVelDescriptor FactoryLoadObject();
}

/// <summary>
/// Interface to invoke delegates in the user interface thread.
/// </summary>
public interface IQuaneVelGUIThreadInvoker
{
	/// <summary>
	/// The interface has no matching End method. The returned IAsyncResult can only be polled
	/// through IsCompleted or waited on through AsyncWaitHandle.
	/// </summary>
	IAsyncResult BeginInvoke(Delegate dlgt);
	/// <summary>
	/// The arguments are passed to the delegate in order, so their count and types must match its
	/// signature.
	/// </summary>
	IAsyncResult BeginInvoke(Delegate dlgt, params object[] args);
	/// <summary>
	/// The result comes back typed as object. A value-type return arrives boxed and must be cast by
	/// the caller.
	/// </summary>
	object Invoke(Delegate dlgt);
	object Invoke(Delegate dlgt, params object[] args);
	/// <summary>
	/// Check this before Invoke or BeginInvoke. When it is false the caller is already on the user
	/// interface thread and can call the code directly.
	/// </summary>
	bool InvokeRequired { get; }
}

/// <summary>
/// Interface to describe the device environment information.
/// </summary>
public interface IQuaneVelInfomation
{
	/// <summary>
	/// Name of the environment.
	/// </summary>
	String Name { get; }

	/// <summary>
	/// Description of the environment.
	/// </summary>
	String Description { get; }

	/// <summary>
	/// The logo of the environment.
	/// </summary>
	System.Drawing.Icon Icon { get; }

	/// <summary>
	/// Company name of the device environment.
	/// </summary>
	String Company { get; }

	/// <summary>
	/// Logo of the company that produce the device environment.
	/// </summary>
	System.Drawing.Icon CompanyIcon { get; }
}

/// <summary>
/// Interface to describe the structure of the device environment.
/// </summary>
public interface IQuaneVelKernel : IQuaneVelDescriptor
{
	/// <summary>
	/// This is typed as the base IQuaneVelAction. Members that only IQuaneVelAction2 adds, such as
	/// OpenTemplateEvent and the scan overload with a DTM ID, need a cast to IQuaneVelAction2
	/// first.
	/// </summary>
	IQuaneVelAction Action { get; }

	/// <summary>
	/// This is the catalogue whose Collection lists the IQuaneVelCatalogueNode items that
	/// SelectedCatalogueNode and BeginSetSelectedCatalogueNode refer to.
	/// </summary>
	IQuaneVelCatalogue Catalogue { get; }

	/// <summary>
	/// This is the clipboard instance that the remarks on AddClipboardNodeEvent and ClearEvent say
	/// to attach handlers to.
	/// </summary>
	IQuaneVelClipboard Clipboard { get; }

	/// <summary>
	/// Handlers for BeforeSaveEvent, AfterSaveEvent and UpdatedEvent are attached to this database
	/// object.
	/// </summary>
	IQuaneVelDatabase Database { get; }

	/// <summary>
	/// This is typed as the base IQuaneVelDiagnosis. The cancel overload that takes disconnectnodes
	/// is only on IQuaneVelDiagnosis2.
	/// </summary>
	IQuaneVelDiagnosis Diagnosis { get; }

	/// <summary>
	/// The error handler's collection is where AddPlantNodeValidEvent and RemovePlantNodeValidEvent
	/// handlers add a QuaneVelErrorDescriptor when they refuse a request.
	/// </summary>
	IQuaneVelErrorHandler ErrorHandler { get; }

	/// <summary>
	/// Action providers are added and removed through this object. Their add and remove events are
	/// raised here.
	/// </summary>
	IQuaneVelLoadAction LoadAction { get; }

	/// <summary>
	/// This is the current project.
	/// </summary>
	IQuaneVelProject Project { get; }
	
	/// <summary>
	/// Handlers for the log's AddEvent, ClearEvent and LogEvent are attached to this object.
	/// </summary>
	IQuaneVelLog Log { get; }

	/// <summary>
	/// Registration is asynchronous. Treat the type as registered only after EndRegisterType
	/// returns true.
	/// </summary>
	IAsyncResult BeginRegisterType(System.Type type, AsyncCallback callback, Object state);

	/// <summary>
	/// Returns the outcome of the matching BeginRegisterType. Pass exactly the IAsyncResult that
	/// call returned.
	/// </summary>
	bool EndRegisterType(IAsyncResult asyncResult);

	/// <summary>
	/// Returns the current selected catalogue node.
	/// </summary>
	IQuaneVelCatalogueNode SelectedCatalogueNode { get; }

	/// <summary>
	/// Returns the current selected update manager catalogue node.
	/// </summary>
	IQuaneVelCatalogueNode SelectedUpdateManagerCatalogueNode { get; }

	/// <summary>
	/// Returns the current selected clipboard node.
	/// </summary>
	IQuaneVelClipboardNode SelectedClipboardNode { get; }

	/// <summary>
	/// Returns the current selected plant node.
	/// </summary>
	IQuaneVelPlantNode SelectedPlantNode { get; }

	/// <summary>
	/// Returns the current selected project node.
	/// </summary>
	IQuaneVelProjectNode SelectedProjectNode { get; }

	/// <summary>
	/// Changing the selection is asynchronous. SelectedCatalogueNode should be read only after
	/// EndSetSelectedCatalogueNode has completed.
	/// </summary>
	IAsyncResult BeginSetSelectedCatalogueNode(String invokeid, IQuaneVelCatalogueNode node, AsyncCallback callback, object state);

	/// <summary>
	/// Pass the IAsyncResult returned by BeginSetSelectedCatalogueNode. The bool reports whether
	/// the selection was applied.
	/// </summary>
	bool EndSetSelectedCatalogueNode(IAsyncResult asyncResult);

	/// <summary>
	/// The event args carry the catalogue node involved in the selection change.
	/// </summary>
	event EventHandler<QuaneVelEventActionCatalogueNodeArgs> SetSelectedCatalogueNodeEvent;

	/// <summary>
	/// Sets the selected update manager catalogue node.
	/// </summary>
	IAsyncResult BeginSetSelectedUpdateManagerCatalogueNode(String invokeid, IQuaneVelCatalogueNode node, AsyncCallback callback, object state);


	/// <summary>
	/// Completes BeginSetSelectedUpdateManagerCatalogueNode. This selection is kept apart from
	/// SelectedCatalogueNode, so setting one does not imply the other.
	/// </summary>
	bool EndSetSelectedUpdateManagerCatalogueNode(IAsyncResult asyncResult);

	/// <summary>
	/// This is raised for the update manager selection, not for the ordinary catalogue selection.
	/// </summary>
	event EventHandler<QuaneVelEventActionCatalogueNodeArgs> SetSelectedUpdateManagerCatalogueNodeEvent;

	/// <summary>
	/// Sets the selected clipboard node.
	/// </summary>
	IAsyncResult BeginSetSelectedClipboardNode(String invokeid, IQuaneVelClipboardNode node, AsyncCallback callback, object state);


	/// <summary>
	/// Completes BeginSetSelectedClipboardNode, whose result is read through SelectedClipboardNode.
	/// </summary>
	bool EndSetSelectedClipboardNode(IAsyncResult asyncResult);


	/// <summary>
	/// This uses the same args type as the clipboard's AddClipboardNodeEvent, so a handler can be
	/// shared between the two as long as it checks which event fired.
	/// </summary>
	event EventHandler<QuaneVelEventActionClipboardNodeArgs> SetSelectedClipboardNodeEvent;

	/// <summary>
	/// Sets the selected plant node.
	/// </summary>
	IAsyncResult BeginSetSelectedPlantNode(String invokeid, IQuaneVelPlantNode node, AsyncCallback callback, object state);


	/// <summary>
	/// Completes BeginSetSelectedPlantNode, whose result is read through SelectedPlantNode.
	/// </summary>
	bool EndSetSelectedPlantNode(IAsyncResult asyncResult);


	/// <summary>
	/// This uses the same args type as the plant's add, move and remove events.
	/// </summary>
	event EventHandler<QuaneVelEventActionPlantNodeArgs> SetSelectedPlantNodeEvent;

	/// <summary>
	/// Sets the selected project node.
	/// </summary>
	IAsyncResult BeginSetSelectedProjectNode(String invokeid, IQuaneVelProjectNode node, AsyncCallback callback, object state);


	/// <summary>
	/// Completes BeginSetSelectedProjectNode, whose result is read through SelectedProjectNode.
	/// </summary>
	bool EndSetSelectedProjectNode(IAsyncResult asyncResult);


	/// <summary>
	/// Raised when the project node selection changes. The args type is specific to project nodes.
	/// </summary>
	event EventHandler<QuaneVelEventActionProjectNodeArgs> SetSelectedProjectNodeEvent;

	/// <summary>
	/// This is the update manager that the separate update manager catalogue selection above
	/// belongs to.
	/// </summary>
	IQuaneVelUpdateManager UpdateManager { get; }


	/// <summary>
	/// This is the name of the current user.
	/// </summary>
	String UserName { get; }

	/// <summary>
	/// The role is exposed separately from the name so that callers can decide what is allowed
	/// without parsing UserName.
	/// </summary>
	QuaneVelEnumUserRole UserRole { get; }

	/// <summary>
	/// This is the plant tree. Its nodes are what SelectedPlantNode and BeginSetSelectedPlantNode
	/// work with.
	/// </summary>
	IQuaneVelPlant Plant { get; }

	/// <summary>
	/// This uses the "before" args type, matching the Before*Event members of IQuaneVelAction.
	/// TransactionEndEvent uses the plain action args type.
	/// </summary>
	event EventHandler<PWID.EventArgs.QuaneVelEventBeforeActionBaseArgs> TransactionStartEvent;


	/// <summary>
	/// This pairs with TransactionStartEvent. A handler that tracks open transactions should expect
	/// one end for each start.
	/// </summary>
	event EventHandler<PWID.EventArgs.QuaneVelEventActionBaseArgs> TransactionEndEvent;


	/// <summary>
	/// This exposes the same IQuaneVelUIKernel type that IQuaneVelAddinKernel.BeginInitialise
	/// receives.
	/// </summary>
	IQuaneVelUIKernel UserInterface { get; }
}

/// <summary>
/// Interface 2 to descripe the device environment structure entry point.
/// </summary>
public interface IQuaneVelKernel2 : IQuaneVelKernel
{
	/// <summary>
	/// Collection of object pool for DTM inatance.
	/// </summary>
	System.Collections.ObjectModel.ReadOnlyCollection<IQuaneVelDevice> DeviceObjectCollection { get; }

}

/// <summary>
/// Interface to descripe the environment action provider jobs.
/// </summary>
public interface IQuaneVelLoadAction
{
	/// <summary>
	/// Adds an actionprovider to the environment.
	/// </summary>
	IAsyncResult BeginAddActionProvider(String invokeid, IQuaneVelAsyncActionProvider provider, AsyncCallback callback, object state);

	/// <summary>
	/// Query the instance job.
	/// </summary>
	bool EndAddActionProvider(IAsyncResult asyncResult);

	/// <summary>
	/// This event ocourres if a new job is available.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.LoadAction"/> interface.
	/// </remarks>
	event EventHandler<QuaneVelEventActionBaseArgs> AddActionProviderEvent;

	/// <summary>
	/// Removes an actionprovider from environment.
	/// </summary>
	IAsyncResult BeginRemoveActionProvider(String invokeid, IQuaneVelAsyncActionProvider provider, AsyncCallback callback, object state);

	/// <summary>
	/// Query the remove process environment.
	/// </summary>
	bool EndRemoveActionProvider(IAsyncResult asyncResult);

	/// <summary>
	/// This event ocourres if a existing job is removed.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.LoadAction"/> interface.
	/// </remarks>
	event EventHandler<QuaneVelEventActionBaseArgs> RemoveActionProviderEvent;
}

/// <summary>
/// Interface to descripe the environment log.
/// </summary>
public interface IQuaneVelLog
{
	/// <summary>
	/// Create an log entry.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	IAsyncResult BeginAdd(String invokeid, IQuaneVelDescriptor src, IQuaneVelDescriptor dest, QuaneVelEnumLogTyp typ, string desc, AsyncCallback callback, object state);

	/// <summary>
	/// Query the procass for create an log entry.
	/// </summary>
	QuaneVelLogDescriptor EndAdd(IAsyncResult asyncResult);

	/// <summary>
	/// This event occurs after the environment has module has add a log entry.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.Log"/> interface.
	/// </remarks>
	event EventHandler<QuaneVelEventActionLogDescriptorArgs> AddEvent;

	/// <summary>
	/// Creates a cache clear job.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	IAsyncResult BeginClear(String invokeid, AsyncCallback callback = null, object state = null);

	/// <summary>
	/// Query the call for a cache clear.
	/// </summary>
	bool EndClear(IAsyncResult asyncResult);

	/// <summary>
	/// This event occurs if the cache are cleared.
	/// </summary>
	/// <remarks>
	/// Attach the event handler to the <see cref="IQuaneVelKernel.Log"/> interface.
	/// </remarks>
	event EventHandler<QuaneVelEventActionBaseArgs> ClearEvent;

	/// <summary>
	/// Current log cache collection.
	/// </summary>
	System.Collections.ObjectModel.ReadOnlyCollection<QuaneVelLogDescriptor> Collection { get; }

	/// <summary>
	/// Record log entry event.
	/// </summary>
	event EventHandler<QuaneVelEventLogDescriptorArgs> LogEvent;

	/// <summary>
	/// Returns the state of the log.
	/// </summary>
	[Obsolete("This method will be removed")]
	bool LogActive { get; }

	/// <summary>
	/// This event occurs after the environment has switched the logging status.
	/// </summary>
	[Obsolete("This method will be removed")]
	event EventHandler<QuaneVelEventBaseArgs> LogActiveEvent;
}

/// <summary>
/// Interface to descripe the persistent data of a node.
/// </summary>
public interface IQuaneVelNodePersistentData
{
	/// <summary>
	/// Returns the actually data from a project node object.
	/// </summary>
	IAsyncResult BeginGetPersistentData(String invokeid, IQuaneVelDescriptor Descriptor, AsyncCallback callback, object state);

	/// <summary>
	/// The persistent data travels as a string in both directions. The value returned here has the
	/// same form as the data passed to BeginSetPersistentData.
	/// </summary>
	string EndGetPersistentData(IAsyncResult asyncResult);


	/// <summary>
	/// These args are specific to persistent data, unlike SetPersistentDataEvent, which only
	/// carries the base action args.
	/// </summary>
	event EventHandler<QuaneVelEventActionPersistentDataArgs> GetPersistentDataEvent;


	/// <summary>
	/// The data is passed as a single string for the given descriptor. Any structure inside it is
	/// left to the caller and the matching get.
	/// </summary>
	IAsyncResult BeginSetPersistentData(String invokeid, IQuaneVelDescriptor Descriptor, string data, AsyncCallback callback, object state);

	/// <summary>
	/// Pass the IAsyncResult returned by BeginSetPersistentData. The bool reports whether the data
	/// was stored.
	/// </summary>
	bool EndSetPersistentData(IAsyncResult asyncResult);

	/// <summary>
	/// Raised for a set operation. It carries no data, so a handler that needs the new value must
	/// call BeginGetPersistentData again.
	/// </summary>
	event EventHandler<QuaneVelEventActionBaseArgs> SetPersistentDataEvent;
}

/// <summary>
/// Interface to describe the node data.
/// </summary>
public interface IQuaneVelPersistentDataItem
{
	/// <summary>
	/// Creates a new QuaneVelPersistentDataItem item, like a <see cref="PersistentData"/>.
	/// </summary>
	IQuaneVelPersistentDataItem AddItem(string name, object initialvalue);

	/// <summary>
	/// True if the project has changed.
	/// </summary>
	bool Changed { get; }

	/// <summary>
	/// This event ocourres after changing the database.
	/// </summary>
	event EventHandler<QuaneVelEventBaseArgs> ChangedEvent;

	/// <summary>
	/// Duplicates this <see cref="QuaneVelPersistentDataItem"/> item, its children and its value.
	/// </summary>
	IQuaneVelPersistentDataItem Clone();

	/// <summary>
	/// Returns `null` if an attribute was not found from the <see cref="PersistentData.Items"/> collection.
	/// </summary>
	IQuaneVelPersistentDataItem GetItem(string name);

	/// <summary>
	/// A collection of child <see cref="IQuaneVelPersistentDataItem"/> items.
	/// </summary>
	System.Collections.ObjectModel.ReadOnlyCollection<IQuaneVelPersistentDataItem> Items { get; }

	/// <summary>
	/// The tag name of the <see cref="PersistentData"/> item.
	/// </summary>
	string Name { get; }

	/// <summary>
	/// Removes an <see cref="IQuaneVelPersistentDataItem"/> container by its tag name.
	/// </summary>
	bool RemoveItem(string name);

	/// <summary>
	/// Container for the node attribute data.
	/// <remarks><Remark>Please call the <see cref="Changed"/> property to check the object has any changes.<seealso cref="Clone"/>.</Remark></remarks>
	/// </summary>
	/// <value>Is the data of the <see cref="Name"/> item.</value>
	object Value { get; set; }
}

/// <summary>
/// Interface to descripe a the asset tree environment action provider.
/// </summary>
public interface IQuaneVelPlant : IQuaneVelDescriptor
{
	/// <summary>
	/// Instantiate to insert a new <see cref="IQuaneVelPlantNode"/> item.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	IAsyncResult BeginAddPlantNode(String invokeid, IQuaneVelPlantNode parent, IQuaneVelPlantNode previous, string caption, System.Drawing.Icon icon = null, IQuaneVelProjectNode projnode = null, AsyncCallback callback = null, object state = null);

	/// <summary>
	/// Query the instance of insert a new <see cref="IQuaneVelPlantNode"/> item.
	/// </summary>
	IQuaneVelPlantNode EndAddPlantNode(IAsyncResult asyncResult);

	/// <summary>
	/// This event occurs if a client has called <see cref="EndAddPlantNode"/> and give a chance to cancel the request with add a <see cref="Classes.QuaneVelErrorDescriptor"/> object to <see cref="IQuaneVelErrorHandler"/> collection.
	/// Set <see cref="PWID.EventArgs.QuaneVelEventAddPlantNodeValidArgs.Cancel"/> flag to true to notify the environment to cancel the insert request.
	/// On overcoming all client handling QuaneVel expects a call for insert <see cref="IQuaneVelPlantNode"/> node.
	/// <remarks>QuaneVel only</remarks>
	/// </summary>
	event EventHandler<QuaneVelEventAddPlantNodeValidArgs> AddPlantNodeValidEvent;

	/// <summary>
	/// This event occurs if a <see cref="IQuaneVelPlantNode"/> node was inserted.
	/// </summary>
	event EventHandler<QuaneVelEventActionPlantNodeArgs> AddPlantNodeEvent;

	/// <summary>
	/// Use on first if the QuaneVel System was save into a other OEM approach.
	/// </summary>
	bool Changed { get; }

	/// <summary>
	/// This event ocourres if the <see cref="Changed"/> property was set.
	/// </summary>
	event EventHandler<QuaneVelEventBaseArgs> ChangedEvent;

	/// <summary>
	/// Current plant collection.
	/// </summary>
	System.Collections.ObjectModel.ReadOnlyCollection<IQuaneVelPlantNode> Collection { get; }

	/// <summary>
	/// Returns the <see cref="IQuaneVelPlantNode"/> node that must be same as in the <see cref="Collection"/> collection items.
	/// </summary>
	IQuaneVelPlantNode GetPlantNode(string id);

	/// <summary>
	/// Instantiate to move a <see cref="IQuaneVelPlantNode"/> item.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	IAsyncResult BeginMovePlantNode(String invokeid, IQuaneVelPlantNode newparent, IQuaneVelPlantNode newprevious, IQuaneVelPlantNode node, AsyncCallback callback, object state);

	/// <summary>
	/// Query the instance of move a <see cref="IQuaneVelPlantNode"/> item.
	/// </summary>
	bool EndMovePlantNode(IAsyncResult asyncResult);

	/// <summary>
	/// This event occurs if a <see cref="IQuaneVelPlantNode"/> node was moved.
	/// </summary>
	event EventHandler<QuaneVelEventActionPlantNodeArgs> MovePlantNodeEvent;

	/// <summary>
	/// Instantiate to remove a <see cref="IQuaneVelPlantNode"/> item.
	/// </summary>
	/// <param name="invokeid">The execution environment ID</param>
	IAsyncResult BeginRemovePlantNode(String invokeid, IQuaneVelPlantNode node, AsyncCallback callback = null, object state = null);

	/// <summary>
	/// Query the instance of remove a <see cref="IQuaneVelPlantNode"/> item.
	/// </summary>
	bool EndRemovePlantNode(IAsyncResult asyncResult);

	/// <summary>
	/// This event occurs if a client has called <see cref="EndRemovePlantNode"/> and give a chance to cancel the request with add a <see cref="Classes.QuaneVelErrorDescriptor"/> object to <see cref="IQuaneVelErrorHandler"/> collection.
	/// Set <see cref="PWID.EventArgs.QuaneVelEventRemovePlantNodeValidArgs.Cancel"/> flag to true to notify the environment to cancel the remove request.
	/// On overcoming all client handling QuaneVel expects a call for remove <see cref="IQuaneVelPlantNode"/> node.
	/// <remarks>QuaneVel only</remarks>
	/// </summary>
	event EventHandler<QuaneVelEventRemovePlantNodeValidArgs> RemovePlantNodeValidEvent;

	/// <summary>
	/// This event occurs if a <see cref="IQuaneVelPlantNode"/> node was removed.
	/// </summary>
	event EventHandler<QuaneVelEventActionPlantNodeArgs> RemovePlantNodeEvent;
}
}
