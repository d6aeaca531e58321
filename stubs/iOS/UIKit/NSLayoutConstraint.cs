// Stand-in of iOS's UIKit.NSLayoutConstraint and its anchors (host): constraints are kept, never solved.
using System;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// A relation between two layout anchors. The stand-in has no layout engine: it only holds
	/// whether the constraint is active.
	/// </summary>
	public class NSLayoutConstraint : NSObject
	{
		internal NSLayoutConstraint(object firstAnchor, object secondAnchor, nfloat constant)
		{
			FirstAnchor = firstAnchor;
			SecondAnchor = secondAnchor;
			Constant = constant;
		}

		/// <summary>
		/// A constraint that an attribute of one view relates to an attribute of another, times a
		/// multiplier plus a constant (kept, never solved).
		/// </summary>
		public static NSLayoutConstraint Create(NSObject view1, NSLayoutAttribute attribute1, NSLayoutRelation relation, NSObject view2, NSLayoutAttribute attribute2, nfloat multiplier, nfloat constant)
		{
			return new NSLayoutConstraint(view1, view2, constant);
		}

		/// <summary>
		/// Whether the constraint takes part in layout.
		/// </summary>
		public bool Active { get; set; }

		/// <summary>
		/// The anchor constrained.
		/// </summary>
		internal object FirstAnchor { get; private set; }

		/// <summary>
		/// The anchor it is tied to, or null for a fixed size.
		/// </summary>
		internal object SecondAnchor { get; private set; }

		/// <summary>
		/// The distance or size.
		/// </summary>
		public nfloat Constant { get; set; }
	}

	/// <summary>
	/// The part of a view a constraint ties.
	/// </summary>
	public enum NSLayoutAttribute
	{
		NoAttribute = 0,
		Left = 1,
		Right = 2,
		Top = 3,
		Bottom = 4,
		Leading = 5,
		Trailing = 6,
		Width = 7,
		Height = 8,
		CenterX = 9,
		CenterY = 10
	}

	/// <summary>
	/// How a constraint relates its two sides.
	/// </summary>
	public enum NSLayoutRelation
	{
		LessThanOrEqual = -1,
		Equal = 0,
		GreaterThanOrEqual = 1
	}

	/// <summary>
	/// A horizontal edge of a view or guide.
	/// </summary>
	public class NSLayoutXAxisAnchor : NSObject
	{
		internal NSLayoutXAxisAnchor()
		{
		}

		/// <summary>
		/// Keeps this edge on the other one.
		/// </summary>
		public NSLayoutConstraint ConstraintEqualTo(NSLayoutXAxisAnchor anchor)
		{
			return new NSLayoutConstraint(this, anchor, 0);
		}

		/// <summary>
		/// Keeps this edge at a distance from the other one.
		/// </summary>
		public NSLayoutConstraint ConstraintEqualTo(NSLayoutXAxisAnchor anchor, nfloat constant)
		{
			return new NSLayoutConstraint(this, anchor, constant);
		}
	}

	/// <summary>
	/// A vertical edge of a view or guide.
	/// </summary>
	public class NSLayoutYAxisAnchor : NSObject
	{
		internal NSLayoutYAxisAnchor()
		{
		}

		/// <summary>
		/// Keeps this edge on the other one.
		/// </summary>
		public NSLayoutConstraint ConstraintEqualTo(NSLayoutYAxisAnchor anchor)
		{
			return new NSLayoutConstraint(this, anchor, 0);
		}

		/// <summary>
		/// Keeps this edge at a distance from the other one.
		/// </summary>
		public NSLayoutConstraint ConstraintEqualTo(NSLayoutYAxisAnchor anchor, nfloat constant)
		{
			return new NSLayoutConstraint(this, anchor, constant);
		}
	}

	/// <summary>
	/// A width or height of a view.
	/// </summary>
	public class NSLayoutDimension : NSObject
	{
		internal NSLayoutDimension()
		{
		}

		/// <summary>
		/// Fixes the size.
		/// </summary>
		public NSLayoutConstraint ConstraintEqualTo(nfloat constant)
		{
			return new NSLayoutConstraint(this, null, constant);
		}
	}
}
