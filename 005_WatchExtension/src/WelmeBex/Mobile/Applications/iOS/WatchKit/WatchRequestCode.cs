/*
 * Request codes numbered from zero in declared order, so ClearNotifications is 7.
 */
namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
	public enum WatchRequestCode
	{
		Wakeup = 0x00,
		GetIsConnnected,
		ReadPid,
		GetLastParkedInformation,
		GetLastTripStats,
		GetVehicleHealth,
		ScheduleNotification,
		ClearNotifications
	}
}
