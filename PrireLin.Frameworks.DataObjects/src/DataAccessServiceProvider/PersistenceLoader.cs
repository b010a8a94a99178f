using System;
using System.Linq;

using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using System.Xml;


namespace PrireLin.Frameworks.DataObjects.DataAccessServiceProvider
{
    /// <summary>
    /// Load persistence for a dataset;
    /// 
    /// </summary>
    public class PersistenceLoader
    {
        #region Constants

        public const string PersistenceAttributeName = "Name";
        public const string ElementTypeSubTree = "SubTree";
        public const string ElementTypeDataObject = "DataObject";
        #endregion

        #region Class members

        /// <summary>
        /// Root node that Load starts from; every element name is resolved relative to it.
        /// </summary>
        readonly IDataObjectTreeNode _tree;

        #region Constructors

        public PersistenceLoader(IDataObjectTreeNode tree)
        {
            _tree = tree;
        }
        #endregion
        #endregion

        /// <summary>
        /// Load from persistence node
        /// </summary>
        /// <param name="node"></param>
        public void Load(XmlElement node)
        {
            // The element passed in matches the root tree; its children are SubTree or DataObject
            // elements.
            LoadTree(node, _tree);
        }

        /// <summary>
        /// Load node recursive
        /// </summary>
        /// <param name="persistenceNode"></param>
        /// <param name="treeNode"></param>
        private void LoadTree(XmlElement persistenceNode, IDataObjectTreeNode treeNode)
        {
            // Hints to speed up loading by avoiding node search time when they follow each other
            IDataObjectBase hintDataObject = null;
            // The last subtree found is passed to the next lookup, so siblings saved in tree order
            // are found without a full search.
            IDataObjectTreeNode hintTreeNode = null;

            foreach (XmlNode xmlNode in persistenceNode.ChildNodes)
            {
                // The cast gives null for comments or text nodes; those are skipped.
                XmlElement currentNode = xmlNode as XmlElement;
                if (currentNode == null) continue;

                // Branch into subtree
                if (currentNode.Name == ElementTypeSubTree)
                {
                    // The hint is reused only within one level; each recursive call starts with
                    // its own empty hints.
                    var newTreeNode = treeNode.GetSubnode(currentNode.GetAttribute(PersistenceAttributeName), hintTreeNode);
                    hintTreeNode = newTreeNode;
                    LoadTree(currentNode, newTreeNode);
                }
                else if (currentNode.Name == ElementTypeDataObject) LoadDataObject(currentNode, treeNode, ref hintDataObject);
            }
            // Runs after all children load, so the node state reflects the loaded values, with
            // subtrees computed first.
            treeNode.CalculateNodeState();
        }


        /// <summary>
        /// Load a single data object from persistence node
        /// </summary>
        /// <param name="persistenceNode"></param>
        /// <param name="treeNode"></param>
        private void LoadDataObject(XmlElement persistenceNode, IDataObjectTreeNode treeNode, ref IDataObjectBase hint)
        {
            var doName = persistenceNode.GetAttribute(PersistenceAttributeName);

            // Search DataObject by name
            // Search accelerated by: First try hint, then search using tree as root of search scope
            var o = treeNode.GetDataObject(doName, hint);

            // An unknown name fails here, before the hint is updated or anything is deserialized.
            if (o == null)
                DbC.Fail(this, "Unable to load persistence. DataObject not found: " + doName + " on tree: " + treeNode.FullQualifiedName);

            // Only a found object becomes the hint for the next sibling.
            hint = o;

            var serializer = o.VariantValue as IPersistenceSerializer;
            DbC.Assert(this, serializer != null, "DataObject has no persistence serializer");

            // Unable to load data object can produce strange errors and it is difficult to find the failed object
            try
            {
                // Sets the initial value, not the current value; the deserializer result must be a
                // CoDIAValue or the cast throws inside the try.
                o.InitialVariantValue = (CoDIAValue)serializer.Deserialize(persistenceNode);
            }
            catch (Exception e)
            {
                // The outer XML is included so the failing object and its saved data can be found.
                DbC.Fail(this, "Unable to load persistence. Deserialize data object failed: " + o.FullQualifiedName + "; Data: " + persistenceNode.OuterXml, e);
            }
        }
    }
}
