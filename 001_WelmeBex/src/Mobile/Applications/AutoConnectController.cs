using System.Collections.Generic;
using System.Linq;
using UIKit;
using WelmeBex.Beacons.Core;
using WelmeBex.OBD2.Connection;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Connects to the vehicle when the user answers the prompt of a vehicle nearby: the beacons the user paired
	/// with vehicles, and the notification that brought the prompt.
	/// </summary>
	internal sealed class AutoConnectController
	{
		#region Private fields

		private readonly List<BeaconDevice> managedBeacons = new List<BeaconDevice>();

		#endregion

		#region Internal properties

		/// <summary>
		/// The notification that brought the connection prompt; null when none did.
		/// </summary>
		internal UILocalNotification LocalNotification { get; private set; }

		/// <summary>
		/// The names of the paired beacons, as a list for the user.
		/// </summary>
		internal string BeaconNames
		{
			get { return string.Join(", ", this.managedBeacons.Select(b => string.IsNullOrEmpty(b.DisplayName) ? b.Identifier : b.DisplayName)); }
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// The answer to the connection prompt: 1 (Connect) connects to the saved adapter; 0 (Cancel) does not.
		/// </summary>
		internal void OnButtonClicked(int buttonIndex)
		{
			if (buttonIndex == 1)
				ScanToolOperations.Instance.ConnectToSavedScanTool();
			this.LocalNotification = null;
		}

		/// <summary>
		/// Keeps the notification that brought the connection prompt.
		/// </summary>
		internal void SetLocalNotificationObject(UILocalNotification notification)
		{
			this.LocalNotification = notification;
		}

		/// <summary>
		/// The paired beacon of the region; null when the region's beacon is not paired.
		/// </summary>
		internal BeaconDevice GetManagedBeacon(string identifier)
		{
			return this.managedBeacons.FirstOrDefault(b => b.Identifier == identifier);
		}

		#endregion
	}
}
