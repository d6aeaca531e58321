namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Handles a view closing (see <see cref="ViewClosingEventArgs"/>).
	/// </summary>
	public delegate void ViewClosingEventHandler(object sender, ViewClosingEventArgs e);
}
