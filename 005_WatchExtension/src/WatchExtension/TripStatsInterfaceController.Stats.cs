using System.Globalization;
using WelmeBex.Mobile.Applications.iOS.WatchKit;

namespace WatchExtension
{
    partial class TripStatsInterfaceController
    {
        /// <summary>
        /// Shows the phone's trip stats: the start time, the duration, the distance, the average speed, the fuel
        /// used and the economy, each with its units; or that there are none.
        /// </summary>
        void updateTripStats(TripStatsWatchKitReponse stats)
        {
            if (!stats.IsAvailable)
            {
                startTimeLabel.SetText("No data available");
                return;
            }
            startTimeLabel.SetText(stats.StartTime.ToString("t", CultureInfo.CurrentCulture));
            durationLabel.SetText((stats.EndTime - stats.StartTime).ToString(@"h\:mm\:ss", CultureInfo.InvariantCulture));
            distanceLabel.SetText(stats.Distance.ToString("0.00", CultureInfo.CurrentCulture) + " " + stats.DistanceUnits);
            averageSpeedLabel.SetText(stats.AverageSpeed.ToString("0.0", CultureInfo.CurrentCulture) + " " + stats.SpeedUnits);
            fuelLabel.SetText(stats.FuelConsumed.ToString("0.00", CultureInfo.CurrentCulture) + " " + stats.FuelUnits);
            fuelEconomyLabel.SetText(stats.FuelEconomy.ToString("0.0", CultureInfo.CurrentCulture) + " " + stats.FuelEconomyUnits);
        }
    }
}
