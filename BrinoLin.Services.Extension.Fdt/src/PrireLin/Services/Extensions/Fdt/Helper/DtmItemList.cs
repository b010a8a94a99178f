using System;
using System.Xml;
using PrireLin.DataTypes;



namespace PrireLin.Services.Extensions.Fdt.Helper
{
	/// <summary>
	/// Provides methods for DtmItemList-object creation.
	/// </summary>
	public static class DtmItemList
	{
		/// <summary>
		/// Creates a new xml document with all the necessary namespace declarations
		/// </summary>
		/// <returns>new XmlDocument object containing the preconfigured DtmItemInfoList</returns>
		public static XmlDocument CreateBaseDocument()
		{
			return DtmItemInfoList.CreateBaseDocument ();
		}

		
		/// <summary>
		/// Appends an empty DtmItemList to own document
		/// </summary>
		/// <param name="doc">The document that should be attached to</param>
		/// <returns>XmlElement containing empty DtmItemList</returns>
		public static XmlElement AppendDtmItemList(XmlDocument doc)
		{
            // Requires the document to already have a root element, as made by CreateBaseDocument;
            // otherwise DocumentElement is null.
            XmlElement dtmItemList = doc.CreateElement("DtmItemList", "x-schema:DTMItemListSchema.xml");
			doc.DocumentElement.AppendChild (dtmItemList);
			return dtmItemList;
		}

		///<summary>
		///Appends a new DtmItem to the item list
		///</summary>
		///<param name="dtmItemList">The target list for the dtm item</param>
		///<param name="id">The item id</param>
		///<param name="time">The time stamp for the item</param>
		///<param name="qualityBits">The quality bits of the item</param>
		///<returns>The XmlElement of the new DtmItem</returns>
        public static XmlElement AppendDtmItem(XmlElement dtmItemList, String id, DateTime time, String qualityBits)
        {
            // The item is created through the list's owner document so it can be appended to that
            // list.
            XmlElement dtmItem = dtmItemList.OwnerDocument.CreateElement("DtmItem", "x-schema:DTMItemListSchema.xml");
            dtmItemList.AppendChild(dtmItem);

            // The id attribute goes into the FDT data types namespace, not the item list
            // namespace.
            dtmItem.SetAttribute("id", "x-schema:FDTDataTypesSchema.xml", id);

            XmlElement timestamp = dtmItemList.OwnerDocument.CreateElement("TimeStamp", "x-schema:DTMItemListSchema.xml");
            dtmItem.AppendChild(timestamp);
            // Formats the time with the invariant sortable pattern, for example
            // 2000-01-02T03:04:05, so the output does not depend on the current culture.
            timestamp.SetAttribute("time", "x-schema:FDTDataTypesSchema.xml", time.ToString(System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat.SortableDateTimePattern, System.Globalization.CultureInfo.InvariantCulture));

            XmlElement quality = dtmItemList.OwnerDocument.CreateElement("Quality", "x-schema:DTMItemListSchema.xml");
            dtmItem.AppendChild(quality);

            // qualityBits is written without a namespace and taken as given, without checks.
            quality.SetAttribute("qualityBits", qualityBits);

            return dtmItem;
        }

		/// <summary>
		/// Adds a Variant holding a NumberData child; the value string is written as given.
		/// </summary>
		public static void AppendNumberData(XmlElement dtmItem, string dataType, String value)
		{
			XmlElement variantNode = dtmItem.OwnerDocument.CreateElement("fdt","Variant", "x-schema:FDTDataTypesSchema.xml");
			dtmItem.AppendChild(variantNode);
			variantNode.SetAttribute("dataType", dataType);

			XmlElement fieldNode = dtmItem.OwnerDocument.CreateElement("fdt","NumberData", "x-schema:FDTDataTypesSchema.xml");
			variantNode.AppendChild (fieldNode);
			fieldNode.SetAttribute ("number", value);
		}



		/// <summary>
		/// Adds an ItemError with its description to the given item.
		/// </summary>
		public static void AppendItemError(XmlElement dtmItem, string itemErrorDescriptionText)
		{
			XmlElement errorNode = dtmItem.OwnerDocument.CreateElement("ItemError", "x-schema:DTMItemListSchema.xml");
			dtmItem.AppendChild(errorNode);

			XmlElement descriptionNode = dtmItem.OwnerDocument.CreateElement("ItemErrorDescription", "x-schema:DTMItemListSchema.xml");
			errorNode.AppendChild(descriptionNode);
			descriptionNode.SetAttribute("itemErrorDescription", itemErrorDescriptionText);
		}


		/// <summary>
		/// Conversion of NAMUR status to PW Status Enumeration {GOOD FAIR POOR}. 
		/// If Namur QM does not fit to internal enumeration 0x255 ( no classification) is return.
		/// </summary>
		/// <param name="status">NAMUR status.</param>
		public static string NamurStatusToPWEnum(ENamurStatus status)
		{
			// Maps each NAMUR status to one of the enumerator indices declared in
			// AppendQuaneVelDeviceStatus (0, 1, 3, 4, 255).
			switch (status)
			{
				case ENamurStatus.Ok:
					return "0"; // DIAGNOSIS_ACTIVE

				case ENamurStatus.MaintenanceRequired:
					return "1"; // MAINTENANCE_REQUIRED

				case ENamurStatus.Failure:
					return "3"; // FAILURE

				case ENamurStatus.OutOfSpecification:
					return "4"; // OUT_OF_SPECIFICATION

				case ENamurStatus.Disabled:
				case ENamurStatus.None:
					return "255"; // no classification; ENUM = error
			}
			// Any status not listed above also falls back to 255.
			return "255";
		}
	}
}
