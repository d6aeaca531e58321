using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UIKit;
using WelmeBex.Resources;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Warnings shown one after the other, each with the button that closes it.
	/// </summary>
	public partial class WarningDialog
	{
		private readonly List<Tuple<string, string, Action>> warnings = new List<Tuple<string, string, Action>>();

		/// <summary>
		/// A dialog whose warnings are added with their buttons.
		/// </summary>
		public WarningDialog() : this(null)
		{
		}

		/// <summary>
		/// Raised when the user closes a warning, with the title of the button tapped.
		/// </summary>
		public event EventHandler<WarningResponseEventArgs> WarningResponse;

		/// <summary>
		/// Adds a warning with the button that closes it.
		/// </summary>
		public void AddWarningButton(string buttonTitle, string warning)
		{
			AddWarningButtonWithDismissAction(buttonTitle, warning, null);
		}

		/// <summary>
		/// Adds a warning with the button that closes it; dismissed (may be null) runs when it is closed.
		/// </summary>
		public void AddWarningButtonWithDismissAction(string buttonTitle, string warning, Action dismissed)
		{
			warnings.Add(Tuple.Create(buttonTitle, warning, dismissed));
		}

		/// <summary>
		/// Shows the warnings in the order they were added, each as an alert with its button.
		/// </summary>
		public void Display()
		{
			display(0);
		}

		/// <summary>
		/// Shows the warning of the type, asking the user to go on or cancel; confirmed receives the answer (true: go
		/// on) as a completed task.
		/// </summary>
		public void Present(WarningType warningType, Action<Task<bool>> confirmed)
		{
			string warning = Localizer.S("Make sure the vehicle's engine is off before the data is read.");
			UIAlertView alert = new UIAlertView(Localizer.S("Warning"), warning, null, Localizer.S("Cancel"), Localizer.S("Continue"));
			alert.Dismissed += (sender, e) => confirmed(Task.FromResult(e.ButtonIndex == 1));
			alert.Show();
		}

		private void display(int index)
		{
			if (index >= warnings.Count)
				return;
			Tuple<string, string, Action> warning = warnings[index];
			UIAlertView alert = new UIAlertView(null, warning.Item2, null, warning.Item1);
			alert.Dismissed += (sender, e) =>
			{
				EventHandler<WarningResponseEventArgs> response = WarningResponse;
				if (response != null)
					response(this, new WarningResponseEventArgs(warning.Item1));
				if (warning.Item3 != null)
					warning.Item3();
				display(index + 1);
			};
			alert.Show();
		}
	}
}
