namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The user defaults the warning dialogs keep the "don't show again" choice under.
	/// </summary>
	public partial class AppDelegate
	{
		/// <summary>
		/// Key of the user's choice not to see the warning again.
		/// </summary>
		public static readonly string Warning_DontDisplayNextTime = nameof(Warning_DontDisplayNextTime);

		/// <summary>
		/// Key of the user's choice to see the warning again.
		/// </summary>
		public static readonly string Warning_DisplayNextTime = nameof(Warning_DisplayNextTime);
	}
}
