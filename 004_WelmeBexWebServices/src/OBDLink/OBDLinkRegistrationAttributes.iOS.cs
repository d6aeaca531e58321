/*
 * The Keys enum lists the root name OBDLinkRegistration and its seven properties, from
 * Authentication to DeviceSummary. There is one string field per key and a Names map from each key
 * to a string.
 */
using System.Collections.Generic;

namespace WelmeBex.WebServices.OBDLink
{
	public static class OBDLinkRegistrationXmlAttributes
	{
		[System.Reflection.Obfuscation(Exclude = false)]
		public enum Keys
		{
			OBDLinkRegistration, Authentication, DeviceName, Vendor, FirmwareId, HardwareId, SerialNumber, DeviceSummary
		}

		internal static readonly string OBDLinkRegistration;
		internal static readonly string Authentication;
		internal static readonly string DeviceName;
		internal static readonly string Vendor;
		internal static readonly string FirmwareId;
		internal static readonly string HardwareId;
		internal static readonly string SerialNumber;
		internal static readonly string DeviceSummary;

		internal static readonly Dictionary<Keys, string> Names;
	}
}
