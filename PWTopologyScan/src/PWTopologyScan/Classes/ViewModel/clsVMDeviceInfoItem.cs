namespace PWTopologyScan.Classes.ViewModel
{
	/// <summary>One identification value of a scanned device in the node's details (name and value as shown).</summary>
	internal class clsVMDeviceInfoItem
	{
		public clsVMDeviceInfoItem(string name, string value)
		{
			Name = name;
			Value = value;
		}

		public string Name { get; private set; }

		public string Value { get; private set; }
	}
}
