using System;
using System.Globalization;
using MonoTouch.Dialog;
using UIKit;
using WelmeBex.Utilities;
using WelmeBex.Utilities.SolutionAssembly.OBD2Methods;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The editor of the delta-speed timer's speeds: its start and end speed in the units of the current unit
	/// system. Save keeps them in the timer's configuration (for the timers made from it after) and Cancel leaves
	/// them; both close the editor, which raises <see cref="ViewClosing"/> as it closes.
	/// </summary>
	public sealed class DeltaSpeedEditorController : UINavigationController
	{
		private readonly DeltaSpeedTimer timer;
		private readonly EntryElement startSpeed;
		private readonly EntryElement endSpeed;

		/// <summary>
		/// The editor of the timer's speeds, opened from the window with the menu.
		/// </summary>
		public DeltaSpeedEditorController(IOSSettings settings, DeltaSpeedTimer timer, MainWindowMenu menu)
		{
			this.timer = timer;
			string units = OBD2Methods.GetSpeedUnitsInCurrentUnitSystem(UnitSpeed.MPH);
			this.startSpeed = new EntryElement("Start speed (" + units + ")", "0", format(timer.Configuration.StartSpeed)) { KeyboardType = UIKeyboardType.DecimalPad };
			this.endSpeed = new EntryElement("End speed (" + units + ")", "60", format(timer.Configuration.EndSpeed)) { KeyboardType = UIKeyboardType.DecimalPad };
			DialogViewController editor = new DialogViewController(new RootElement("Delta Speed") { new Section { this.startSpeed, this.endSpeed } });
			editor.NavigationItem.LeftBarButtonItem = new UIBarButtonItem(StyledStringElement.CANCEL_TEXT, UIBarButtonItemStyle.Plain, (sender, e) => this.close(false));
			editor.NavigationItem.RightBarButtonItem = new UIBarButtonItem(StyledStringElement.SAVE_TEXT, UIBarButtonItemStyle.Done, (sender, e) => this.close(true));
			this.PushViewController(editor, false);
		}

		/// <summary>
		/// Raised as the editor closes.
		/// </summary>
		public event EventHandler<ViewClosingEventArgs> ViewClosing;

		private static string format(double speedKmh)
		{
			return OBD2Methods.GetSpeedInCurrentUnitSystem(speedKmh).ToString("0.#", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Keeps the speeds typed when saving and both are numbers with the end above the start; closes the editor.
		/// </summary>
		private void close(bool save)
		{
			double start, end;
			if (save && double.TryParse(this.startSpeed.Value, NumberStyles.Float, CultureInfo.CurrentCulture, out start)
				&& double.TryParse(this.endSpeed.Value, NumberStyles.Float, CultureInfo.CurrentCulture, out end) && start >= 0 && end > start)
			{
				this.timer.Configuration.StartSpeed = OBD2Methods.GetSpeedInKmh(start);
				this.timer.Configuration.EndSpeed = OBD2Methods.GetSpeedInKmh(end);
			}
			this.ViewClosing?.Invoke(this, new ViewClosingEventArgs { Result = save });
			this.DismissViewController(true, null);
		}
	}
}
