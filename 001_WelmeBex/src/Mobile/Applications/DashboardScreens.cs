using System;
using System.Linq;
using CoreGraphics;
using MonoTouch.Dialog;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The titles of the dashboard's menu buttons.
	/// </summary>
	internal static class ButtonTitles
	{
		internal const string ManageDashboards = "Manage Dashboards";

		internal const string Cancel = "Cancel";
	}

	/// <summary>
	/// A row of a menu that runs an action when tapped.
	/// </summary>
	internal class MenuElement : StyledStringElement
	{
		internal MenuElement(string caption, Action action, UITableViewCellAccessory accessory) : base(caption, action)
		{
			this.Accessory = accessory;
		}
	}

	/// <summary>
	/// A question with a yes button (running an action) and, if given, a no button.
	/// </summary>
	internal class DefaultPromptDialog
	{
		private readonly UIAlertController alert;

		internal DefaultPromptDialog(string message, string yesButtonText, Action yesAction = null, string noButtonText = null)
		{
			this.alert = UIAlertController.Create(null, message, UIAlertControllerStyle.Alert);
			if (noButtonText != null)
				this.alert.AddAction(UIAlertAction.Create(noButtonText, UIAlertActionStyle.Cancel, null));
			this.alert.AddAction(UIAlertAction.Create(yesButtonText, UIAlertActionStyle.Default, action => yesAction?.Invoke()));
		}

		/// <summary>
		/// Shows the question over the screen.
		/// </summary>
		internal void Show()
		{
			UIViewController top = UIApplication.SharedApplication.KeyWindow.RootViewController;
			while (top.PresentedViewController != null)
				top = top.PresentedViewController;
			top.PresentViewController(this.alert, true, null);
		}
	}

	/// <summary>
	/// The screen of a popover menu: the view it is made with, at the popover's size; a touch on one of the view's
	/// buttons closes the popover.
	/// </summary>
	internal class UiCustomPopOverViewController : UIViewController
	{
		private readonly UIView content;

		internal UiCustomPopOverViewController(UIView content)
		{
			this.content = content;
		}

		/// <summary>
		/// The size of the popover.
		/// </summary>
		internal CGSize PopoverContentSize
		{
			get { return this.PreferredContentSize; }
			set { this.PreferredContentSize = value; }
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			View.AddSubview(this.content);
			foreach (UIButton button in this.content.Subviews.OfType<UIButton>())
				button.TouchUpInside += (sender, e) => this.DismissViewController(true, null);
		}
	}

	/// <summary>
	/// A root of rows for the dashboard's editors, which reports a touch on a gauge's row as a touch on that gauge's
	/// location; its root can be replaced (the screen showing it follows).
	/// </summary>
	internal class DashboardRootElement
	{
		private RootElement root;

		/// <summary>
		/// Handles a touch on a gauge's location.
		/// </summary>
		internal delegate void DashboardRootElementTouchedAtLocation(PanelLayoutLocation location);

		private readonly DashboardRootElementTouchedAtLocation touched;

		internal DashboardRootElement(RootElement root, DashboardRootElementTouchedAtLocation touched)
		{
			this.touched = touched;
			this.Root = root;
		}

		/// <summary>
		/// Whether the rows can be moved by dragging.
		/// </summary>
		internal bool EnableDragDrop { get; set; }

		/// <summary>
		/// Whether a change of the root reloads the screen at once.
		/// </summary>
		internal bool ReloadUI { get; set; }

		/// <summary>
		/// The rows; setting them has the screen showing them show the new ones.
		/// </summary>
		internal RootElement Root
		{
			get { return this.root; }
			set
			{
				this.root = value;
				foreach (Section section in value)
					foreach (Element element in section)
					{
						GaugeElement gauge = element as GaugeElement;
						if (gauge != null)
							gauge.Tapped += () => this.touched(gauge.Location);
					}
				this.RootChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raised when the rows are replaced.
		/// </summary>
		internal event EventHandler RootChanged;

		/// <summary>
		/// A gauge's row: its name and kind.
		/// </summary>
		internal class GaugeElement : StyledStringElement
		{
			internal GaugeElement(string caption, string value, PanelLayoutLocation location) : base(caption, value)
			{
				this.Location = location;
			}

			internal PanelLayoutLocation Location { get; }
		}
	}

	/// <summary>
	/// A dialog of a dashboard root's rows, showing them again as they are replaced.
	/// </summary>
	internal class CustomDialogViewController : DialogViewController
	{
		internal CustomDialogViewController(DashboardRootElement dashboardRoot) : base(dashboardRoot.Root)
		{
			dashboardRoot.RootChanged += (sender, e) => this.Root = dashboardRoot.Root;
		}

		/// <summary>
		/// Whether the dialog turns with the device.
		/// </summary>
		internal bool Autorotate { get; set; }

		/// <summary>
		/// Adds a section below the rows.
		/// </summary>
		internal void Add(Section section)
		{
			this.Root.Add(section);
			this.ReloadData();
		}
	}
}
