/*
 * Shows an MKMapView that colors a path by a value, with a ColorBarOverlayView legend for the
 * value's range. The value is either a live item from LoggingManager, plotted as location updates
 * arrive, or a column chosen from a parsed CSV log. ViewDidAppear subscribes to location, logging,
 * connection and map events and ViewWillDisappear unsubscribes them, so those handlers run only
 * while the view is shown. With an active log it reparses the log and offers its columns;
 * otherwise it places a parked-car pin from the last trip and offers a live item or a saved log.
 * Slow work runs on NSThreads, and UI changes are posted back through InvokeOnMainThread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;

using UIKit;
using Foundation;
using CoreGraphics;
using CoreLocation;
using System.IO;

using WelmeBex.OBD2;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Logging;
using WelmeBex.Utilities.VehicleManagement;
using WelmeBex.Utilities.Locations;
using WelmeBex.Utilities.TripManagement;
using WelmeBex.Mobile.Resources;
using WelmeBex.Mobile.Applications.Components;
using MonoTouch.Dialog;

using MapKit;
using WelmeBex.Resources;

namespace WelmeBex.Mobile.Applications
{
	public partial class MapsOverlayView : UIViewController, IShowContentsButton
	{
		/// <summary>
		/// The log being plotted; only loadCSVFile sets it, and IsDisplayingLogFile simply reports
		/// whether it is non-null.
		/// </summary>
		WelmeBex.Mobile.Applications.Components.CSVLog activeCSVLog;
		/// <summary>
		/// A log imported from outside and passed to the constructor; when set, the column chooser
		/// returns at once, and sharing and loading read from its path.
		/// </summary>
		CSVLogFile externalCSVLogFile;

		MKMapView mapView;
		MKOverlayRenderer pathOverlayRenderer;
		/// <summary>
		/// One path overlay reused for every item: setupLoggableItem and setupDisplayItem reset its
		/// points and range instead of creating a new overlay.
		/// </summary>
		PathOverlay pathOverlay;
		PathOverlayFile pathOverlayFromFile;
		/// <summary>
		/// Legend for the current item; it is rebuilt on every item change and stays null until the
		/// first one, which setColorBarOverlayFrame checks for.
		/// </summary>
		ColorBarOverlayView colorBarOverlay;
		/// <summary>
		/// Null until the first location update after ViewDidAppear; that first update adds the
		/// overlay to the map, and later ones only extend the path.
		/// </summary>
		Location lastLocation;

		UIBarButtonItem menuButton;

		//this constructor is used when launching from the LogsViewController (e.g. when we want to display a trip that has already been logged)
		internal MapsOverlayView (CSVLogFile externalCSVLogFile = null)
		{
			//This is NOT an internal log file, it was imported from outside the app
			this.externalCSVLogFile = externalCSVLogFile;
		}

		bool IsDisplayingLogFile { get { return this.activeCSVLog != null; } }
		bool IsDisplayingExternalLogFile { get { return this.externalCSVLogFile != null; } }

		/// <summary>
		/// Builds the map and an empty path overlay once; event wiring is left to ViewDidAppear so
		/// it can be undone on each disappearance.
		/// </summary>
		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			this.menuButton = new UIBarButtonItem (Images.sidebar, UIBarButtonItemStyle.Plain, this.HandleMenuButtonClicked);
			this.NavigationItem.LeftBarButtonItems = new UIBarButtonItem[]{ this.menuButton };

			this.Title = RS.MapView_Title;
			this.View.BackgroundColor = UIColor.White;

			this.mapView = new MKMapView (this.View.Bounds);
			this.mapView.AutoresizingMask = UIViewAutoresizing.FlexibleDimensions;
			this.View.AddSubview (this.mapView);

			this.pathOverlay = new PathOverlay (this.mapView, new System.Collections.Generic.List<MKPointAnnotation> ());
			this.pathOverlay.LineWidth = 2.0f;
			this.pathOverlay.CalculateBounds = true; // will keep the path within a boundary
		}

		public override void ViewDidAppear (bool animated)
		{
			base.ViewDidAppear (animated);

			// Cleared so the next location update attaches the path overlay to the map again.
			this.lastLocation = null;

			//you can't display a map overlay if we are not logging GPS Coordinates
			this.warnUserIfNotLoggingGPSCoordindates ();

			this.setMapviewDelegates ();

			// A log loaded earlier is reparsed and its columns offered again; with no log, the
			// parked-car search starts on a background thread while the item chooser opens.
			if (this.IsDisplayingLogFile) {
				this.setupFromCSVLog ();
			} else { // if there is no log to analyze
				this.findAndShowLastVehicleParkedLocation ();
				this.showSelectLoggableItemDialog ();
			}
		}

		/// <summary>
		/// Detaches every handler that setMapviewDelegates attached, so hidden instances stop
		/// reacting to location and connection events; OverlayRenderer stays assigned.
		/// </summary>
		public override void ViewWillDisappear (bool animated)
		{
			base.ViewWillDisappear (animated);

			this.removeMapviewDelegates ();
		}

		public override void ViewWillLayoutSubviews()
		{
			base.ViewWillLayoutSubviews ();

			//set the color bar fame to the bottom of the screen
			this.setColorBarOverlayFrame ();
		}

		public override void DidRotate(UIInterfaceOrientation fromInterfaceOrientation)
		{
			base.DidRotate (fromInterfaceOrientation);

			//set the color bar fame to the bottom of the screen
			this.setColorBarOverlayFrame ();
		}

		/// <summary>
		/// Must stay paired with removeMapviewDelegates: two calls without a removal in between
		/// would make each event run its handler twice.
		/// </summary>
		void setMapviewDelegates()
		{
			LocationManager.Instance.LocationChanged += this.HandleLocationChanged;
			LoggingManager.MapDisplayLoggableItemChanged += this.LoggingManager_MapDisplayLoggableItemChanged;

			AppDelegate.ConnectionStateChanged += this.HandleConnectionChanged;

			this.mapView.CalloutAccessoryControlTapped += this.MapView_CalloutAccessoryControlTapped;
			this.mapView.DidAddAnnotationViews += this.MapView_DidAddAnnotationViews;
			this.mapView.DidUpdateUserLocation += this.HandleDidUpdateUserLocation;
			// The renderer callback is assigned rather than added, so repeated calls replace it
			// instead of stacking.
			this.mapView.OverlayRenderer = this.rendererForOverlay;
		}

		void removeMapviewDelegates()
		{
			LocationManager.Instance.LocationChanged -= this.HandleLocationChanged;
			LoggingManager.MapDisplayLoggableItemChanged -= this.LoggingManager_MapDisplayLoggableItemChanged;

			AppDelegate.ConnectionStateChanged -= this.HandleConnectionChanged;

			this.mapView.CalloutAccessoryControlTapped -= this.MapView_CalloutAccessoryControlTapped;
			this.mapView.DidAddAnnotationViews -= this.MapView_DidAddAnnotationViews;
			this.mapView.DidUpdateUserLocation -= this.HandleDidUpdateUserLocation;
		}

		/// <summary>
		/// Gives the legend the full view width and twice the tab bar's height, at the view's
		/// bounds origin; a 49-point tab bar yields a 98-point-tall legend. It does nothing before
		/// the first item is chosen.
		/// </summary>
		void setColorBarOverlayFrame()
		{
			if (this.colorBarOverlay == null) {
				return;
			}

			this.colorBarOverlay.Frame = new CGRect(this.View.Bounds.Location,
				new CGSize (this.View.Bounds.Width, AppDelegate.TabBarController.TabBar.Bounds.Height * 2));

			this.colorBarOverlay.SetNeedsDisplay ();
		}

		/// <summary>
		/// Shown whenever GPS coordinate logging is off; the click handler is empty, so either
		/// button only dismisses the alert.
		/// </summary>
		void warnUserIfNotLoggingGPSCoordindates()
		{
			// logging GPS Coordinates is not enable
			if (!AppDelegate.LoggingGPSCoordinates) {
				UIAlertView alert = new UIAlertView (RS.MapsOverlayView_Warning_NoLogGPSCoordinates_Title,
					RS.MapsOverlayView_Warning_NoLogGPSCoordinates_Prompt, null, RS.Generic_OK, RS.Generic_Cancel);
				alert.Clicked += (object s, UIButtonEventArgs e) => {
				};
				alert.Show ();
			}
		}

		/// <summary>
		/// Loads the last active vehicle and its trip log on a background thread, then on the main
		/// thread adds or updates the one parked-car pin at the trip's end location.
		/// </summary>
		void findAndShowLastVehicleParkedLocation()
		{
			ProgressHandle progressDialog = new ProgressHandle (this.View, RS.Generic_PleaseWait, RS.Generic_FindingParkingLocation);
			// Every early return below stops this progress dialog, as does the main-thread
			// block.
			progressDialog.StartOnMainUIThread ();

			Action doWorkAction = () => {
				Vehicle vehicle = Vehicle.LoadLastActiveVehicleFromDB();

				if(vehicle == null || string.IsNullOrEmpty(vehicle.Name)) {
					progressDialog.Stop ();
					return;
				}

				// QueryTripLog is called with 1 and the vehicle's trip count, and only the first
				// entry of the returned TripStatistics is used.
				long tripCount = TripLogManager.Shared.TripCountForVehicleName (vehicle.Name);
				TripLog tripLog = TripLogManager.Shared.QueryTripLog(vehicle.Name, 1, tripCount);

				if (tripLog == null) {
					progressDialog.Stop ();
					return;
				}

				Trip tripStat = tripLog.TripStatistics.Length <= 0 ? null : tripLog.TripStatistics [0];

				if (tripStat == null) {
					progressDialog.Stop ();
					return;
				}

				InvokeOnMainThread (() => {
					try {
						// A start location whose latitude and longitude add up to 0.0, such as (0,
						// 0), counts as unset and places no pin; the pin itself goes at the end
						// location.
						if((tripStat.StartLocation.Longitude + tripStat.StartLocation.Latitude) != 0.0 ) {
							if(vehicle != null) {
								// An existing pin is found by type and title, so repeated
								// appearances update one pin instead of adding another.
								MKPointAnnotationCarParkedPin annotation = (MKPointAnnotationCarParkedPin)mapView.Annotations
									.FirstOrDefault(a =>{
										if(a is MKPointAnnotationCarParkedPin == false)
											return false;
										
										MKPointAnnotationCarParkedPin pin = (MKPointAnnotationCarParkedPin)a;
		                                return pin.Title == RS.MapView_CarParkedAnnotationTitle;
									});

								//annotation point doesn't exist
								if(annotation == null) {
									//add one
									annotation = new MKPointAnnotationCarParkedPin();
									annotation.Title = RS.MapView_CarParkedAnnotationTitle;
									annotation.Subtitle = string.Format (RS.MapView_CarParkedAnnotationSubtitle, vehicle.Name, tripStat.DateString);
									annotation.Coordinate = tripStat.EndLocation.LocationObject.Coordinate;

									InvokeOnMainThread(() => {
										this.mapView.AddAnnotation(annotation);
									});
								} else {//annotation point does exist and is a car parked pin, update it
									annotation.Title = RS.MapView_CarParkedAnnotationTitle;
									annotation.Subtitle = string.Format (RS.MapView_CarParkedAnnotationSubtitle, vehicle.Name, tripStat.DateString);
									annotation.Coordinate = tripStat.EndLocation.LocationObject.Coordinate;
								}
							}
						}
					} finally {
						progressDialog.Stop ();
					}
				});
			};

			// The database and trip queries run on this thread; every UI change above is posted
			// back to the main thread.
			NSThread backgroundThread = new NSThread (new NSAction (doWorkAction));
			backgroundThread.Start ();
		}
	
		/// <summary>
		/// With no selected items the GPS warning is repeated and the vehicle's logs are offered;
		/// otherwise the first selected item is plotted.
		/// </summary>
		void showSelectLoggableItemDialog ()
		{
			LoggableItem[] loggableItems = LoggingManager.Shared.SelectedLoggableItems;

			if (loggableItems == null || loggableItems.Length == 0) {
				warnUserIfNotLoggingGPSCoordindates ();
				// Nothing to plot live: the vehicle's logs are offered instead.
				this.showSelectLogFileDialog (Vehicle.LoadLastActiveVehicleFromDB ());
			} else {
				setupLoggableItem (loggableItems [0]);
			}
		}

		/// <summary>
		/// Switches the live plot to another item: it detaches the old path if it had points,
		/// clears the points, sets the color range from the item's Min and Max, and rebuilds the
		/// legend with the item's units.
		/// </summary>
		void setupLoggableItem(LoggableItem loggableItem)
		{
			// HandleLocationChanged attaches the overlay together with its first point, so it is
			// removed only when points exist.
			if (this.pathOverlay.Points.Count > 0) {
				this.mapView.RemoveOverlay (this.pathOverlay);
			}

			pathOverlay.Points = new List<MKPointAnnotation> (); // clear path
			pathOverlay.MinValue = loggableItem.Min;
			pathOverlay.MaxValue = loggableItem.Max;


			if (this.colorBarOverlay != null) {
				this.colorBarOverlay.RemoveFromSuperview ();
				this.colorBarOverlay = null;
			}

			this.colorBarOverlay = new ColorBarOverlayView (this.View.Bounds);
			// With Min 0, Max 120 and Units km/h, the legend labels read "0 km/h" and "120 km/h",
			// and the item's name sits in the middle.
			this.colorBarOverlay.MaximumValueText = string.Format ("{0} {1}", loggableItem.Max, loggableItem.Units);
			this.colorBarOverlay.MinimumValueText = string.Format ("{0} {1}", loggableItem.Min, loggableItem.Units);
			this.colorBarOverlay.MiddleValueText = loggableItem.Name;
			this.colorBarOverlay.PlotPath = this.pathOverlay;

			this.View.AddSubview (this.colorBarOverlay);

			this.colorBarOverlay.SetNeedsDisplay ();

			//Gradients can obscure overlays, make sure the overlay is always on top
			this.View.BringSubviewToFront (this.colorBarOverlay);

			// Frame and text color are applied after the view is added and brought to the front;
			// setColorBarOverlayFrame finds colorBarOverlay non-null at this point.
			this.setColorBarOverlayFrame ();

			this.setColorBarTextColor ();
		}

		/// <summary>
		/// Sets both colors to the bar text color, requests a redraw, then puts back the previous
		/// colors, using Clear where they were null.
		/// </summary>
		void setColorBarTextColor()
		{
			if (this.colorBarOverlay != null) {
				//set the foreground and stroke color of the color bar to the bar text color
				UIColor backup_foregroundColorValue = this.colorBarOverlay.ForegroundColor ?? UIColor.Clear;

				UIColor backup_strokeColorValue = this.colorBarOverlay.StrokeColor ?? UIColor.Clear;

				this.colorBarOverlay.ForegroundColor = ThemeManager.MainPage.BarTextColor;
				this.colorBarOverlay.StrokeColor = ThemeManager.MainPage.BarTextColor;

				//redraw
				this.colorBarOverlay.SetNeedsDisplay ();

				//set back to previous colors
				this.colorBarOverlay.ForegroundColor = backup_foregroundColorValue;
				this.colorBarOverlay.StrokeColor = backup_strokeColorValue;
			}
		}

		/// <summary>
		/// Pushes a review screen for the plotted file: an imported log is reread from its own
		/// path; otherwise the plot file is closed and the active log's path is used.
		/// </summary>
		void shareLogFile()
		{
			CSVLogFile exportFile;

			if (IsDisplayingExternalLogFile) {
				exportFile = CSVLogFile.FromPath (this.externalCSVLogFile.Path);
			} else {
				// The plot file is closed before the file is read back from the active log's path.
				CSVLogManager.Shared.ClosePlotFile ();

				exportFile = CSVLogFile.FromPath (this.activeCSVLog.LogFilePath);
			}

			//share just the days trip
			EventHandler pushReviewHandler = null;

			// The handler is declared as null first so that this lambda can refer to itself when
			// unsubscribing. It reacts only to taps sent by a UIButton and pushes a second review
			// screen for the same file, which pops itself when its review finishes.
			pushReviewHandler = delegate(object sender, EventArgs ev) {
				if (sender is UIButton) {
					CSVExportReviewViewController ce = new CSVExportReviewViewController ();
					ce.Title = RS.LogsViewController_ExportFileName_PlotFileExport;

					ce.ReviewFile = exportFile;

					ce.ReviewControllerFinished += delegate(object finishedSender, EventArgs ef) {
						// The finished handler is cleared before the pop, so this closure runs
						// once per pushed screen.
						ce.ReviewControllerFinished = null;

						this.NavigationController.PopViewController(true);
					};

					ce.InternalActionButton.TouchUpInside -= pushReviewHandler;

					this.NavigationController.PushViewController(ce, true);
				}
			};

			CSVExportReviewViewController reviewController = new CSVExportReviewViewController ();
			reviewController.Title = RS.LogsViewController_ExportFileName_PlotFileExport;

			reviewController.ReviewFile = exportFile;

			reviewController.InternalActionButton.TouchUpInside += pushReviewHandler;

			this.NavigationController.PushViewController (reviewController, true);
		}

		/// <summary>
		/// Uses the first selected annotation as the source and the user location as the
		/// destination, and builds and sends the MapKit directions request on a background thread;
		/// handleDirectionsCalculated receives the result.
		/// </summary>
		void MapView_CalloutAccessoryControlTapped (object sender, MKMapViewAccessoryTappedEventArgs e)
		{
			Action doWork = () => {
				Location start = new Location ();
				Location end = new Location ();

				// Index 0 needs at least one selected annotation; a tapped callout belongs to a
				// selected annotation view.
				start.SetCoordinates (mapView.SelectedAnnotations [0].Coordinate.Latitude, mapView.SelectedAnnotations [0].Coordinate.Longitude);
				end.SetCoordinates (mapView.UserLocation.Coordinate.Latitude, mapView.UserLocation.Coordinate.Longitude);

				MKDirectionsRequest request = new MKDirectionsRequest ();

				request.Source = new MKMapItem (new MKPlacemark (start.LocationObject.Coordinate, null));
				request.Destination = new MKMapItem (new MKPlacemark (end.LocationObject.Coordinate, null));
				request.RequestsAlternateRoutes = true;

				MKDirections direction = new MKDirections (request);
				direction.CalculateDirections (this.handleDirectionsCalculated);
			};

			NSThread backgroundThread = new NSThread (new NSAction (doWork));
			backgroundThread.Start ();
		}
		/// <summary>
		/// Takes the first pin view in the added batch; if its annotation is not a parked-car pin,
		/// that slot in the event's Views array is set to null.
		/// </summary>
		void MapView_DidAddAnnotationViews (object sender, MKMapViewAnnotationEventArgs e)
		{
			MKPinAnnotationView pin = (MKPinAnnotationView)e.Views.FirstOrDefault (v => {
				return v is MKPinAnnotationView;
			});

			if (pin != null) {
				if (pin.Annotation is MKPointAnnotationCarParkedPin == false) {
					int idx = Array.FindIndex (e.Views, v => v is MKPinAnnotationView);

					e.Views [idx] = null;
				}
			}
		}

		void removeAllOverlaysAndAnnotationsFromMap()
		{
			removeAllOverlays ();
			removeAllAnnotations ();
		}

		void removeAllOverlays()
		{
			this.mapView.RemoveOverlays (this.mapView.Overlays);
		}

		/// <summary>
		/// Removes every annotation except the user-location marker, so the blue dot stays on the
		/// map.
		/// </summary>
		void removeAllAnnotations()
		{
			foreach (var annotation in this.mapView.Annotations) {
				if (!(annotation is MKUserLocation)) {
					this.mapView.RemoveAnnotation (annotation);
				}
			}
		}

		/// <summary>
		/// When LogCount reports at least one log, waits for the vehicle's log paths to appear,
		/// then lists them in OrderLogsToYield's order under timestamp display names. If there are
		/// no logs, or the wait runs out, a no-logs message is shown.
		/// </summary>
		void showSelectLogFileDialog(Vehicle vehicle)
		{
			long logCount = CSVLogManager.Vehicle == null ? 0 : CSVLogManager.Vehicle.LogCount;

			string prompt = RS.MapsOverlayView_NoLogsAvailable;

			int count = 0;

			// Each failed check sleeps 25 ms and rereads LogCount; after 60 checks, about 1.5 s,
			// the loop ends and falls through to the message.
			while (logCount >= 1 && count < 60) {
				if (CSVLogManager.Vehicle == null || CSVLogManager.Vehicle.LogFilePaths.Length == 0) {
					Thread.Sleep (25);

					count += 1;
					logCount = CSVLogManager.Vehicle == null ? 0 : CSVLogManager.Vehicle.LogCount;

					continue;
				}

				CSVLogFile[] files = CSVLogFile.OrderLogsToYield(CSVLogFile.FromPathArray(CSVLogManager.Vehicle.LogFilePaths));

				//the diaplay name will be the actual log file name
				string[] displayNames = CSVLogFile.GetFilenamesFromArray(files);

				for (int i = 0; i < displayNames.Length; i++) {
					// Only the displayed names are converted; files keeps the same order, so a
					// chosen row's index maps straight back to its path.
					displayNames [i] = CSVLogFile.ConvertTimeStampStringFromFilename(displayNames [i]);
				}

				SimpleOptionChooser sf = new SimpleOptionChooser (displayNames, RS.MapsOverlayView_SelectedLogSection, RS.MapsOverlayView_ChooseLogToDisplay_Title);

				// Closing with nothing chosen loads nothing; otherwise the row index selects the
				// file, and loading first pauses 250 ms.
				ViewClosingEventHandler v = (object ss, ViewClosingEventArgs ee) => {
					if (string.IsNullOrEmpty (sf.SelectedOption) == false) {
						int idx = sf.SelectedOptionIndex;

						this.loadCSVFile (files [idx].Path, true);
					}
				};

				sf.Show (this, false, v);
				// Returns once the chooser is shown, so the no-logs message below is skipped.
				return;
			}

			// Reached only when LogCount is below 1, the vehicle is null, or the paths never
			// appeared within the 60 checks.
			InvokeOnMainThread (() => {
				MessageDialog m = new MessageDialog (prompt);
				m.Show (this);
			});
		}

		/// <summary>
		/// Parses the file on a background thread into a new activeCSVLog, then on the main thread
		/// chooses the path the log plots and calls setupFromCSVLog, which parses again and opens
		/// the column chooser.
		/// </summary>
		void loadCSVFile(string csvFilePath, bool waitBeforeLoading)
		{
			ProgressHandle progressDialog2 = new ProgressHandle (this.View, RS.Generic_PleaseWait, RS.Generic_LoadingLogFile);
			progressDialog2.StartOnMainUIThread ();

			Action doWorkAction = () => {
				if(waitBeforeLoading) {
					// This pause happens only when the caller asks for it, as the log chooser's
					// close handler does.
					Thread.Sleep (250);
				}

				CSVLogFile logfile = CSVLogFile.FromPath (csvFilePath);
				activeCSVLog = new WelmeBex.Mobile.Applications.Components.CSVLog (logfile); //logfile is a copy but retains the logged items

				this.activeCSVLog.ParseFile ();

				//invoke on main thread
				InvokeOnMainThread (delegate {
					//automatically selects the log file with the same name as the current trip
					//or automatically selects a log that has some logged items
					CSVLogFile currentTrip;

					// An imported log's display string is used for matching when there is one;
					// otherwise the active log's own path is matched against its file list.
					if(this.IsDisplayingExternalLogFile) {
						currentTrip = CSVLogFile.FromPath(this.externalCSVLogFile.Path);
					} else {
						currentTrip = CSVLogFile.FromPath(this.activeCSVLog.LogFilePath);
					}

					CSVLogFile fileToUse = currentTrip;

					// Picks the first log whose display string matches the current trip; if
					// none matches, the current trip stays in use.
					foreach(var f in this.activeCSVLog.GetCSVLogFiles()) {
						if(f.DisplayString == currentTrip.DisplayString) {
							fileToUse = f;
							break;
						}
					}

					this.activeCSVLog.LogFilePath = fileToUse.Path;

					//have the CSVLogFile create and display the items
					this.setupFromCSVLog();
				});

				progressDialog2.Stop ();
			};

			NSThread backgroundThread = new NSThread (new NSAction (doWorkAction));
			backgroundThread.Start ();
		}

		/// <summary>
		/// Builds the column chooser for the active log. The first five columns are dropped, the
		/// rest are grouped by their List value, and a chosen row is mapped back to the full column
		/// list by adding 5.
		/// </summary>
		void showSelectCSVLogItemDialog()
		{
			if(this.IsDisplayingExternalLogFile) {
				return;
			}

			// A list without the five leading columns only triggers the GPS warning; no dialog
			// is built.
			if (this.activeCSVLog.GetCSVLogFiles().GetDisplayItems().Items.Count < 5) {
				warnUserIfNotLoggingGPSCoordindates ();
				return;
			}

			ProgressHandle progressDialog = new ProgressHandle (this.View, RS.Generic_PleaseWait, RS.Generic_FindingLoggableItems);
			progressDialog.StartOnMainUIThread ();

			Action doWorkAction = () => {
				//get the items to display
				List<CSVLogDisplayItem> items = this.activeCSVLog.GetCSVLogFiles ().GetDisplayItems ().Items;

				//remove the first 5 items which are basically not items we can really view
				items.RemoveRange (0, 5); // DT (Display Time), Latitude, Longitude, Altitude, Time

				//assume items do not have a specified list.
				Dictionary<string, List<CSVLogDisplayItem>> sNameToListMap = null;

				//Check if items have a lists.  List info is currently used to show BatteryPID info
				if (items.Select (o => o.List).Distinct ().Count () > 1) {
					// Grouping happens only when more than one distinct List value exists; keys
					// are the trimmed values, and ToDictionary throws ArgumentException if two
					// groups trim to the same key.
					sNameToListMap = items.GroupBy (o => o.List).ToDictionary (o => o.Key.Trim (), o => o.ToList ());
				} else {//items do not have a list so create a map under the name "Recorded Vehicle PIDs" and associate all items to it.
					// With a single List value, every column goes under one key named by the
					// recorded-vehicle-PIDs resource string.
					sNameToListMap = new Dictionary<string, List<CSVLogDisplayItem>> ();
					sNameToListMap.Add (RS.MapsOverlayView_ChooseItemToDisplay_RecordedVehiclePIDs_Section, items);
				}

				//invoke the next call on main thread
				this.InvokeOnMainThread (delegate {
					VersionAwareSection section = new VersionAwareSection(RS.MapsOverlayView_ChooseItemToDisplay_Title);

					//for each name in the posible lists
					foreach (string k in sNameToListMap.Keys) {
						//get the associated items
						List<CSVLogDisplayItem> temp = sNameToListMap [k];

						//create a header label
						HeaderView v = new HeaderView (k);

						//the header class uses a uilabel, set the font
						v.Label.Font = UIFont.BoldSystemFontOfSize (UIFont.LabelFontSize * .8f);

						//set some if its properties
						v.ShowBottomLine = true;
						// Header height is one line of the bold font plus the top padding on both
						// sides.
						v.Frame = new CGRect (0f, 0f, 0f, v.Label.Font.LineHeight + (v.TopLabelPadding * 2f));

						//create the element for the list (Section)
						Section s = new Section (v);
						s.FooterView = new UIView();

						s.FooterView.Frame = new CGRect (0f, 0f, 0f, 20);
						s.FooterView.Layer.BorderColor = ThemeManager.MainPage.GridLineColor.CGColor;
						s.FooterView.Layer.BorderWidth = 0.5f;

						//add the elements to the list/Section
						//after removing the items that we don't want to graph
						for (int y = 0; y < temp.Count; y++) {
							CSVLogDisplayItem i = temp [y];

							// For Name Speed, Min 0, Max 200 and Units km/h the row reads "Speed
							// (0km/h / 200km/h)"; the units follow both numbers without a space.
							string header = string.Format ("{0}  ({1}{3} / {2}{3})", i.Name, i.Min, i.Max, i.Units);

							RadioElement stringElementCel = new RadioElement (header);
							section.Add (stringElementCel);
						}
					}

					// Starting at -1 means nothing is selected, and the close handler treats that
					// as a cancel.
					RadioGroup radioGroup = new RadioGroup (-1);

					ViewClosingEventHandler ve = (object ss, ViewClosingEventArgs ee) => {
                       if(radioGroup.Selected >= 0) {
						    // Adding 5 skips the five leading columns removed before the rows were
						    // built, so row 0 maps to Items[5].
						    this.setupDisplayItem(this.activeCSVLog.GetCSVLogFiles().GetDisplayItems().Items[radioGroup.Selected + 5].Name,
							    this.activeCSVLog.GetCSVLogFiles().GetDisplayItems().Items[radioGroup.Selected + 5].Min,
							    this.activeCSVLog.GetCSVLogFiles().GetDisplayItems().Items[radioGroup.Selected + 5].Max);

                           addMapPOINTSToMap ();
                       }
					};

					ChooserDialogViewController.Show(this, new RootElement(RS.MapsOverlayView_ChooseItemToDisplay_Title, radioGroup) { section }, false, ve);

					progressDialog.Stop ();
				});
			};

			NSThread backgroundThread = new NSThread (new NSAction (doWorkAction));
			backgroundThread.Start ();
		}

		/// <summary>
		/// Requires activeCSVLog to be set; the column chooser it opens returns early for imported
		/// logs.
		/// </summary>
		void setupFromCSVLog ()
		{
			//ensures the file is ready to use and that the loggable items are configured
			this.activeCSVLog.ParseFile ();

			//this shows the dialog allwoing the user to select the logged PID I would like to plot
			this.showSelectCSVLogItemDialog();
		}

		/// <summary>
		/// The same rebuild as setupLoggableItem, but driven by a name and a range, and it does not
		/// remove the overlay from the map first.
		/// </summary>
		void setupDisplayItem(string itemName, float min, float max)
		{
			pathOverlay.Points = new List<MKPointAnnotation> (); // clear path
			pathOverlay.MinValue = min;
			pathOverlay.MaxValue = max;


			if (this.colorBarOverlay != null) {
				this.colorBarOverlay.RemoveFromSuperview ();
				this.colorBarOverlay = null;
			}

			this.colorBarOverlay = new ColorBarOverlayView (this.View.Bounds);
			// Both labels use RS.TemperaturePIDUnit whatever the item is, so a max of 120 shows as
			// "120 " followed by that unit.
			this.colorBarOverlay.MaximumValueText = string.Format ("{0} " + RS.TemperaturePIDUnit, max);
			this.colorBarOverlay.MinimumValueText = string.Format ("{0} " + RS.TemperaturePIDUnit, min);
			this.colorBarOverlay.MiddleValueText = itemName;
			this.colorBarOverlay.PlotPath = this.pathOverlay;

			this.View.AddSubview (this.colorBarOverlay);

			this.colorBarOverlay.SetNeedsDisplay ();

			//Gradients can obscure overlays, make sure the overlay is always on top
			this.View.BringSubviewToFront (this.colorBarOverlay);

			this.setColorBarOverlayFrame ();

			this.setColorBarTextColor ();
		}

		void HandleMenuButtonClicked (object sender, System.EventArgs e)
		{
			AppDelegate.SidebarController.OnMenuButtonClicked (sender, e);
		}

		/// <summary>
		/// Reads LocationManager.Instance.LastLocation instead of the event args. The first update
		/// after appearing adds one point and attaches the overlay; later updates append a point
		/// carrying the current logged value.
		/// </summary>
		void HandleLocationChanged (object sender, LocationEventArgs e)
		{
			if (lastLocation == null) {
				this.pathOverlay.Points.Add(new PointAnnotation(LocationManager.Instance.LastLocation.LocationObject.Coordinate));
				this.mapView.AddOverlay(this.pathOverlay);
				this.lastLocation = LocationManager.Instance.LastLocation;
			} else {
				PointAnnotation p = new PointAnnotation(LocationManager.Instance.LastLocation.LocationObject.Coordinate);

				// ForceRedraw is set only when the new value differs from the value at the last
				// point; otherwise the point is appended without it.
				if(this.pathOverlay.ValueAtIndex (this.pathOverlay.Points.Count - 1) != LoggingManager.Shared.MapDisplayLoggableItemValue) {
					this.pathOverlay.ForceRedraw = true;
				}

				this.pathOverlay.AddCoordinate(p, LoggingManager.Shared.MapDisplayLoggableItemValue);
			}
		}

		/// <summary>
		/// A null item ends the trip through closeTrip; any other item switches the plot to that
		/// item.
		/// </summary>
		void LoggingManager_MapDisplayLoggableItemChanged (object sender, EventArgs e)
		{
			if (LoggingManager.Shared.MapDisplayLoggableItem == null) {
				closeTrip ();
			} else {
				setupLoggableItem (LoggingManager.Shared.MapDisplayLoggableItem);
			}
		}

		/// <summary>
		/// Only a disconnect reacts, and only while this controller is the navigation controller's
		/// visible one; it reopens the item chooser.
		/// </summary>
		void HandleConnectionChanged (object sender, ConnectionStateEventArgs e)
		{
			if (!e.IsConnected) {
				InvokeOnMainThread(() => {
					if(AppDelegate.NavigationController.VisibleViewController != this) {
						return;
					}

					this.showSelectLoggableItemDialog();
				});
			}
		}

		void HandleDidUpdateUserLocation (object sender, MKUserLocationEventArgs e)
		{
		}

		/// <summary>
		/// An existing popover button is hidden before it is replaced, and the new one is unhidden
		/// if it is a popover button. RemoveContentsButton does the reverse for the old button and
		/// empties the slot.
		/// </summary>
		public void AddContentsButton (UIBarButtonItem button)
		{
			if (this.NavigationItem.RightBarButtonItem != null && this.NavigationItem.RightBarButtonItem is WelmeBex.Mobile.Basecode.Elements.PopoverBarButtonItem) {
				((WelmeBex.Mobile.Basecode.Elements.PopoverBarButtonItem)this.NavigationItem.RightBarButtonItem).Hidden = true;
			}

			this.NavigationItem.RightBarButtonItem = button;
			if (button is WelmeBex.Mobile.Basecode.Elements.PopoverBarButtonItem) {
				((WelmeBex.Mobile.Basecode.Elements.PopoverBarButtonItem)button).Hidden = false;
			}
		}

		public void RemoveContentsButton ()
		{
			if (this.NavigationItem.RightBarButtonItem != null && this.NavigationItem.RightBarButtonItem is WelmeBex.Mobile.Basecode.Elements.PopoverBarButtonItem) {
				((WelmeBex.Mobile.Basecode.Elements.PopoverBarButtonItem)this.NavigationItem.RightBarButtonItem).Hidden = false;
			}
			this.NavigationItem.RightBarButtonItem = null;
		}
		/// <summary>
		/// On error, fades out and then removes the map subview with tag 44, if there is one. On
		/// success it offers the first route, and Yes opens the Maps app in driving mode between
		/// the response's source and destination.
		/// </summary>
		private void handleDirectionsCalculated (MKDirectionsResponse response, NSError er)
		{
			if (er != null) {
				System.Diagnostics.Debug.WriteLine (er.LocalizedDescription + "\n" + er.DebugDescription);

				InvokeOnMainThread (() => {
					UIView.Animate (0.3, () => {
						UIView view = mapView.ViewWithTag (44);

						if (view != null) {
							view.Alpha = 0f;
						}
					}, () => {
						UIView view = mapView.ViewWithTag (44);

						if (view != null) {
							view.RemoveFromSuperview ();
						}
					});
				});

				return;
			}

			MKRoute route = response.Routes [0];

			// Route distance is in meters; multiplying by 0.000621371192 gives miles, shown to one
			// decimal, so 16093.44 m reads "10.0". Without advisory notices, a resource message
			// fills the second slot.
			UIAlertController a = UIAlertController.Create (RS.MapView_DirectionsToVehicle_Title, string.Format (RS.MapView_DirectionsToVehicle_Prompt, 
				string.Format ("{0:0.0}", route.Distance * 0.000621371192), route.AdvisoryNotices.Length > 0 ? route.AdvisoryNotices [0] : RS.MapsOverlayView_GA17aMessage2), UIAlertControllerStyle.Alert);
			a.AddAction (UIAlertAction.Create (RS.Generic_YesButtonTitle, UIAlertActionStyle.Default, (s) => {
				MKLaunchOptions l = new MKLaunchOptions ();
				l.DirectionsMode = MKDirectionsMode.Driving;

				MKMapItem[] items = new MKMapItem[] { response.Source, response.Destination };
				MKMapItem.OpenMaps(items, l);
			}));

			a.AddAction (UIAlertAction.Create (RS.Generic_NoButtonTitle, UIAlertActionStyle.Default, (s) => {

			}));

			InvokeOnMainThread (() => {
				this.PresentViewController (a, true, null);
			});
		}

		/// <summary>
		/// Placemark read by the open-Maps helpers below; only openMapsAtCurrentLogLocation checks
		/// it for null.
		/// </summary>
		CLPlacemark mark;

		void placemarkToString ()
		{
			mark.ToString ();
		}

		/// <summary>
		/// Runs only when the map knows the user's location. It asks first, then requests
		/// directions from the selected annotation to the user location, and on success fades out
		/// the tag-44 view before offering the route in a second alert.
		/// </summary>
		private void askForDirectionsToVehicle ()
		{
			if (mapView.UserLocation != null && mapView.UserLocation.Location != null) {
				try {
					InvokeOnMainThread (() => {
						try {
							// Yes is passed as the cancel title and No as the only other button,
							// so FirstOtherButtonIndex is the No button's index, and any other
							// index starts the request.
							UIAlertView a = new UIAlertView (RS.MapView_DirectionsToVehicle_Title, RS.MapView_DirectionsToVehicle_Prompt, null, RS.Generic_YesButtonTitle, RS.Generic_NoButtonTitle);
							a.Clicked += (object s, UIButtonEventArgs ev) => {
								if (ev.ButtonIndex == a.FirstOtherButtonIndex) {
									Console.WriteLine ("First button");
								} else {
									Location start = new Location ();
									Location end = new Location ();

									start.SetCoordinates (mapView.SelectedAnnotations [0].Coordinate.Latitude, mapView.SelectedAnnotations [0].Coordinate.Longitude);
									end.SetCoordinates (mapView.UserLocation.Coordinate.Latitude, mapView.UserLocation.Coordinate.Longitude);

									MKDirectionsRequest request = new MKDirectionsRequest ();

									MKPlacemark startPM = new MKPlacemark (start.LocationObject.Coordinate, null);
									MKPlacemark destPM = new MKPlacemark (end.LocationObject.Coordinate, null);

									request.Source = new MKMapItem (startPM);
									request.Destination = new MKMapItem (destPM);
									request.RequestsAlternateRoutes = true;

									MKDirections direction = new MKDirections (request);

									direction.CalculateDirections (delegate (MKDirectionsResponse response, NSError er) {
										if (er != null) {
											System.Diagnostics.Debug.WriteLine (er.LocalizedDescription + "\n" + er.DebugDescription);

											InvokeOnMainThread (() => {
												UIView.Animate (0.3, () => {
													UIView view = mapView.ViewWithTag (44);

													if (view != null) {
														view.Alpha = 0f;
													}
												}, () => {
													UIView view = mapView.ViewWithTag (44);

													if (view != null) {
														view.RemoveFromSuperview ();
													}
												});
											});
										} else {
											MKRoute route = response.Routes [0];

											InvokeOnMainThread (() => {
												UIView.Animate (0.3, () => {
													UIView view = mapView.ViewWithTag (44);

													if (view != null) {
														view.Alpha = 0f;
													}
												}, () => {
													UIView view = mapView.ViewWithTag (44);

													if (view != null) {
														view.RemoveFromSuperview ();
													}
												});
											});

											InvokeOnMainThread (() => {
												UIAlertView alert = new UIAlertView (RS.MapView_DirectionsToVehicle_Title, string.Format (RS.MapView_DirectionsToVehicle_Prompt, String.Format ("{0:0.0}", route.Distance * 0.000621371192), route.AdvisoryNotices.Length > 0 ? route.AdvisoryNotices [0] : RS.MapsOverlayView_GA17aMessage), null, RS.Generic_YesButtonTitle, RS.Generic_NoButtonTitle);
												alert.Clicked += (object alertSender, UIButtonEventArgs buttonArgs) => {
													if (buttonArgs.ButtonIndex == alert.FirstOtherButtonIndex) {
														Console.WriteLine ("First button");

														MKLaunchOptions launchOptions = new MKLaunchOptions ();
														launchOptions.DirectionsMode = MKDirectionsMode.Driving;
														MKMapItem[] items = new MKMapItem[] { response.Source, response.Destination };

														MKMapItem.OpenMaps (items, launchOptions);
													} else {
														Console.WriteLine ("Second button");
													}
												};

												alert.Show ();
											});
										}
									});
								}
							};

							a.Show ();
						} catch (Exception ec) {
							System.Diagnostics.Debug.WriteLine (ec.Message + " : " + ec.InnerException);
						}
					});
				} catch {
				}
			}
		}

		/// <summary>
		/// Sends the same request as askForDirectionsToVehicle without the first question; it needs
		/// a selected annotation, because index 0 is read directly.
		/// </summary>
		private void calculateDirectionsToVehicle ()
		{
			Location start = new Location ();
			Location end = new Location ();

			start.SetCoordinates (mapView.SelectedAnnotations [0].Coordinate.Latitude, mapView.SelectedAnnotations [0].Coordinate.Longitude);
			end.SetCoordinates (mapView.UserLocation.Coordinate.Latitude, mapView.UserLocation.Coordinate.Longitude);

			MKDirectionsRequest request = new MKDirectionsRequest ();

			request.Source = new MKMapItem (new MKPlacemark (start.LocationObject.Coordinate, null));
			request.Destination = new MKMapItem (new MKPlacemark (end.LocationObject.Coordinate, null));
			request.RequestsAlternateRoutes = true;

			MKDirections direction = new MKDirections (request);
			direction.CalculateDirections (delegate (MKDirectionsResponse response, NSError er) {
				if (er != null) {
					System.Diagnostics.Debug.WriteLine (er.LocalizedDescription + "\n" + er.DebugDescription);

					InvokeOnMainThread (() => {
						UIView.Animate (0.3, () => {
							UIView view = mapView.ViewWithTag (44);

							if (view != null) {
								view.Alpha = 0f;
							}
						}, () => {
							UIView view = mapView.ViewWithTag (44);

							if (view != null) {
								view.RemoveFromSuperview ();
							}
						});
					});
				} else {
					MKRoute route = response.Routes [0];

					// On success the tag-44 view is faded out and removed before the route alert
					// appears.
					InvokeOnMainThread (() => {
						UIView.Animate (0.3, () => {
							UIView view = mapView.ViewWithTag (44);

							if (view != null) {
								view.Alpha = 0f;
							}
						}, () => {
							UIView view = mapView.ViewWithTag (44);

							if (view != null) {
								view.RemoveFromSuperview ();
							}
						});
					});

					InvokeOnMainThread (() => {
						UIAlertView alert = new UIAlertView (RS.MapView_DirectionsToVehicle_Title, string.Format (RS.MapView_DirectionsToVehicle_Prompt, String.Format ("{0:0.0}", route.Distance * 0.000621371192), route.AdvisoryNotices.Length > 0 ? route.AdvisoryNotices [0] : RS.MapsOverlayView_GA17aMessage), null, RS.Generic_YesButtonTitle, RS.Generic_NoButtonTitle);
						alert.Clicked += (object s, UIButtonEventArgs ev) => {
							if (ev.ButtonIndex == alert.FirstOtherButtonIndex) {
								Console.WriteLine ("First button");

								MKLaunchOptions launchOptions = new MKLaunchOptions ();
								launchOptions.DirectionsMode = MKDirectionsMode.Driving;
								MKMapItem[] items = new MKMapItem[] { response.Source, response.Destination };

								MKMapItem.OpenMaps (items, launchOptions);
							} else {
								Console.WriteLine ("Second button");
							}
						};

						alert.Show ();
					});
				}
			});
		}

		/// <summary>
		/// Acts only when mark is set. It opens the Maps app in driving mode from the current
		/// location to a map item at the user's location, named after the selected annotation.
		/// </summary>
		private void openMapsAtCurrentLogLocation ()
		{
			if (mark != null) {
				InvokeOnMainThread (() => {
					// Item1 of the tuple is used as the URL text for the map item; the bool is
					// ignored.
					Tuple<string, bool> logPath = LoggingManager.Shared.GetLogFilePath (LoggingManager.Shared.MapLoggableItems[0].Name);

					MKMapItem mapItem = new MKMapItem (new MKPlacemark (mapView.UserLocation.Location.Coordinate, null));
					mapItem.Name = mapView.SelectedAnnotations [0].Title;
					mapItem.Url = new NSUrl (logPath.Item1);

					MKLaunchOptions launchOpt = new MKLaunchOptions ();
					launchOpt.DirectionsMode = MKDirectionsMode.Driving;

					MKMapItem[] items = new MKMapItem[2]{ MKMapItem.MapItemForCurrentLocation (), mapItem };

					MKMapItem.OpenMaps (items, launchOpt);
				});
			}
		}

		/// <summary>
		/// Needs mark to be non-null, because its Name is read for the URL with no check.
		/// </summary>
		private void openMapsAtPlacemark ()
		{
			MKMapItem mapItem = new MKMapItem (new MKPlacemark (mapView.UserLocation.Location.Coordinate, null));
			mapItem.Name = mapView.SelectedAnnotations [0].Title;
			mapItem.Url = new NSUrl (mark.Name);

			MKLaunchOptions launchOpt = new MKLaunchOptions ();
			launchOpt.DirectionsMode = MKDirectionsMode.Driving;

			MKMapItem[] items = new MKMapItem[2]{ MKMapItem.MapItemForCurrentLocation (), mapItem };

			MKMapItem.OpenMaps (items, launchOpt);
		}

		/// <summary>
		/// Proceeds only when mark has a name; the URL then comes from the first map item's log
		/// path, as in openMapsAtCurrentLogLocation.
		/// </summary>
		private void openMapsIfPlacemarkNamed ()
		{
			if (mark.Name != null) {
				Tuple<string, bool> logPath = LoggingManager.Shared.GetLogFilePath (LoggingManager.Shared.MapLoggableItems[0].Name);

				MKMapItem mapItem = new MKMapItem (new MKPlacemark (mapView.UserLocation.Location.Coordinate, null));
				mapItem.Name = mapView.SelectedAnnotations [0].Title;
				mapItem.Url = new NSUrl (logPath.Item1);

				MKLaunchOptions launchOpt = new MKLaunchOptions ();
				launchOpt.DirectionsMode = MKDirectionsMode.Driving;

				MKMapItem[] items = new MKMapItem[2]{ MKMapItem.MapItemForCurrentLocation (), mapItem };

				MKMapItem.OpenMaps (items, launchOpt);
			}
		}

		/// <summary>
		/// Same body as openMapsIfPlacemarkNamed.
		/// </summary>
		private void openMapsForNamedPlacemark ()
		{
			if (mark.Name != null) {
				Tuple<string, bool> logPath = LoggingManager.Shared.GetLogFilePath (LoggingManager.Shared.MapLoggableItems[0].Name);

				MKMapItem mapItem = new MKMapItem (new MKPlacemark (mapView.UserLocation.Location.Coordinate, null));
				mapItem.Name = mapView.SelectedAnnotations [0].Title;
				mapItem.Url = new NSUrl (logPath.Item1);

				MKLaunchOptions launchOpt = new MKLaunchOptions ();
				launchOpt.DirectionsMode = MKDirectionsMode.Driving;

				MKMapItem[] items = new MKMapItem[2]{ MKMapItem.MapItemForCurrentLocation (), mapItem };

				MKMapItem.OpenMaps (items, launchOpt);
			}
		}
		/// <summary>
		/// Pin subtype that the parked-car search looks for by type and title; its constructor sets
		/// the green pin color.
		/// </summary>
		class MKPointAnnotationCarParkedPin : MKPointAnnotationPinColor
		{
			public MKPointAnnotationCarParkedPin ()
			{
				PinColor = MKPinAnnotationColor.Green;
			}
		}

		/// <summary>
		/// PinColor can only be set, and the value is only stored in the field here.
		/// </summary>
		class MKPointAnnotationPinColor : MKPointAnnotation
		{
			MKPinAnnotationColor _PinColor;
			public MKPinAnnotationColor PinColor {
				set { this._PinColor = value; }
			}
		}
	}
}
