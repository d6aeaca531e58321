using UIKit;

namespace WelmeBex.Mobile.Basecode.Elements
{
	/// <summary>
	/// The bar button that shows the iPad menu in a popover; hidden while another screen's button
	/// stands in its place.
	/// </summary>
	public class PopoverBarButtonItem : UIBarButtonItem
	{
		/// <summary>
		/// A button with a title.
		/// </summary>
		public PopoverBarButtonItem(string title, System.EventHandler handler) : base(title, UIBarButtonItemStyle.Plain, handler)
		{
		}

		/// <summary>
		/// Whether the button is hidden.
		/// </summary>
		public bool Hidden { get; set; }
	}
}
