using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Shared
{
	/// <summary>
	/// Reads the connection settings the app uses now.
	/// </summary>
	public class ConnectionSettingsOperations
	{
		/// <summary>
		/// The connection setting of the scan tool: the link its adapter is reached over.
		/// </summary>
		public ConnectionSetting GetConnectionSetting()
		{
			ElmVariant variant = ScanTool.Instance.ElmVariant;
			return new ConnectionSetting(variant == ElmVariant.Bluetooth || variant == ElmVariant.BluetoothLE ? InterfaceCommunicationType.Bluetooth : InterfaceCommunicationType.WiFi);
		}

		/// <summary>
		/// A connection setting: the link the adapter is reached over.
		/// </summary>
		public sealed class ConnectionSetting
		{
			internal ConnectionSetting(InterfaceCommunicationType interfaceCommunicationType)
			{
				this.InterfaceCommunicationType = interfaceCommunicationType;
			}

			/// <summary>
			/// The link the adapter is reached over.
			/// </summary>
			public InterfaceCommunicationType InterfaceCommunicationType { get; }
		}
	}
}
