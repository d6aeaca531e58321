namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// How a screen is opened from another: pushed on its navigation stack, or presented over it.
	/// </summary>
	public enum PresentationOption
	{
		Push = 0,
		PresentModal
	}
}
