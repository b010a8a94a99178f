//////////////////////////////////////////////////////////////////////////////
// CLASS NAME:	    SavePersistenceVisitor
//
// DESCRIPTION:     Visitor that implements the CoDIA 3.0 persistence save.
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
	/// Builds the save XML while the tree's VisitHierarchy walks it. _parentNode is the current
	/// insertion point. It starts at the document root element and follows each descend and ascend.
	/// </summary>
	public class SavePersistenceVisitor : IDataObjectVisitor
	{
		private XmlDocument _doc;
		private XmlNode     _parentNode;
		
		public SavePersistenceVisitor(XmlDocument doc)
		{
			_doc = doc;
			_parentNode = doc.DocumentElement;
		}

		#region IDataObjectVisitor Members
		void IDataObjectVisitor.VisitDataObject(IBasicDataObjectBase dataObject)
		{		
			// Only objects marked IncludeInPersistence are written. The element is named by the
			// object's Tag, which PersistenceLoader later passes to FindDataObject as the Name.
			if (dataObject.IncludeInPersistence)
			{
				IPersistenceSerializer serializer = dataObject.VariantValue as IPersistenceSerializer;
				DbC.Assert(this, (serializer != null), "DataObject is marked to be included in persistence, but no IPersistenceSerializer has been found");
				XmlElement elem = _doc.CreateElement("DataObject");
				elem.SetAttribute("Name", dataObject.Tag);
				try
				{
					serializer.Serialize(elem);
				}
				catch (System.Exception ex)
				{
					DbC.Fail(this, "Unable to serialize data object" + dataObject.Name, ex);
				}
				_parentNode.AppendChild(elem);
			}
		}
		
		void IDataObjectVisitor.DescendHierarchy(IBasicDataObjectTreeNode descendingTo)
		{
			XmlElement newNode = _doc.CreateElement("SubTree");
			newNode.SetAttribute("Name", descendingTo.Name);
			_parentNode.AppendChild(newNode);
			_parentNode = newNode;
		}
		
		/// <summary>
		/// Steps back to the parent and removes the SubTree element if nothing was written under
		/// it, so subtrees without persisted objects leave no element. This relies on each
		/// AscendHierarchy pairing with an earlier DescendHierarchy.
		/// </summary>
		void IDataObjectVisitor.AscendHierarchy(IBasicDataObjectTreeNode ascendingFrom)
		{
			XmlNode oldNode = _parentNode;
			_parentNode = _parentNode.ParentNode;
			
			if (oldNode.ChildNodes.Count == 0)
			{
				_parentNode.RemoveChild(oldNode);
			}
		}
		#endregion
	}
}
