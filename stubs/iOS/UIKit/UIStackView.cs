// Stand-in of iOS's UIKit.UIStackView (host): a view that lines up its arranged subviews (no layout here).
namespace UIKit
{
	/// <summary>
	/// A view that lines up its arranged subviews. The stand-in keeps them as subviews, in order.
	/// </summary>
	public class UIStackView : UIView
	{
		/// <summary>
		/// Adds a view at the end of the line.
		/// </summary>
		public void AddArrangedSubview(UIView view)
		{
			AddSubview(view);
		}
	}
}
