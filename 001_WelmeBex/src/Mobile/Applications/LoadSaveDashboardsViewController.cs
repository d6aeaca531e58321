using System;
using System.Linq;
using MonoTouch.Dialog;
using UIKit;

using WelmeBex.Mobile.Applications.Components;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The active vehicle's dashboards, of a dashboard manager: tapping one loads it (the dashboard screen shows it
	/// when it appears again), a swipe deletes one; New Dashboard adds an empty one, and Save Current Dashboard As
	/// saves a copy of the one shown under a name.
	/// </summary>
	internal class LoadSaveDashboardsViewController : DeletableDialogViewController
	{
		#region Private fields

		private readonly DashboardManager dashboardManager;

		#endregion

		#region Construction

		internal LoadSaveDashboardsViewController(DashboardManager dashboardManager)
		{
			this.dashboardManager = dashboardManager;
		}

		#endregion

		#region UIViewController

		public override void ViewWillAppear(bool animated)
		{
			base.ViewWillAppear(animated);
			this.createRoot();
		}

		#endregion

		#region Private methods

		private void createRoot()
		{
			Section dashboards = new Section(VehicleManagement.Instance.ActiveVehicle.Name);
			foreach (DashboardPage page in this.dashboardManager.Dashboards.ToList())
			{
				DashboardPage dashboard = page;
				string shown = dashboard.UniquePageId == Preferences.Current.ActiveDashboardPageId ? " (shown)" : string.Empty;
				dashboards.Add(new DashboardElement(this, dashboard, dashboard.GetDashboardItems().Length + " gauges" + shown));
			}
			if (dashboards.Count == 0)
				dashboards.Add(new StyledStringElement("No dashboards"));

			this.Root = new RootElement(this.Title)
			{
				dashboards,
				new Section()
				{
					new StyledStringElement("New Dashboard", () => this.dashboardManager.AddEmptyDashboard(id => this.createRoot())),
					new StyledStringElement("Save Current Dashboard As...", this.promptForName),
				},
			};
		}

		/// <summary>
		/// Makes the dashboard the one shown, and goes back to it.
		/// </summary>
		private void load(DashboardPage dashboard)
		{
			Preferences.Current.SetActiveDashboardIdAndDashboardPageId(dashboard.DashboardId, dashboard.UniquePageId);
			this.NavigationController.PopViewController(true);
		}

		/// <summary>
		/// Asks the name to save the dashboard shown under.
		/// </summary>
		private void promptForName()
		{
			DashboardPage shown = this.dashboardManager.GetDashboardPageById(Preferences.Current.ActiveDashboardPageId);
			if (shown == null)
				return;
			UIAlertController alert = UIAlertController.Create("Save Dashboard As", "The name of the copy of " + shown.Name + ":", UIAlertControllerStyle.Alert);
			alert.AddTextField(field => field.Text = shown.Name + " Copy");
			alert.AddAction(UIAlertAction.Create("Cancel", UIAlertActionStyle.Cancel, null));
			alert.AddAction(UIAlertAction.Create("Save", UIAlertActionStyle.Default, action => this.saveAs(shown, alert.TextFields[0].Text)));
			this.PresentViewController(alert, true, null);
		}

		/// <summary>
		/// Saves a copy of the dashboard under the name (a name is needed), and shows the copy.
		/// </summary>
		private void saveAs(DashboardPage dashboard, string name)
		{
			if (string.IsNullOrWhiteSpace(name))
			{
				UIAlertController refused = UIAlertController.Create("Save Dashboard As", "A dashboard needs a name.", UIAlertControllerStyle.Alert);
				refused.AddAction(UIAlertAction.Create("OK", UIAlertActionStyle.Cancel, null));
				this.PresentViewController(refused, true, null);
				return;
			}
			this.dashboardManager.AddDashboardWithDashboardObject(dashboard, id =>
			{
				this.dashboardManager.RenameDashboardWithId(id, name.Trim());
				Preferences.Current.SetActiveDashboardIdAndDashboardPageId(id, id);
			});
			this.createRoot();
		}

		#endregion

		/// <summary>
		/// A dashboard's row: tapping it loads the dashboard, deleting it deletes the dashboard.
		/// </summary>
		private class DashboardElement : StyledStringElement, IDeletable
		{
			private readonly LoadSaveDashboardsViewController screen;
			private readonly DashboardPage dashboard;

			internal DashboardElement(LoadSaveDashboardsViewController screen, DashboardPage dashboard, string value) : base(dashboard.Name, value)
			{
				this.screen = screen;
				this.dashboard = dashboard;
				this.Tapped += () => screen.load(dashboard);
			}

			public bool CanDelete
			{
				get { return true; }
			}

			public bool Delete()
			{
				this.screen.dashboardManager.DeleteDashboardPage(this.dashboard);
				return true;
			}
		}
	}
}
