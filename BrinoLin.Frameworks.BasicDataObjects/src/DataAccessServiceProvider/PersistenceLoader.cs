//////////////////////////////////////////////////////////////////////////////
// CLASS NAME:	    PersistenceLoader
//
// DESCRIPTION:     Implements the CoDIA 3.0 persistence loader.
//              
//////////////////////////////////////////////////////////////////////////////

using System;
using System.Xml;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider
{
	/// <summary>
	/// Walks a persistence XML element alongside a data-object tree. It matches "SubTree" elements
	/// to subnodes and "DataObject" elements to data objects by their Name attribute, and sets each
	/// matched object's value from its XML.
	/// </summary>
	public class PersistenceLoader
	{
		private IBasicDataObjectNavigation _tree;
		
		public PersistenceLoader(IBasicDataObjectNavigation tree)
		{
			_tree = tree;
		}
		
		public void Load(XmlElement node)
		{
			LoadTree(node, _tree);
		}

		/// <summary>
		/// Recursive: each SubTree element descends into the subnode of the same name, so the XML
		/// nesting must mirror the tree. Child elements with other names are skipped. A missing
		/// subnode is reported through DbC.Fail.
		/// </summary>
		private void LoadTree(XmlElement persistenceNode, IBasicDataObjectNavigation treeNode)
		{
			foreach (XmlNode actualNode in persistenceNode.ChildNodes)
			{
				XmlElement actualElement = actualNode as XmlElement;
				if (actualElement.Name == "SubTree")
				{
					// Inner subtree
					string subTreeName = actualElement.GetAttribute("Name");								
					IBasicDataObjectNavigation subTreeNode = treeNode.GetSubnode(subTreeName);
					if (subTreeNode == null)
					{
						DbC.Fail(this, "Unable to load persistence. Subtree not found: " + subTreeName);
					}
					
					LoadTree(actualElement, subTreeNode);
				}
				else if (actualElement.Name == "DataObject")
				{
					// Datenobjekt
					LoadDataObject(actualElement, treeNode);
				}
			}
		}
		
		/// <summary>
		/// The object's current value doubles as the deserializer. Its IPersistenceSerializer reads
		/// the element, and the result, cast to CoDIAValue, replaces the value. A name that
		/// FindDataObject cannot resolve is reported through DbC.Fail.
		/// </summary>
		private void LoadDataObject(XmlElement persistenceNode, IBasicDataObjectNavigation treeNode)
		{
			string dataObjectName = persistenceNode.GetAttribute("Name");
			
			IBasicDataObjectBase dataObject = treeNode.FindDataObject(dataObjectName) as IBasicDataObjectBase;
			if (dataObject == null)
			{
				DbC.Fail(this, "Unable to load persistence. Dataobject not found: " + dataObjectName);
			}
			
			IPersistenceSerializer serializer = dataObject.VariantValue as IPersistenceSerializer;
			if (serializer == null)
			{
				DbC.Fail(this, "Unable to load persistence. DataObject has no persistence serializer: " + dataObject.FullQualifiedName);
			}
			
			try
			{
				dataObject.VariantValue = (CoDIAValue)serializer.Deserialize(persistenceNode);			
			}
			catch	(Exception ex)		
			{
				// The message includes the element's full XML, showing which stored data could not
				// be read.
				DbC.Fail(this, "Unable to load persistence. Deserialize failed on Dataobject: " + dataObject.Name + "; Data: " + persistenceNode.OuterXml, ex);
			}
		}
	}
}
