using System;
using Preserve = WelmeBex.PreserveAttribute;

namespace WelmeBex.WebServices.OBDLink
{
	/// <summary>
	/// Serializable plus Preserve keeps the members reachable for reflection-based serializers
	/// after linking.
	/// </summary>
	[Serializable]
	[@Preserve(AllMembers = true)]
	public class OBDLinkRegistration
	{
		/// <summary>
		/// XmlSerializer needs a public parameterless constructor to build instances.
		/// </summary>
		public OBDLinkRegistration()
		{
		}

		/// <summary>
		/// The arguments are not stored, so every property stays null after this constructor.
		/// </summary>
		public OBDLinkRegistration(string deviceName, string vendor, string firmwareId, string hardwareId, string serialNumber, string deviceSummary)
		{
		}

		/// <summary>
		/// Authentication is not among the constructor parameters and must be set separately.
		/// </summary>
		public string Authentication
		{
			set
			{
				authentication = value;
			}
		}
		public string DeviceName
		{
			set
			{
				deviceName = value;
			}
		}
		public string Vendor
		{
			set
			{
				vendor = value;
			}
		}
		public string FirmwareId
		{
			set
			{
				firmwareId = value;
			}
		}
		public string HardwareId
		{
			set
			{
				hardwareId = value;
			}
		}
		public string SerialNumber
		{
			set
			{
				serialNumber = value;
			}
		}
		public string DeviceSummary
		{
			set
			{
				deviceSummary = value;
			}
		}

		private string authentication;
		private string deviceName;
		private string vendor;
		private string firmwareId;
		private string hardwareId;
		private string serialNumber;
		private string deviceSummary;
	}
}
