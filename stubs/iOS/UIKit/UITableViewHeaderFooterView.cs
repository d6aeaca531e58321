// Stand-in of iOS's UIKit.UITableViewHeaderFooterView (host): a section header or footer.
namespace UIKit
{
	/// <summary>
	/// The view above or below a table section.
	/// </summary>
	public class UITableViewHeaderFooterView : UIView
	{
		readonly UILabel textLabel = new UILabel();
		readonly UIView contentView = new UIView();

		/// <summary>
		/// Creates an empty header or footer.
		/// </summary>
		public UITableViewHeaderFooterView()
		{
			AddSubview(contentView);
		}

		/// <summary>
		/// The defaults set for all headers and footers.
		/// </summary>
		public static new UIViewAppearance Appearance { get; } = new UIViewAppearance();

		/// <summary>
		/// The label with the section's title.
		/// </summary>
		public UILabel TextLabel
		{
			get { return textLabel; }
		}

		/// <summary>
		/// The view custom content goes in.
		/// </summary>
		public UIView ContentView
		{
			get { return contentView; }
		}
	}
}
