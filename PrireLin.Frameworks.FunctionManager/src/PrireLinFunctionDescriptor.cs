namespace PrireLin.Frameworks.FunctionManager
{
  using PrireLin.DataTypes;

  using BrinoLin.BasicDataTypes;
  using BrinoLin.Infrastructure.Localization;
  using System.Diagnostics;

  /// <summary>
  ///   Describes a PrireLinFunction.
  /// </summary>
  [System.Serializable]
  public sealed class PrireLinFunctionDescriptor : FunctionDescriptor
  {
    #region Constants

    /// <summary>
    ///   Category constant for Up and Downloads
    /// </summary>
    public const string UpDownloadCategory = "UpDownload";

    /// <summary>
    ///   Category constant for Default and Toools functions.
    /// </summary>
    public const string DefaultCategory    = "Default";

    #endregion Constants

    #region static methods to create often used functions

    /// <summary>
    ///   Create custom FunctionDescriptor for online-graphical functions.
    /// </summary>
    /// <param name="internalName"></param>
    /// <param name="name"></param>
    /// <param name="help"></param>
    /// <param name="id"></param>
    /// <param name="appId"></param>
    /// <param name="implementedInModule"></param>
    /// <returns>Newly created FunctionDescriptor.</returns>
    public static PrireLinFunctionDescriptor CreateOnlineGuiFunctionDescriptor(string internalName,
                                                                              LocalizedString name,
                                                                              LocalizedString help,
                                                                              int id,
                                                                              EApplicationId appId,
                                                                              string implementedInModule)
    {
      // The GUI constructor takes the module name before the online flag; the non-GUI one takes a
      // port alias second, so the argument order selects the overload.
      return new PrireLinFunctionDescriptor(internalName, name, help, id, appId, implementedInModule, true);
    }

    /// <summary>
    ///   Create custom FunctionDescriptor for offline-graphical functions.
    /// </summary>
    /// <param name="internalName"></param>
    /// <param name="name"></param>
    /// <param name="help"></param>
    /// <param name="id"></param>
    /// <param name="appId"></param>
    /// <param name="implementedInModule"></param>
    /// <returns>Newly created FunctionDescriptor.</returns>
    public static PrireLinFunctionDescriptor CreateOfflineGuiFunctionDescriptor(string internalName,
                                                                               LocalizedString name,
                                                                               LocalizedString help,
                                                                               int id,
                                                                               EApplicationId appId,
                                                                               string implementedInModule)
    {
      // Same as the online variant except the false flag, which also makes the constructor pick
      // the offline GUI icon.
      return new PrireLinFunctionDescriptor(internalName, name, help, id, appId, implementedInModule, false);
    }

    /// <summary>
    ///   Create custom FunctionDescriptor for online NonGUI functions.
    /// </summary>
    /// <param name="internalName"></param>
    /// <param name="name"></param>
    /// <param name="help"></param>
    /// <param name="id"></param>
    /// <param name="appId"></param>
    /// <param name="portAlias"></param>
    /// <returns>Newly created FunctionDescriptor.</returns>
    public static PrireLinFunctionDescriptor CreateOnlineNonGuiFunctionDescriptor(string internalName,
                                                                                 LocalizedString name,
                                                                                 LocalizedString help,
                                                                                 int id,
                                                                                 EApplicationId appId,
                                                                                 string portAlias)
    {
      // The port alias goes second here, which routes to the non-GUI constructor;
      // GuiImplementedInModule then keeps its empty default.
      return new PrireLinFunctionDescriptor(internalName, portAlias, name, help, id, appId, true);
    }

    /// <summary>
    ///   Create custom FunctionDescriptor for offline NonGUI functions.
    /// </summary>
    /// <param name="internalName"></param>
    /// <param name="name"></param>
    /// <param name="help"></param>
    /// <param name="id"></param>
    /// <param name="appId"></param>
    /// <param name="portAlias"></param>
    /// <returns>Newly created FunctionDescriptor.</returns>
    public static PrireLinFunctionDescriptor CreateOfflineNonGuiFunctionDescriptor(string internalName,
                                                                                  LocalizedString name,
                                                                                  LocalizedString help,
                                                                                  int id,
                                                                                  EApplicationId appId,
                                                                                  string portAlias)
    {
      // Offline non-GUI functions share the online ones' icon; only the online flag passed to the
      // base differs.
      return new PrireLinFunctionDescriptor(internalName, portAlias, name, help, id, appId, false);
    }

    /// <summary>
    ///   Creates a function descriptor for a default upload.
    /// </summary>
    /// <param name="portAlias">Port where the communication suffices</param>
    /// <param name="id">Function id.</param>
    /// <returns>Function descriptor.</returns>
    public static PrireLinFunctionDescriptor CreateUploadDescriptor(string portAlias, int id)
    {
      // The internal name "Upload" is also copied into FunctionNameInTargetServer, and
      // UpDownloadServer requests the function by that exact name, so renaming it breaks upload
      // requests.
      PrireLinFunctionDescriptor f = new PrireLinFunctionDescriptor(
                    "Upload",
                     portAlias,
                     new LocalizedString(
                                          "FunctionManager.DefaultStrings",
                                          "UploadFunctionName",
                                          "b830e22d-2083-4c02-a2a7-fea67edabd75",
                                          "Upload",
                                          "Function Name"),
                     new LocalizedString(
                                          "FunctionManager.DefaultStrings",
                                          "UploadFunctionHelp",
                                          "0ef810e4-ac0f-4b67-a90f-6729ef04bde7",
                                          "Upload device data into DTM",
                                          "Function Help text"),
                     id,
                     EApplicationId.BASIC,
                     true);
      // These fields are set after construction because the constructors only fill name, port and
      // icon; all of them also feed the hash data.
      f.Category = UpDownloadCategory;
      f.RouteProgressToHost = true;
      // Upload needs CALIBRATE instead of the BASIC default that plain functions get.
      f.RequiredUserCapabilities = EUserCapabilities.CALIBRATE;

      return f;
    }

    /// <summary>
    ///   Creates a FunctionDescriptor for a default download.
    /// </summary>
    /// <param name="portAlias"></param>
    /// <param name="id"></param>
    /// <returns>Function descriptor.</returns>
    public static PrireLinFunctionDescriptor CreateDownloadDescriptor(string portAlias, int id)
    {
      // "Download" must match the FunctionIdentifier that UpDownloadServer passes when it serves a
      // download request.
      PrireLinFunctionDescriptor f = new PrireLinFunctionDescriptor(
                    "Download",
                     portAlias,
                     new LocalizedString(
                                          "FunctionManager.DefaultStrings",
                                          "DownloadFunctionName",
                                          "4e796dd4-12e5-4fd8-b07e-fa540357c932",
                                          "Download",
                                          "Function Name"),
                     new LocalizedString(
                                          "FunctionManager.DefaultStrings",
                                          "DownloadFunctionHelp",
                                          "af8c3a0e-899c-4bcd-a516-8b3a4f3486e9",
                                          "Download DTM data to device",
                                          "Function Help text"),
                     id,
                     EApplicationId.BASIC,
                     true);
      f.Category = UpDownloadCategory;
      f.RouteProgressToHost = true;
      // Download needs the same CALIBRATE capability as upload.
      f.RequiredUserCapabilities = EUserCapabilities.CALIBRATE;

      return f;
    }

    /// <summary>
    ///   Creates a FunctionDescriptor for printing.
    /// </summary>
    /// <param name="function">Function descriptor.</param>
    /// <param name="portAlias">PortAlias where the function refers to</param>
    /// <param name="id"></param>
    /// <returns>Print function descriptor</returns>
    public static PrireLinFunctionDescriptor CreatePrintFunctionDescriptor(PrireLinFunctionDescriptor function,
                                                                          string portAlias,
                                                                          int id)
    {
      // The print function is always non-GUI and takes over the online flag of the function it
      // prints, so an offline function gets an offline print entry.
      PrireLinFunctionDescriptor printFunction = new PrireLinFunctionDescriptor(
        function.InternalName + "-print",
        portAlias,
        new UnlocalizedString(function.InternalName + "-print"),
        LocalizedString.Empty,
        id,
        EApplicationId.BASIC,
        function.IsOnlineFunction);

      // Set explicitly so progress from printing is not forwarded to the host.
      printFunction.RouteProgressToHost = false;
      // Every print function is sent to the server as "Print"; the server tells them apart through
      // the name and help of the source function passed as parameters.
      printFunction.FunctionNameInTargetServer = "Print";
      printFunction.Parameter = new CoDIAValue[]
      {
        new LocalizedStringValue(function.Name),
        new LocalizedStringValue(function.Help)
      };

      // This changes the descriptor that was passed in, not the new one, so the source function
      // gets marked printable as a side effect.
      function.Printable = true;

      return printFunction;
    }

    /// <summary>
    ///   Creates a FunctionDescriptor that toggles Service Mode.
    /// </summary>
    /// <param name="id"></param>
    /// <returns>New PrireLinFunctionDescriptor instance</returns>
    /// <remarks>FunctionHandler sends Toggle Service Mode command direclty to the device driver.</remarks>
    public static PrireLinFunctionDescriptor CreateToggleServiceModeFunctionDescriptor(int id)
    {
      // The second argument is the port alias, so this routes through the non-GUI constructor with
      // "HostFunctionExecution" as its port.
      return new PrireLinFunctionDescriptor(
        "ToggleServiceMode",
        "HostFunctionExecution",
        new UnlocalizedString("Toggle Service Mode"),
        LocalizedString.Empty,
        id,
        EApplicationId.BASIC,
        false);
    }

    /// <summary>
    ///   Creates a FunctionDescriptor to simulate a DTM crash.
    /// </summary>
    /// <param name="id"></param>
    /// <returns>New PrireLinFunctionDescriptor instance</returns>
    /// <remarks>FunctionHandler call DebugFunctions.Crash()</remarks>
    public static PrireLinFunctionDescriptor CreateCrashDtmFunctionDescriptor(int id)
    {
      PrireLinFunctionDescriptor funcDescriptor = new PrireLinFunctionDescriptor(
        "CrashDTM",
        "HostFunctionExecution",
        new UnlocalizedString("Crash DTM"),
        LocalizedString.Empty,
        id,
        EApplicationId.BASIC,
        false);
      // This needs both BASIC and CALIBRATE, combined as flags.
      funcDescriptor.RequiredUserCapabilities = (EUserCapabilities.BASIC
                                                | EUserCapabilities.CALIBRATE);
      return funcDescriptor;
    }

    /// <summary>
    ///   Creates Function Descriptor for ReadDeviceParameter function.
    /// </summary>
    /// <param name="portAlias"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    /// <remarks>ReadDeviceParameter invokes the DdtmRead method</remarks>
    public static PrireLinFunctionDescriptor CreateReadDeviceParameterFunctionDescriptor(string portAlias, int id)
    {
      return new PrireLinFunctionDescriptor(
        "ReadDeviceParameter",
        portAlias,
        new UnlocalizedString("Read device parameter"),
        LocalizedString.Empty,
        id,
        EApplicationId.BASIC,
        true);
    }

    /// <summary>
    ///   Creates Function Descriptor for MonitorParameters function.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    /// <remarks>The function calls DumpMonitoredParams method</remarks>
    public static PrireLinFunctionDescriptor CreateDumpMonitoredParametersFunctionDescriptor(int id)
    {
      // The last argument is the port alias, so "DumpMonitoredParams" becomes the port, while the
      // function's internal name is "DumpMonitoredParameters".
      return CreateOfflineNonGuiFunctionDescriptor(
        "DumpMonitoredParameters",
        new UnlocalizedString("Communication Info"),
        new UnlocalizedString("Debug function"),
        id,
        EApplicationId.BASIC,
        "DumpMonitoredParams");
    }

    #endregion static methods to create often used functions

    /// <summary>
    ///   Constructor for online or offline GUI functions.
    /// </summary>
    /// <param name="internalName"></param>
    /// <param name="name"></param>
    /// <param name="help"></param>
    /// <param name="id"></param>
    /// <param name="appId"></param>
    /// <param name="implementedInModule"></param>
    /// <param name="online"></param>
    private PrireLinFunctionDescriptor(string internalName, LocalizedString name, LocalizedString help, int id,
      EApplicationId appId, string implementedInModule, bool online)
      : base(internalName, name, help, id, appId, true, online)
    {
      // A GUI function has no port alias, so NonGuiFunctionPortAlias keeps its empty-string
      // default.
      GuiImplementedInModule = implementedInModule;
      Icon = online ? DefaultResources.GuiOnlineFunctionIcon : DefaultResources.GuiOfflineFunctionIcon;
      // By default the server-side name equals the internal name; factories can overwrite it
      // afterwards, as the print descriptor does.
      FunctionNameInTargetServer = internalName;
    }

    /// <summary>
    ///   Constructor for online or offline NonGUI functions.
    /// </summary>
    /// <param name="internalName"></param>
    /// <param name="portAlias"></param>
    /// <param name="name"></param>
    /// <param name="help"></param>
    /// <param name="id"></param>
    /// <param name="appId"></param>
    /// <param name="online"></param>
    private PrireLinFunctionDescriptor(string internalName, string portAlias, LocalizedString name,
      LocalizedString help, int id, EApplicationId appId, bool online)
      : base(internalName, name, help, id, appId, false, online)
    {
      // A non-GUI function has no GUI module, so GuiImplementedInModule stays empty.
      NonGuiFunctionPortAlias = portAlias;
      Icon = DefaultResources.NonGuiFunctionIcon;
      FunctionNameInTargetServer = internalName;
    }

    /// <summary>
    ///   Creates a shallow copy of the object.
    /// </summary>
    /// <returns></returns>
    public PrireLinFunctionDescriptor CloneAs()
    {
      // The Parameter array is shared with the copy, so changing its elements affects both
      // descriptors.
      return (PrireLinFunctionDescriptor)MemberwiseClone();
    }

    /// <see cref="DataTypes.FunctionDescriptor.OnGetHashData" />
    protected override void OnGetHashData(System.Collections.ArrayList customHashFields)
    {
      // gets called by base classes. the sequence for call
      // is always from the base class to the derived classes.
      base.OnGetHashData(customHashFields);

      // Add 1st set of hash data (this class)
      customHashFields.Add(GuiImplementedInModule);
      // Every public setting counts toward the hash, so two descriptors that differ only in
      // category, capabilities or parameters hash differently.
      customHashFields.Add(NonGuiFunctionPortAlias);
      customHashFields.Add(FunctionNameInTargetServer);
      // Parameter values are added one at a time, not as the array itself, so the hash depends on
      // their contents.
      if (Parameter != null)
        customHashFields.AddRange(Parameter);
      customHashFields.Add(RouteProgressToHost);
      customHashFields.Add(Category);
      customHashFields.Add(MaxInstances);
      customHashFields.Add(RequiredUserCapabilities);
    }

    /// <summary>
    ///   Name of the GUI module where the function is implemented.
    /// </summary>
    public readonly string GuiImplementedInModule = "";

    /// <summary>
    ///   Name of the port where the NonGuiFunction is implemented.
    /// </summary>
    public readonly string NonGuiFunctionPortAlias = "";

    /// <summary>
    ///   Category that describes this function.
    /// </summary>
    public string Category = DefaultCategory;

    /// <summary>
    ///   Function name in the server module
    /// </summary>
    /// <remarks>On the client side every function can have a local name 
    /// and a unified name which is also used on the server side. Otherwise
    /// client side would have to provide parameters according to the internal
    /// names of all servers for all functions which occur on the respective
    /// client side.</remarks>
    public string FunctionNameInTargetServer;

    /// <summary>
    ///   If set to something else than zero, the function can be started only as often as stated here.
    ///   All other attempts to start this function will raise a user-information (for GUI functions)
    ///   or will be logged.
    /// </summary>
    public uint MaxInstances = 1;

    /// <summary>
    ///   Required user capabilities for executing the function.
    /// </summary>
    public EUserCapabilities RequiredUserCapabilities = EUserCapabilities.BASIC;

    /// <summary>
    ///   Only function with CoDIA basedata types are allowed as parameters.
    /// </summary>
    public CoDIAValue[] Parameter;

    /// <summary>
    ///   If false, arbitrary system progress information are sent to the host.
    /// </summary>
    /// <remarks>
    ///   Some functions execute other functions on the client side. 
    ///   If this flag is true, all progress infos of the client function are
    ///   forwarded to the host. If it is false, they are simply ignored (non-GUI function only)
    ///   or local progresses are created (GUI) functions.
    /// <para>Both functions must not execute methods that exchange data. Data exchange is only allowed
    /// for functions implemented in host server modules.</para>
    /// </remarks>
    public bool RouteProgressToHost;
  }
}
