// Stand-in of iOS's UIKit.UISwitch (host): an on/off switch; a tap flips it and raises ValueChanged.
using CoreGraphics;

namespace UIKit
{
	/// <summary>
	/// An on/off switch.
	/// </summary>
	public class UISwitch : UIControl
	{
		/// <summary>
		/// Creates a switch that is off.
		/// </summary>
		public UISwitch()
		{
		}

		/// <summary>
		/// Creates a switch that is off, with its frame.
		/// </summary>
		public UISwitch(CGRect frame) : base(frame)
		{
		}

		/// <summary>
		/// Whether the switch is on.
		/// </summary>
		public bool On { get; set; }

		/// <summary>
		/// The image shown while on.
		/// </summary>
		public UIImage OnImage { get; set; }

		/// <summary>
		/// The image shown while off.
		/// </summary>
		public UIImage OffImage { get; set; }

		/// <summary>
		/// Flips the switch as a tap would, and raises ValueChanged.
		/// </summary>
		internal void Toggle()
		{
			On = !On;
			SendValueChanged();
		}
	}
}
