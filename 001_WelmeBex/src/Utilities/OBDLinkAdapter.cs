using WelmeBex.OBD2;
using WelmeBex.Shared.InAppPurchasing;
using WelmeBex.Utilities.InApp;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// The adapter the scan tool is connected to, and the features bought for it in the app.
	/// </summary>
	public sealed class OBDLinkAdapter
	{
		private readonly IElmDevice device;

		private OBDLinkAdapter(IElmDevice device)
		{
			this.device = device;
		}

		/// <summary>
		/// The adapter the scan tool is connected to; null while it is connected to none.
		/// </summary>
		public static OBDLinkAdapter MainAdapter
		{
			get
			{
				IElmDevice device = ScanTool.Instance.GetElmDevice();
				return device == null ? null : new OBDLinkAdapter(device);
			}
		}

		/// <summary>
		/// The main adapter's serial number: its identification (as ATI gives it, with its firmware version);
		/// null without an adapter.
		/// </summary>
		public static string AdapterSerialNumber
		{
			get
			{
				OBDLinkAdapter adapter = MainAdapter;
				return adapter == null ? null : adapter.device.Identification;
			}
		}

		/// <summary>
		/// The main adapter's serial number without its firmware version; null without an adapter.
		/// </summary>
		public static string AdapterSerialNumberWithoutFirmwareVersion
		{
			get
			{
				OBDLinkAdapter adapter = MainAdapter;
				return adapter == null ? null : adapter.device.Identification.Replace("v" + adapter.device.Version, string.Empty).Trim();
			}
		}

		/// <summary>
		/// Whether the feature was bought: its add-on is licensed.
		/// </summary>
		public bool FeatureEnabled(OBDLinkAdapterFeatures feature)
		{
			return LicenseController.Instance.IsFeatureLicensed(InAppPurchaseManager.AddOnProductIdentifier(feature.ToString()));
		}
	}
}
