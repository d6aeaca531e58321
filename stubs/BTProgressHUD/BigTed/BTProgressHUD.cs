// Stand-in of the BTProgressHUD library: BTProgressHUD, which shows and hides the progress view.
namespace BigTed
{
	/// <summary>
	/// Shows a status over the whole screen while work goes on.
	/// </summary>
	public static class BTProgressHUD
	{
		/// <summary>
		/// Shows the status (or replaces the one shown).
		/// </summary>
		public static void Show(string status, ProgressHUD.MaskType maskType = ProgressHUD.MaskType.None)
		{
			ProgressHUD.Shared.Show(status, maskType);
		}

		/// <summary>
		/// Shows the status with how far the work is (0 to 1) as a percentage.
		/// </summary>
		public static void Show(string status, float progress, ProgressHUD.MaskType maskType = ProgressHUD.MaskType.None)
		{
			ProgressHUD.Shared.Show(status + " (" + ((int)System.Math.Round(progress * 100)).ToString(System.Globalization.CultureInfo.InvariantCulture) + "%)", maskType);
		}

		/// <summary>
		/// Shows the status with a spinner that turns until it is dismissed.
		/// </summary>
		public static void ShowContinuousProgress(string status, ProgressHUD.MaskType maskType = ProgressHUD.MaskType.None)
		{
			ProgressHUD.Shared.Show(status, maskType);
		}

		/// <summary>
		/// Shows a message for timeoutMs milliseconds.
		/// </summary>
		public static void ShowToast(string message, double timeoutMs = 1000)
		{
			ProgressHUD.Shared.ShowToast(message, timeoutMs);
		}

		/// <summary>
		/// Hides the status.
		/// </summary>
		public static void Dismiss()
		{
			ProgressHUD.Shared.Dismiss();
		}
	}
}
