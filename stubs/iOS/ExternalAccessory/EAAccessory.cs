// Stand-in of iOS's ExternalAccessory.EAAccessory (host): a connected accessory (none connect here).
using Foundation;

namespace ExternalAccessory
{
	/// <summary>
	/// A hardware accessory connected to the device.
	/// </summary>
	public class EAAccessory : NSObject
	{
		EAAccessory()
		{
		}

		/// <summary>
		/// The maker's name.
		/// </summary>
		public string Manufacturer { get; private set; }

		/// <summary>
		/// The accessory's name.
		/// </summary>
		public string Name { get; private set; }
	}
}
