// Stand-in of iOS's UIKit.UIView (host): a view holding its frame, colours, visibility and subviews.
using System;
using System.Collections.Generic;
using CoreAnimation;
using CoreGraphics;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// A rectangle on the screen with subviews. The stand-in keeps the view's state; it lays out
	/// and draws nothing by itself.
	/// </summary>
	public class UIView : NSObject
	{
		readonly List<UIView> subviews = new List<UIView>();
		readonly List<UIGestureRecognizer> gestureRecognizers = new List<UIGestureRecognizer>();
		readonly List<NSLayoutConstraint> constraints = new List<NSLayoutConstraint>();
		CGRect frame;
		CALayer layer;
		NSLayoutXAxisAnchor leadingAnchor;
		NSLayoutXAxisAnchor trailingAnchor;
		NSLayoutYAxisAnchor topAnchor;
		NSLayoutYAxisAnchor bottomAnchor;
		NSLayoutDimension heightAnchor;
		UILayoutGuide safeAreaLayoutGuide;

		/// <summary>
		/// Creates an empty view.
		/// </summary>
		public UIView()
		{
			TranslatesAutoresizingMaskIntoConstraints = true;
		}

		/// <summary>
		/// Creates the view with its frame.
		/// </summary>
		public UIView(CGRect frame) : this()
		{
			this.frame = frame;
		}

		/// <summary>
		/// Creates the view for an existing native handle.
		/// </summary>
		public UIView(IntPtr handle) : base(handle)
		{
			TranslatesAutoresizingMaskIntoConstraints = true;
		}

		/// <summary>
		/// The defaults set for all views.
		/// </summary>
		public static UIViewAppearance Appearance { get; } = new UIViewAppearance();

		#region Geometry

		/// <summary>
		/// Position and size in the superview.
		/// </summary>
		public virtual CGRect Frame
		{
			get { return frame; }
			set { frame = value; }
		}

		/// <summary>
		/// A rectangle of another view (of the window, when null) in this view's coordinates.
		/// </summary>
		public CGRect ConvertRectFromView(CGRect rect, UIView fromView)
		{
			CGPoint from = fromView == null ? new CGPoint(0, 0) : fromView.originInWindow();
			CGPoint to = originInWindow();
			return new CGRect(rect.X + from.X - to.X, rect.Y + from.Y - to.Y, rect.Width, rect.Height);
		}

		CGPoint originInWindow()
		{
			nfloat x = 0, y = 0;
			for (UIView view = this; view != null; view = view.Superview)
			{
				x += view.frame.X;
				y += view.frame.Y;
			}
			return new CGPoint(x, y);
		}

		/// <summary>
		/// The view's own coordinates: its size at the origin. Setting it keeps the centre.
		/// </summary>
		public CGRect Bounds
		{
			get { return new CGRect(0, 0, frame.Width, frame.Height); }
			set
			{
				CGPoint center = Center;
				frame = new CGRect(center.X - value.Width / 2, center.Y - value.Height / 2, value.Width, value.Height);
			}
		}

		/// <summary>
		/// The middle of the frame. Setting it moves the view.
		/// </summary>
		public CGPoint Center
		{
			get { return new CGPoint(frame.GetMidX(), frame.GetMidY()); }
			set { frame = new CGRect(value.X - frame.Width / 2, value.Y - frame.Height / 2, frame.Width, frame.Height); }
		}

		/// <summary>
		/// Space kept inside the view's edges.
		/// </summary>
		public UIEdgeInsets LayoutMargins { get; set; }

		/// <summary>
		/// Whether the frame is turned into constraints.
		/// </summary>
		public bool TranslatesAutoresizingMaskIntoConstraints { get; set; }

		/// <summary>
		/// The left edge, for constraints (the leading one: the host lays out left to right).
		/// </summary>
		public NSLayoutXAxisAnchor LeftAnchor
		{
			get { return LeadingAnchor; }
		}

		/// <summary>
		/// The right edge, for constraints (the trailing one).
		/// </summary>
		public NSLayoutXAxisAnchor RightAnchor
		{
			get { return TrailingAnchor; }
		}

		/// <summary>
		/// The leading edge, for constraints.
		/// </summary>
		public NSLayoutXAxisAnchor LeadingAnchor
		{
			get { return leadingAnchor ?? (leadingAnchor = new NSLayoutXAxisAnchor()); }
		}

		/// <summary>
		/// The trailing edge, for constraints.
		/// </summary>
		public NSLayoutXAxisAnchor TrailingAnchor
		{
			get { return trailingAnchor ?? (trailingAnchor = new NSLayoutXAxisAnchor()); }
		}

		/// <summary>
		/// The top edge, for constraints.
		/// </summary>
		public NSLayoutYAxisAnchor TopAnchor
		{
			get { return topAnchor ?? (topAnchor = new NSLayoutYAxisAnchor()); }
		}

		/// <summary>
		/// The bottom edge, for constraints.
		/// </summary>
		public NSLayoutYAxisAnchor BottomAnchor
		{
			get { return bottomAnchor ?? (bottomAnchor = new NSLayoutYAxisAnchor()); }
		}

		/// <summary>
		/// The height, for constraints.
		/// </summary>
		public NSLayoutDimension HeightAnchor
		{
			get { return heightAnchor ?? (heightAnchor = new NSLayoutDimension()); }
		}

		/// <summary>
		/// The area not covered by bars and the home indicator.
		/// </summary>
		public UILayoutGuide SafeAreaLayoutGuide
		{
			get { return safeAreaLayoutGuide ?? (safeAreaLayoutGuide = new UILayoutGuide()); }
		}

		/// <summary>
		/// How much the view wants to stay no bigger than its content (kept, not used).
		/// </summary>
		public void SetContentHuggingPriority(float priority, UILayoutConstraintAxis axis)
		{
		}

		/// <summary>
		/// Lays out the subviews; called on each layout pass the host runs.
		/// </summary>
		public virtual void LayoutSubviews()
		{
		}

		/// <summary>
		/// Resizes the view to its content (the stand-in has no text metrics, so keeps the size).
		/// </summary>
		public void SizeToFit()
		{
		}

		#endregion

		#region Looks

		/// <summary>
		/// The background colour.
		/// </summary>
		public virtual UIColor BackgroundColor { get; set; }

		/// <summary>
		/// The tint colour.
		/// </summary>
		public UIColor TintColor { get; set; }

		/// <summary>
		/// Whether the view, and so its subviews, is hidden.
		/// </summary>
		public bool Hidden { get; set; }

		/// <summary>
		/// Whether subviews are clipped to the view's bounds.
		/// </summary>
		public bool ClipsToBounds { get; set; }

		/// <summary>
		/// Whether the view draws all of its frame (no transparency).
		/// </summary>
		public bool Opaque { get; set; }
		/// Whether touches reach the view.
		/// </summary>
		public bool UserInteractionEnabled { get; set; } = true;

		/// <summary>
		/// The text VoiceOver reads for the view.
		/// </summary>
		public string AccessibilityLabel { get; set; }

		/// <summary>
		/// The transform of the view's drawing (the host draws nothing).
		/// </summary>
		public CGAffineTransform Transform { get; set; }

		/// <summary>
		/// Whether the subviews follow the view's size (the host lays nothing out).
		/// </summary>
		public bool AutosizesSubviews { get; set; }

		/// <summary>
		/// How the view follows its superview's size (the host lays nothing out).
		/// </summary>
		public UIViewAutoresizing AutoresizingMask { get; set; }

		/// <summary>
		/// The view's opacity.
		/// </summary>
		public nfloat Alpha { get; set; } = 1;

		/// <summary>
		/// A number that finds the view.
		/// </summary>
		public nint Tag { get; set; }

		/// <summary>
		/// The view itself or the first subview (depth first) with the tag; null if none.
		/// </summary>
		public UIView ViewWithTag(nint tag)
		{
			if (Tag == tag)
			{
				return this;
			}
			foreach (UIView subview in Subviews)
			{
				UIView found = subview.ViewWithTag(tag);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Makes the changes, then runs completion: at once, as the host animates nothing.
		/// </summary>
		public static void Animate(double duration, Action animation, Action completion)
		{
			animation();
			completion();
		}

		/// <summary>
		/// How the content fills the view.
		/// </summary>
		public UIViewContentMode ContentMode { get; set; }

		/// <summary>
		/// Whether the view takes several touches at once.
		/// </summary>
		public bool MultipleTouchEnabled { get; set; }

		/// <summary>
		/// The layer behind the view.
		/// </summary>
		public CALayer Layer
		{
			get { return layer ?? (layer = new CALayer()); }
		}

		/// <summary>
		/// The view shown above the keyboard while the view is editing (none).
		/// </summary>
		public virtual UIView InputAccessoryView
		{
			get { return null; }
		}

		/// <summary>
		/// Marks the view for drawing (nothing is drawn in the stand-in).
		/// </summary>
		public virtual void SetNeedsDisplay()
		{
		}

		/// <summary>
		/// Marks part of the view for drawing (nothing is drawn in the stand-in).
		/// </summary>
		public void SetNeedsDisplayInRect(CGRect rect)
		{
		}

		/// <summary>
		/// The constraints the view holds.
		/// </summary>
		public NSLayoutConstraint[] Constraints
		{
			get { return constraints.ToArray(); }
		}

		/// <summary>
		/// Adds constraints to the view (kept, never solved).
		/// </summary>
		public void AddConstraints(params NSLayoutConstraint[] constraintsToAdd)
		{
			constraints.AddRange(constraintsToAdd);
		}

		/// <summary>
		/// Marks the view for layout (the stand-in lays out nothing by itself).
		/// </summary>
		public void SetNeedsLayout()
		{
		}

		/// <summary>
		/// A line of text that the host prints for a view that shows no labels or buttons (e.g. a
		/// chart); null prints the subviews instead.
		/// </summary>
		protected internal virtual string HostText
		{
			get { return null; }
		}

		/// <summary>
		/// Draws the view into the current context; never called by the stand-in.
		/// </summary>
		public virtual void Draw(CGRect rect)
		{
		}

		#endregion

		#region Touches

		/// <summary>
		/// Gesture recognizers attached to the view (the host fires none).
		/// </summary>
		public UIGestureRecognizer[] GestureRecognizers
		{
			get { return gestureRecognizers.ToArray(); }
		}

		/// <summary>
		/// Attaches a gesture recognizer.
		/// </summary>
		public void AddGestureRecognizer(UIGestureRecognizer recognizer)
		{
			gestureRecognizers.Add(recognizer);
			recognizer.View = this;
		}

		/// <summary>
		/// Detaches a gesture recognizer.
		/// </summary>
		public void RemoveGestureRecognizer(UIGestureRecognizer recognizer)
		{
			gestureRecognizers.Remove(recognizer);
		}

		/// <summary>
		/// A touch began on the view.
		/// </summary>
		public virtual void TouchesBegan(NSSet touches, UIEvent evt)
		{
		}

		/// <summary>
		/// A touch moved on the view.
		/// </summary>
		public virtual void TouchesMoved(NSSet touches, UIEvent evt)
		{
		}

		/// <summary>
		/// A touch ended on the view.
		/// </summary>
		public virtual void TouchesEnded(NSSet touches, UIEvent evt)
		{
		}

		/// <summary>
		/// A touch was cancelled.
		/// </summary>
		public virtual void TouchesCancelled(NSSet touches, UIEvent evt)
		{
		}

		#endregion

		#region Hierarchy

		/// <summary>
		/// The subviews, back to front.
		/// </summary>
		public UIView[] Subviews
		{
			get { return subviews.ToArray(); }
		}

		/// <summary>
		/// The view this one is in.
		/// </summary>
		public UIView Superview { get; private set; }

		/// <summary>
		/// Adds a view in front of the others (moving it from its old superview).
		/// </summary>
		public void Add(UIView view)
		{
			AddSubview(view);
		}

		/// <summary>
		/// Adds the view on top of the subviews (taking it from its former superview).
		/// </summary>
		public void AddSubview(UIView view)
		{
			if (view == null || view == this)
			{
				return;
			}
			view.RemoveFromSuperview();
			subviews.Add(view);
			view.Superview = this;
		}

		/// <summary>
		/// Adds views in order.
		/// </summary>
		public void AddSubviews(params UIView[] views)
		{
			if (views == null)
			{
				return;
			}
			foreach (UIView view in views)
			{
				AddSubview(view);
			}
		}

		/// <summary>
		/// Takes the view out of its superview.
		/// </summary>
		public void RemoveFromSuperview()
		{
			if (Superview != null)
			{
				Superview.subviews.Remove(this);
				Superview = null;
			}
		}

		/// <summary>
		/// Moves a subview behind the others.
		/// </summary>
		public void SendSubviewToBack(UIView view)
		{
			if (subviews.Remove(view))
			{
				subviews.Insert(0, view);
			}
		}

		/// <summary>
		/// Moves a subview in front of the others.
		/// </summary>
		public void BringSubviewToFront(UIView view)
		{
			if (subviews.Remove(view))
			{
				subviews.Add(view);
			}
		}

		/// <summary>
		/// Adds a view just in front of a sibling.
		/// </summary>
		public void InsertSubviewAbove(UIView view, UIView siblingSubview)
		{
			view.RemoveFromSuperview();
			subviews.Insert(subviews.IndexOf(siblingSubview) + 1, view);
			view.Superview = this;
		}

		/// <summary>
		/// Runs LayoutSubviews on this view and then on its subviews.
		/// </summary>
		internal void LayoutTree()
		{
			LayoutSubviews();
			foreach (UIView view in Subviews)
			{
				view.LayoutTree();
			}
		}

		#endregion

		/// <summary>
		/// Defaults for views of a kind.
		/// </summary>
		public class UIViewAppearance
		{
			/// <summary>
			/// Creates an empty set of defaults.
			/// </summary>
			internal UIViewAppearance()
			{
			}

			/// <summary>
			/// Default background colour.
			/// </summary>
			public UIColor BackgroundColor { get; set; }

			/// <summary>
			/// Default tint colour.
			/// </summary>
			public UIColor TintColor { get; set; }
		}
	}
}
