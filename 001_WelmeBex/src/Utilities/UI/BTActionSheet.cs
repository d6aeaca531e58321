using UIKit;

namespace WelmeBex.Utilities.UI
{
	/// <summary>
	/// An action sheet with a message, a cancel button and other buttons, shown over a parent view.
	/// </summary>
	public class BTActionSheet : UIActionSheet
	{
		#region Initialization

		/// <summary>
		/// A sheet titled title, with the cancel button cancelTitle and the buttons other.
		/// </summary>
		public BTActionSheet(string title, string destructiveTitle, string cancelTitle, string[] other)
			: base(title, null, cancelTitle, destructiveTitle, other)
		{
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The view the sheet is shown over.
		/// </summary>
		public UIView ParentView { get; set; }

		#endregion
	}
}
