using System;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
	/// <summary>
	/// The keys and values of the messages that the watch's screens send to the phone with the request
	/// <see cref="kCommandSendMessage"/>, and of the phone's replies.
	/// </summary>
	public static class WatchKitMessageKeys
	{
		#region Public constants

		/// <summary>
		/// The request that carries a message.
		/// </summary>
		public const WatchRequestCode kCommandSendMessage = WatchRequestCode.SendMessage;

		/// <summary>
		/// Key of the kind of message (kMessage...), in a message and in its reply.
		/// </summary>
		public const string kWatchKitMessageMessage = "Message";

		/// <summary>
		/// Key of the reply's status.
		/// </summary>
		public const string kWatchKitMessageStatus = "Status";

		/// <summary>
		/// A message to act on as an OBD-II request would, of the kind under kWatchKitMessageSpoofType.
		/// </summary>
		public const string kMessageSpoofOBDII = "SpoofOBDII";

		/// <summary>
		/// Key of the kind of a kMessageSpoofOBDII message.
		/// </summary>
		public const string kWatchKitMessageSpoofType = "SpoofType";

		/// <summary>
		/// The kMessageSpoofOBDII kind of the parking meter.
		/// </summary>
		public const string kSpoofTypeParkingMeter = "ParkingMeter";

		/// <summary>
		/// The reply to a parking meter message.
		/// </summary>
		public const string kMessageParkingMeterInitial = "ParkingMeterInitial";

		/// <summary>
		/// Key of the minute of the hour the parking meter runs out, in seconds from the hour's start; -1 when it
		/// does not run.
		/// </summary>
		public const string kWatchKitMessageParkingMeterIsActive = "ParkingMeterIsActive";

		/// <summary>
		/// The message asking for the vehicle's health, and its reply.
		/// </summary>
		public const string kMessageVehicleHealth = "VehicleHealth";

		/// <summary>
		/// Key of whether the vehicle's trouble codes were read.
		/// </summary>
		public const string kWatchKitMessageVehicleHealthSuccess = "VehicleHealthResult";

		/// <summary>
		/// Key of the trouble codes read, archived (DTCModule.Archive).
		/// </summary>
		public const string kWatchKitMessageDTCResults = "DTCResults";

		/// <summary>
		/// Key of whether reading failed.
		/// </summary>
		public const string kWatchKitMessageError = "Error";

		/// <summary>
		/// Key of why reading failed.
		/// </summary>
		public const string kWatchKitMessageErrorMessage = "ErrorMessage";

		#endregion

		#region Public methods

		/// <summary>
		/// Whether a reply's value says yes: "true", "yes" or a number other than 0 (null: no).
		/// </summary>
		public static bool ToBool(this string value)
		{
			double number;
			return value != null && (value.Equals("true", StringComparison.OrdinalIgnoreCase) || value.Equals("yes", StringComparison.OrdinalIgnoreCase)
				|| (double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number) && number != 0));
		}

		#endregion
	}
}
