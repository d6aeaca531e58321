/*
 * Holds four strings about the iOS device and system: a device id, model, system name and system
 * version. Each starts null and is written to XML only once set.
 */
using WelmeBex;

namespace WelmeBex.WebServices.OBDLink
{
	public class iOSBuildInformation
	{
		public string DeviceId
		{
			get
			{
				return deviceId;
			}
			set
			{
				deviceId = value;
			}
		}

		public string Model
		{
			get
			{
				return model;
			}
			set
			{
				model = value;
			}
		}

		public string SystemVersion
		{
			get
			{
				return systemVersion;
			}
			set
			{
				systemVersion = value;
			}
		}

		public string SystemName
		{
			get
			{
				return systemName;
			}
			set
			{
				systemName = value;
			}
		}

		private string deviceId;
		private string model;
		private string systemVersion;
		private string systemName;
	}
}
