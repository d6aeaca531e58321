/*
 * Shows the licence text from eula.html in a web view, with Do Not Accept and Accept buttons under
 * it. ViewDidLoad builds every view in code and places it with anchor constraints. Accept records
 * acceptance through LicenseHelper and dismisses the screen. Do Not Accept shows an alert and
 * leaves the screen open. Dispose releases the four views it created.
 */
using System;
using CoreGraphics;
using Foundation;
using WelmeBex.Utilities;
using UIKit;
using WebKit;

namespace WelmeBex.Mobile.Applications
{
    public class LicenseAgreementView : UIViewController
    {
        private WKWebView webView;
        private UIView bottomView;
        private UIButton acceptButton;
        private UIButton doNotAcceptButton;
		private bool showButtons;

		public LicenseAgreementView (bool showButtons) {
			this.showButtons = showButtons;
		}

		public override void ViewDidLoad()
        {
            base.ViewDidLoad();

			bottomView = new UIView ();
			webView = new WKWebView (CGRect.Empty, GuiHelpers.GetWebConfig ());
			acceptButton = new UIButton ();
			doNotAcceptButton = new UIButton ();

            // Turning off autoresizing masks lets the anchor constraints below alone set the
            // frames.
            bottomView.TranslatesAutoresizingMaskIntoConstraints = false;
            webView.TranslatesAutoresizingMaskIntoConstraints = false;
            acceptButton.TranslatesAutoresizingMaskIntoConstraints = false;
			doNotAcceptButton.TranslatesAutoresizingMaskIntoConstraints = false;

			acceptButton.SetTitle ("Accept", UIControlState.Normal);
			// Both buttons share the same border colour, 1-point border, 4-point corners and title
			// colour.
			acceptButton.Layer.BorderColor = GuiHelpers.UIColorFromRGB(0, 122, 255).CGColor;
			acceptButton.Layer.BorderWidth = 1;
			acceptButton.Layer.CornerRadius = 4;
            acceptButton.SetTitleColor(GuiHelpers.UIColorFromRGB(0, 122, 255, 1), UIControlState.Normal);

			doNotAcceptButton.SetTitle ("Do Not Accept", UIControlState.Normal);
			doNotAcceptButton.Layer.BorderColor = GuiHelpers.UIColorFromRGB(0, 122, 255).CGColor;
			doNotAcceptButton.Layer.BorderWidth = 1;
			doNotAcceptButton.Layer.CornerRadius = 4;
			doNotAcceptButton.SetTitleColor(GuiHelpers.UIColorFromRGB(0, 122, 255, 1), UIControlState.Normal);

			doNotAcceptButton.TouchUpInside += HandleDoNotAcceptTouchUpInside;
			acceptButton.TouchUpInside += HandleAcceptTouchUpInside;

            View.AddSubview(bottomView);
			bottomView.AddSubviews(new UIView[] { webView, acceptButton, doNotAcceptButton});

            bottomView.TranslatesAutoresizingMaskIntoConstraints = false;
			// The container spans the full width and sits on the view's bottom edge.
			bottomView.LeadingAnchor.ConstraintEqualTo(View.LeadingAnchor, 0).Active = true;
			bottomView.TrailingAnchor.ConstraintEqualTo(View.TrailingAnchor, 0).Active = true;
			bottomView.BottomAnchor.ConstraintEqualTo(View.BottomAnchor, 0).Active = true;

			webView.TranslatesAutoresizingMaskIntoConstraints = false;
			webView.LeadingAnchor.ConstraintEqualTo(bottomView.LeadingAnchor, 0).Active = true;
			webView.TrailingAnchor.ConstraintEqualTo(bottomView.TrailingAnchor, 0).Active = true;
			// The web view fills the container from its top to 20 points above the Do Not Accept
			// button.
			webView.BottomAnchor.ConstraintEqualTo(doNotAcceptButton.TopAnchor, -20).Active = true;
            webView.TopAnchor.ConstraintEqualTo(bottomView.TopAnchor, 0).Active = true;

			// Do Not Accept sits 20 points in from the left, 10 points above the safe area's
			// bottom, and is 40 tall. Accept mirrors it on the right.
			doNotAcceptButton.LeadingAnchor.ConstraintEqualTo(bottomView.LeadingAnchor, 20).Active = true;
			doNotAcceptButton.BottomAnchor.ConstraintEqualTo(bottomView.SafeAreaLayoutGuide.BottomAnchor, -10).Active = true;
			doNotAcceptButton.HeightAnchor.ConstraintEqualTo(40).Active = true;

			acceptButton.TrailingAnchor.ConstraintEqualTo(bottomView.TrailingAnchor, -20).Active = true;
			acceptButton.BottomAnchor.ConstraintEqualTo(bottomView.SafeAreaLayoutGuide.BottomAnchor, -10).Active = true;
			acceptButton.HeightAnchor.ConstraintEqualTo(40).Active = true;

			// The file's bytes are loaded as UTF-8 HTML.
			var file = NSData.FromFile("eula.html");
			webView.LoadData(file, "text/html", "UTF-8", NSUrl.FromString(""));
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);
        }

        public override void ViewWillDisappear(bool animated)
        {
            base.ViewWillDisappear(animated);
        }

		private void HandleDoNotAcceptTouchUpInside(object sender, EventArgs e)
		{
			// The screen stays open after the alert, so the user can still accept.
			new UIAlertView("Unable to Continue", "This application cannot be used without accepting the licensing agreement.", null, "OK", null).Show();
		}

		private void HandleAcceptTouchUpInside(object sender, EventArgs e)
		{
			// Acceptance is recorded before dismissing the screen.
			LicenseHelper.AcceptLicense();
			DismissViewController(true, null);
		}

		protected override void Dispose(bool disposing)
        {
			// Only managed disposal releases the views. The null checks cover disposal before
			// ViewDidLoad has run.
			if(disposing) {
				if(acceptButton != null) {
					acceptButton.Dispose();
				}

				if(doNotAcceptButton != null) {
					doNotAcceptButton.Dispose();
				}

				if(bottomView != null) {
					bottomView.Dispose();
				}


				if(webView != null) {
					webView.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
