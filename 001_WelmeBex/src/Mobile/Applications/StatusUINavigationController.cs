using System;

using Foundation;
using UIKit;
using WelmeBex.OBD2;
using WelmeBex.Mobile.Applications.Components;

using CoreGraphics;

namespace WelmeBex.Mobile.Applications {
	/// <summary>
	/// Navigation controller that draws a connection status label and indicator image inside its
	/// navigation bar.
	/// </summary>
	public class StatusUINavigationController : UINavigationController {
		private UILabel connectionStatusLabel;
		private UIImageView connectedImageView;
		
		/// <summary>
		/// The status views use the system font.
		/// </summary>
		public StatusUINavigationController () : this(UIFont.SystemFontOfSize(17)) { }
		public StatusUINavigationController (UIFont labelFont) : base() {
			createViews (labelFont);
		}
		
		private void createViews(UIFont labelFont) {
			var height = 44; //standard button height, we can center-align so centerY is all that matters
			var frame = this.NavigationBar.Bounds;
			// Vertical centre of the bar in its own coordinates; for example height 44 gives 22.
			var yCenter = (nfloat) (frame.Height / 2 + frame.Y);
			var labelFontSize = labelFont.PointSize;

			connectionStatusLabel = new UILabel(new CGRect(frame.X, yCenter, NavigationBar.Frame.Width, height)) 
			{ Text = "Disconnected", Center = new CGPoint(frame.Width / 2, yCenter), TextColor = UIColor.White, Font = labelFont };

			// The image is a square as wide as the label font's point size and is centred on the
			// bar's right edge, so half of it sits past the edge.
			connectedImageView = new UIImageView(new CGRect(0, 0, labelFontSize, labelFontSize))
			{ Center = new CGPoint(frame.Width, yCenter), ContentMode = UIViewContentMode.ScaleAspectFit, Image = UIImage.FromBundle(Strings.LocalImageNameEmptyCircle) };

			this.NavigationBar.AddSubview(connectionStatusLabel);
			this.NavigationBar.AddSubview(connectedImageView);
		}

		private void layoutStatusLabel() {
			var height = 44; //standard button height, we can center-align so center is all that matters
			var frame = this.NavigationBar.Bounds;
			// Centres the 44-point label vertically in the bar; for example a bar of height 44
			// gives Y 0.
			connectionStatusLabel.Frame = new CGRect(frame.X, frame.Y + (frame.Height - height) / 2, frame.Width, height);
		}
		
		private void showHideStatusItems(bool hidden) {
			connectionStatusLabel.Hidden = hidden;
			connectedImageView.Hidden = hidden;
		}
		
		public void HideStatusItems() {
			showHideStatusItems(true);
		}
		
		public void ShowStatusItems() {
			showHideStatusItems(false);
		}
		
		/// <summary>
		/// The status argument is not used; it always sets up from the current ConnectionDetails.
		/// </summary>
		private void setConnectionState(ConnectionStatus connectionStatus) {
			ConnectionViewControllerPad.Setup(this, Settings.Instance.ScanTool.ConnectionDetails);
		}
		
		public override void ViewDidLoad() {
			base.ViewDidLoad ();

			// Subscribed here with no matching unsubscribe, so it stays for the controller's
			// lifetime.
			Settings.Instance.ScanTool.ConnectionDetailsChanged += HandleConnectionStatusDetailsChanged;
			setConnectionState(Settings.Instance.ScanTool.ConnectionDetails.ConnectionStatus);
			
			ConnectionViewControllerPad.Setup(this, Settings.Instance.ScanTool.ConnectionDetails);
		}
		
		public override void ViewWillLayoutSubviews() {
			base.ViewWillLayoutSubviews ();
			// Re-run on every layout pass because the bar's frame changes on rotation and resize.
			layoutStatusLabel ();
		}

		public override void DidRotate(UIInterfaceOrientation fromInterfaceOrientation) {
			base.DidRotate (fromInterfaceOrientation);

            layoutStatusLabel();
		}

		private void HandleConnectionStatusDetailsChanged (object sender, ConnectionStatusDetailsEventArgs e)
		{
			// Connection events can arrive off the main thread, so the UI update is moved onto it.
			BeginInvokeOnMainThread (() => setConnectionState (e.Status));
		}
	}
}
