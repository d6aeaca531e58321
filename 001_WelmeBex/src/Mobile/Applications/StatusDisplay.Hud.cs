namespace WelmeBex.Mobile.Applications
{
	internal partial class StatusDisplay
	{
		#region Internal methods

		/// <summary>
		/// Takes the progress display off the screen.
		/// </summary>
		internal void HideHud()
		{
			BigTed.BTProgressHUD.Dismiss();
		}

		#endregion
	}
}
