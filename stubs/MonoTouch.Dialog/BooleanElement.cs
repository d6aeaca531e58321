// Stand-in of the MonoTouch.Dialog library: BooleanElement, a row with an on/off switch.
using System;
using UIKit;

namespace MonoTouch.Dialog
{
	/// <summary>
	/// A row with a caption and a switch; flipping the switch sets Value.
	/// </summary>
	public class BooleanElement : Element
	{
		/// <summary>
		/// Creates the row with its caption and whether the switch is on.
		/// </summary>
		public BooleanElement(string caption, bool value) : base(caption)
		{
			Value = value;
		}

		/// <summary>
		/// Whether the switch is on.
		/// </summary>
		public bool Value { get; set; }

		/// <summary>
		/// The cell: the caption and a switch showing the value.
		/// </summary>
		public override UITableViewCell GetCell(UITableView tv)
		{
			UITableViewCell cell = base.GetCell(tv);
			UISwitch toggle = new UISwitch { On = Value };
			toggle.ValueChanged += (sender, e) => Value = toggle.On;
			cell.ContentView.AddSubview(toggle);
			return cell;
		}
	}
}
