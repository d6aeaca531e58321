using Foundation;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// An adapter on Bluetooth LE: the peripheral it is.
	/// </summary>
	internal sealed class BluetoothLEPortDescriptor : PortDescriptor
	{
		/// <summary>
		/// Describes the adapter that is the peripheral with the identifier.
		/// </summary>
		internal BluetoothLEPortDescriptor(NSUuid peripheralIdentifier)
		{
			this.Port = new BluetoothLEPort(peripheralIdentifier);
		}

		/// <summary>
		/// The adapter's peripheral.
		/// </summary>
		internal BluetoothLEPort Port { get; }

		/// <inheritdoc/>
		internal override ElmVariant Variant
		{
			get
			{
				return ElmVariant.BluetoothLE;
			}
		}

		/// <summary>
		/// A Bluetooth LE peripheral.
		/// </summary>
		internal sealed class BluetoothLEPort
		{
			internal BluetoothLEPort(NSUuid peripheralIdentifier)
			{
				this.PeripheralIdentifier = peripheralIdentifier;
			}

			/// <summary>
			/// The peripheral's identifier.
			/// </summary>
			internal NSUuid PeripheralIdentifier { get; }
		}
	}
}
