// Stand-in of the BTProgressHUD library: ProgressHUD, the status view (or toast) shown over the key window.
using Foundation;
using UIKit;

namespace BigTed
{
	/// <summary>
	/// The progress view: a label with the status, put on the key window while shown.
	/// </summary>
	public class ProgressHUD : UIView
	{
		static readonly ProgressHUD shared = new ProgressHUD();

		readonly UILabel statusLabel = new UILabel();

		ProgressHUD() : base(UIScreen.MainScreen.Bounds)
		{
			AddSubview(statusLabel);
		}

		/// <summary>
		/// How the screen behind the view is covered.
		/// </summary>
		public enum MaskType
		{
			None = 1,
			Clear = 2,
			Black = 3
		}

		/// <summary>
		/// The one progress view.
		/// </summary>
		internal static ProgressHUD Shared
		{
			get { return shared; }
		}

		/// <summary>
		/// The mask shown behind the view.
		/// </summary>
		internal MaskType Mask { get; private set; }

		/// <summary>
		/// Shows the status on the key window (on the main thread).
		/// </summary>
		internal void Show(string status, MaskType maskType)
		{
			BeginInvokeOnMainThread(() =>
			{
				statusLabel.Text = status;
				Mask = maskType;
				UIWindow window = UIApplication.SharedApplication.KeyWindow;
				if (window != null && Superview != window)
				{
					window.AddSubview(this);
				}
			});
		}

		/// <summary>
		/// Shows the message, and takes the view off the window after timeoutMs unless another status replaced it.
		/// </summary>
		internal void ShowToast(string message, double timeoutMs)
		{
			Show(message, MaskType.None);
			BeginInvokeOnMainThread(() => NSTimer.CreateScheduledTimer(timeoutMs / 1000, timer =>
			{
				if (statusLabel.Text == message)
					RemoveFromSuperview();
			}));
		}

		/// <summary>
		/// Takes the view off the window (on the main thread).
		/// </summary>
		internal void Dismiss()
		{
			BeginInvokeOnMainThread(RemoveFromSuperview);
		}
	}
}
