// cs
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy.Types
{
    /// <summary>
    /// Defines FRAME -> DTM functions relevant for remote control handling
    /// </summary>
    /// <remarks>
    /// This interface cannot be implemented remotely
    /// </remarks>
    [ComVisible(true)]
    public interface IProxyControlManagement
    {
        #region Methods
        /// <summary>
        /// Returns a XML document with search paths for relevant resource data sets.
        /// Available types are: Type = [dll|xml]; Kind = [native|managed]
        /// A possible document could look like this example:
        /// <![CDATA[
        /// <?xml version="1.0" encoding="utf-8"?>
        /// <SearchPaths xmlns="urn:schema:fdt:12:appData:v1.2">
        ///     <SearchPath Type="dll" Kind="native">./NativeControls/x86</SearchPath>
        ///     <SearchPath Type="dll" Kind="managed">./ManagedControls</SearchPath>
        /// </SearchPaths>
        /// ]]>
        /// </summary>
        /// <returns>XML document as string</returns>
        /// <remarks>
        /// This method is called on FDT 1.2.1 during initialization only
        /// </remarks>
        string[] GetSearchPaths();


        /// <summary>
        /// Returns a proxy channel with requested control properties, else Null.
        /// </summary>
        /// <param name="invokeId">InvokeID to identify the transaction</param>
        /// <param name="xmlFunctionInformation">Contains all relevant function information values, provided in a XML document format</param>
        /// <returns>Url information about the remoting channel to bind to control dispatcher</returns>
        /// <remarks>
        /// This method is executed within a worker thread
        /// This method is called on FDT 1.2.1 during initialization only
        /// </remarks>
        object[] InitializeControlModule(string invokeId, string xmlFunctionInformation);


        /// <summary>
        /// Is called when a new control instance should be created.
        /// </summary>
        /// <param name="invokeId">InvokeID to identify the transaction</param>
        /// <param name="ctrl">The created control</param>
        /// <param name="xmlFunctionInformation">Contains all relevant function information values, provided in a XML document format</param>
        /// <param name="remotingChannelUrl">The remoting channel url string the client can use to connect</param>
        /// <returns>TRUE if creation succeeded , FALSE if creation mismatched</returns>
        /// <remarks>
        /// This method is called on FDT 1.2.1 during initialization only
        /// </remarks>
        bool CreateControlModule(int controlModuleHandle, string invokeId, Control ctrl, string xmlFunctionInformation, string remotingChannelUrl);


        /// <summary>
        /// Called when the frame closes an opened control
        /// </summary>
        /// <param name="invokeId">InvokeID to identify the transaction</param>
        /// <param name="control">The control that shall be released</param>
        /// <returns>Boolean value whether the method succeeded or not</returns>
        bool CloseControlModule(string invokeId, Control control);


        /// <summary>
        /// Displays an error message dialog
        /// </summary>
        /// <param name="exception">Exception containing the occurred exception information</param>
        void DisplayErrorMessage(Exception exception);
        #endregion
    }
}
