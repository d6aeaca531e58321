// Stand-in of iOS's UIKit.UIEdgeInsets (host): insets on the four edges.
using System;

namespace UIKit
{
	/// <summary>
	/// Space on the top, left, bottom and right.
	/// </summary>
	public struct UIEdgeInsets
	{
		/// <summary>
		/// Creates the insets.
		/// </summary>
		public UIEdgeInsets(nfloat top, nfloat left, nfloat bottom, nfloat right)
		{
			Top = top;
			Left = left;
			Bottom = bottom;
			Right = right;
		}

		/// <summary>
		/// Top inset.
		/// </summary>
		public nfloat Top { get; set; }

		/// <summary>
		/// Left inset.
		/// </summary>
		public nfloat Left { get; set; }

		/// <summary>
		/// Bottom inset.
		/// </summary>
		public nfloat Bottom { get; set; }

		/// <summary>
		/// Right inset.
		/// </summary>
		public nfloat Right { get; set; }

		/// <summary>
		/// No insets.
		/// </summary>
		public static readonly UIEdgeInsets Zero = new UIEdgeInsets(0, 0, 0, 0);
	}
}
