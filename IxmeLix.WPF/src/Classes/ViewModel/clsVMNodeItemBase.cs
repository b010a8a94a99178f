/*
 * Tree row view model that wraps one project node. Each item registers with its parent in the
 * constructor and removes itself in Dispose, so a parent's child list follows the items that are
 * still alive. Visibility flows down the tree: a child is visible only when its parent is both
 * visible and expanded. The ProjectNode setter subscribes to the node's tagname, address and
 * online-state events and turns them into PropertyChanged for Caption, Address and OnlineState.
 * The generic subclass only retypes Parent, ChildList and RemoveChild to a derived item type.
 */
using PWID.EventArgs;
using PWID.Exceptions;
using PWID.Interfaces;
using IxmeLix.WPF.Classes.General;
using IxmeLix5;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace IxmeLix.WPF.Classes.ViewModel
{
    public class clsVMNodeItemBase : clsVMGridRowItemBase
    {
        #region Field

        /// <summary>
        /// Cache for Channel; null means it has not been worked out yet. The ProjectNode setter
        /// resets it.
        /// </summary>
        private string m_Channel;
        private clsCommand m_CommandToggleExpand;
        private ImageSource m_ImageSource;
        /// <summary>
        /// Items start expanded, so a new child starts visible whenever its parent is visible.
        /// </summary>
        private bool m_IsExpanded = true;
        private bool m_IsProgressIndicatorVisible;
        private bool m_IsSelected;
        /// <summary>
        /// Locked while children are added, removed or have their visibility updated.
        /// </summary>
        private List<clsVMNodeItemBase> m_ChildList = new List<clsVMNodeItemBase>();
        /// <summary>
        /// Cache for Protocol; null means it has not been worked out yet.
        /// </summary>
        private string m_Protocol;
        private IQuaneVelProjectNode m_ProjectNode;
        /// <summary>
        /// These handlers are kept in fields so that the same delegate instances are passed to +=
        /// and -=.
        /// </summary>
        private EventHandler<QuaneVelEventBaseArgs> m_ProjectNodeAddressEventCallback;
        private EventHandler<QuaneVelEventBaseArgs> m_ProjectNodeTagnameEventCallback;
        private EventHandler<QuaneVelEventBaseArgs> m_ProjectNodeOnlineStateEventCallback;
        /// <summary>
        /// Put in front of the tagname in Caption. It is empty unless the project node reported a
        /// load exception.
        /// </summary>
        private string m_CaptionPrefix = "";

        #endregion Field

        /// <summary>
        /// The argument must be a clsVMNodeItemBase; the cast is not checked first.
        /// </summary>
        public static bool ItemVisible(object obj)
        {
            var tmpnodeitem = (clsVMNodeItemBase)obj;
            return tmpnodeitem.IsVisible;
        }

        #region Constructor

        /// <summary>
        /// IsSorted is cleared first so that Level reports the given level. The callback fields are
        /// filled before ProjectNode is set because its setter subscribes them. Parent is set
        /// before the item registers with it.
        /// </summary>
        public clsVMNodeItemBase(IQuaneVelProjectNode projectnode, int level, clsVMNodeItemBase parent)
        {
            this.IsSorted = false;
            this.m_ProjectNodeAddressEventCallback = this.ProjectNode_AddressEvent;
            this.m_ProjectNodeTagnameEventCallback = this.ProjectNode_TagnameEvent;
            this.m_ProjectNodeOnlineStateEventCallback = this.ProjectNode_OnlineStateEvent;

            this.m_CommandToggleExpand = new clsCommand(this.CommandToggleExpand_Action);

            this.ProjectNode = projectnode;
            this.Level = level;
            this.Parent = parent;

            // Example: a LoadException of type QuaneVelExceptionDTMNotAvailable gives a Caption of
            // "NOT AVAILABLE " plus the tagname. Any other non-null load exception gives "LOAD
            // ERROR ". A node that is not an IQuaneVelProjectNode2, or has no exception, gets no
            // prefix.
            if (projectnode is IQuaneVelProjectNode2 tmppnode2 && tmppnode2.LoadException is object)
            {
                if (tmppnode2.LoadException is QuaneVelExceptionDTMNotAvailable)
                {
                    this.m_CaptionPrefix = "NOT AVAILABLE ";
                }
                else
                {
                    this.m_CaptionPrefix = "LOAD ERROR ";
                }
            }

            // The parent sets the child's visibility from its own expanded and visible state at
            // the moment of registration.
            if (parent is object)
            {
                parent.AddChild(this);
            }
        }

        #endregion Constructor

        /// <summary>
        /// Leaves the parent, unsubscribes from the project node and empties the child list. The
        /// children themselves are not disposed here.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.Parent is object)
                {
                    this.Parent.RemoveChild(this);
                    this.Parent = null;
                }

                if (this.ProjectNode is object)
                {
                    this.ProjectNode.TagnameEvent -= this.m_ProjectNodeTagnameEventCallback;
                    this.ProjectNode.AddressEvent -= this.m_ProjectNodeAddressEventCallback;
                    this.ProjectNode.OnlineStateEvent -= this.m_ProjectNodeOnlineStateEventCallback;
                }

                this.m_ChildList.Clear();
            }

            return base.Dispose(disposing);
        }

        #region Method

        /// <summary>
        /// When sorting is switched on, the item is made visible and expanded, and each of those
        /// changes pushes visibility to the children through UpdateChildList. IsExpandable is
        /// announced in both directions because it depends on IsSorted.
        /// </summary>
        protected override void OnIsSortedChanged()
        {
            base.OnIsSortedChanged();
            if (this.IsSorted)
            {
                this.IsVisible = true;
                this.IsExpanded = true;
            }

            this.OnPropertyChanged(nameof(this.IsExpandable));
        }

        /// <summary>
        /// Each child's IsVisible setter in turn updates its own children, so hiding a node hides
        /// its whole subtree.
        /// </summary>
        protected override void OnIsVisibleChanged()
        {
            this.UpdateChildList();
        }

        private void UpdateChildList()
        {
            lock (this.m_ChildList)
            {
                foreach (var tmpchildlistitem in this.m_ChildList)
                {
                    // Example: collapsing a visible parent sets every child to false; a parent
                    // that is expanded and visible sets them to true. A child whose value does not
                    // change stops the recursion at that point.
                    tmpchildlistitem.IsVisible = this.m_IsExpanded && this.IsVisible;
                }
            }
        }

        /// <summary>
        /// The new child's visibility is set under the lock. HasChildren and IsExpandable are
        /// announced after the lock is released.
        /// </summary>
        public void AddChild(clsVMNodeItemBase child)
        {
            lock (this.m_ChildList)
            {
                this.m_ChildList.Add(child);
                child.IsVisible = this.m_IsExpanded && this.IsVisible;
            }

            this.OnPropertyChanged(nameof(this.HasChildren));
            this.OnPropertyChanged(nameof(this.IsExpandable));
        }

        protected override void OnProgressChanged(float oldvalue)
        {
            base.OnProgressChanged(oldvalue);
            // IsProgressVisible flips only when progress crosses zero, so it is announced again
            // only when the old or the new value is at or below zero. Example: 0 to 0.3 announces
            // it; 0.3 to 0.6 does not.
            if (this.Progress <= 0 || oldvalue <= 0)
            {
                this.OnPropertyChanged(nameof(this.IsProgressVisible));
            }
        }

        /// <summary>
        /// Called at the end of the ProjectNode setter, after every property announcement there.
        /// </summary>
        protected virtual void OnProjectNodeChanged()
        {
        }

        /// <summary>
        /// Change events are raised only when the child was actually in the list, so removing a
        /// child that is not there raises nothing.
        /// </summary>
        public void RemoveChild(clsVMNodeItemBase child)
        {
            var tmpoperation = false;
            lock (this.m_ChildList)
            {
                if (this.m_ChildList.Contains(child))
                {
                    this.m_ChildList.Remove(child);
                    tmpoperation = true;
                }
            }

            if (tmpoperation)
            {
                this.OnPropertyChanged(nameof(this.HasChildren));
                this.OnPropertyChanged(nameof(this.IsExpandable));
            }
        }

        #endregion Method

        #region Properties

        #region ViewProperties

        public virtual string Address
        {
            get
            {
                // Empty string when there is no project node.
                var tmpret = "";
                if (this.ProjectNode is object)
                {
                    tmpret = this.ProjectNode.Address;
                }

                return tmpret;
            }
        }

        public virtual string Caption
        {
            get
            {
                var tmpret = "";
                if (this.ProjectNode is object)
                {
                    // Example: with the prefix "LOAD ERROR " and tagname "T1", Caption is "LOAD
                    // ERROR T1".
                    tmpret = this.m_CaptionPrefix + this.ProjectNode.Tagname;
                }

                return tmpret;
            }
        }

        public string Channel
        {
            get
            {
                // Caption of the project node's first parent. It is worked out once and cached
                // until ProjectNode is set again, and is empty when there is no node or the node
                // has no parent.
                if (this.m_Channel is null)
                {
                    this.m_Channel = "";
                    if ((this.ProjectNode is object) && this.ProjectNode.Parents.Count > 0)
                    {
                        this.m_Channel = this.ProjectNode.Parents[0].Caption;
                    }
                }

                return this.m_Channel;
            }
        }

        public IList<clsVMNodeItemBase> ChildList
        {
            // Returns a read-only wrapper over the live list, not a copy, so it shows later adds
            // and removes.
            get { return this.m_ChildList.AsReadOnly(); }
        }

        public ICommand CommandToggleExpand
        {
            get { return this.m_CommandToggleExpand; }
        }

        public ICommand CommandDevicePopup { get; protected set; }

        public virtual ImageSource DeviceIcon
        {
            get
            {
                // Made from the project node's icon handle once and then cached. Freeze makes the
                // bitmap read-only so other threads can use it. While there is no node or no icon
                // it stays null and is tried again on each read.
                if (this.m_ImageSource is null && (this.ProjectNode is object) && this.ProjectNode.Icon is object)
                {
                    this.m_ImageSource = Imaging.CreateBitmapSourceFromHIcon(this.ProjectNode.Icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    this.m_ImageSource.Freeze();
                }

                return this.m_ImageSource;
            }
        }

        public string DTMName
        {
            get
            {
                var tmpret = "";
                if (this.ProjectNode is object)
                {
                    tmpret = this.ProjectNode.DeviceName;
                }

                return tmpret;
            }
        }

        public bool HasChildren
        {
            get { return this.m_ChildList.Count > 0; }
        }

        public virtual string Systemtag
        {
            get
            {
                var tmpret = "";
                if (this.ProjectNode is object)
                {
                    tmpret = this.ProjectNode.Id;
                }

                return tmpret;
            }
        }

        public bool IsExpandable
        {
            // Example: an item with children reports false while sorted and true otherwise; an
            // item without children is never expandable.
            get { return !this.IsSorted && this.HasChildren; }
        }

        public bool IsExpanded
        {
            get { return this.m_IsExpanded; }
            set
            {
                // The new visibility is pushed to the children before IsExpanded is announced.
                if (this.m_IsExpanded != value)
                {
                    this.m_IsExpanded = value;

                    this.UpdateChildList();

                    this.OnPropertyChanged(nameof(this.IsExpanded));
                }
            }
        }

        public bool IsProgressIndicatorVisible
        {
            get { return this.m_IsProgressIndicatorVisible; }
            protected set
            {
                if (this.m_IsProgressIndicatorVisible != value)
                {
                    this.m_IsProgressIndicatorVisible = value;
                    this.OnPropertyChanged(nameof(this.IsProgressIndicatorVisible));
                }
            }
        }

        public bool IsSelected
        {
            get { return this.m_IsSelected; }
            set
            {
                if (this.m_IsSelected != value)
                {
                    this.m_IsSelected = value;

                    // Any change of selection expands every ancestor up to the root, but only when
                    // the direct parent is expandable. While sorted, IsExpandable is false, so no
                    // ancestor is touched.
                    var tmpparent = this.Parent;
                    if (tmpparent is object && tmpparent.IsExpandable)
                    {
                        while (tmpparent is object)
                        {
                            tmpparent.IsExpanded = true;
                            tmpparent = tmpparent.Parent;
                        }
                    }

                    this.OnPropertyChanged(nameof(this.IsSelected));
                }
            }
        }

        public PWID.Enumerations.QuaneVelEnumNodeOnlineState OnlineState
        {
            get
            {
                // None when there is no project node.
                var tmpret = PWID.Enumerations.QuaneVelEnumNodeOnlineState.None;
                if (this.ProjectNode is object)
                {
                    tmpret = this.ProjectNode.OnlineState;
                }

                return tmpret;
            }
        }

        /// <summary>
        /// Set in the constructor and cleared in Dispose.
        /// </summary>
        public clsVMNodeItemBase Parent { get; private set; }

        /// <summary>
        /// Set only by subclasses; this class never assigns it.
        /// </summary>
        public clsVMProjectViewBase ProjectView { get; protected set; }

        public virtual IQuaneVelProjectNode ProjectNode
        {
            get { return this.m_ProjectNode; }
            // Moves the three event subscriptions from the old node to the new one and clears the
            // icon and channel caches. It then announces every property read from the node.
            // Setting null only unsubscribes, and the properties read from the node fall back to
            // their empty defaults.
            protected set
            {
                if (this.m_ProjectNode is object)
                {
                    this.m_ProjectNode.TagnameEvent -= this.m_ProjectNodeTagnameEventCallback;
                    this.m_ProjectNode.AddressEvent -= m_ProjectNodeAddressEventCallback;
                    this.m_ProjectNode.OnlineStateEvent -= m_ProjectNodeOnlineStateEventCallback;
                }

                this.m_ProjectNode = value;
                if (this.m_ProjectNode is object)
                {
                    this.m_ProjectNode.TagnameEvent += this.m_ProjectNodeTagnameEventCallback;
                    this.m_ProjectNode.AddressEvent += m_ProjectNodeAddressEventCallback;
                    this.m_ProjectNode.OnlineStateEvent += m_ProjectNodeOnlineStateEventCallback;
                }

                this.m_ImageSource = null;
                this.m_Channel = null;
                this.OnPropertyChanged(nameof(this.Address));
                this.OnPropertyChanged(nameof(this.Caption));
                this.OnPropertyChanged(nameof(this.Channel));
                this.OnPropertyChanged(nameof(this.DeviceIcon));
                this.OnPropertyChanged(nameof(this.DTMName));
                this.OnPropertyChanged("Id");
                this.OnPropertyChanged(nameof(this.OnlineState));
                this.OnPropertyChanged(nameof(this.Protocol));
                this.OnPropertyChanged(nameof(this.Vendor));
                this.OnProjectNodeChanged();
            }
        }

        public string Protocol
        {
            get
            {
                // Name of the first protocol that appears both in the parent's catalogue
                // SupportedProtocols and in this node's RequiredProtocols, matched by Id and
                // searched in the parent's order; the result is worked out once and cached.
                // Example: a parent that supports [A, B] and a node that requires [B, A] gives A,
                // because the outer loop over the parent's list reaches A first.
                if (this.m_Protocol is null)
                {
                    this.m_Protocol = "";
                    if ((this.ProjectNode is object) && this.ProjectNode.Parents.Count > 0)
                    {
                        foreach (var tmpmasterprotocol in this.ProjectNode.Parents[0].CatalogueObject.SupportedProtocols)
                        {
                            foreach (var tmpslaveprotocol in this.ProjectNode.CatalogueObject.RequiredProtocols)
                            {
                                if (tmpmasterprotocol.Id == tmpslaveprotocol.Id)
                                {
                                    this.m_Protocol = tmpslaveprotocol.Name;
                                    break;
                                }
                            }

                            // An empty result means no match has been found yet, so the outer loop
                            // goes on to the parent's next protocol.
                            if (this.m_Protocol != "")
                            {
                                break;
                            }
                        }
                    }
                }

                return this.m_Protocol;
            }
        }

        public string Vendor
        {
            get
            {
                var tmpret = "";
                if (this.ProjectNode is object)
                {
                    // CatalogueObject is read without a null check, so the project node must have
                    // one.
                    tmpret = this.ProjectNode.CatalogueObject.Vendor;
                }

                return tmpret;
            }
        }

        #endregion ViewProperties

        #endregion Properties

        #region Command

        /// <summary>
        /// Exceptions go to PWDebug.ShowException instead of leaving the command.
        /// </summary>
        private void CommandToggleExpand_Action(object parameter)
        {
            try
            {
                PWDebug.TraceIn();
                this.IsExpanded = !this.IsExpanded;
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        #endregion Command

        #region Events

        /// <summary>
        /// Each node event only announces the matching property, and the binding then reads the
        /// value again through its getter.
        /// </summary>
        private void ProjectNode_AddressEvent(object sender, QuaneVelEventBaseArgs e)
        {
            this.OnPropertyChanged(nameof(this.Address));
        }

        private void ProjectNode_TagnameEvent(object sender, QuaneVelEventBaseArgs e)
        {
            this.OnPropertyChanged(nameof(this.Caption));
        }

        private void ProjectNode_OnlineStateEvent(object sender, QuaneVelEventBaseArgs e)
        {
            this.OnPropertyChanged(nameof(this.OnlineState));
        }

        #endregion Events
    }

    /// <summary>
    /// Typed variant whose constructor accepts only a parent of type T. Parent, ChildList and
    /// RemoveChild are hidden with new members that use T.
    /// </summary>
    public class clsVMNodeItemBase<T> : clsVMNodeItemBase
       where T : clsVMNodeItemBase
    {
        #region Constructor

        public clsVMNodeItemBase(IQuaneVelProjectNode projectnode, int level, T parent)
            : base(projectnode, level, parent)
        {
        }

        #endregion Constructor

        #region Properties

        #region ViewProperties

        public new IList<T> ChildList
        {
            // The cast throws if any child is not a T. The result is a new copy on each read, so
            // editing it does not change the tree, and it does not follow later changes.
            get { return base.ChildList.Cast<T>().ToList(); }
        }

        public new T Parent
        {
            // Null when there is no parent or the parent is not a T.
            get { return base.Parent as T; }
        }

        #endregion ViewProperties

        #endregion Properties

        #region Method

        /// <summary>
        /// Only narrows the parameter type; the removal itself goes through the base method.
        /// </summary>
        public new void RemoveChild(T child)
        {
            base.RemoveChild(child);
        }

        #endregion Method
    }
}
