namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// Kinds of device the app runs on; they have different screen layouts.
	/// </summary>
	internal enum ModelType
	{
		/// <summary>
		/// A phone: one screen at a time, in a navigation stack.
		/// </summary>
		iPhone = 0,

		/// <summary>
		/// A tablet: a menu beside the screen in a split view.
		/// </summary>
		Tablet
	}
}
