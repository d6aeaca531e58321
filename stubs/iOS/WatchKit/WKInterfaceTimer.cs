// Stand-in of watchOS's WatchKit.WKInterfaceTimer (host): a label counting down to (or up from) a date.
using System;
using System.Globalization;
using Foundation;
using UIKit;

namespace WatchKit
{
	/// <summary>
	/// Shows the time between its date and now, as minutes and seconds (hours first past an hour); it counts while
	/// started. The host prints it as "timer M:SS".
	/// </summary>
	public class WKInterfaceTimer : WKInterfaceObject
	{
		internal WKInterfaceTimer() : base(new TimerView())
		{
		}

		/// <summary>
		/// Sets the date counted to (or from).
		/// </summary>
		public void SetDate(NSDate date)
		{
			TimerView view = (TimerView)View;
			view.Date = (DateTime)date;
			view.ShownAt = DateTime.UtcNow;
		}

		/// <summary>
		/// Starts counting.
		/// </summary>
		public void Start()
		{
			((TimerView)View).Counting = true;
		}

		sealed class TimerView : UIView
		{
			internal DateTime Date { get; set; }

			internal DateTime ShownAt { get; set; }

			internal bool Counting { get; set; }

			protected internal override string HostText
			{
				get
				{
					TimeSpan span = (Counting ? DateTime.UtcNow : ShownAt) - Date;
					span = span.Duration();
					string text = (span.Hours > 0 ? span.Hours.ToString(CultureInfo.InvariantCulture) + ":" + span.Minutes.ToString("00", CultureInfo.InvariantCulture) : ((int)span.TotalMinutes).ToString(CultureInfo.InvariantCulture))
						+ ":" + span.Seconds.ToString("00", CultureInfo.InvariantCulture);
					return "timer " + text;
				}
			}
		}
	}
}
