using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using PrireLin.Infrastructure.Helper;
using PrireLin.Components.GUI.NativeControls.Classes;

namespace BrinoLin.Frameworks.PreCoDIATransferPersistence {
    public class Converter {
        public PreCoDIATransferPersistence FromByteArray(byte[] data) {
            var memoryStream = new MemoryStream(data, false);
            var serializer = PrecompiledXmlSerializer.CreateSerializer(typeof(PreCoDIATransferPersistence));
            var streamReader = new StreamReader(memoryStream);
            XmlReader reader = new XmlTextReader(streamReader) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            var retval = serializer.Deserialize(reader) as PreCoDIATransferPersistence;
            reader.Close();
            if (retval.PreCoDIAModulePersistence == null)
                retval.PreCoDIAModulePersistence = new PreCoDIATransferPersistencePreCoDIAModulePersistence[0];
            return retval;
        }

        public byte[] ToByteArray(PreCoDIATransferPersistence persistenceContainer) {
            var memoryStream = new MemoryStream();
            XmlWriter writer = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
            var serializer = PrecompiledXmlSerializer.CreateSerializer(typeof(PreCoDIATransferPersistence));
            serializer.Serialize(writer, persistenceContainer);
            writer.Close();
            return memoryStream.ToArray();
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.ZenbeFen.biz/CoDIA", IsNullable=false)]
    public class PreCoDIATransferPersistence {
        private PreCoDIATransferPersistencePreCoDIAModulePersistence[] preCoDIAModulePersistenceField;
        private int transferVersionField;
        private int transferFormatField;
        private System.DateTime creationDateField;
        private string dataSourceDescForErrorField;
        private string creatorToolNameField;
        private string creatorToolVersionField;

      /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PreCoDIAModulePersistence")]
        public PreCoDIATransferPersistencePreCoDIAModulePersistence[] PreCoDIAModulePersistence {
            get {
                return this.preCoDIAModulePersistenceField;
            }
            set {
                this.preCoDIAModulePersistenceField = value;
            }
        }

      /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int TransferVersion {
            get {
                return this.transferVersionField;
            }
            set {
                this.transferVersionField = value;
            }
        }

      /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int TransferFormat {
            get {
                return this.transferFormatField;
            }
            set {
                this.transferFormatField = value;
            }
        }

      /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime CreationDate {
            get {
                return this.creationDateField;
            }
            set {
                this.creationDateField = value;
            }
        }

      /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DataSourceDescForError {
            get {
                return this.dataSourceDescForErrorField;
            }
            set {
                this.dataSourceDescForErrorField = value;
            }
        }

      /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CreatorToolName {
            get {
                return this.creatorToolNameField;
            }
            set {
                this.creatorToolNameField = value;
            }
        }

      /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CreatorToolVersion {
            get {
                return this.creatorToolVersionField;
            }
            set {
                this.creatorToolVersionField = value;
            }
        }
    }

  /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
    public class PreCoDIATransferPersistencePreCoDIAModulePersistence {
        private string coDIAModuleNameField;
        private byte[] dataField;
        private int versionField;
        private int formatField;

      /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="Name")]
        public string CoDIAModuleName {
            get {
                return this.coDIAModuleNameField;
            }
            set {
                this.coDIAModuleNameField = value;
            }
        }

      /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="base64Binary")]
        public byte[] Data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }

      /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }

      /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Format {
            get {
                return this.formatField;
            }
            set {
                this.formatField = value;
            }
        }
    }

}
