namespace WelmeBex.Resources
{
	/// <summary>
	/// The files of the designer's images.
	/// </summary>
	public static class Design
	{
		/// <summary>
		/// The background of a see-through button.
		/// </summary>
		public const string translucentbutton_png = "Resources/Design/translucentbutton.png";

		/// <summary>
		/// The background of a see-through button while it is pressed.
		/// </summary>
		public const string translucentbuttonhilight_png = "Resources/Design/translucentbuttonhilight.png";

		/// <summary>
		/// The remove icon.
		/// </summary>
		public const string eliminar_icono_png = "Resources/Design/eliminar_icono.png";
	}
}
