// Stand-in of watchOS loading the watch extension (example host): the phone app runs beside it and answers the watch.
using System;
using UIKit;
using WatchKit;

namespace WatchHost
{
	/// <summary>
	/// Plays the watch: launches the phone app (its delegate "AppDelegate", as the phone's host does), then the
	/// watch extension (its delegate "ExtensionDelegate" and the storyboard "Interface"), and runs the host's loop
	/// on the watch's screen: numbered lines and the commands of UIKit.Host (tap N|TEXT, back, wait SECONDS, quit).
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			// The host finds the delegates among the loaded assemblies: the phone app's and the extension's.
			GC.KeepAlive(typeof(WelmeBex.Mobile.Applications.AppDelegate));
			GC.KeepAlive(typeof(DorsaRio.WatchAppExtension.ExtensionDelegate));
			Host.Launch("AppDelegate");
			WKExtension.Launch("ExtensionDelegate", "Interface");
			Host.Run(Console.In, Console.Out);
			Environment.Exit(0);
		}
	}
}
