// Stand-in of iOS's CoreBluetooth.CBUUID (host): the identifier of a Bluetooth LE service.
using Foundation;

namespace CoreBluetooth
{
	/// <summary>
	/// The identifier of a Bluetooth LE service.
	/// </summary>
	public class CBUUID : NSObject
	{
	}
}
