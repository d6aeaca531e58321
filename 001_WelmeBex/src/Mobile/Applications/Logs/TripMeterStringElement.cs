using UIKit;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications.Logs
{
	/// <summary>
	/// A row with a trip meter's name and its current value; once shown, it redraws itself every second.
	/// </summary>
	internal class TripMeterStringElement : TripMeterView.TripMeterStringElementBase
	{
		private readonly string name;
		private readonly TripMeter tripMeter;
		private bool refreshStarted;

		/// <summary>
		/// Creates the row of the trip meter under the given name.
		/// </summary>
		public TripMeterStringElement(string name, TripMeter tripMeter)
		{
			this.name = name;
			this.tripMeter = tripMeter;
			this.setup();
		}

		protected override void setup()
		{
			base.setup();
			if (this.tripMeter != null)
			{
				this.Caption = this.name;
				this.Value = this.tripMeter.Text;
			}
		}

		public override UITableViewCell GetCell(UITableView tv)
		{
			if (!this.refreshStarted)
			{
				this.refreshStarted = true;
				this.Refresh();
			}
			return base.GetCell(tv);
		}
	}
}
