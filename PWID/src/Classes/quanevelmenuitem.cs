/*
 * Represents one menu entry with a caption, check and enabled flags, an icon, a parent item and an
 * optional user interface type. Every constructor chains to the parameterless one, so each item
 * gets a fresh braced uppercase GUID as its Id. The item reports itself as a descriptor of object
 * type ID_MENUITEM, with the version of the assembly holding this code. Dispose drops the parent
 * link and the UI type info once.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using PWID.Enumerations;
using PWID.Interfaces;

namespace PWID.Classes
{
    public class QuaneVelMenuItem : IDisposable, IQuaneVelDescriptor
    {
        private int m_Disposed = 0;


        protected QuaneVelMenuItem m_Parent;
        protected string m_Id = "";
        protected string m_Caption = "";
        protected bool m_Checked;
        /// <summary>
        /// Items start enabled and unchecked unless a constructor passes other values.
        /// </summary>
        protected bool m_Enabled = true;
        protected Icon m_Icon;
        protected QuaneVelEnumUserinterfaceType m_UiTyp;
        protected string m_UiTypInfo = "";
        protected bool m_HasUi;


        public QuaneVelMenuItem() : base()
        {
            // Yields 38 characters of the form "{XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX}" with
            // uppercase hex digits.
            m_Id = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
        }

        public QuaneVelMenuItem(bool hasui, string caption) : this()
        {
            this.m_HasUi = hasui;
            this.m_Caption = caption;
        }

        public QuaneVelMenuItem(bool hasui, string caption, Icon icon) : this()
        {
            this.m_HasUi = hasui;
            this.m_Caption = caption;
            this.m_Icon = icon;
        }

        /// <summary>
        /// Check and enabled are required. Optional values left out give a null icon and parent, an
        /// empty UiTypInfo, and UiTyp at PW_FRM_USERDEFINED, the enum's zero value.
        /// </summary>
        public QuaneVelMenuItem(bool hasui, string caption, bool check, bool enabled, Icon icon = null, QuaneVelMenuItem parent = null, QuaneVelEnumUserinterfaceType uityp = default, string uitypinfo = "") : this()
        {
            m_HasUi = hasui;
            m_Caption = caption;
            m_Icon = icon;
            m_Enabled = enabled;
            m_Checked = check;
            m_UiTyp = uityp;
            m_UiTypInfo = uitypinfo;
            m_Parent = parent;
        }

        ~QuaneVelMenuItem() => Dispose(false);

        public void Dispose()
        {
            if (Interlocked.Exchange(ref m_Disposed, 1) == 0)
            {
                if (Dispose(true))
                {
                    GC.SuppressFinalize(this);
                }
            }
        }

        protected virtual bool Dispose(bool disposing)
        {
            // Caption, Icon and the flags keep their values, and the icon is not disposed here.
            this.m_Parent = null;
            this.m_UiTypInfo = null;
            return true;
        }


        public bool Disposed
        {
            get { return m_Disposed != 0; }
        }

        public virtual string Caption
        {
            get { return this.m_Caption; }
            set { this.m_Caption = value; }
        }

        public virtual QuaneVelMenuItem Parent
        {
            get { return this.m_Parent; }
            // The setter only replaces the reference; this class keeps no list of children.
            set { this.m_Parent = value; }
        }

        public virtual bool Enabled
        {
            get { return this.m_Enabled; }
            set { this.m_Enabled = value; }
        }

        public virtual bool Checked
        {
            get { return this.m_Checked; }
            set { this.m_Checked = value; }
        }

        public virtual Icon Icon
        {
            get { return this.m_Icon; }
            set { this.m_Icon = value; }
        }

        public virtual string UiTypInfo
        {
            get { return this.m_UiTypInfo; }
        }

        public virtual QuaneVelEnumUserinterfaceType UiTyp
        {
            get { return this.m_UiTyp; }
        }

        public virtual bool HasUi
        {
            get { return this.m_HasUi; }
        }

        public virtual string Id
        {
            get { return this.m_Id; }
        }

        public virtual string Version
        {
            // Reads the version of the assembly that contains this getter on every call, not the
            // caller's assembly, as four dot-separated numbers.
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public virtual QuaneVelEnumObjectTyp ObjectTyp
        {
            get { return QuaneVelEnumObjectTyp.ID_MENUITEM; }
        }
    }
}
