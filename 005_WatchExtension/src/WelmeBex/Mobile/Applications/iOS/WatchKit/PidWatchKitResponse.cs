/*
 * A response holding one reading: its name, its numeric value and its unit name.
 */
using Foundation;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
	public class PidWatchKitResponse : WatchKitResponse
	{
		public string Name { get; private set; }

		public double Value { get; private set; }

		public string UnitName { get; private set; }
	}
}
