using System;
using System.Collections.Generic;
using System.Linq;
using BigTed;
using CoreGraphics;
using Foundation;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Xamarin.iOS;
using UIKit;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications.Logs
{
	/// <summary>
	/// The graphing screen's buttons, menu, messages, layout and collection.
	/// </summary>
	public partial class GraphingController
	{
		#region Nested Classes

		/// <summary>
		/// What the graphs collect: the parameters (only those in the cart are refreshed) or the voltage meter.
		/// </summary>
		public sealed class GraphDataCollection
		{
			/// <summary>
			/// The graphed parameters.
			/// </summary>
			public static readonly GraphDataCollection Pids = new GraphDataCollection("Parameters");

			/// <summary>
			/// The voltage meter.
			/// </summary>
			public static readonly GraphDataCollection VoltageMeter = new GraphDataCollection("Voltage Meter");

			GraphDataCollection(string name)
			{
				this.Name = name;
			}

			/// <summary>
			/// The collection's name.
			/// </summary>
			public string Name { get; private set; }

			/// <summary>
			/// A copy of the collection.
			/// </summary>
			public GraphDataCollection Clone()
			{
				return new GraphDataCollection(this.Name);
			}

			/// <summary>
			/// Collections of one name are the same.
			/// </summary>
			public override bool Equals(object obj)
			{
				GraphDataCollection other = obj as GraphDataCollection;
				return other != null && other.Name == this.Name;
			}

			/// <summary>
			/// The hash of the name.
			/// </summary>
			public override int GetHashCode()
			{
				return this.Name.GetHashCode();
			}

			/// <summary>
			/// Whether two collections are the same.
			/// </summary>
			public static bool operator ==(GraphDataCollection a, GraphDataCollection b)
			{
				return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
			}

			/// <summary>
			/// Whether two collections differ.
			/// </summary>
			public static bool operator !=(GraphDataCollection a, GraphDataCollection b)
			{
				return !(a == b);
			}
		}

		/// <summary>
		/// How the axes are drawn.
		/// </summary>
		internal sealed class GraphAxisFormat
		{
			/// <summary>
			/// Whether grid lines are drawn.
			/// </summary>
			internal bool ShowGridlines { get; set; }
		}

		/// <summary>
		/// The progress dialog shown while a long step runs.
		/// </summary>
		internal sealed class ProcessDialog
		{
			readonly NSObject mainThread = new NSObject();
			int shown;

			/// <summary>
			/// Shows the message; the dialog goes by itself after the timeout (milliseconds) unless it has
			/// been dismissed or shown again by then.
			/// </summary>
			internal void ShowProcessDialog(string message, int timeout)
			{
				int thisShow = ++this.shown;
				BTProgressHUD.Show(message);
				System.Threading.Tasks.Task.Delay(timeout).ContinueWith(task => this.mainThread.BeginInvokeOnMainThread(() =>
				{
					if (thisShow == this.shown)
					{
						this.DismissProcessDialog();
					}
				}));
			}

			/// <summary>
			/// Takes the dialog away.
			/// </summary>
			internal void DismissProcessDialog()
			{
				this.shown++;
				BTProgressHUD.Dismiss();
			}
		}

		#endregion

		#region Fields

		readonly PlotView emptyPlotView = new PlotView { Model = new PlotModel() };
		readonly ProcessDialog dialog = new ProcessDialog();
		readonly GraphAxisFormat axisFormat = new GraphAxisFormat();
		GraphDataCollection collectionType = GraphDataCollection.Pids;
		GraphLayout graphLayout;
		UIBarButtonItem zoomButton;
		UILabel notConnectedLabel;
		int graphIndex;
		bool isZoomingAndPanningEnabled;

		#endregion

		#region Properties

		/// <summary>
		/// Raised when what the graphs collect changes.
		/// </summary>
		internal event EventHandler CollectionTypeChanged;

		/// <summary>
		/// What the graphs collect; setting another collection raises <see cref="CollectionTypeChanged"/>.
		/// </summary>
		internal GraphDataCollection CollectionType
		{
			get
			{
				return this.collectionType;
			}
			set
			{
				if (value == this.collectionType)
				{
					return;
				}
				this.collectionType = value;
				if (this.CollectionTypeChanged != null)
				{
					this.CollectionTypeChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Whether graphing starts and stops with the connection.
		/// </summary>
		internal bool AutoStopAndStart { get; set; } = true;

		/// <summary>
		/// Whether the graphs can be zoomed and panned.
		/// </summary>
		internal bool IsZoomingAndPanningEnabled
		{
			get
			{
				return this.isZoomingAndPanningEnabled;
			}
			set
			{
				this.isZoomingAndPanningEnabled = value;
				InvokeOnMainThread(() =>
				{
					foreach (GraphView graph in this.graphs ?? new List<GraphView>())
					{
						graph.ZoomingEnabled = value;
						graph.PanningEnabled = value;
					}
				});
			}
		}

		/// <summary>
		/// The layout of the graphs: the saved one until the user changes it.
		/// </summary>
		internal GraphLayout GraphLayout
		{
			get { return this.graphLayout ?? (this.graphSettings == null ? null : this.graphSettings.Layout); }
			set { this.graphLayout = value; }
		}

		/// <summary>
		/// The first graph's plot (an empty plot before there are graphs).
		/// </summary>
		PlotView _oxyPlotView
		{
			get { return this.graphs != null && this.graphs.Count > 0 ? this.graphs[0].PlotView : this.emptyPlotView; }
		}

		/// <summary>
		/// Whether the screen is taller than wide.
		/// </summary>
		bool IsLayoutPortrait
		{
			get { return View.Bounds.Height >= View.Bounds.Width; }
		}

		GraphAxisFormat AxisFormat
		{
			get { return this.axisFormat; }
		}

		ProcessDialog Dialog
		{
			get { return this.dialog; }
		}

		/// <summary>
		/// For each item, the index of the first item of its Y axis group (the item whose axis it shares).
		/// </summary>
		int[] yAxisPositionStartIndices
		{
			get
			{
				List<int> groups = graphConfiguration.YAxisPositionMergeGroups;
				return Enumerable.Range(0, groups.Count).Select(i => groups.IndexOf(groups[i])).ToArray();
			}
		}

		/// <summary>
		/// The palette names of the shown items that have one, in order.
		/// </summary>
		List<string> graphPalettes
		{
			get { return graphConfiguration.GraphItems.Where(item => !item.Hide && item.PidPalette != null).Select(item => item.PidPalette).ToList(); }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds the Menu button to the navigation bar and Start, Stop and the zoom toggle to the toolbar.
		/// </summary>
		void addToolbarButtons()
		{
			menuButton = new UIBarButtonItem("Menu", UIBarButtonItemStyle.Plain, HandleMenuButtonClicked);
			startButton = new UIBarButtonItem("Start", UIBarButtonItemStyle.Plain, HandleStartButtonClicked);
			stopButton = new UIBarButtonItem("Stop", UIBarButtonItemStyle.Plain, HandleStopButtonClicked);
			zoomButton = new UIBarButtonItem("Enable Zooming and Panning", UIBarButtonItemStyle.Plain, (sender, e) => toggleZoomingAndPanning());
			NavigationItem.RightBarButtonItem = menuButton;
			ToolbarItems = new[] { startButton, stopButton, zoomButton };
		}

		/// <summary>
		/// A new X axis like the given one (an axis can belong to one plot only).
		/// </summary>
		static LinearAxis copyOfXAxis(LinearAxis xAxis)
		{
			return new LinearAxis
			{
				Key = xAxis.Key,
				Position = xAxis.Position,
				AbsoluteMinimum = xAxis.AbsoluteMinimum,
				IntervalLength = xAxis.IntervalLength,
				ExtraGridlines = xAxis.ExtraGridlines,
				Maximum = xAxis.Maximum,
				Minimum = xAxis.Minimum,
				PositionAtZeroCrossing = xAxis.PositionAtZeroCrossing,
				AxislineColor = xAxis.AxislineColor,
				MinorGridlineColor = xAxis.MinorGridlineColor,
				MajorGridlineColor = xAxis.MajorGridlineColor,
				MajorGridlineStyle = xAxis.MajorGridlineStyle,
				MinorGridlineStyle = xAxis.MinorGridlineStyle,
				TicklineColor = xAxis.TicklineColor,
				TextColor = xAxis.TextColor,
				TitleColor = xAxis.TitleColor
			};
		}

		/// <summary>
		/// Shows the menu: graph settings and resetting the axes.
		/// </summary>
		void ShowMenu()
		{
			UIAlertController menu = UIAlertController.Create("Graphing", null, UIAlertControllerStyle.ActionSheet);
			menu.AddAction(UIAlertAction.Create("Graph Settings", UIAlertActionStyle.Default, action => showGraphSettingsEditor()));
			menu.AddAction(UIAlertAction.Create("Reset Axes", UIAlertActionStyle.Default, action => resetAxes()));
			menu.AddAction(UIAlertAction.Create("Cancel", UIAlertActionStyle.Cancel, null));
			PresentViewController(menu, true, null);
		}

		/// <summary>
		/// Runs the action on the main thread, after the work it is doing now (e.g. the transition that shows
		/// this screen, with the licence agreement it may present).
		/// </summary>
		void InvokeIfNeeded(Action action)
		{
			BeginInvokeOnMainThread(action);
		}

		/// <summary>
		/// Graphs while connected (when graphing follows the connection), and stops otherwise.
		/// </summary>
		void StartAndStopGraphing()
		{
			if (AI.BluetoothInterface.ConnectionState.IsConnected())
			{
				if (AutoStopAndStart)
				{
					startGraphing();
				}
			}
			else
			{
				stopGraphing();
			}
		}

		/// <summary>
		/// Applies another collection to the graphs.
		/// </summary>
		void activateGraphCollection(GraphDataCollection collection)
		{
			applyGraphConfiguration(null, collection);
			StartAndStopGraphing();
		}

		/// <summary>
		/// Labels the graphed items in the selected unit system.
		/// </summary>
		void UpdateInterfaceForMeasuringSystem()
		{
			if (graphConfiguration == null)
			{
				return;
			}
			foreach (GraphItem item in graphConfiguration.GraphItems)
			{
				item.Label = item.Pid.LabelForUnits(AI.PIDOperation.SelectedUnitsType);
			}
		}

		/// <summary>
		/// Tells that no vehicle is connected: that the connection was lost, or that graphing starts when a
		/// vehicle is connected.
		/// </summary>
		void showNotConnectedMessage(bool connectionLost)
		{
			showNotConnectedMessage(connectionLost ? "Not connected: the connection to the vehicle was lost." : string.Empty);
		}

		/// <summary>
		/// Tells that no vehicle is connected, with the message given (or, when empty, that the graphs start
		/// when one is).
		/// </summary>
		void showNotConnectedMessage(string message)
		{
			if (notConnectedLabel == null)
			{
				notConnectedLabel = new UILabel(new CGRect(0, 0, View.Bounds.Width, 60));
			}
			notConnectedLabel.Text = string.IsNullOrEmpty(message) ? "Not connected: graphing starts when a vehicle is connected." : message;
			View.AddSubview(notConnectedLabel);
		}

		#endregion
	}
}
