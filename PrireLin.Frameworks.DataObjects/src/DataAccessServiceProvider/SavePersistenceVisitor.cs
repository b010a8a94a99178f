/*
 * Writes data objects into an XmlDocument while a visitor walks the data object tree. Descending
 * appends a SubTree element and makes it the current parent, each included object becomes a
 * DataObject element filled by its value's IPersistenceSerializer, and ascending steps back up.
 * Descend and ascend calls must come in matching pairs, because the current parent is the only
 * state kept between calls.
 */
using System;
using System.Xml;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.DataAccessServiceProvider
{
   public class SavePersistenceVisitor : IDataObjectVisitor
   {
      readonly XmlDocument _doc;
      XmlNode _parentNode;

      public SavePersistenceVisitor(XmlDocument doc)
      {
         _doc = doc;
         // Writing starts under the root element, so the document must already have one.
         _parentNode = doc.DocumentElement;
      }

      #region IDataObjectVisitor Members

      void IDataObjectVisitor.VisitDataObject(IDataObjectBase dataObject)
      {
         // first check whether value should be INcluded into persistence
         if (dataObject.IncludeInPersistence)
            SaveDataObject(dataObject);
      }

      /// <summary>
      /// Both visitors use this; the element gets a Name attribute from the object's Tag and is
      /// appended after Serialize has run.
      /// </summary>
      protected void SaveDataObject(IDataObjectBase dataObject)
      {
         // first check whether attributes all are serializeable
         IPersistenceSerializer value = dataObject.VariantValue as IPersistenceSerializer;

         if (value == null)
            DbC.Fail(this, "Unable to save persistence. DataObject is marked to be included in persistence, but no IPersistenceSerializer has been found: " + dataObject.FullQualifiedName);
         // create new node
         XmlElement node = _doc.CreateElement("DataObject");

         // add attributes
         node.SetAttribute("Name", dataObject.Tag);

         try
         {
            // finally serialize value
            value.Serialize(node);
         }
         catch (Exception e)
         {
            DbC.Fail(this, "Unable to save persistence. Serialize of DataObject failed: " + dataObject.FullQualifiedName, e);
         }

         // insert it into document
         _parentNode.AppendChild(node);
      }

      void IDataObjectVisitor.DescendHierarchy(IDataObjectTreeNode descendingTo)
      {
         XmlElement node = _doc.CreateElement("SubTree");
         node.SetAttribute("Name", descendingTo.Name);
         _parentNode.AppendChild(node);
         _parentNode = node;
      }

      void IDataObjectVisitor.AscendHierarchy(IDataObjectTreeNode ascendingFrom)
      {
         // Empty SubTrees are dropped on the way up: with two nested empty subtrees the inner one
         // is removed first, which leaves the outer one empty, so the next ascend removes it too.
         XmlNode e = _parentNode;
         _parentNode = _parentNode.ParentNode;
         if (e.ChildNodes.Count == 0)
            _parentNode.RemoveChild(e);
      }

      #endregion
   }

   /// <summary>
   /// Re-implements VisitDataObject of the interface, so calls through IDataObjectVisitor test
   /// IncludeInOnlinePersistence instead of IncludeInPersistence, while the hierarchy handling is
   /// inherited unchanged.
   /// </summary>
   public class SaveOnlinePersistenceVisitor : SavePersistenceVisitor, IDataObjectVisitor
   {
      #region IDataObjectVisitor Members
      public SaveOnlinePersistenceVisitor(XmlDocument doc)
         : base(doc)
      {
      }

      void IDataObjectVisitor.VisitDataObject(IDataObjectBase dataObject)
      {
         // first check whether value should be INcluded into persistence
         if (dataObject.IncludeInOnlinePersistence)
            SaveDataObject(dataObject);
      }

      #endregion
   }
}
