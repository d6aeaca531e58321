// Stand-in of the MonoTouch.Dialog library: BooleanElement, a row with an on/off switch.
using System;
using UIKit;

namespace MonoTouch.Dialog
{
	/// <summary>
	/// A row with a caption and a switch; turning the switch changes Value.
	/// </summary>
	public class BooleanElement : Element
	{
		bool value;

		/// <summary>
		/// Creates the row with its caption and value.
		/// </summary>
		public BooleanElement(string caption, bool value) : base(caption)
		{
			this.value = value;
		}

		/// <summary>
		/// Whether the switch is on; setting another value raises ValueChanged.
		/// </summary>
		public bool Value
		{
			get { return value; }
			set
			{
				if (this.value == value)
				{
					return;
				}
				this.value = value;
				EventHandler changed = ValueChanged;
				if (changed != null)
				{
					changed(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Whether the switch is on (Value).
		/// </summary>
		public bool BoolValue
		{
			get { return Value; }
			set { Value = value; }
		}

		/// <summary>
		/// Raised when Value changes.
		/// </summary>
		public event EventHandler ValueChanged;

		/// <summary>
		/// The cell: the caption with a switch that sets Value.
		/// </summary>
		public override UITableViewCell GetCell(UITableView tv)
		{
			UITableViewCell cell = base.GetCell(tv);
			UISwitch toggle = new UISwitch { On = value };
			toggle.ValueChanged += (sender, e) => Value = toggle.On;
			cell.ContentView.AddSubview(toggle);
			return cell;
		}
	}
}
