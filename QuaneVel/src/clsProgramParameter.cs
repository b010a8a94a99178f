/*
 * Holds one typed program setting whose type is fixed by the runtime type of its default value.
 * The value moves between several forms. ValueFromString and the registry value under Settings use
 * enum names and YES/NO for bools, while ToString and the XML fragment write bools as 1/0. The
 * Value setter raises the global PWPO parameter event and Changed only on a real change, and keeps
 * the previous value for RestoreParameter. Subclasses supply the name, default and XML names
 * through a constructor.
 */
using System;
using IxmeLix5;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;

namespace QuaneVel
{
    public abstract class clsProgramParameter
    {
        protected string m_XmlElementName;
        protected string m_XmlAttributeName;
        /// <summary>
        /// Bool text for ValueFromString and the registry; ToString and the XML fragment use 1 and
        /// 0 instead.
        /// </summary>
        private const string TT_ENABLED = "YES";
        private const string TT_DISABLED = "NO";



        /// <summary>
        /// Set once from the default's runtime type, and the Value setter demands an exact match,
        /// so an int parameter rejects a long 5.
        /// </summary>
        private Type m_DataType;

        private object m_DefValue;

        /// <summary>
        /// Value before the latest change; stays null until the first change.
        /// </summary>
        private object m_LastValue;

        private string m_Name;
        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        private object m_Value;

        private string m_RegName;
        public string RegName
        {
            get
            {
                return m_RegName;
            }
        }

        public string XmlElementName
        {
            get
            {
                return m_XmlElementName;
            }
        }

        public string XmlAttributeName
        {
            get
            {
                return m_XmlAttributeName;
            }
        }

        /// <summary>
        /// Subscriptions change through a compare-and-swap loop that retries until the field still
        /// holds the snapshot it read.
        /// </summary>
        private EventHandler ChangedEvent;
        public event EventHandler Changed
        {
            add
            {
                EventHandler ChangedEvent2;
                EventHandler ChangedEvent3;
                ChangedEvent2 = this.ChangedEvent;
                do
                {
                    ChangedEvent3 = ChangedEvent2;
                    EventHandler ChangedEvent4 = (EventHandler)System.Delegate.Combine(ChangedEvent3, value);
                    ChangedEvent2 = System.Threading.Interlocked.CompareExchange(ref this.ChangedEvent, ChangedEvent4, ChangedEvent3);
                }
                while (ChangedEvent2 != ChangedEvent3);
            }
            remove
            {
                EventHandler ChangedEvent2;
                EventHandler ChangedEvent3;
                ChangedEvent2 = this.ChangedEvent;
                do
                {
                    ChangedEvent3 = ChangedEvent2;
                    EventHandler ChangedEvent4 = (EventHandler)System.Delegate.Remove(ChangedEvent3, value);
                    ChangedEvent2 = System.Threading.Interlocked.CompareExchange(ref this.ChangedEvent, ChangedEvent4, ChangedEvent3);
                }
                while (ChangedEvent2 != ChangedEvent3);
            }
        }

        protected void OnChanged()
        {
            if (ChangedEvent != null)
            {
                ChangedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// defvalue must not be null, since its GetType fixes the type. CompareString treats a null
        /// string as empty, so a null or empty regname makes the registry name equal the setting
        /// name.
        /// </summary>
        public clsProgramParameter(string name, object defvalue, string regname, string xmlelementname, string xmlattributename)
        {
            m_LastValue = null;


            m_RegName = "";


            m_Name = name;
            m_Value = defvalue;
            m_DefValue = defvalue;
            m_DataType = m_DefValue.GetType();
            if (Operators.CompareString(regname, "", false) == 0)
            {
                m_RegName = name;
            }
            else
            {
                m_RegName = regname;
            }

            m_XmlElementName = xmlelementname;
            m_XmlAttributeName = xmlattributename;
        }

        /// <summary>
        /// Without a regname, the registry name is always the setting name.
        /// </summary>
        public clsProgramParameter(string name, object defvalue, string xmlelementname, string xmlattributename)
        {
            m_LastValue = null;


            m_RegName = "";


            m_Name = name;
            m_Value = defvalue;
            m_DefValue = defvalue;
            m_DataType = m_DefValue.GetType();
            m_RegName = name;
            m_XmlElementName = xmlelementname;
            m_XmlAttributeName = xmlattributename;
        }

        public virtual object Value
        {
            get
            {
                return m_Value;
            }
            // A null value throws NullReferenceException at GetType. Equality uses VB object
            // comparison, so assigning the current value does nothing: no event fires and
            // m_LastValue is unchanged. Example: going from false to true stores false in
            // m_LastValue and true in m_Value, then raises the PWPO parameter event and Changed.
            set
            {
                // A value of another type than the default's is rejected.
                if ((value.GetType() != m_DataType))
                {
                    throw new ArgumentException();
                }
                if (Operators.ConditionalCompareObjectNotEqual(value, m_Value, false))
                {
                    m_LastValue = m_Value;
                    m_Value = value;

                    if (modGlobalVariables.PWPO != null)
                    {
                        modGlobalVariables.PWPO.RaiseSetParameterEvent();
                    }

                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Enums read as their name, bools as YES or NO, and everything else through VB string
        /// conversion.
        /// </summary>
        public virtual string ValueFromString
        {
            get
            {
                string ret = "";
                if (m_DataType.IsEnum)
                {
                    ret = Value.ToString();
                }
                else if (m_DefValue is bool)
                {
                    ret = Conversions.ToString(Interaction.IIf(Conversions.ToBoolean(Value), TT_ENABLED, TT_DISABLED));
                }
                else
                {
                    ret = Conversions.ToString(Value);
                }
                return ret;
            }
            // A bool is true for "YES" from the getter; otherwise it is parsed numerically: "0", ""
            // or any other non-numeric text give false and any other number gives true.
            set
            {
                // Enum.Parse accepts names and numbers. A number with no defined member is first
                // stored and then replaced by the default, and unparsable text yields the default.
                if (m_DataType.IsEnum)
                {
                    try
                    {
                        Value = Enum.Parse(m_DataType, value);
                        if (!Enum.IsDefined(m_DataType, Value))
                        {
                            Value = m_DefValue;
                        }
                    }
                    catch (Exception e)
                    {
                        ProjectData.SetProjectError(e);
                        Value = m_DefValue;
                        ProjectData.ClearProjectError();
                    }
                }
                else if (m_DefValue is bool)
                {
                    if (Operators.CompareString(value, TT_ENABLED, false) != 0 && Conversion.Val(value) == 0d)
                    {
                        Value = false;
                    }
                    else
                    {
                        Value = true;
                    }
                }
                else
                {
                    // Other types convert to the default's TypeCode; a failing conversion is not
                    // caught and propagates.
                    Value = Convert.ChangeType(value, Convert.GetTypeCode(m_DefValue));
                }
            }
        }

        /// <summary>
        /// Changes only the default; the type check still uses the constructor's type, so a default
        /// of another type would make ResetToDefault throw.
        /// </summary>
        protected void SetDefValue(object defvalue)
        {
            m_DefValue = defvalue;
        }

        protected virtual string ConvertToRegistryFormat(object value)
        {
            string ret = "";
            if (m_DataType.IsEnum)
            {
                ret = value.ToString();
            }
            else if (m_DefValue is bool)
            {
                ret = Conversions.ToString(Interaction.IIf(Conversions.ToBoolean(value), TT_ENABLED, TT_DISABLED));
            }
            else
            {
                ret = Conversions.ToString(value);
            }
            return ret;
        }

        /// <summary>
        /// Bools are true only for exact YES or 1, which is stricter than ValueFromString. Ints use
        /// VB integer conversion, which throws on non-numeric text. Other types come back as the
        /// raw string, which the Value setter accepts only for string parameters.
        /// </summary>
        protected virtual object ConvertFromRegistryFormat(string regvalue)
        {
            object ret = null;

            if (m_DataType.IsEnum)
            {
                try
                {
                    ret = Enum.Parse(m_DataType, regvalue);
                    if (!Enum.IsDefined(m_DataType, ret))
                    {
                        ret = m_DefValue;
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ret = m_DefValue;
                    ProjectData.ClearProjectError();
                }
            }
            else if (m_DefValue is bool)
            {
                ret = Interaction.IIf(Operators.CompareString(regvalue, TT_ENABLED, false) == 0 | Operators.CompareString(regvalue, "1", false) == 0, true, false);
            }
            else if (m_DefValue is int)
            {
                ret = Conversions.ToInteger(regvalue);
            }
            else
            {
                ret = regvalue;
            }
            return ret;
        }

        /// <summary>
        /// Bools become 1 or 0, the form GetXmlFragment writes and ConvertFromRegistryFormat also
        /// accepts.
        /// </summary>
        public override string ToString()
        {
            string ret;
            if (m_DataType.IsEnum)
            {
                ret = Value.ToString();
            }
            else if (m_DefValue is bool)
            {
                if (Conversions.ToBoolean(Value))
                {
                    ret = "1";
                }
                else
                {
                    ret = "0";
                }
            }
            else
            {
                ret = Conversions.ToString(Value);
            }
            return ret;
        }

        /// <summary>
        /// The default in registry form is passed to GetSettingExt as the fallback. The text read
        /// back is converted and assigned through Value, so the type check and change notifications
        /// apply.
        /// </summary>
        internal virtual void ReadFromRegistry()
        {
            string v = ConvertToRegistryFormat(m_DefValue);

            v = clsRegistry.GetSettingExt(modGlobalVariables.QuaneVelSystemInformation.LocalMachineRegistryPath, "Settings", m_RegName, v);
            Value = ConvertFromRegistryFormat(v);
        }

        /// <summary>
        /// Writes the current Value in registry form under the same Settings key and name that
        /// ReadFromRegistry reads.
        /// </summary>
        internal virtual void SaveToRegistry()
        {
            string v = ConvertToRegistryFormat(Value);

            clsRegistry.SaveSettingExt(modGlobalVariables.QuaneVelSystemInformation.LocalMachineRegistryPath, "Settings", m_RegName, v);
        }

        /// <summary>
        /// Writes m_Value directly, bypassing the type check and notifications. Before any change
        /// the default is used. m_LastValue is kept, so repeated calls restore the same value.
        /// </summary>
        internal void RestoreParameter()
        {
            if (m_LastValue != null)
            {
                m_Value = m_LastValue;
            }
            else
            {
                m_Value = m_DefValue;
            }
        }

        internal virtual string GetXmlFragment()
        {
            // The value is inserted with XML escaping. For example, Name="DockedWindowView"
            // with false gives <dockedWindowView dockedWindowView="0"/>.
            return "<" + m_XmlElementName + " " + m_XmlAttributeName + "=\"" + System.Security.SecurityElement.Escape(ToString()) + "\"/>";
        }

        /// <summary>
        /// Goes through the Value setter, so notifications fire only if the current value differs
        /// from the default.
        /// </summary>
        internal virtual void ResetToDefault()
        {
            Value = m_DefValue;
        }
    }
}
