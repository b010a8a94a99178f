/*
 * Exposes each of the 32 bits of an unsigned 32-bit device value as its own BooleanDataObject.
 * Per-bit templates are built once per concrete record type and cached statically. Each instance
 * then creates its own bit objects from those templates, applies the decorator attributes passed
 * to the constructor, adds the bits to its tree node during Decorate, and packs or unpacks them
 * through RecordDeviceValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// Record that provides each bit of a 32-bit bitfield as separate data object.
    /// </summary>
    public abstract class VirtualBitfieldRecord : SimpleRecordDataObjectBase
    {
        #region Fields
        private const int BitCount = 32;

        /// <summary>
        /// Keyed by the runtime type's full name, so all instances of one subclass share a single
        /// 32-entry template array.
        /// </summary>
        private static readonly Dictionary<string, DataObjectTemplate[]> Templates = new Dictionary<string, DataObjectTemplate[]>();

        private BooleanDataObject[] Bits;

        /// <summary>
        /// Decorators applied, in order, to every bit object each time the bits are built.
        /// </summary>
        private readonly DataObjectDecoratorAttributeBase[] _attributes;
        #endregion

        #region Methods
        protected VirtualBitfieldRecord(Type bitEnumType, params DataObjectDecoratorAttributeBase[] attributes)
        {
            _attributes = attributes;

            // Only the first construction of a given subclass builds templates, so bitEnumType is
            // not used on later constructions of the same type. The array is registered before it
            // is filled.
            if (!Templates.ContainsKey(GetType().FullName))
            {
                DataObjectTemplate[] templateArray = new DataObjectTemplate[BitCount];
                Templates[GetType().FullName] = templateArray;
                IList<PrireLin.DataTypes.BitEnumerationListEntry> enumList = EnumListGenerator.CreateBitEnumerationList(bitEnumType);

                for (int i = 0; i < BitCount; i++)
                {
                    // For i = 31 the int shift yields int.MinValue, which the cast turns into
                    // 0x80000000.
                    uint mask = (uint)(1 << i);

                    DataObjectTemplate template = new DataObjectTemplate();
                    template.Parent = BooleanDataObject.GetStaticTemplate;
                    // Bits with no matching enumeration entry keep this "BitN" name and get no
                    // Label or Help.
                    template.Name = "Bit" + i;
                    templateArray[i] = template;

                    foreach (PrireLin.DataTypes.BitEnumerationListEntry bitEnumListEntry in enumList)
                    {
                        // An entry matches only when its value equals exactly this single-bit
                        // mask, so an entry combining several bits matches no bit.
                        if (bitEnumListEntry.Value.Value == mask)
                        {
                            ((IAttribute)template.CreateDataObjectOnTemplate("Label")).InitialVariantValue = bitEnumListEntry.Label;
                            ((IAttribute)template.CreateDataObjectOnTemplate("Help")).InitialVariantValue = (bitEnumListEntry.Help != null ? bitEnumListEntry.Help : LocalizedStringValue.Empty);
                            template.Name = Enum.GetName(bitEnumType, mask);
                            break;
                        }
                    }
                }
            }

            this.Constructor();
        }

        private void Constructor()
        {
            // Builds a fresh array of 32 bit objects bound to the shared templates; each bit is
            // tagged with its template's name and starts with its constraints marked satisfied.
            DataObjectTemplate[] templateArray = Templates[GetType().FullName];
            Bits = new BooleanDataObject[BitCount];
            for (int i = 0; i < BitCount; i++)
            {
                BooleanDataObject bit = new BooleanDataObject();
                bit.ConvertToDataObject();
                bit.Template = templateArray[i];
                bit.Tag = templateArray[i].Name;
                bit.AreConstraintsSatisfied = true;

                foreach (DataObjectDecoratorAttributeBase attribute in _attributes)
                {
                    attribute.ApplyToDataObject(bit);
                }

                Bits[i] = bit;
            }
        }

        internal override IDataObjectManagement CreateNewInstance()
        {
            VirtualBitfieldRecord newInstance = (VirtualBitfieldRecord)base.CreateNewInstance();
            // The instance returned by the base receives its own freshly built set of bit objects.
            newInstance.Constructor();
            return newInstance;
        }

        #endregion

        #region Public Properties
        public BooleanDataObject[] BitfieldBits { get { return Bits; } }
        #endregion

        #region IDataObject Members

        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession, IDictionary moduleConfig)
        {
            foreach (BooleanDataObject bit in Bits)
            {
                // Bits are added to the tree node before the base decoration runs.
                this.Treenode.AddDataObject(bit);
            }

            base.Decorate(name, forceInternal, initializationFinished, isSession, moduleConfig);
        }

        #endregion

        #region SimpleRecordDataObjectBase Members

        public override BrinoLin.BasicDataTypes.CoDIAValue RecordDeviceValue
        {
            get
            {
                uint result = 0;

                for (int i = 0; i < BitCount; i++)
                {
                    if (Bits[i].Value)
                    {
                        // For example, bits 0 and 3 set give 1 | 8 = 9.
                        result |= (uint)(1 << i);
                    }
                }

                return new BrinoLin.BasicDataTypes.U32Value(result);
            }
            set
            {
                // The value must be a U32Value, and all 32 bits are overwritten: bit i becomes
                // true exactly when bit i of the value is 1.
                uint val = (value as U32Value).Value;

                for (int i = 0; i < BitCount; i++)
                {
                    Bits[i].Value = ((val & ((uint)1 << i)) != 0);
                }
            }
        }

        #endregion		
    }
}
