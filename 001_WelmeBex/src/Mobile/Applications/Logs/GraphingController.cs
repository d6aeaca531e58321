/*
 * Drives the graphing screen. Each plotted series is an OxyGraphDataSource: a filtered rolling
 * window of up to 500 points that can keep a Y axis fitted to its range. When the view appears,
 * the controller subscribes to connection, unit, collection-type and diagnostic events.
 * LoadSettingsOnCreate then reloads graph settings in the background under a shared lock, while
 * the main thread rebuilds the graph views from the static graph configuration. startGraphing and
 * stopGraphing attach and detach the PID stream handlers, and HandlePIDFrameCompleted feeds each
 * visible item's raw value into line graphs and gauges. When new enhanced diagnostics load, a
 * static handler swaps in the vehicle's configuration, removes duplicate items and hides
 * unsupported ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MonoTouch.Dialog;
using WelmeBex.Graphing;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.OBD2;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Filter;
using WelmeBex.Utilities.Sensors;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Legends;
using UIKit;

namespace WelmeBex.Mobile.Applications.Logs
{
	public partial class GraphingController : 
        UIViewController, 
        IReadPIDs, 
        IReadSensors
    {
        #region Nested Classes

        /// <summary>
        /// Implementation of GraphDataSource for OxyPlot stuff.
        /// </summary>
        private partial class OxyGraphDataSource : GraphDataSource, IEnumerable<DataPoint>
        {
            /// <summary>
            /// Every series gets its own queue and its own filter, so filter history never mixes
            /// values from different series.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public OxyGraphDataSource ()
            {
                dataPoints = new Queue<DataPoint> ();
                yFilter = new FIRFilterSingle ();
            }

            /// <summary>
            /// Upper bound on stored points. On the 501st Add the oldest point is dequeued, so the
            /// queue holds at most 500 points after each call.
            /// </summary>
            private const int MaxCount = 500;

            private Queue <DataPoint> dataPoints;

            private FIRFilterSingle yFilter;

            /// <summary>
            /// Running extremes of the stored Y values. Both start at 0, so until a removal forces
            /// a rescan, the tracked range includes 0. For example, a first point of y = 5 gives
            /// yMin 0 and yMax 5.
            /// </summary>
            private double yMax;
            private double yMin;
            /// <summary>
            /// X of the most recent Add, returned by LastX.
            /// </summary>
            private double lastX;

            private Axis yAxis;
            /// <summary>
            /// Set only when the dequeued point held the current minimum or maximum. The same Add
            /// call consumes it and clears it again.
            /// </summary>
            private bool recalculateYMinMax;

            public override double XMin
            {
                get; 
            }

            public override double XMax
            {
                get;
            }

            public override double LastX
            {
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get 
                {
                    return lastX;
                }
            }

            public override int Count
            {
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get 
                {
                    return dataPoints.Count;
                }
            }

            /// <summary>
            /// Write-only. While it is null, Add and SetYAxisMinMax leave every axis alone.
            /// </summary>
            public Axis YAxis
            {
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set 
                { 
                    yAxis = value; 
                } 
            }

            /// <summary>
            /// The point's Y passes through the FIR filter first. The point is then queued, the
            /// oldest point is dropped once the queue is past the cap, and the min and max are
            /// updated, by a full rescan only when an extreme was dropped. Finally the range is
            /// written to the axis.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            protected override void Add (double x, double y)
            {
                // A filter order of 0 or less stores raw values unchanged.
                if (yFilter.FilterOrder > 0)
                {
                    // Before the new value, up to FilterOrder − 1 stored, already filtered Y
                    // values are fed to the filter, starting from the front of the queue. With
                    // order 4 and 10 stored points, the first three go in and then y. With an
                    // empty queue, only y goes in.
                    for (int index = 0; 
                         index < Math.Min (yFilter.FilterOrder - 1, dataPoints.Count); 
                         index++)
                    {
                        yFilter.Filter (dataPoints.ElementAt (index).Y);
                    }
                    
                    y = yFilter.Filter (y);
                }

                var dataPoint = new DataPoint (x, y);
                dataPoints.Enqueue (dataPoint);

                // If we hit our max count, remove oldest data point.
                if (dataPoints.Count > MaxCount)
                {
                    // Comparing only against yMin and yMax avoids a rescan on most removals.
                    // Dropping a point that is neither extreme cannot change the range.
                    var removedPoint = dataPoints.Dequeue ();

                    // We only need to recalculate for min and max if we removed
                    // the last min or max data point.
                    recalculateYMinMax = 
                        (removedPoint.Y == yMin || 
                         removedPoint.Y == yMax);
                }

                if (recalculateYMinMax)
                {
                    // The sentinels make the first compared point win both comparisons. The rescan
                    // covers the new point, which is already queued.
                    yMax = double.MinValue;
                    yMin = double.MaxValue;
                    
                    foreach (var point in dataPoints)
                    {
                        yMax = Math.Max (yMax, point.Y);
                        yMin = Math.Min (yMin, point.Y);
                    }

                    recalculateYMinMax = false;
                }
                else
                {
                    // Without a removed extreme, widening by the new point alone keeps yMin and
                    // yMax correct.
                    yMax = Math.Max (yMax, dataPoint.Y);
                    yMin = Math.Min (yMin, dataPoint.Y);
                }

                // Set last x to given X.
                lastX = x;

                // This is to adjust through any outliers.
                if (yAxis != null &&
                    y > yMax && 
                    y - yMax <= yMax * .2f)
                {
                    yAxis.Maximum = yMax;
                    yAxis.Minimum = yMin;
                }
                else if (yAxis != null &&
                         y < yMin && 
                         y - yMin >= yMin * .2f)
                {
                    yAxis.Maximum = yMax;
                    yAxis.Minimum = yMin;
                }
                else if (yAxis != null)
                {
                    // The axis is given the same range the tracked extremes hold after this Add.
                    SetYAxisMinMax ();
                }
            }

            /// <summary>
            /// Copies the tracked range onto the axis. Nothing happens until YAxis has been given
            /// an axis.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void SetYAxisMinMax ()
            {
                if (yAxis != null)
                {
                    yAxis.Maximum = yMax;
                    yAxis.Minimum = yMin;
                }
            }

            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public override void Clear ()
            {
                // Clearing the filter as well means the next Add starts with no filter history,
                // not with values from before Clear.
                base.Clear ();
                dataPoints.Clear ();
                yFilter.Clear ();
            }
        }
        #endregion

        #region Fields
        
        /// <summary>
        /// One GraphView per visible item, or one shared view in the intersected case.
        /// applyGraphConfiguration rebuilds it, and the frame handler, layout and stop paths walk
        /// it.
        /// </summary>
        private List<GraphView> graphs = new List<GraphView> ();
        /// <summary>
        /// Static, so it is shared by every instance of the controller. It is replaced by
        /// applyGraphConfiguration and by VehicleManagement_NewEnhancedDiagnosticLoaded.
        /// </summary>
        private static GraphConfiguration graphConfiguration;
        /// <summary>
        /// Lock object for both the background settings reload and the main-thread configuration
        /// apply in LoadSettingsOnCreate.
        /// </summary>
        private static readonly Object graphConfigurationLoadingLock = new Object();
		/// <summary>
		/// Read from file when the field is initialized. It is read again in LoadSettingsOnCreate
		/// when null or marked out of date.
		/// </summary>
		private GraphSettings graphSettings = GraphSettings.FromFile (GraphSettingsPath);
        /// <summary>
        /// Starts true, so the first LoadSettingsOnCreate rereads the settings file. The
        /// SettingsOutOfDate setter and the diagnostic-loaded handler set it true again.
        /// </summary>
        private static bool settingsOutOfDate = true;
        /// <summary>
        /// Volatile because the background reload writes these flags while ViewDidAppear reads them
        /// on the main thread without taking the lock.
        /// </summary>
        private volatile bool loadingGraphingSettingsAndConfiguration;
        private volatile bool applyingGraphConfiguration;
        private UIBarButtonItem menuButton;
        private UIBarButtonItem startButton;
        private UIBarButtonItem stopButton;

        #endregion

        #region Properties

        /// <summary>
        /// Write-only hook for other code to force the next LoadSettingsOnCreate to reload graph
        /// settings.
        /// </summary>
        internal static bool SettingsOutOfDate 
        { 
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set 
            { 
                settingsOutOfDate = value; 
            }
        }

        internal static string GraphConfigurationPath
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return AI.DataPaths.GraphConfigurationPath;
            }
        }

        internal static string GraphSettingsPath
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return AI.DataPaths.GraphSettingsPath;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Two jobs contend for graphConfigurationLoadingLock in whichever order they reach it. The
        /// background job reloads graph settings, and the main-thread part applies the graph
        /// configuration and calls StartAndStopGraphing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadSettingsOnCreate ()
        {
            /// Use a different thread to load the settings.
            InvokeInBackground ( () => 
                {
                    /// Lock before loading graph settings and the 
                    /// graph configuration.
                	lock (graphConfigurationLoadingLock)
                	{
                        // Set inside the lock, so it is true while the reload runs. ViewDidAppear
                        // checks it before starting graphing.
                        loadingGraphingSettingsAndConfiguration = true;
                        var loadedGraphSettings = false;

                        try
                        {
    						//Load Graph Settings
    						if (graphSettings == null || settingsOutOfDate)
    						{
    							graphSettings = 
                                    GraphSettings.FromFile (GraphSettingsPath);

                                // Recorded so that MIL is pushed only after a real reload. If
                                // FromFile throws, the flag stays false and the exception leaves
                                // the background job after the finally block.
                                loadedGraphSettings = true;
    						}
                        }
                        finally
                        {
                            loadingGraphingSettingsAndConfiguration = false;
                            // Called while still inside the lock, as Monitor.Pulse requires. It
                            // wakes one thread waiting on the lock object, if there is one.
                            Monitor.Pulse (graphConfigurationLoadingLock);
                        }
                        
                        if (loadedGraphSettings)
                        {
                            // Runs after the lock is released, and only when the settings were
                            // actually reloaded.
                            InvokeIfNeeded (() => 
                                AI.PIDOperation.SetMIL (graphSettings.MIL));
                        }
				    }
                });

            /// Use main thread to load the graph configuration and apply it to 
            /// our views.
            lock (graphConfigurationLoadingLock)
            {
                applyingGraphConfiguration = true;

                try
                {
                    // Passing the current static configuration skips the replacement step inside
                    // applyGraphConfiguration, which then only normalizes and rebuilds it.
                    applyGraphConfiguration (graphConfiguration);
                }
                finally
                {
                    applyingGraphConfiguration = false;
                    Monitor.Pulse (graphConfigurationLoadingLock);
                }

                // Called while the lock is still held, after the configuration has been applied.
                StartAndStopGraphing ();
            }
        }

        /// <summary>
        /// Applies the graph configuration.
        /// </summary>
        /// <param name="newGraphConfiguration">New graph configuration.</param>
        /// <param name="newGraphCollection">New graph collection.</param>
        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private 
        void 
        applyGraphConfiguration (
            GraphConfiguration newGraphConfiguration, 
            GraphingController.GraphDataCollection newGraphCollection = null)
	    {
            // The method removes and docks subviews, so it belongs on the main thread.
            AI.AssertOnMainThread ();

            // A null argument keeps the current static configuration.
            if (newGraphConfiguration != null)
            {
                graphConfiguration = newGraphConfiguration;
            }

			// Fallback order: the configuration already held, then the file at
			// GraphConfigurationPath, then the default four-graph configuration.
			if (graphConfiguration == null)
			{
                // Attempt to load from file if possible.
				graphConfiguration = 
                    GraphConfiguration.FromFile (GraphConfigurationPath) ??
					GraphConfiguration.CreateDefaultFourGraphConfiguration ();
			}

    		// A missing list, or one whose length differs from GraphItems, is replaced outright,
    		// putting every item on the left. For 3 items with 2 stored positions, the result is
    		// [Left, Left, Left] and the stored entries are lost.
    		if (graphConfiguration.YAxisPosition == null ||
    	    	graphConfiguration.YAxisPosition.Count != 
                graphConfiguration.GraphItems.Count)
    		{
        		var positions = new List <YAxisPosition> ();
        		for (int i = 0; i < graphConfiguration.GraphItems.Count; i++)
        		{ 
            		positions.Add (YAxisPosition.Left);
        		}
        		graphConfiguration.YAxisPosition = positions;
    		}

    		// Rebuilt the same way, with every item in its own group. Four items give [0, 1, 2,
    		// 3].
    		if (graphConfiguration.YAxisPositionMergeGroups == null ||
    	    	graphConfiguration.YAxisPositionMergeGroups.Count != 
                graphConfiguration.GraphItems.Count)
    		{
        		graphConfiguration.YAxisPositionMergeGroups = 
                    new List <int> ();

        		for (int i = 0; i < graphConfiguration.GraphItems.Count; i++)
        		{
            		graphConfiguration.YAxisPositionMergeGroups.Add (i);
        		}
    		}

            if (newGraphCollection != null)
            {
                CollectionType = newGraphCollection;
            }
            
            // Set MIL.
			AI.PIDOperation.MIL = graphConfiguration.MIL;
			
            // Only the VoltageMeter collection refreshes all PIDs. Every other type refreshes cart
            // data only, and HandlePIDFrameCompleted reads the flag when deciding which values to
            // graph.
            bool refreshOnlyCartDataWhileCollecting = 
                CollectionType != GraphDataCollection.VoltageMeter;

			PIDs.RefreshOnlyCartDataWhileCollecting = 
                refreshOnlyCartDataWhileCollecting;
			
            // Remove all prior sub-views.
            foreach (UIView view in View.Subviews)
            {
                Remove (view);
            }

            // The logs are closed before the graph views are rebuilt.
            graphSettings.CloseLogs ();
			
            // Reuses the list when it exists, so code holding the same list sees it emptied rather
            // than replaced.
            if (graphs == null)
            {
                graphs = new List <GraphView> ();
            }
            else
            {
                graphs.Clear ();
            }
            
            // PidsOnSameY is compared with null before use, so a missing value counts as false.
            bool intersected = 
                graphConfiguration.PidsOnSameY != null && 
                graphConfiguration.PidsOnSameY;

			// Hidden items get no graph and no logging slot. Every index used below refers to this
			// filtered array, not to GraphItems.
			GraphItem[] visibleItems =
                graphConfiguration
					.GraphItems
					.Where (item => !item.Hide)
                    .ToArray ();

            int graphCount = intersected ? 1 : visibleItems.Length;
            
			if (graphCount == 0)
			{
				graphCount = 1;
			}
			
            #region Axis
            
            //create an X axis
            var xAxis = 
                new LinearAxis 
                {
                    Key = "xAxis",
                    Position = AxisPosition.Bottom,
                    AbsoluteMinimum = 0,
                    IntervalLength = 90,
                    ExtraGridlines = new [] {0.0},

                    Maximum = 20,
                    Minimum = 0,
                    PositionAtZeroCrossing = true,

					AxislineColor = AI.UI.Colors.GraphAxisColors,
					MinorGridlineColor = AI.UI.Colors.GraphMinorGridColors,
					MajorGridlineColor = AI.UI.Colors.GraphMajorGridColors,
					MajorGridlineStyle = LineStyle.Solid,
					MinorGridlineStyle = LineStyle.Solid,
					TicklineColor = AI.UI.Colors.GraphAxisColors,
					TextColor = AI.UI.Colors.GraphTextColors,
					TitleColor = AI.UI.Colors.GraphTextColors
                };

            // Acts only in portrait layout and only when the sender is an Axis. A left-positioned
            // sender sets each graph's YAxis width to at least 70, so 55 becomes 70 and 90 stays
            // 90. Any other position is copied onto the YAxis. Gridlines are then shown unless the
            // second axis of _oxyPlotView has position None.
            xAxis.AxisChanged += (object sender, AxisChangedEventArgs e) => 
				{
					if (sender is Axis)
					{
						if (IsLayoutPortrait)
						{
							foreach(GraphItemPlotModel plotModel in graphs.Select(graph => graph.PlotView.Model))
							{
								if ((sender as Axis).Position == AxisPosition.Left)
								{
									plotModel.YAxis.Width = 
                                        ((sender as Axis).Width > 70) ? 
                                        (sender as Axis).Width : 70;
								}
								else
								{
									plotModel.YAxis.Position = 
                                        (sender as Axis).Position;
								}	
							}

							AxisFormat.ShowGridlines = 
                                (_oxyPlotView.Model.Axes[1] as Axis).Position != 
                                AxisPosition.None;
						}
                    }
				};

            #endregion

            #region Intersection

            // Intersected mode draws every visible item in one GraphView with a shared X axis.
            if (intersected)
            {
                // With nothing visible, the logging list holds FUEL_STATUS alone and no graph view
                // is built in this branch.
                if (visibleItems.Length == 0)
                {
                    AI.PIDs.OBD2LoggingPIDs = 
                        new PIDSupported [] 
                        { 
                            PIDSupported.Create (PID.FUEL_STATUS)
                        };
                }
                else
                {
                    // The logging PIDs follow the visible items in order, one per item.
                    AI.PIDs.OBD2LoggingPIDs = 
                        visibleItems
                            .Select (graphItem =>
                                AI.PIDs.ConvertKeyValuePairToPIDSupported (
                                    graphItem.CollectionKeyValuePair))
                            .ToArray ();

                    GraphType[] graphTypes = 
                        visibleItems
                            .Select (
                                item => 
                                item.ItemType.Equals (GraphItemType.ScalarGauge)
                                ? GraphType.Gauge
                                : GraphType.Line)
                            .ToArray ();

                    var graphView = 
                        new GraphView (
                            graphTypes, 
                            graphSettings, 
                            intersection: true);

                    graphView.TapOccurred += 
                        HandleGraphViewTapOccurred;

                	graphView.LongPressOccurred += 
                        HandleGraphViewLongPressOccurred;

                    var plotModel = (GraphItemPlotModel)graphView.PlotView.Model;
                	plotModel.LegendPosition = LegendPosition.RightTop;

                    // Shared axes are added only with more than one item. The X axis's extra
                    // gridline at 0 is dropped first.
                    if (visibleItems.Length > 1)
                    {
                        xAxis.ExtraGridlines = null;
                        plotModel.Axes.Add (xAxis);

                        for (int i = 0; i < visibleItems.Length; i++)
                        {
                            // An axis is added only at an index whose yAxisPositionStartIndices
                            // entry equals the index itself; other items add none. Keys are
                            // "yAxis" plus the index, so index 2 gives "yAxis2".
                            if (yAxisPositionStartIndices[i] == i)
                            {
                                // A stored Left gives a left axis; any other stored position gives
                                // a right axis.
                                var yAxis =
                                    new LinearAxis
                                    {
                                        Key = "yAxis" + i,
                                        Position = 
                                            graphConfiguration.YAxisPosition[i] ==
                                            YAxisPosition.Left ? 
                                            AxisPosition.Left : AxisPosition.Right,
                                        Title = visibleItems[i].Pid.Label,

                                        CropGridlines = false,
                                        IsAxisVisible = true,
                                        TickStyle = TickStyle.Outside,
                                        FilterMinValue = Int32.MinValue,
                                        FilterMaxValue = Int32.MaxValue,
                                        FontSize = 10
                                    };

                                plotModel.Axes.Add (yAxis);
                            }
                        }
                    }

                    for (int i = 0; i < visibleItems.Length; i++)
                    {
                        // The first series goes through createPlotSeries with the full item count,
                        // so it sets no YAxis title when there are several items. Every later
                        // series sets the title itself, so with 3 items the title ends up as the
                        // third item's units.
                        if (plotModel.Series.Count == 0)
                        {
                            createPlotSeries (
                                visibleItems [i], 
                                plotModel, 
                                visibleItems.Length);
                        }
                        else
                        {
                            OxyGraphDataSource dataSource = 
                                new OxyGraphDataSource ();

                            dataSource.Color = visibleItems[i].Color;

                            plotModel.Series.Add (
                                new FunctionSeries (
                                    dataSource,
                                    visibleItems[i].Label));

                            plotModel.YAxis.Title = 
                                visibleItems[i].Pid.DisplayUnits;
                        }
                    }
                    
                    plotModel.RefreshPlot (refreshAxesAndSeries: true);

                	// Docked with the same arguments used for each graph in the non-intersected
                	// branch.
                	graphView.Dock (View, 0, 60, 0, View.Bounds.Height - 60);

                	graphs.Add (graphView);
                }
            }
            #endregion

            #region No Intersection
            else
            {
                // Without intersection, each visible item gets its own GraphView, Y axis and
                // series.
                foreach (var graphItem in visibleItems)
                {
                	// create graph view (with the graph type and settings)
                	var graphView = 
                        new GraphView (
                            graphItem.ItemType.Equals (GraphItemType.ScalarGauge) 
                            ? GraphType.Gauge 
                            : GraphType.Line, 
                            graphSettings);

                	graphView.TapOccurred += 
                        HandleGraphViewTapOccurred;

                	graphView.LongPressOccurred += 
                        HandleGraphViewLongPressOccurred;

                    var plotModel = (GraphItemPlotModel)graphView.PlotView.Model;
                	plotModel.LegendPosition = LegendPosition.RightTop;

                    // A count of 1 makes createPlotSeries title the YAxis with this item's units.
                    createPlotSeries (graphItem, plotModel, 1);

                    // Create Y axis
                    LinearAxis yAxis = new LinearAxis ();

                    // Every graph uses the same key "yAxis". They do not collide, because each key
                    // lives in a different plot model.
                    yAxis.Key = "yAxis";
                    yAxis.Position =
                        graphItem.YAxisPosition == YAxisPosition.Left
                        ? AxisPosition.Left
                        : AxisPosition.Right;

                    yAxis.Title = graphItem.Pid.DisplayUnits;
                    yAxis.AxislineColor = AI.UI.Colors.GraphAxisColors;
                    yAxis.MinorGridlineColor = AI.UI.Colors.GraphMinorGridColors;
                    yAxis.MajorGridlineColor = AI.UI.Colors.GraphMajorGridColors;
                    yAxis.MajorGridlineStyle = LineStyle.Solid;
                    yAxis.MinorGridlineStyle = LineStyle.Solid;
                    yAxis.TicklineColor = AI.UI.Colors.GraphAxisColors;
                    yAxis.TextColor = AI.UI.Colors.GraphTextColors;
                    yAxis.TitleColor = AI.UI.Colors.GraphTextColors;

                    // Items with a palette have their series recoloured from that palette before
                    // the axis is added to the plot.
                    if (graphItem.PidPalette != null)
                    {
                        configureAxis (yAxis, plotModel);
                    }

                    plotModel.Axes.Add (yAxis);

                    // The extra gridline is cleared before the first graph takes the original
                    // axis.
                    xAxis.ExtraGridlines = null;
                    // An axis belongs to one plot: the graphs after the first get a copy.
                    plotModel.Axes.Add (graphs.Count == 0 ? xAxis : copyOfXAxis (xAxis));

                    plotModel.RefreshPlot (refreshAxesAndSeries: true);

                    // Add graph view to View as well as our internal list.
                	graphView.Dock (View, 0, 60, 0, View.Bounds.Height - 60);
                	graphs.Add (graphView);
                }
            }
			#endregion
            
            // Applies the current layout to every graph just built.
            layoutGraphs (GraphLayout);

			//if there is no items displayed, show message
			if (visibleItems.Length == 0)
			{
				// No visible items means nothing to plot, so the not-connected message is shown in
				// its place.
				showNotConnectedMessage ();
			}

            // The X axis is reset only when its range is still within the initial 0 to 20 it was
            // created with.
            if (xAxis.Minimum == 0 && xAxis.Maximum <= 20)
            {
                xAxis.Reset();
            }
        }

        /// <summary>
        /// Creates the plot series.
        /// </summary>
        /// <param name="graphItem">Graph item.</param>
        /// <param name="plotModel">Plot model.</param>
        /// <param name="seriesCount">Series count.</param>
        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private 
        void 
        createPlotSeries (
            GraphItem graphItem, 
            GraphItemPlotModel plotModel, 
            int seriesCount)
	    {
            // Each series gets its own data source, so filters and windows are never shared
            // between series.
            OxyGraphDataSource dataSource = new OxyGraphDataSource ();

            dataSource.Color = graphItem.Color;

            FunctionSeries functionSeries = 
                new FunctionSeries (dataSource, graphItem.Label);

            plotModel.Series.Add (functionSeries);

            // With several series sharing one plot, no single series' units can title the axis, so
            // only a single series sets it.
            if (seriesCount == 1)
            {
                plotModel.YAxis.Title = graphItem.Pid.DisplayUnits;
            }
	    }

        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private void configureAxis (Axis axis, PlotModel plotModel)
	    {
            // graphPalettes is indexed by graphIndex, and graphIndex advances on every call, so
            // successive axes take successive palette entries.
            IEnumerator <OxyColor> colorEnumerator =
                graphConfiguration.ColorPalettes [graphPalettes [graphIndex]]
                    .GetEnumerator ();

           	graphIndex++;

            // detecting "empty" palette and give to it some default colors
            var cols = new List<OxyColor> ();
            while (colorEnumerator.MoveNext ())
            {
                cols.Add (colorEnumerator.Current);
            }

            // A palette holding only one colour whose text is "Undefined" counts as empty and is
            // replaced by five fixed colours.
            if (cols.Count == 1 && cols [0].ToString() == "Undefined")
            {
                cols = new List<OxyColor> { 
                                            OxyColors.Blue ,
                                            OxyColors.Red ,
                                            OxyColors.Yellow ,
                                            OxyColors.Green,
                                            OxyColors.Goldenrod
                                          };
            }

            colorEnumerator = cols.GetEnumerator ();

            // Colours go in order to function series whose YAxisKey matches this axis. When the
            // colours run out, the remaining matching series keep their current colour. With 2
            // colours and 3 matching series, the third is unchanged.
            foreach (var series in plotModel.Series)
            {
                var functionSeries = series as FunctionSeries;
                
                if (functionSeries != null && 
                    functionSeries.YAxisKey == axis.Key &&
                    colorEnumerator.MoveNext ())
                {
                    functionSeries.Color = colorEnumerator.Current.ToColor ();
                }
            }
	    }

        /// <summary>
        /// Starts the graphing.
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void startGraphing ()
        {
			//Remove all prior streaming data handlers
            AI.PIDOperation.RemovePIDFrameCompletedHandler (
                HandlePIDFrameCompleted);
			
            // Both handlers are removed before being added, so repeated starts never leave a
            // handler subscribed twice.
            AI.PIDOperation.RemoveNewPIDResponseArrivedHandler (
                HandleNewPIDResponseArrived);

			//Sub the graphs to PID events
			AI.PIDOperation.AddPIDFrameCompletedHandler (
                HandlePIDFrameCompleted);
			
            AI.PIDOperation.AddNewPIDResponseArrivedHandler (
                HandleNewPIDResponseArrived);
			
            //If trip not running and option is set
			if (!graphSettings.CollectLogsDataInBackground && 
				!graphSettings.CurrentTrip.Enabled)
			{
				// A trip is started here only when logs are not collected in the background and no
				// trip is running yet.
				graphSettings.CurrentTrip.StartTrip (TripStartVariable.AppSetting);
			}

			// The MIL comes from the graph configuration, not from the graph settings that
			// LoadSettingsOnCreate pushes.
			AI.PIDOperation.SetMIL (graphConfiguration.MIL);
			
			stopButton.Enabled = true;
			startButton.Enabled = false;
        }

        /// <summary>
        /// Stops the graphing.
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void stopGraphing ()
        {
			//Remove all prior streaming data handlers
            AI.PIDOperation.RemovePIDFrameCompletedHandler (
                HandlePIDFrameCompleted);

            // Detaching first stops new values from arriving while the graphs are cleared below.
            AI.PIDOperation.RemoveNewPIDResponseArrivedHandler (
                HandleNewPIDResponseArrived);

			//Clear all previous data handlers
			foreach (GraphView graphView in graphs)
			{
				graphView.Clear ();
			}
			
			graphSettings.CloseLogs ();
			
			//If trip is running and option is set
			if (!graphSettings.CollectLogsDataInBackground && 
				graphSettings.CurrentTrip.Enabled)
			{
				// Mirrors startGraphing: the trip is stopped only when it runs and background
				// collection is off.
				graphSettings.CurrentTrip.StopTrip (
                    TripStopVariable.AppSetting);
			}
			
			stopButton.Enabled = false;
			startButton.Enabled = true;
		}

        /// <summary>
        /// Handles the graph view tap occurred.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private 
        void 
        HandleGraphViewTapOccurred (
            object sender, 
            GraphViewEventArgs e)
        {
            // Moves GraphLayout on by one and reapplies it to every graph.
            GraphLayout++;
            layoutGraphs (GraphLayout);
        }

        /// <summary>
        /// Handles the type of the collection.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private 
        void 
        HandleCollectionTypeChanged (object sender, EventArgs e)
        {
            // Re-activates the collection using the value just changed.
            activateGraphCollection (CollectionType);
        }

        /// <summary>
        /// Handles the connection changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleConnectionChanged (object sender, EventArgs e)
        {
            // Changes button states and graphs, so it belongs on the main thread.
            AI.AssertOnMainThread ();

            bool connected = 
                AI.BluetoothInterface.ConnectionState.IsConnected ();

            //If we're connecting, we should wait until we're connected
            if (AI.BluetoothInterface.ConnectionState ==
                ConnectionState.Connecting && 
                startButton.Enabled)
            {
                // While connecting, the start button is disabled so graphing cannot be started
                // before the link is up.
                startButton.Enabled = false;
            }

            // This block runs only when a button disagrees with the connection state. Both buttons
            // are first set to match it. For example, after connecting with start disabled, both
            // become enabled and the graphs are cleared. With AutoStopAndStart on, startGraphing
            // then leaves start disabled and stop enabled.
            if (startButton.Enabled != connected ||
                stopButton.Enabled != connected)
            {
                setStartStopButtonStates (
                    startEnabled: connected, 
                    stopEnabled: connected);
                
                //Clear Logs
                foreach (GraphView graph in graphs)
                {
                    graph.Clear ();
                }

                //Sync up with button
                if (connected)
                {
                    if (AutoStopAndStart)
                    {
                        startGraphing ();
                    }
                }
                else
                {
                    if (AutoStopAndStart)
                    {
                        stopGraphing ();
                    }

                    // Passes the negation of IsSimulated, where the parameterless overload passes
                    // the value itself.
                    showNotConnectedMessage (
                        !AI.BluetoothInterface.InterfaceCommunicationType
                            .IsSimulated ());
                }
            }
        }

        /// <summary>
        /// Handles the frame was completed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">the event arguments</param>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private 
        void 
        HandlePIDFrameCompleted (
            object sender, 
            PIDFrameCompletedEventArgs e)
        {
            // The loop is items × graphs. Each visible item is offered to every graph on screen.
            foreach (GraphItem item in graphConfiguration.GraphItems)
            {
                // skip log if role graphing object is not shown
                if (item.Hide)
                {
                    continue;
                }
                
                // Iterate through the (live) graphs on screen.
                foreach (GraphView graph in graphs)
                {
                    // Only graph if we're refreshing all pids (not just the 
                    // cart data pids).
                    bool shouldWriteGraphItemValue =
                        !PIDs.RefreshOnlyCartDataWhileCollecting || 
                        item.Pid.IsCartPID;

                    // A graph takes only the values of the items it plots.
                    if (graph.GraphType == GraphType.Line && 
                        shouldWriteGraphItemValue &&
                        graph.PlotView.Model.Series.Any (series => series.Title == item.Label))
                    {
                        // A line graph takes an item only if one of its series carries the item's
                        // label. DisplayValue is set to the string "True".
                        graph.AddValue (item.RawValue);
                        graph.DisplayValue = true.ToString ();
                    }
                    else if (graph.GraphType == GraphType.Gauge)
                    {
                        // Determine if we should update the (only one) we
                        // actually display on screen.
                        if (graph.DisplayValue == item.Label &&
                            shouldWriteGraphItemValue)
                        {
                            // A gauge shows one item, the one whose label matches its
                            // DisplayValue. The label update below runs whether or not values are
                            // being written.
                            graph.PrimaryValue = item.RawValue.ToString ();
                        }

                        if (graph.PrimaryUnits == item.Pid.DisplayUnits)
                        {
                            graph.PrimaryLabel = item.Label;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the new pid response arrived.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private 
        void 
        HandleNewPIDResponseArrived (
            object sender, 
            PIDResponseEventArgs e)
        {
            // The counts are taken from the response's tx value for the two trouble-code PIDs. All
            // other responses are ignored.
            if (e.Block.Response.PID.Equals (PID.GET_DTC.PidCode))
            {
                //Hide the current troublecode yellow flag and update the badge 
                //value for the troublecodes view
                TabNotificationHelper.DTCCount = e.Block.Response.tx;
            }
            else if (e.Block.Response.PID.Equals (PID.GET_CONTINUOUS_DTC.PidCode))
            {
                TabNotificationHelper.ContinuousCount = e.Block.Response.tx;
            }
        }

        /// <summary>
        /// Static handler. It cleans up and replaces the shared configuration, removes duplicate
        /// items, hides unsupported items, relabels items for the selected units, then resets
        /// colours and shows the intro message on the main thread.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void VehicleManagement_NewEnhancedDiagnosticLoaded (
            object sender, 
            EventArgs e)
        {
            // Forces the next LoadSettingsOnCreate to reread graph settings.
            settingsOutOfDate = true;
			
            var pidOperation = AI.PIDOperation;
			var pids = AI.PIDs;
            var units = pidOperation.SelectedUnitsType;
			var introMessage = AI.IntroMessage;
			var vehicleManagement = AI.VehicleManagement;

			// Clean up from previous instance
			graphConfiguration.CleanupPreviousInstanceFromVehicleManagement 
                (pidOperation, pids, units);
			
            // Assign new instance
			graphConfiguration = vehicleManagement.GraphConfiguration;
			
			// Clean up new instance
			var removed = new List<string>
			              {
			              	"IAT",
							"Load",
							"Manifold Pressure",
							"Adapter Voltage",
							"Fuel Trim 1 - Bank 1 Long Term",
							"Fuel Trim 1 - Bank 1 Short Term",
							"MIL Distance",
							"MIL Time",
							"Catalyst Temperature Bank 1 - Sensor 1",
							"Catalyst Temperature Bank 1 - Sensor 2",
							"Catalyst Temperature Bank 1 - Sensor 3",
							"Catalyst Temperature Bank 1 - Sensor 4",
							"Distance",
							"EVAP Purge",
							"Timing Advance",
							"Throttle",
							"Absolute Throttle B",
							"Absolute Throttle C",
							"Ambient Air Temperature",
							"Engine Fuel Rate",
							"EVAP Purge",
							"Absolute Throttle B",
							"Absolute Throttle C",
							"Ambient Air Temperature",
							"Charge Control Voltage",
							"Charge Indicator Lamp",
							"Engine Fuel Rate",
							"Secondary O2 Sensor Voltage",
							"Secondary Fuel Trim Bank 1",
							"Secondary O2 Sensor Voltage 1 Value",
							"Secondary O2 Sensor 1 Equivalence Ratio",
							"Secondary O2 Sensor 2 Equivalence Ratio"
			              };
			
			// An item is marked a duplicate when another item not yet marked has the same label,
			// type and units. For an identical pair A and B, A is marked first; when B is checked,
			// A is excluded, so B survives.
			var duplicates = new List<GraphItem>();
			
            foreach (GraphItem item in graphConfiguration.GraphItems)
            {
                // Items without a PID or formula text are skipped, so they are never hidden or
                // removed.
                if (item == null || 
                    item.Pid == null || 
                    String.IsNullOrWhiteSpace (item.Pid.FormulaText))
                {
                    continue;
                }

                var label = item.Label;
				
				var duplicate = 
                    graphConfiguration.GraphItems
                                      .Where (t => t != item &&
                                           !duplicates.Contains (t) &&
					                       t.Label == label &&
						                   t.ItemType.ToString () == item.ItemType.ToString () &&
						                   t.Pid.DisplayUnits == item.Pid.DisplayUnits)
					                  .FirstOrDefault ();
				
				if (duplicate != null)
				{
					duplicates.Add (item);
					continue;
				}
				
                // An item whose PID number and name both appear in SupportedPIDs stays visible,
                // whatever its label.
                var matchingPID = 
                    PIDs.SupportedPIDs
                        .Where (p => p.Number == item.Pid.Number && 
                                     p.Name == item.Pid.Name)
                        .Take (1)
                        .ToArray ();

                if (matchingPID.Length > 0)
				{
					continue;
				}

                // An unsupported item is hidden unless all of these hold: its label contains O2S,
                // Fuel Trim or Lambda; the label is not on the removed list; and there are no
                // active trouble codes.
                if (removed.Contains (label) ||
                    (vehicleManagement.TroubleCodes.ActiveCount >= 1 && 
                     (label.Contains ("O2S") || 
                      label.Contains ("Fuel Trim") || 
                      label.Contains ("Lambda"))) ||
                    (!label.Contains ("O2S") && 
                     !label.Contains ("Fuel Trim") && 
                     !label.Contains ("Lambda")))
                {
                    // Handle the Saturation of Primary O2 sensor issues
                    if ((label.Contains ("Fuel Trim") || label.Contains ("Lambda")) && 
                         AI.VehicleManagement.VehicleData.CalibrationIDs.Count == 1)
                    {
                        // With exactly one calibration ID and a Fuel Trim or Lambda label, a
                        // vehicle name containing "S6" keeps the item visible.
                        string name = 
                            OBD2.GetVehicleName (
                                AI.VehicleManagement.VehicleData.CalibrationIDs.First ().ToString ());
                        
                        if (!string.IsNullOrEmpty (name))
                        {
                            if (name.Contains ("S6"))
                            {
                                continue;
                            }
                        }
                    }
                    item.Hide = true;
                }
			}

			// Remove duplicates.
			foreach (var duplicate in duplicates)
				graphConfiguration.GraphItems.Remove (duplicate);
			
			// Now replace for different unit settings.
            foreach (GraphItem item in graphConfiguration.GraphItems)
            {
                if (item == null || 
                    item.Pid == null || 
                    String.IsNullOrWhiteSpace (item.Pid.FormulaText))
                {
                    continue;
                }

				// Each remaining item's label is replaced with its label for the selected unit
				// system.
				item.Label = 
                    item.Pid.LabelForUnits (pidOperation.SelectedUnitsType);
            }

			AI.UI.Colors.SetColors ();

			// Show intro message
			UIApplication.SharedApplication.InvokeOnMainThread (() => introMessage.ShowDialog ());
        }

        #endregion

        #region IReadPIDs

        public PID[] RequiredPIDs
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get 
            {
                // Includes hidden items, so every PID in the configuration is requested.
                return 
                    graphConfiguration.GraphItems
                        .Select (item => item.Pid)
                        .ToArray ();
            }
        }

        public event EventHandler RequiredPIDsChanged;

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void OnRequiredPIDsChanged (EventArgs e)
        {
            // The handler is copied to a local, so an unsubscribe between the null check and the
            // call cannot make the call hit null.
            EventHandler handler = RequiredPIDsChanged;

            if (handler != null)
            {
                handler (this, e);
            } 
        }

        #endregion

        #region IReadSensors Members

        public SensorMeasuringDevice[] RequiredSensors
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get 
            {
                // Keeps only items keyed "Sensor" whose value is a SensorLoggableItem. OfType
                // drops every other value silently.
                return 
                    graphConfiguration.GraphItems
                        .Where (item => item.CollectionKeyValuePair.Key == "Sensor")
                        .Select (item => item.CollectionKeyValuePair.Value)
                        .OfType <SensorLoggableItem> ()
                        .Select (item => item.MeasuringDevice)
                        .ToArray ();
            }
        }

        public event EventHandler RequiredSensorsChanged;

        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void OnRequiredSensorsChanged (EventArgs e)
        {
            EventHandler handler = RequiredSensorsChanged;

            if (handler != null)
            {
                handler (this, e);
            } 
        }

        #endregion

        #region UIViewController Implementation

        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ViewDidLoad ()
        {
            base.ViewDidLoad ();

            Title = "Graphing";
            addToolbarButtons ();

            UpdateInterfaceForMeasuringSystem ();
        }

		[System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void ViewDidAppear (bool animated)
        {
            // These subscriptions are removed again in ViewWillDisappear.
            base.ViewDidAppear (animated);

            // These subscriptions are made on each appearance and undone in ViewWillDisappear, so
            // an appearance cycle leaves no handler attached twice.
            AI.BluetoothInterface.ConnectionHasChanged += 
                HandleConnectionChanged;
			
            AI.PIDOperation.UnitSystemChangedHandlers += 
                HandleUnitSystemChanged;

            CollectionTypeChanged += 
                HandleCollectionTypeChanged;

			VehicleManagement.NewEnhancedDiagnosticLoaded += 
                VehicleManagement_NewEnhancedDiagnosticLoaded;

            InvokeIfNeeded (() => 
            {
				// The background reload may still be running when the checks below run. That is
				// why graphing starts only when neither loading flag is set.
				LoadSettingsOnCreate ();

				if (!AI.BluetoothInterface.ConnectionState.IsConnected ())
				{
            		showNotConnectedMessage (message: "");
				}
				else if (!loadingGraphingSettingsAndConfiguration && 
                         !applyingGraphConfiguration)
            	{
                	//Trip Status
                	if (!graphSettings.CurrentTrip.Enabled && 
                        AI.PIDOperation.IsPIDStreamingEnabled)
                	{
						startGraphing ();
					}
				}
				
            	// Runs after any startGraphing call above, so these values, taken from whether PID
            	// streaming is enabled, are what the buttons end with.
            	setStartStopButtonStates (
                    AI.PIDOperation.IsPIDStreamingEnabled, 
                    !AI.PIDOperation.IsPIDStreamingEnabled);

				TipManager.Instance.ShowGraphingTips ();
            });
        }

        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ViewWillDisappear (bool animated)
        {
            base.ViewWillDisappear (animated);
            
            // The unit-system handler is removed through a method, while it was added with += in
            // ViewDidAppear.
            AI.PIDOperation.RemoveUnitSystemChangedHandler (
                HandleUnitSystemChanged);

			AI.BluetoothInterface.ConnectionHasChanged -= 
                HandleConnectionChanged;

            CollectionTypeChanged -= 
                HandleCollectionTypeChanged;

            VehicleManagement.NewEnhancedDiagnosticLoaded -= 
                VehicleManagement_NewEnhancedDiagnosticLoaded;

            // Unless logs are collected in the background, graphing stops with the screen.
            if (!graphSettings.CollectLogsDataInBackground)
                stopGraphing ();
        }
		
		[System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void ViewWillLayoutSubviews ()
        {
            base.ViewWillLayoutSubviews ();
            // Reapplies the current layout on every layout pass.
            layoutGraphs (GraphLayout);
        }

		private UIViewController UIComponent
		{
			[System.Runtime.CompilerServices.MethodImpl (
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal 
        void 
        Remove (UIView view)
		{
			view.RemoveFromSuperview ();
		}

        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private 
        void 
        layoutGraphs (GraphLayout graphLayout)
        {
           	foreach (GraphView graph in graphs)
			{
				// The layout is stored on each graph, and SetNeedsLayout defers the actual
				// relayout to the next layout pass.
				graph.GraphLayout = graphLayout;
                graph.SetNeedsLayout ();
			}
            
            _oxyPlotView.SetNeedsLayout ();
		}
        
		[System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void showNotConnectedMessage ()
		{
            // Passes whether the interface type is simulated to the message overload.
            showNotConnectedMessage (
                AI.BluetoothInterface.InterfaceCommunicationType
                    .IsSimulated());
		}

        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private 
        void 
        setStartStopButtonStates (
            bool startEnabled, 
            bool stopEnabled)
		{
			startButton.Enabled = startEnabled;
			stopButton.Enabled = stopEnabled;
		}

        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void showGraphSettingsEditor ()
		{
            // The editor is given the results of Clone() on the configuration and collection type,
            // not the live objects.
            UIViewController graphSettingsEditor = 
                new GraphSettingsEditor (
                    graphConfiguration.Clone(), 
                    CollectionType.Clone ());

			graphSettingsEditor.View.BackgroundColor = UIColor.White;

            ((GraphSettingsEditor)graphSettingsEditor).AutoStopAndStart = 
                AutoStopAndStart;

            // Show graph settings editor.
            AI.Show (graphSettingsEditor);
		}

        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void HandleUnitSystemChanged (
            object sender, 
            UnitSystemChangedEventArgs e)
		{
         	UpdateInterfaceForMeasuringSystem ();
            // After a unit change the settings are reloaded and the graphs rebuilt, so labels and
            // axes follow the new units.
            LoadSettingsOnCreate ();
		}

        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleStartButtonClicked (object sender, EventArgs e)
		{
			startGraphing ();
		}

        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleStopButtonClicked (object sender, EventArgs e)
		{
			stopGraphing ();
		}

		[System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private 
        void 
        HandleGraphViewLongPressOccurred (
            object sender, 
            GraphViewEventArgs e)
		{
			showGraphSettingsEditor ();
		}

		[System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void toggleZoomingAndPanning ()
        {
            // The toggle takes several seconds; it's too long of a blocking
            // operation to run on the UI thread.
            Dialog.ShowProcessDialog ("Please wait...", timeout: 10000);

            InvokeInBackground (() => 
            {
                // The flag is flipped off the UI thread. The button text names the next action, so
                // enabling gives "Disable Zooming and Panning".
                IsZoomingAndPanningEnabled = !IsZoomingAndPanningEnabled;
                string zoomText = IsZoomingAndPanningEnabled ? "Disable" : "Enable";

                // The title update and dialog dismissal go back to the main thread.
                InvokeOnMainThread (() => 
                {
                    zoomButton.Title = zoomText + " Zooming and Panning";
                    Dialog.DismissProcessDialog ();
                });
            });
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void resetAxes ()
        {
            // Resets only the first two axes of _oxyPlotView's model. The second is cast to
            // LinearAxis first.
            _oxyPlotView.Model.Axes [0].Reset ();
            (_oxyPlotView.Model.Axes [1] as LinearAxis).Reset ();
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleMenuButtonClicked (object sender, EventArgs e)
        {
            ShowMenu ();
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public GraphingController ()
		{}
        #endregion
	}
}
