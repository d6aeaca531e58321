using System;
using System.Threading.Tasks;
using MonoTouch.Dialog;

using WelmeBex.OBD2;


using WelmeBex.Utilities.Logging;
using WelmeBex.Utilities;
using WelmeBex.Utilities.VehicleManagement;
using WelmeBex.Mobile.Applications.Components;

using WelmeBex.Mobile;


using CoreBluetooth;
using CoreGraphics;
using Foundation;
using UIKit;
using System.Linq;

namespace WelmeBex.Mobile.Applications
{
    public sealed partial class MainViewControlleriPad : UISplitViewController
    {
        MasterDialogViewController masterDialogViewController = new MasterDialogViewController();

		private class MasterDialogViewController : DialogViewController
        {
            public UIRootedNavigationController ActiveController;

            public MasterDialogViewController()
                : base(new RootElement("Menu"))
            {
            }

            /// <summary>
            /// The menu, starting with root until it loads its rows.
            /// </summary>
            public MasterDialogViewController(RootElement root)
                : base(root)
            {
            }

            /// <summary>
            /// The master pane is about to appear: the rows are shown again with their current state.
            /// </summary>
            public void HandleWillAppear(bool animated)
            {
                ReloadData();
            }

            #region UIViewController implementation

            public override void DidReceiveMemoryWarning()
            {
                base.DidReceiveMemoryWarning();
            }

            public override void ViewDidLoad()
            {
                base.ViewDidLoad();

                AddContentsButton();

                Root.Clear();

                Root = new RootElement("Menu")
                {
                    new Section(){
                        new HighlightStyledImageStringElement("Home Screen", "ButtonHome", ()=>
                            {
                                setActiveController(new UIRootedNavigationController(new 
                                    MainViewControlleriPhone()));
                            })
                        { 
                            CellBackgroundColor = TableViewUtilities.DefaultBackgroundColor,
                        },
                        new EnhancedStyledImageStringElement("Communications Type","gearWheel2",
                            delegate
                            {
                                setActiveController(new UIRootedNavigationController(new CommunicatonTypeSelector(new Action(()=>
                                    {
                                        ReloadData(); 
                                    }))));
                            })
                        { 
                            CellBackgroundColor = TableViewUtilities.DefaultBackgroundColor,
                        },
                        new HighlightStyledImageStringElement("Vehicle Info", "images/car.png", ()=>
                            {
                                setActiveController(new UIRootedNavigationController(new
                                    VehicleInformationView()));
                            })
                        {
                            CellBackgroundColor = TableViewUtilities.DefaultBackgroundColor,
                        },
                        new HighlightStyledImageStringElement("Trip Meter", "ButtonTripMeter", ()=>
                            {
                                setActiveController(new UIRootedNavigationController(new
                                    Logs.TripMeterView()));
                            })
                        {
                            CellBackgroundColor = TableViewUtilities.DefaultBackgroundColor,
                        },
                        new StyledImageStringElement("Map", "ButtonMap", ()=>
                            {
                                setActiveController(new UIRootedNavigationController(
                                    new MapsOverlayView()
                                ));
                            })
                        {
                            CellBackgroundColor = TableViewUtilities.DefaultBackgroundColor,
                        }
                    },
                    new Section(){
                        new HighlightStyledImageStringElement("Live Data", "ButtonGauges", ()=>
                            {
                                setActiveController(new UIRootedNavigationController(new
                                    PIDGridView()));
                            })
                        {
                            CellBackgroundColor = TableViewUtilities.DefaultBackgroundColor,
                        },
                        new HighlightStyledImageStringElement("Dashboards", "ButtonDashboard", ()=>
                            {
                                setActiveController(new UIRootedNavigationController(new
                                    DashboardViewController()));
                            })
                        {
                            CellBackgroundColor = TableViewUtilities.DefaultBackgroundColor,
                        },
                        new HighlightStyledImageStringElement("Performance", "ButtonPerformance", ()=>
                            {
                                setActiveController(new UIRootedNavigationController(new
                                    PerformanceViewController()));
                            })
                        {
                            CellBackgroundColor = TableViewUtilities.DefaultBackgroundColor,
                        },
                        new HighlightStyledImageStringElement("Trouble Codes", "ButtonTroubleCodes", ()=>
                            {
                                setActiveController(new UIRootedNavigationController(new
                                    TroubleCodesView()));
                            })
                        {
                            CellBackgroundColor = TableViewUtilities.DefaultBackgroundColor,
                        },
                        new HighlightStyledImageStringElement("Diagnostics", "ButtonTroubleCodes", ()=>
                            {
                                setActiveController(new UIRootedNavigationController(new
                                    Controllers.DiagnosticsViewController()));
                            })
                        {
                            CellBackgroundColor = TableViewUtilities.DefaultBackgroundColor,
                        },
                        new HighlightStyledImageStringElement("Vehicle Tests", "ButtonVehicleTests", ()=>
                            {
                                setActiveController(new UIRootedNavigationController(new
                                    Controllers.MonitorsViewController()));
                            })
                        {
                            CellBackgroundColor = TableViewUtilities.DefaultBackgroundColor,
                        },
                        new HighlightStyledImageStringElement("Data Logs", "ButtonDataLogs", ()=>
                            {
                                setActiveController(new UIRootedNavigationController(new
                                    Logs.DataLogsView()));
                            })
                        {
                            CellBackgroundColor = TableViewUtilities.DefaultBackgroundColor,
                        },
                        new HighlightStyledImageStringElement("Logs", "ButtonDataLogs", ()=>
                            {
                                setActiveController(new UIRootedNavigationController(new
                                    Controllers.LogsViewController()));
                            })
                        {
                            CellBackgroundColor = TableViewUtilities.DefaultBackgroundColor,
                        },
                        new HighlightStyledImageStringElement("Notifications", "ButtonNotifications", ()=>
                            {
                                setActiveController(new UIRootedNavigationController(new
                                    NotificationsView()));
                            })
                        {
                            CellBackgroundColor = TableViewUtilities.DefaultBackgroundColor,
                        },

                    },

                    new Section(){
                        new HighlightStyledImageStringElement(
                            "DorsaRio Preferences", 
                            UIImage.FromBundle("images/btn_settings").AddImage(TableViewUtilities.CreateNotificationUIImageView()), () =>
                            {
                                setActiveController(new UIRootedNavigationController(new PreferencesView()));
                            })
                        {
                            CellBackgroundColor = TableViewUtilities.DefaultBackgroundColor,
                        },
                        new HighlightStyledImageStringElement("Settings", "ButtonSettings", ()=>
                            {
                                setActiveController(new UIRootedNavigationController(new
                                    SettingsViewController()));
                            })
                        {
                            CellBackgroundColor = TableViewUtilities.DefaultBackgroundColor,
                        },
                        new HighlightStyledImageStringElement("Gauge Designer", "gearWheel2", ()=>
                            {
                                setActiveController(new UIRootedNavigationController(new
                                    GaugeDesignerView()));
                            })
                        {
                            Active = false,
                            CellBackgroundColor = TableViewUtilities.DefaultBackgroundColor,
                        },
                    },
                    new Section(){
                        new HighlightStyledImageStringElement("About", "ButtonHelp", ()=>
                            {
                                showHelp();
                            })
                        {
                            CellBackgroundColor = TableViewUtilities.DefaultBackgroundColor,
                        },
                    }
                };

                TableView.BackgroundView = null;
                View.BackgroundColor = UIColor.White;
                TableView.BackgroundColor = TableViewUtilities.PLXSuperLightGrey;

                TableView.RowHeight = 55;
            }

            private void createContentsButtonIfNotCreated()
            {
                if (MainViewControlleriPad.cachedShowBarButtonItem == null)
                {
                    MainViewControlleriPad.cachedShowBarButtonItem = new ConnectUIButton();
                    MainViewControlleriPad.cachedShowBarButtonItem.TouchUpInside += delegate
                    {
                        // Check what mode we are in, if in disconnect mode then clear the adapter
                        if (oldConnectButtonAction == "Disconnect")
                        {
                            // attempt disconnection
#if !DEBUG_SCREEN
                            Task.Factory.StartNew(Vehicle.SelectedVehicle.Disconnect);
#endif
                            // We will get disconnection state via the event for proper styling
                        }
                        else
                        {
                            connect();
                        }
                    };
                }
            }

            public override void ViewDidAppear(bool animated)
            {
                base.ViewDidAppear(animated);

                if (FirstAppearance)
                {
                    // Check for Application Settings if connection was enabled when the app was last closed, then connect
                    if (Settings.Instance.RestoreConnectionOnStart)
                    {
                        connect();
                    }

                    // Registration prompt
                    WelmeBex.Utilities.Logging.Log.Instance.PromptForRegistrationIfNeeded();
                   
                }
                FirstAppearance = false;
            }

            public override void ViewWillLayoutSubviews()
            {
                base.ViewWillLayoutSubviews();
            }

            public void AddContentsButton()
            {
                createContentsButtonIfNotCreated();

                NavigationItem.SetLeftBarButtonItem(new UIBarButtonItem(MainViewControlleriPad.cachedShowBarButtonItem), true);
            }

            public void RemoveContentsButton()
            {
                NavigationItem.SetLeftBarButtonItem(null, true);
            }

            private void activateElement(HighlightStyledImageStringElement element)
            {
                foreach (Section section in Root)
                {
                    foreach (HighlightStyledImageStringElement e in section.Elements.OfType<HighlightStyledImageStringElement>())
                    {
                        e.Active = false;
                    }
                }

                element.Active = true;
            }

            private void setActiveController(UIRootedNavigationController controller)
            {
                if (controller.Root is BaseDialogViewController)
                {
                    (controller.Root as BaseDialogViewController).MenuButtonClicked += (object sender, EventArgs e) =>
                    {
                        ReloadData();

                        ActiveControllerChanged(sender, EventArgs.Empty);
                    };
                }

                ActiveController = controller;

                if (ActiveControllerChanged != null)
                {
                    ActiveControllerChanged(this, EventArgs.Empty);
                }
            }

            private void connect()
            {
                var vehicle = Vehicle.SelectedVehicle;
                var settings = Settings.Instance;

                if (settings.AssumeWifiConnection)
                {
                    vehicle.AttemptConnection();
                }
                else
                {
                    promptForInterfaceCommunicationType();
                }
            }

            private void promptForInterfaceCommunicationType()
            {
                var vehicle = Vehicle.SelectedVehicle;

                // ask if we should connect via WiFi
                var alert = new UIAlertView("Connection Type", "Select the type of connection to establish.", null, "Cancel", "Bluetooth", "WiFi");
                alert.Dismissed += delegate(object sender, UIButtonEventArgs e)
                {
                    if (e.ButtonIndex == 1)
                    {
                        ApplicationData.Instance.PluggableCommunicationMethod = ScanToolCommunicationsMethod.Bluetooth;
                        vehicle.AttemptConnection();
                    }
                    else if (e.ButtonIndex == 2)
                    {
                        ApplicationData.Instance.PluggableCommunicationMethod = ScanToolCommunicationsMethod.WiFi;
                        vehicle.AttemptConnection();
                    }
                    else
                    {
#if !DEBUG_SCREEN
						// need to reset the state back to the correct display
						vehicle.CommunicationClient.ConnectionState = ConnectionStatus.DISCONNECTED;
#endif
                    }
                };
                alert.Show();
            }


            private void showHelp()
            {
                setActiveController(new UIRootedNavigationController(new HelpView(
                    delegate
                    {
                        ReloadData();
                    }
                )));

            }

            #endregion

            public sealed class ConnectUIButton : UIButton
            {
                public ConnectUIButton(IntPtr handle)
                    : base(handle)
                {

                }

                public ConnectUIButton()
                {
                    UIImage obdImg = UIImage.FromBundle("images/connection.png");
                    UIImage obdImgOver = UIImage.FromBundle("images/connection.png");

                    var v = new ObdButton();

                    SetBackgroundImage(obdImg, UIControlState.Normal);
                    SetBackgroundImage(obdImgOver, UIControlState.Highlighted);
                    SetBackgroundImage(v.ConnectedMusicSocialImage, UIControlState.Selected);

                    ContentMode = UIViewContentMode.ScaleAspectFit;
                    Bounds = new CGRect(0,0,v.Width,v.Height);
                }

                public void SetConnectedState(bool connected)
                {
                    Selected = connected;
                }
            }

            #region Events

            public event EventHandler ActiveControllerChanged;

            protected void OnActiveControllerChanged(EventArgs e)
            {
                if (ActiveControllerChanged != null)
                {
                    ActiveControllerChanged(this, e);
                }
            }
            #endregion

            #region MainViewController implementation

			public void SetConnectionState(ConnectionStatus connectionStatus)
			{
				bool connected = connectionStatus != ConnectionStatus.DISCONNECTED;
				oldConnectButtonAction = connected ? "Disconnect" : "Connect";

				if (MainViewControlleriPad.cachedShowBarButtonItem != null)
				{
					MainViewControlleriPad.cachedShowBarButtonItem.SetConnectedState(connected);
				}
			}

            #endregion

            private class HighlightStyledImageStringElement : StyledImageStringElement
            {
                public HighlightStyledImageStringElement(string caption, string imageName, Action tapped)
                    : base(caption, imageName, tapped)
                {
                }

                public HighlightStyledImageStringElement(string caption, UIImage image, Action tapped)
                    : base(caption, image, tapped)
                {
                }

                public bool Active   
                {   
                    set
                    {
                    }
                }
            }

            public class UIRootedNavigationController : UINavigationController
            {
                #region UINavigationController overrides

                public UIRootedNavigationController(UIViewController rootViewController)
                    : base(rootViewController)
                {
                    Root = rootViewController;


                    NavigationBar.Translucent = false;
                    NavigationBar.BarTintColor = TableViewUtilities.PLXLightDarkGreyToolbarColor;
                    NavigationBar.TintColor = TableViewUtilities.PLXAlmostWhite;
                    NavigationBar.TitleTextAttributes = new UIStringAttributes() { ForegroundColor =TableViewUtilities.PLXAlmostWhite};

                }

                public UIViewController Root
                {
                    get;
                    private set;
                }

                #endregion
            }
        }

        static MasterDialogViewController.ConnectUIButton cachedShowBarButtonItem;

        static bool FirstAppearance = true;

        static string oldConnectButtonAction = null;
    }
}
