// Stand-in of iOS's ExternalAccessory.EAAccessoryManager (host): no accessory is ever connected.
using Foundation;

namespace ExternalAccessory
{
	/// <summary>
	/// Tells about accessories connecting. None connect to the stand-in.
	/// </summary>
	public class EAAccessoryManager : NSObject
	{
		static readonly EAAccessoryManager sharedAccessoryManager = new EAAccessoryManager();

		EAAccessoryManager()
		{
		}

		/// <summary>
		/// Name of the notification posted when an accessory connects.
		/// </summary>
		public static NSString DidConnectNotification { get; } = new NSString("EAAccessoryDidConnectNotification");

		/// <summary>
		/// Key of the accessory in such a notification's information.
		/// </summary>
		public static NSString AccessoryKey { get; } = new NSString("EAAccessoryKey");

		/// <summary>
		/// The device's accessory manager.
		/// </summary>
		public static EAAccessoryManager SharedAccessoryManager
		{
			get { return sharedAccessoryManager; }
		}

		/// <summary>
		/// Whether connection notifications are asked for.
		/// </summary>
		internal bool IsRegistered { get; private set; }

		/// <summary>
		/// Asks for connection notifications.
		/// </summary>
		public void RegisterForLocalNotifications()
		{
			IsRegistered = true;
		}

		/// <summary>
		/// Stops connection notifications.
		/// </summary>
		public void UnregisterForLocalNotifications()
		{
			IsRegistered = false;
		}

		/// <summary>
		/// The accessories connected now (none connect to the stand-in).
		/// </summary>
		public EAAccessory[] ConnectedAccessories
		{
			get { return new EAAccessory[0]; }
		}
	}
}
