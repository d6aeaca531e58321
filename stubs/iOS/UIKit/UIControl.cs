// Stand-in of iOS's UIKit.UIControl (host): a view that raises events when touched or changed.
using System;
using CoreGraphics;

namespace UIKit
{
	/// <summary>
	/// A view that the user works, such as a button or a switch.
	/// </summary>
	public class UIControl : UIView
	{
		/// <summary>
		/// Creates the control.
		/// </summary>
		public UIControl()
		{
			Enabled = true;
		}

		/// <summary>
		/// Creates the control with its frame.
		/// </summary>
		public UIControl(CGRect frame) : base(frame)
		{
			Enabled = true;
		}

		/// <summary>
		/// Creates the control for an existing native handle.
		/// </summary>
		public UIControl(IntPtr handle) : base(handle)
		{
			Enabled = true;
		}

		/// <summary>
		/// Whether the control reacts to touches.
		/// </summary>
		public bool Enabled { get; set; }

		/// <summary>
		/// Whether the control is in its selected state.
		/// </summary>
		public bool Selected { get; set; }

		/// <summary>
		/// Raised when a touch ends inside the control.
		/// </summary>
		public event EventHandler TouchUpInside;

		/// <summary>
		/// Raised when the control's value changes.
		/// </summary>
		public event EventHandler ValueChanged;

		/// <summary>
		/// Takes a handler off the events given.
		/// </summary>
		public void RemoveTarget(EventHandler handler, UIControlEvent events)
		{
			if ((events & UIControlEvent.TouchUpInside) != 0)
			{
				TouchUpInside -= handler;
			}
		}

		/// <summary>
		/// Raises TouchUpInside, as a tap would.
		/// </summary>
		internal void SendTouchUpInside()
		{
			EventHandler handler = TouchUpInside;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises ValueChanged.
		/// </summary>
		internal void SendValueChanged()
		{
			EventHandler handler = ValueChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// The events of a control.
	/// </summary>
	[Flags]
	public enum UIControlEvent
	{
		/// <summary>
		/// A touch ends inside the control.
		/// </summary>
		TouchUpInside = 1 << 6
	}
}
