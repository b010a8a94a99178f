/*
 * Describes a device parameter loaded from XML by its name and parameter class attributes. After
 * loading, AssignDeviceParameterClasses resolves the class name to an object. Read and write
 * transactions are collected in the list fields and then frozen into the array fields by
 * InitializationFinished.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
	public class DeviceParameter
	{
		[XmlAttribute]
		public string name;

		[XmlAttribute]
		public string parameterclass;

		[XmlIgnore]
		public DeviceParameterClass _parameterclass;

		[XmlIgnore]
		public List<Transaction> _readTransactions;

		[XmlIgnore]
		public Transaction[] readTransactions;

		[XmlIgnore]
		public List<Transaction> _writeTransactions;

		[XmlIgnore]
		public Transaction[] writeTransactions;

		public void AssignDeviceParameterClasses(DeviceParameterClass[] classes, string baseParameterClass)
		{
			// An own parameterclass attribute wins. Only when it is absent is baseParameterClass
			// used, for example null with base "X" looks for "X".
			string classname = parameterclass ?? baseParameterClass;
			DbC.Assert(this, classname != null, "Parameter class must not be null!");

			// Names are compared exactly and the first class with that name is taken.
			foreach (DeviceParameterClass p in classes)
			{
				if (p.name == classname)
				{
					_parameterclass = p;
					return;
				}
			}
			DbC.Fail(this, "DeviceParameterClass \"" + classname + "\" not found!");
		}

		public void InitializationFinished()
		{
			// The list is nulled after copying, so a second call keeps the arrays already built.
			if (_readTransactions != null)
			{
				readTransactions = _readTransactions.ToArray();
				_readTransactions = null;
			}

			if (_writeTransactions != null)
			{
				writeTransactions = _writeTransactions.ToArray();
				_writeTransactions = null;
			}
		}

		public override string ToString()
		{
			return this.name;
		}
	}
}
