namespace WelmeBex.Utilities
{
	/// <summary>
	/// The element names of a dashboard page's file and the paths its reader looks them up by.
	/// </summary>
	internal static class XmlExtensions
	{
		/// <summary>
		/// The file's root, holding the header and the page's gauges.
		/// </summary>
		internal const string DashboardTag = "Dashboard";

		/// <summary>
		/// The header: the versions and date of the file.
		/// </summary>
		internal const string FileInformationTag = "FileInformation";

		internal const string FileVersionTag = "FileVersion";

		internal const string ProductVersionTag = "ProductVersion";

		internal const string CreationDateTimeTag = "CreationDateTime";

		internal const string CreatingSoftwareVersionTag = "CreatingSoftwareVersion";

		internal const string CreatingSoftwareCodenameTag = "CreatingSoftwareCodename";

		/// <summary>
		/// One gauge of the page: its loggable item, location, type and view data.
		/// </summary>
		internal const string DashboardItemTag = "DashboardItem";

		internal const string XPath_DashboardItemNode = "/" + DashboardTag + "/" + DashboardItemTag;

		internal const string XPath_LoggableItemNode = "LoggableItem";

		internal const string XPath_LocationNode = "Location";

		internal const string XPath_DashboardItemTypeNode = "DashboardItemType";

		/// <summary>
		/// The gauge configuration: the dial's or the digital gauge's own element, or the view data itself (the arc
		/// gauge's configuration has no element of its own).
		/// </summary>
		internal const string XPath_DataViewNode = "ViewData/DialConfiguration | ViewData/DigitalConfiguration | ViewData[Title1]";
	}
}
