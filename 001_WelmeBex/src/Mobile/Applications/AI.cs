using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Foundation;
using OxyPlot;
using UIKit;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.OBD2;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The app's shared parts as the screens reach them: data paths, live values, the adapter connection,
	/// the looks, the vehicle and showing screens.
	/// </summary>
	internal static class AI
	{
		/// <summary>
		/// Where the app's data files are.
		/// </summary>
		internal static AIDataPaths DataPaths { get; } = new AIDataPaths();

		/// <summary>
		/// The live polling.
		/// </summary>
		internal static PIDOperation PIDOperation
		{
			get { return PIDOperation.Instance; }
		}

		/// <summary>
		/// The vehicle's parameters.
		/// </summary>
		internal static PIDs PIDs
		{
			get { return PIDs.Instance; }
		}

		/// <summary>
		/// The adapter connection.
		/// </summary>
		internal static AIInterface BluetoothInterface { get; } = new AIInterface();

		/// <summary>
		/// The looks.
		/// </summary>
		internal static AIUserInterface UI { get; } = new AIUserInterface();

		/// <summary>
		/// The kind of build the app is.
		/// </summary>
		internal static AIVersion Version { get; } = new AIVersion();

		/// <summary>
		/// The vehicle the app works with.
		/// </summary>
		internal static VehicleManagement VehicleManagement
		{
			get { return VehicleManagement.Instance; }
		}

		/// <summary>
		/// The message shown when a vehicle's diagnostics are loaded.
		/// </summary>
		internal static AIIntroMessage IntroMessage { get; } = new AIIntroMessage();

		/// <summary>
		/// Shows a screen: pushes it onto the visible navigation stack.
		/// </summary>
		internal static void Show(UIViewController viewController)
		{
			UIViewController visible = AIUtilities.VisibleViewController;
			UINavigationController navigation = visible as UINavigationController ?? visible.NavigationController;
			navigation.PushViewController(viewController, true);
		}

		/// <summary>
		/// Asserts that the caller runs on the main thread.
		/// </summary>
		internal static void AssertOnMainThread()
		{
			Debug.Assert(NSThread.IsMain, "Must run on the main thread.");
		}

		/// <summary>
		/// Where the app's data files are.
		/// </summary>
		internal sealed class AIDataPaths
		{
			/// <summary>
			/// The graph settings file (layout), in the app's documents.
			/// </summary>
			internal string GraphSettingsPath
			{
				get { return Path.Combine(ApplicationPaths.ApplicationDataPath, "GraphSettings.xml"); }
			}

			/// <summary>
			/// The graph configuration file (graphed items), in the app's documents.
			/// </summary>
			internal string GraphConfigurationPath
			{
				get { return Path.Combine(ApplicationPaths.ApplicationDataPath, "GraphConfiguration.xml"); }
			}

			/// <summary>
			/// The local database of the vehicle reports' supported-item bitmaps, in the app's documents.
			/// </summary>
			internal string VehicleReportUniqueCodesPath
			{
				get { return Path.Combine(ApplicationPaths.ApplicationDataPath, "VehicleReports", "UniqueCodes.db"); }
			}

			/// <summary>
			/// The local database of the vehicle reports' report information, in the app's documents.
			/// </summary>
			internal string VehicleReportSettingsPath
			{
				get { return Path.Combine(ApplicationPaths.ApplicationDataPath, "VehicleReports", "Settings.db"); }
			}

			/// <summary>
			/// The local database of the reported vehicles (their builds and synchronization state), in the app's
			/// documents.
			/// </summary>
			internal string VehicleReportBuildsPath
			{
				get { return Path.Combine(ApplicationPaths.ApplicationDataPath, "VehicleReports", "Builds.db"); }
			}
		}

		/// <summary>
		/// The adapter connection as the screens follow it.
		/// </summary>
		internal sealed class AIInterface
		{
			private readonly Dictionary<EventHandler, EventHandler<ConnectionStateEventArgs>> subscriptions = new Dictionary<EventHandler, EventHandler<ConnectionStateEventArgs>>();

			/// <summary>
			/// Raised on the main thread when the scan tool's connection state changes.
			/// </summary>
			internal event EventHandler ConnectionHasChanged
			{
				add
				{
					EventHandler<ConnectionStateEventArgs> onMain = (sender, e) => new NSObject().BeginInvokeOnMainThread(() => value(sender, EventArgs.Empty));
					lock (this.subscriptions)
					{
						this.subscriptions[value] = onMain;
					}
					ScanTool.Instance.ConnectionChanged += onMain;
				}
				remove
				{
					EventHandler<ConnectionStateEventArgs> onMain;
					lock (this.subscriptions)
					{
						if (!this.subscriptions.TryGetValue(value, out onMain))
							return;
						this.subscriptions.Remove(value);
					}
					ScanTool.Instance.ConnectionChanged -= onMain;
				}
			}

			/// <summary>
			/// Raised (on a background thread) after the connection has changed, once the connection sequence is
			/// complete (the app's OBD-II connection's <see cref="OBDIIECUConnection.AfterConnecting"/>).
			/// </summary>
			internal event EventHandler<ConnectionStateEventArgs> AfterConnectionChanged
			{
				add { Global.Connection.AfterConnecting += value; }
				remove { Global.Connection.AfterConnecting -= value; }
			}

			/// <summary>
			/// The scan tool's connection state.
			/// </summary>
			internal ConnectionState ConnectionState
			{
				get { return ScanTool.Instance.State; }
			}

			/// <summary>
			/// The kind of adapter interface: the scan tool reaches adapters over Wi-Fi.
			/// </summary>
			internal InterfaceCommunicationType InterfaceCommunicationType
			{
				get { return InterfaceCommunicationType.WiFi; }
			}

		}

		/// <summary>
		/// The looks.
		/// </summary>
		internal sealed class AIUserInterface
		{
			/// <summary>
			/// The colours of the app's parts.
			/// </summary>
			internal AIColors Colors { get; } = new AIColors();
		}

		/// <summary>
		/// The kind of build the app is.
		/// </summary>
		internal sealed class AIVersion
		{
			/// <summary>
			/// Whether the app is a demo build (DemoHelper.IsDemo).
			/// </summary>
			internal bool IsDemo
			{
				get { return Components.DemoHelper.IsDemo; }
			}
		}

		/// <summary>
		/// The colours of the graphs and of the tab badges.
		/// </summary>
		internal sealed class AIColors
		{
			internal AIColors()
			{
				this.SetColors();
			}

			/// <summary>
			/// The colour of the badges of the tabs (the count of trouble codes), red as iOS draws them.
			/// </summary>
			internal UIColor BadgeColor { get; } = UIColor.Red;

			/// <summary>
			/// The colour of axis lines and ticks.
			/// </summary>
			internal OxyColor GraphAxisColors { get; private set; }

			/// <summary>
			/// The colour of minor grid lines.
			/// </summary>
			internal OxyColor GraphMinorGridColors { get; private set; }

			/// <summary>
			/// The colour of major grid lines.
			/// </summary>
			internal OxyColor GraphMajorGridColors { get; private set; }

			/// <summary>
			/// The colour of axis texts and titles.
			/// </summary>
			internal OxyColor GraphTextColors { get; private set; }

			/// <summary>
			/// Sets the graph colours: black axes and texts, grey grid lines (fainter for the minor ones).
			/// </summary>
			internal void SetColors()
			{
				this.GraphAxisColors = OxyColors.Black;
				this.GraphTextColors = OxyColors.Black;
				this.GraphMajorGridColors = OxyColor.FromAColor(64, OxyColors.Gray);
				this.GraphMinorGridColors = OxyColor.FromAColor(32, OxyColors.Gray);
			}
		}

		/// <summary>
		/// The message shown when a vehicle's diagnostics are loaded.
		/// </summary>
		internal sealed class AIIntroMessage
		{
			/// <summary>
			/// Tells the user that the graphs now show what the connected vehicle supports.
			/// </summary>
			internal void ShowDialog()
			{
				UIAlertController alert = UIAlertController.Create("Graphing", "The graphs now show the values the connected vehicle supports.", UIAlertControllerStyle.Alert);
				alert.AddAction(UIAlertAction.Create("OK", UIAlertActionStyle.Default, null));
				AIUtilities.VisibleViewController.PresentViewController(alert, true, null);
			}
		}
	}
}
