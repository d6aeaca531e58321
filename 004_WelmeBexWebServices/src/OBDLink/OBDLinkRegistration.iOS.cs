/*
 * Carries a device's name, vendor, firmware and hardware ids, serial number and summary, plus an
 * authentication string, as plain string properties for XML serialization.
 */
using System;
using Preserve = WelmeBex.PreserveAttribute;

namespace WelmeBex.WebServices.OBDLink
{
	[Serializable]
	[@Preserve(AllMembers = true)]
	public class OBDLinkRegistration
	{
		/// <summary>
		/// XmlSerializer needs a public parameterless constructor to create or read this type and
		/// its subclass, so this one exists next to the other constructor; all fields then start
		/// null.
		/// </summary>
		public OBDLinkRegistration()
		{
		}

		/// <summary>
		/// Sets every field except authentication, which stays null until Authentication is
		/// assigned.
		/// </summary>
		public OBDLinkRegistration(string deviceName, string vendor, string firmwareId, string hardwareId, string serialNumber, string deviceSummary)
		{
			this.deviceName = deviceName;
			this.vendor = vendor;
			this.firmwareId = firmwareId;
			this.hardwareId = hardwareId;
			this.serialNumber = serialNumber;
			this.deviceSummary = deviceSummary;
		}

		public string Authentication
		{
			get
			{
				return authentication;
			}
			set
			{
				authentication = value;
			}
		}
		public string DeviceName
		{
			get
			{
				return deviceName;
			}
			set
			{
				deviceName = value;
			}
		}
		public string Vendor
		{
			get
			{
				return vendor;
			}
			set
			{
				vendor = value;
			}
		}
		public string FirmwareId
		{
			get
			{
				return firmwareId;
			}
			set
			{
				firmwareId = value;
			}
		}
		public string HardwareId
		{
			get
			{
				return hardwareId;
			}
			set
			{
				hardwareId = value;
			}
		}
		public string SerialNumber
		{
			get
			{
				return serialNumber;
			}
			set
			{
				serialNumber = value;
			}
		}
		public string DeviceSummary
		{
			get
			{
				return deviceSummary;
			}
			set
			{
				deviceSummary = value;
			}
		}

		/// <summary>
		/// Set only through its property, never by a constructor.
		/// </summary>
		private string authentication;
		private string deviceName;
		private string vendor;
		private string firmwareId;
		private string hardwareId;
		private string serialNumber;
		private string deviceSummary;
	}
}
