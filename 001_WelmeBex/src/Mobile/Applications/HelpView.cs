/*
 * Provides a help screen shown inside a navigation stack, plus a table of relative resource paths
 * for support content. Most topics come as a pair: an .mp4 video path and an .html page path. A
 * few topics have only an .html page. Three controls handle navigation: the second button returns
 * to the root screen, while Done and Back each pop one level. The optional closed callback runs
 * after the view disappears.
 */
namespace WelmeBex.Mobile.Applications
{
	using MonoTouch.Dialog;
	using WelmeBex.OBD2;

	public class HelpView : BaseDialogViewController
	{		
		/// <summary>
		/// Paths are relative to the app bundle. In each pair, the "Supported" member is the .mp4
		/// video and the "Unsupported" member is the .html page for the same topic.
		/// </summary>
		internal static class FileLocations 
		{
			public static readonly string GetSupportedPidsVideoSupported				= "resources/support/how-to-get-supported-pids.mp4";
			public static readonly string GetSupportedPidsVideoUnsupported				= "resources/support/how-to-get-supported-pids.html";

			public static readonly string ConnectionDiagnosticVideoSupported			= "resources/support/connection-diagnostic.mp4";
			public static readonly string ConnectionDiagnosticVideoUnsupported			= "resources/support/connection-diagnostic.html";

			public static readonly string TestDorsaRioApplicationVideoSupported		= "resources/support/test-dorsario.mp4";
			public static readonly string TestDorsaRioApplicationVideoUnsupported		= "resources/support/test-dorsario.html";

			public static readonly string LogsDisplayVideoSupported						= "resources/support/logs-display.mp4";
			public static readonly string LogsDisplayVideoUnsupported					= "resources/support/logs-display.html";

			public static readonly string BackupToDropboxVideoSupported					= "resources/support/backup-to-dropbox.mp4";
			public static readonly string BackupToDropboxVideoUnsupported				= "resources/support/backup-to-dropbox.html";

			public static readonly string BackupToEmailVideoSupported					= "resources/support/backup-to-email.mp4";
			public static readonly string BackupToEmailVideoUnsupported					= "resources/support/backup-to-email.html";

			public static readonly string PairingActivateDeviceVideoSupported			= "resources/support/pairing-with-activation-key-device.mp4";
			public static readonly string PairingActivateDeviceVideoUnsupported			= "resources/support/pairing-with-activation-key-device.html";

			public static readonly string PairingLinkDeviceVideoSupported				= "resources/support/pairing-with-purchase-made-device.mp4";
			public static readonly string PairingLinkDeviceVideoUnsupported				= "resources/support/pairing-with-purchase-made-device.html";

			public static readonly string InputsViewVideoSupported						= "resources/support/inputs-display.mp4";
			public static readonly string InputsViewVideoUnsupported					= "resources/support/inputs-display.html";

			/// <summary>
			/// These explanation entries exist only as .html pages, with no video counterpart.
			/// </summary>
			public static readonly string ControlModuleRebootDtc						= "resources/support/control-module-reboot-dtcs.html";
			public static readonly string ObdCommunicationInterface						= "resources/support/obd-communication-interface.html";
			public static readonly string LineTerminationAndFormattingExplanation		= "resources/support/line-termination-and-formatting-explanation.html";
			public static readonly string DataRateExplanation							= "resources/support/data-rate-explanation.html";
			public static readonly string CsvLogExplanation								= "resources/support/csv-log-explanation.html";
			public static readonly string RawObdLogExplanation							= "resources/support/raw-obd-log-explanation.html";
		}

		#region Public Methods

		/// <summary>
		/// With no closed callback, ViewDidDisappear does nothing beyond the base call.
		/// </summary>
		public HelpView()
		{
		}

		/// <summary>
		/// The help screen that runs closed when it leaves the screen.
		/// </summary>
		public HelpView(System.Action closed)
		{
			this.closed = closed;
		}

		private readonly System.Action closed;

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();
			Title = "Help";

			// Returns to the root of the navigation stack, discarding every screen pushed above
			// it.
			SecondButton.TouchUpInside += delegate 
			{
				this.NavigationController.PopToRootViewController(true);
			};

			// Done and the custom Back item below both pop exactly one level.
			DoneButton.TouchUpInside += delegate 
			{
				this.NavigationController.PopViewController(true);
			};

			// Replaces the default back item with a plain "Back" button that performs the same
			// single pop.
			NavigationItem.LeftBarButtonItem 		= new UIKit.UIBarButtonItem("Back", UIKit.UIBarButtonItemStyle.Plain, (sender, e) => 
				{
					NavigationController.PopViewController(true);
				});
		}

		/// <summary>
		/// Adds nothing beyond the base behaviour.
		/// </summary>
		public override void ViewDidAppear (bool animated)
		{
			base.ViewDidAppear (animated);
		}

		public override void ViewWillDisappear (bool animated)
		{
			base.ViewWillDisappear (animated);
		}

		public override void ViewDidDisappear (bool animated)
		{
			base.ViewDidDisappear (animated);

			// UIKit also calls ViewDidDisappear when another screen is pushed over this one, so
			// closed can run more than once per instance.
			if (closed != null)
				closed();
		}
		#endregion
	}
}
