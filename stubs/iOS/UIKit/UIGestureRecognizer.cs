// Stand-in of iOS's UIKit gesture recognizers (host): they hold their state; the host fires none.
using System;
using CoreGraphics;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// Where a gesture is in its course.
	/// </summary>
	public enum UIGestureRecognizerState
	{
		Possible,
		Began,
		Changed,
		Ended,
		Cancelled,
		Failed
	}

	/// <summary>
	/// Recognizes a gesture on the view it is attached to.
	/// </summary>
	public class UIGestureRecognizer : NSObject
	{
		/// <summary>
		/// Where the gesture is in its course.
		/// </summary>
		public UIGestureRecognizerState State { get; set; }

		/// <summary>
		/// The view the recognizer is attached to.
		/// </summary>
		public UIView View { get; internal set; }

		/// <summary>
		/// Where the touch is, in the given view's coordinates (the host has no touches: the origin).
		/// </summary>
		public CGPoint LocationInView(UIView view)
		{
			return new CGPoint(0, 0);
		}
	}

	/// <summary>
	/// Recognizes a two-finger pinch.
	/// </summary>
	public class UIPinchGestureRecognizer : UIGestureRecognizer
	{
		/// <summary>
		/// Creates the recognizer with what it calls on each step.
		/// </summary>
		public UIPinchGestureRecognizer(Action<UIPinchGestureRecognizer> action)
		{
			Scale = 1;
		}

		/// <summary>
		/// How far the fingers have moved apart since the pinch began (1: not at all).
		/// </summary>
		public nfloat Scale { get; set; }
	}

	/// <summary>
	/// Recognizes a tap.
	/// </summary>
	public class UITapGestureRecognizer : UIGestureRecognizer
	{
		/// <summary>
		/// Creates the recognizer with what it calls on a tap.
		/// </summary>
		public UITapGestureRecognizer(Action<UITapGestureRecognizer> action)
		{
		}

		/// <summary>
		/// Creates the recognizer with what it calls on a tap.
		/// </summary>
		public UITapGestureRecognizer(Action action)
		{
		}

		/// <summary>
		/// How many taps make the gesture.
		/// </summary>
		public nuint NumberOfTapsRequired { get; set; } = 1;

		/// <summary>
		/// Whether the touches of a recognized tap are kept from the view.
		/// </summary>
		public bool CancelsTouchesInView { get; set; } = true;
	}

	/// <summary>
	/// Recognizes a long press.
	/// </summary>
	public class UILongPressGestureRecognizer : UIGestureRecognizer
	{
		/// <summary>
		/// Creates the recognizer with what it calls as the press goes on.
		/// </summary>
		public UILongPressGestureRecognizer(Action<UILongPressGestureRecognizer> action)
		{
		}
	}

	/// <summary>
	/// Recognizes a drag.
	/// </summary>
	public class UIPanGestureRecognizer : UIGestureRecognizer
	{
	}
}
