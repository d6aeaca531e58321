/*
 * Shows a dialog where the user picks WiFi or Bluetooth LE as the interface's communication type,
 * with the current choice preselected from the stored connection setting. Connect, Cancel and Help
 * all dismiss the dialog, and each leaves the public properties in a different state. Callers read
 * those properties after the dialog is gone, typically inside the optional closed callback, which
 * runs once the view has disappeared.
 */
using System;
using MonoTouch.Dialog;
using WelmeBex.Mobile.Shared;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications
{
	public class CommunicatonTypeSelector : UIButtonDialogViewController
	{
		#region Properties

		public InterfaceCommunicationType SelectedCommunicationType
		{
			get;
			private set;
		}

		public bool ShouldConnectOnClosing
		{
			get;
			private set;
		}

		public bool ShouldShowHelpOnClosing
		{
			get;
			private set;
		}

		#endregion
		#region Initialization

		public CommunicatonTypeSelector()
		{
			// The stored setting is read here, at construction time, so later changes to it are
			// not reflected in this instance.
			CreateRoot();
		}

		/// <summary>
		/// The selector that runs closed when it leaves the screen.
		/// </summary>
		public CommunicatonTypeSelector(Action closed) : this()
		{
			this.closed = closed;
		}

		private readonly Action closed;

		public override void ViewDidDisappear(bool animated)
		{
			base.ViewDidDisappear(animated);

			// Runs after the base call, so by then the selection flags are final and the caller
			// can read them.
			if (closed != null)
				closed();
		}

		#endregion
		#region Private Methods

		void CreateRoot()
		{
			var setting = new ConnectionSettingsOperations ().GetConnectionSetting ();
			int selectedIndex;

			// set the communication type
			switch (setting.InterfaceCommunicationType) 
			{
			case InterfaceCommunicationType.Bluetooth:
				// Bluetooth maps to index 1, the second radio element. Any other stored type,
				// including WiFi, falls to index 0.
				selectedIndex = 1;
				break;
			default:
				selectedIndex = 0;
				break;
			}

			// The order of the radio elements must match the index mapping used above and in the
			// Connect handler.
			Root = new RootElement ("Communication Type", new RadioGroup (selectedIndex))
			{
				new Section("Select Communication Type", "Hold the OS-WIFIADP next to your iPhone or iPad to see if it has Wi-Fi (▲) capability." )
				{
					new RadioElement ("WiFi (Recommended)"),
					new RadioElement ("Bluetooth LE"),
				},
			};

			CancelButton.TouchUpInside += CancelButton_TouchUpInside;
			SecondButton.TouchUpInside += HelpButton_TouchUpInside;
			ConnectButton.Hidden = false;
			ConnectButton.TouchUpInside += ConnectButton_TouchUpInside;
		}

		void ConnectButton_TouchUpInside(object sender, EventArgs e)
		{
			// The type is assigned only on Connect. After Cancel or Help,
			// SelectedCommunicationType keeps its default value.
			ShouldConnectOnClosing = true;

			int index = Root.RadioSelected;
			// Example: index 1 gives Bluetooth. Index 0, or any other value, gives WiFi.
			SelectedCommunicationType = (index == 1 ? InterfaceCommunicationType.Bluetooth : InterfaceCommunicationType.WiFi);

			this.DismissViewController (true, null);
		}

		void CancelButton_TouchUpInside(object sender, EventArgs e)
		{			
			this.DismissViewController (true, null);
		}

		void HelpButton_TouchUpInside(object sender, EventArgs e)
		{
			ShouldShowHelpOnClosing = true;
			this.DismissViewController (true, null);
		}

		#endregion
	}
}
