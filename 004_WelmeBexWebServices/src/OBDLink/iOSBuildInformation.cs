using WelmeBex;

namespace WelmeBex.WebServices.OBDLink
{
	/// <summary>
	/// Plain class with no Serializable or Preserve, unlike OBDLinkRegistration.
	/// </summary>
	public class iOSBuildInformation
	{
		public string DeviceId
		{
			set
			{
				deviceId = value;
			}
		}

		public string Model
		{
			set
			{
				model = value;
			}
		}

		public string SystemVersion
		{
			set
			{
				systemVersion = value;
			}
		}

		public string SystemName
		{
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
