using System;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Paces the redrawing of screens fed by live values: after a redraw, the next one is suggested no earlier
	/// than a second later.
	/// </summary>
	public static class DataRefreshManager
	{
		#region Private fields

		private static readonly TimeSpan refreshInterval = TimeSpan.FromSeconds(1);
		private static DateTime suggestedRefreshTime = DateTime.MinValue;

		#endregion

		#region Public members

		/// <summary>
		/// The time from which the next redraw is suggested.
		/// </summary>
		public static DateTime SuggestedRefreshTime
		{
			get { return suggestedRefreshTime; }
		}

		/// <summary>
		/// A redraw happens now: the next one is suggested a second later.
		/// </summary>
		public static void ResetSuggestedRefresh()
		{
			suggestedRefreshTime = DateTime.Now + refreshInterval;
		}

		/// <summary>
		/// Lets the user pull the subscriber's table down to refresh it: the pull runs refresh.
		/// </summary>
		public static void Subscribe(Action refresh, UITableViewController subscriber)
		{
			UIRefreshControl control = new UIRefreshControl();
			control.ValueChanged += (sender, e) =>
			{
				refresh();
				ResetSuggestedRefresh();
				control.EndRefreshing();
			};
			subscriber.RefreshControl = control;
		}

		/// <summary>
		/// Ends the pull to refresh of the subscriber's table.
		/// </summary>
		public static void Unsubscribe(UITableViewController subscriber)
		{
			subscriber.RefreshControl = null;
		}

		#endregion
	}
}
