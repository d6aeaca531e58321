/*
 * Shows HTML supplied by the caller in a transparent web view, with an OK button bar underneath,
 * and dismisses itself when the button is tapped. Layout uses fixed frames only. The web view
 * covers 890 by 220 points from the top left, and the 56-point bar starts at y = 220, so the
 * content is 276 points tall.
 */
using System;
using CoreGraphics;
using UIKit;
using WebKit;

namespace WelmeBex.Mobile.Applications
{
    public class VersionSpecificAlertController : UIViewController
    {
        private WKWebView webView;
        private string htmlData;
        private UIView bottomView;
        private UIButton closeButton;

        public VersionSpecificAlertController(string htmlData) : base()
        {
            this.htmlData = htmlData;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            View.BackgroundColor = UIColor.Clear;

            webView = new WKWebView(new CGRect(0, 0, 890, 220), new WKWebViewConfiguration());
            // A null base URL loads the HTML with no base address for resolving relative links.
            webView.LoadHtmlString(htmlData, null);
            webView.ScrollView.Bounces = false;
            webView.BackgroundColor = UIColor.Clear;
            webView.Opaque = false;
            webView.ScrollView.AlwaysBounceVertical = true;
            webView.ScrollView.AlwaysBounceHorizontal = true;

            bottomView = new UIView(new CGRect(0, 220, 890, 56));
            closeButton = new UIButton(new CGRect(0, 0, 890, 56));
            closeButton.SetTitle(Strings.Get("OkF"), UIControlState.Normal);
            closeButton.SetTitleColor(UIColor.Black, UIControlState.Normal);
            closeButton.TouchUpInside += HandleCloseTouchUpInside;
            closeButton.Font = UIFont.SystemFontOfSize(24);
            bottomView.BackgroundColor = UIColor.White;
            bottomView.Layer.MasksToBounds = true;
            bottomView.Layer.CornerRadius = 2;
            bottomView.AddSubview(closeButton);
            View.Add(bottomView);

            // The web view is added after the bar, so it sits above it in z-order; their frames do
            // not overlap.
            View.Add(webView);
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);
        }

        public override void ViewWillDisappear(bool animated)
        {
            base.ViewWillDisappear(animated);
            this.View.BackgroundColor = UIColor.Clear;
        }

        private void HandleCloseTouchUpInside(object sender, EventArgs e)
        {
            DismissViewController(true, null);
        }

        protected override void Dispose(bool disposing)
        {
            // Views are released only on managed disposal; the null checks cover disposal before
            // ViewDidLoad has created them.
            if (disposing)
            {
                webView?.Dispose();
                bottomView?.Dispose();
                closeButton?.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
