/*
 * Makes sure a single named TCP remoting channel exists in the AppDomain, so all DTM proxies share
 * it. The first successful call builds a channel with binary formatters and a port picked by the
 * system, then registers it. Later calls find the channel by its constant name and return it. Any
 * failure is logged rather than thrown, and the method then returns null, so callers must check
 * the result.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy
{
    /// <summary>
    /// A specific remoting channel to communicate with a DTM which is contained within a DTM host component.
    /// This class is here only to allow an easy switch of all the DTMProxy marshaling mechanism relative 
    /// to all DTMs at the same time. Remoting channel name is set to a constant value in order to run all the DTMs
    /// on the same channel (cf. class TcpChannel : <see cref="TcpChannel"/>
    /// </summary>
    public class FdtRemotingChannel
    {
        /// <summary>
        /// Name given to the remoting channel of the FDT 1.2 Framework
        /// </summary>
        public const string FdtRemotingChannelName = "FDT_9fb702de-406c-4cfb-87f5-11564fef7dca";

        /// <summary>
        /// Initializes the FDT remoting mechanism.
        /// The remoting mechanism to use is set here. Here we make the choice to go for Tcp remoting.
        /// This function looks whether a remoting mechanism already exists within the remoting framework.
        /// If not it will register a new remoting channel.
        /// </summary>
        public static TcpChannel InitializeFdtRemoting()
        {
            // Stays null if a step below throws, and that null is what the method returns.
            TcpChannel tcpChannel = null;

            try
            {
                // Looking the channel up by the constant name makes the method repeatable: only
                // the first successful call creates and registers a channel, and later calls reuse
                // it.
                IChannel existingChannel = ChannelServices.GetChannel(FdtRemotingChannelName);
                if (null == existingChannel)
                {
                    // Let's build a channel for this remoting.
                    // This process could have been done through a configuration file by specifying a channel node
                    // within the <runtime> node.
                    // In our case this means adding this node within our DTMTransparentProxy.exe.config file
                    // However, we preferred to do it through this class wich can be reused in some way other by many Hosts
                    Hashtable properties = new Hashtable();
                    // If a dll which is loaded twice into an AppDomain has hard coded "name" and "port", a
                    // RemotingException: An object with that URI is already marshaled in this domain will be raised
                    // as described in Microsoft knowledge base article 815682 BUG: RemotingException When You Load the
                    // Same Assembly Twice in the Same AppDomain
                    // ("http://support.microsoft.com/default.aspx?scid=kb;en-us;815682")

                    properties.Add("name", FdtRemotingChannelName);
                    // Channel properties are passed as loosely typed values in the hashtable. The
                    // TcpChannel constructor reads the "name", "priority", "port" and
                    // "rejectRemoteRequests" entries.
                    properties.Add("priority", "2");

                    // In our case no hard coded port. This will be allocated dynamically
                    properties.Add("port", "0");

                    // The DTM hosts run on the local machine, so connections from other machines are refused
                    properties.Add("rejectRemoteRequests", true);

                    // All channel properties are defined
                    // Building of the formatter used by this channel.
                    // Serialization mechanism must be a binary one.
                    // This choice is made for efficiency reasons.
                    // The security mechanism specified here (full) is necessary to use a remoting mechanism on top of TCP
                    BinaryServerFormatterSinkProvider serverProv = new BinaryServerFormatterSinkProvider();
                    // Full lets the server formatter deserialize types that the Low level refuses,
                    // such as object references and delegates passed as call arguments.
                    serverProv.TypeFilterLevel = TypeFilterLevel.Full;

                    // The client side keeps the default binary formatter settings and handles
                    // outgoing calls made through this channel.
                    BinaryClientFormatterSinkProvider clientProv = new BinaryClientFormatterSinkProvider();

                    // A single TcpChannel acts as both client and server, so the same channel
                    // serves outgoing and incoming calls.
                    tcpChannel = new TcpChannel(properties, clientProv, serverProv);
                    // Passing false registers the channel without requiring channel security,
                    // meaning no encryption or authentication is imposed.
                    ChannelServices.RegisterChannel(tcpChannel, false);
                    // Channel has been built and put into the remoting framework
                }
                else
                    tcpChannel = ChannelServices.GetChannel(FdtRemotingChannelName) as TcpChannel;
            }
            catch (Exception e)
            {
                // The error is only logged, so a registration failure shows up to the caller as a
                // null return.
                Log.Error(typeof (FdtRemotingChannel), "Failed to initialize remoting mechanism", e);
            }

            // The result is the newly registered channel, the one already registered under this
            // name, or null. It is also null when the existing channel with this name is not a
            // TcpChannel, because the "as" cast above then yields null.
            return tcpChannel;
        }
    }
}
