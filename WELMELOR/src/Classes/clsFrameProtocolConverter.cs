/*
 * Decides whether a protocol converter device has to sit between a parent and a child catalogue
 * node, and which catalogue node that converter is. Each clsFPCProtocolInfo pairs a parent-side
 * protocol id with a child-side one and looks up its converter device in the catalogue by vendor
 * and name when it is constructed. clsFrameProtocolConverter builds its list of these rules once,
 * in its constructor. It adds an optional rule only when a current-user registry setting is
 * enabled. Queries then ask each rule in list order, and the first rule that matches wins.
 */
using System;
using System.Collections.Generic;
using PWID.Interfaces;
using Microsoft.Win32;
using IxmeLix5;

namespace WELMELOR.Classes
{
    /// <summary>
    /// One converter rule: a child that requires ChildProtocol can be placed under a parent that
    /// supports ParentProtocol by way of the catalogue device found in the constructor.
    /// </summary>
    class clsFPCProtocolInfo
    {
        public clsFPCProtocolInfo(IQuaneVelCatalogue catalogue, string parentprotocol, string childprotocol, string devicename, bool testparentchildprotocol = true)
        {
            this.ParentProtocol = parentprotocol;
            this.ChildProtocol = childprotocol;
            this.TestParentChildProtocol = testparentchildprotocol;

            // Takes the first node with the matching vendor string and device name; if none
            // matches, CatalogueNode stays null and this rule never reports a match.
            foreach (IQuaneVelCatalogueNode node in catalogue.Collection)
            {
                if (node.Vendor == "QuaneVel Consortium e.V." && node.Name == devicename)
                {
                    this.CatalogueNode = node;
                    break;
                }
            }//foreach (IQuaneVelCatalogueNode node in catalogue.Collection)
        }
        public IQuaneVelCatalogueNode CatalogueNode { get; private set; }
        public string ChildProtocol { get; private set; }
        public string ParentProtocol { get; private set; }
        /// <summary>
        /// When true, a child that also requires the parent protocol itself is rejected, because
        /// parent and child then share a protocol directly.
        /// </summary>
        public bool TestParentChildProtocol { get; private set; }
        /// <summary>
        /// Works in two steps: the child's required protocols must include ChildProtocol, and then
        /// the parent's supported protocols must include ParentProtocol; ids are compared ignoring
        /// case.
        /// </summary>
        public bool IsSupportedProtocol(IQuaneVelCatalogueNode parent, IQuaneVelCatalogueNode child)
        {
            bool isconverter = false;
            if (this.CatalogueNode != null)
            {
                foreach (PWID.Classes.QuaneVelProtocol protocol in child.RequiredProtocols)
                {
                    if (string.Compare(protocol.Id, this.ChildProtocol, true) == 0)
                    {
                        isconverter = true;
                        break;
                    }
                }

                if (isconverter)
                {
                    isconverter = false;
                    foreach (PWID.Classes.QuaneVelProtocol protocol in parent.SupportedProtocols)
                    {
                        if (string.Compare(protocol.Id, this.ParentProtocol, true) == 0)
                        {
                            isconverter = true;
                            // The IO-Link rule uses the same id for both sides and turns this test
                            // off; with it on, a child requiring that id would always be rejected
                            // here.
                            if (this.TestParentChildProtocol)
                            {
                                foreach (PWID.Classes.QuaneVelProtocol protocol2 in child.RequiredProtocols)
                                {
                                    if (string.Compare(protocol2.Id, this.ParentProtocol, true) == 0)
                                    {
                                        isconverter = false;
                                        break;
                                    }
                                }//foreach (PWID.Classes.QuaneVelProtocol protocol2 in child.RequiredProtocols)
                            }//if (this.TestParentChildProtocol)
                            // If this candidate was rejected, the scan continues over the rest of
                            // the parent's protocols.
                            if (isconverter)
                            {
                                break;
                            }
                        }//if (string.Compare(protocol.Id, this.ParentProtocol, true) == 0)
                    }//foreach (PWID.Classes.QuaneVelProtocol protocol in parent.SupportedProtocols)
                }//if (isconverter)
            }//if (this.CatalogueNode != null)
            return isconverter;
        }//public bool IsSupportedProtocol(IQuaneVelCatalogueNode parent, IQuaneVelCatalogueNode child)
    }

    class clsFrameProtocolConverter
    {
        public clsFrameProtocolConverter(IQuaneVelCatalogue catalogue)
        {
            this.ProtocolInfoList = new List<clsFPCProtocolInfo>();

            // The registry value is read as text with "NO" as the default, and only "YES" in any
            // letter case adds the test rule; it is added first, so it is checked before the HART
            // rule.
            if (IxmeLix5.clsRegistry.GetRegValue(Registry.CurrentUser, "SOFTWARE\\QuaneVel\\QuaneVel 6.0\\Settings\\PWDtmBase", "", "ShowIOLinkTestDtm", "NO").ToString().ToUpper() == "YES" )
            {
                this.ProtocolInfoList.Add(new clsFPCProtocolInfo(catalogue, "2C4CD8B8-D509-4ECB-94A7-019F12569C8B", "2C4CD8B8-D509-4ECB-94A7-019F12569C8B", "QuaneVel Protocol Converter IO-Link", false));
            }

            // Rule added in every case, with different parent and child protocol ids and the
            // parent-child test left on.
            this.ProtocolInfoList.Add(new clsFPCProtocolInfo(catalogue, "036D1498-387B-11D4-86E1-00E0987270B9", "98503B8F-0FFB-4EB7-BB67-F4D6BD16DB8D", "QuaneVel Protocol Converter HART"));
            
        }
        public List<clsFPCProtocolInfo> ProtocolInfoList { get; private set; }
        /// <summary>
        /// Compares the node's Id with each rule's resolved converter node; rules whose device was
        /// not found in the catalogue are skipped.
        /// </summary>
        public bool IsProtcolConverter(IQuaneVelCatalogueNode catnode)
        {
            bool isconverter = false;
            foreach (clsFPCProtocolInfo info in this.ProtocolInfoList)
            {
                if (info.CatalogueNode != null && info.CatalogueNode.Id == catnode.Id)
                {
                    isconverter = true;
                    break;
                }
            }//foreach (clsFPCProtocolInfo info in this.ProtocolInfoList)
            return isconverter;
        }//public bool IsProtcolConverter(IQuaneVelCatalogueNode catnode)

        /// <summary>
        /// Returns true as soon as any rule accepts the pair; with no matching rule it returns
        /// false.
        /// </summary>
        public bool IsSupportedProtocol(IQuaneVelCatalogueNode parent, IQuaneVelCatalogueNode child)
        {
            bool issupported = false;
            foreach (clsFPCProtocolInfo info in this.ProtocolInfoList)
            {
                issupported = info.IsSupportedProtocol(parent, child);

                if (issupported)
                {
                    break;
                }
            }//foreach (clsFPCProtocolInfo info in this.ProtocolInfoList)
            return issupported;
        }//public bool IsSupportedProtocol(IQuaneVelCatalogueNode parent, IQuaneVelCatalogueNode child)

        /// <summary>
        /// Returns the converter catalogue node to insert between parent and child, or null when
        /// the two share a protocol or no rule fits.
        /// </summary>
        public IQuaneVelCatalogueNode GetDPCCatalogueItem(IQuaneVelCatalogueNode parent, IQuaneVelCatalogueNode child)
        {
            IQuaneVelCatalogueNode dpc = null;

            bool testparentchild = false;
            // This compares ids exactly, unlike the case-insensitive compare inside the rules; any
            // shared protocol means a direct connection and no converter.
            foreach (PWID.Classes.QuaneVelProtocol protocol1 in parent.SupportedProtocols)
            {
                foreach (PWID.Classes.QuaneVelProtocol protocol2 in child.RequiredProtocols)
                {
                    if (protocol1.Id == protocol2.Id)
                    {
                        testparentchild = true;
                        break;
                    }
                }//foreach (PWID.Classes.QuaneVelProtocol protocol2 in child.RequiredProtocols)
            }//foreach (PWID.Classes.QuaneVelProtocol protocol1 in parent.SupportedProtocols)

            // Only without a direct protocol does the first accepting rule supply its converter
            // node.
            if (!testparentchild)
            {
                foreach (clsFPCProtocolInfo info in this.ProtocolInfoList)
                {
                    if (info.IsSupportedProtocol(parent, child))
                    {
                        dpc = info.CatalogueNode;
                        break;
                    }
                }//foreach (clsFPCProtocolInfo info in this.ProtocolInfoList)
            }//if (!testparentchild)
            return dpc;
        }//public IQuaneVelCatalogueNode GetDPCCatalogueItem(IQuaneVelCatalogueNode parent, IQuaneVelCatalogueNode child)
    }//class clsFrameProtocolConverter
}//namespace WELMELOR.Classes
