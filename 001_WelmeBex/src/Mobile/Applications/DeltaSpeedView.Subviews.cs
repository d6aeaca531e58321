using System;
using CoreAnimation;
using CoreGraphics;
using UIKit;
using WelmeBex.OBD2;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	public partial class DeltaSpeedView
	{
		private const string BTN_TITLE_START_RUN = "Start Run";
		private static readonly nfloat TitleLabelHeight = 40;
		private static readonly nfloat KeyValueResultsRowHeight = 30;

		private readonly UINavigationController navigationController;
		private readonly UILabel titleLabel = new UILabel();
		private readonly UIView resultsBorderView = new UIView();
		private readonly UILabel resultsView1Key1 = newLabel("Last Time:");
		private readonly UILabel resultsView1Value1 = newLabel("0.00");
		private readonly UILabel resultsView1Key2 = newLabel("Current Time:");
		private readonly UILabel resultsView1Value2 = newLabel("0.00");
		private readonly UILabel resultsView2Key1 = newLabel("Fastest Time:");
		private readonly UILabel resultsView2Value1 = newLabel("0.00");
		private readonly UIView uneditedView;
		private UIButton stopRunButton;
		private string currentRunSessionId;
		private bool disposed;

		/// <summary>
		/// The panel in frame, shown in the navigation controller: the configuration's speeds, the quarter-mile,
		/// start and edit buttons and the times table's, the status, and the speed and times of the runs (the last and
		/// the fastest between runs).
		/// </summary>
		public DeltaSpeedView(CGRect frame, UINavigationController navigationController)
			: base(frame)
		{
			this.navigationController = navigationController;
			Settings = IOSSettings.Current;
			MainWindowMenu = new MainWindowMenu(navigationController);
			BackgroundView = new UIView(Bounds) { BackgroundColor = Colors.MainBackground };
			uneditedView = new UIView(Bounds);
			RunWindowCanvas = new UIView(Bounds);
			AddSubviews(BackgroundView, RunWindowCanvas);
			statusLabel = new UILabel { TextColor = Colors.White, TextAlignment = UITextAlignment.Center };
			AddSubview(statusLabel);
			startRunButton = newButton(BTN_TITLE_START_RUN, Colors.BlueBackground);
			EditButton = newButton("Edit", Colors.OrangeBackground);
			QuarterMileViewButton = newButton("1/4 Mile", Colors.OrangeBackground);
			AddSubviews(QuarterMileViewButton, startRunButton, EditButton, MainWindowMenu.AccelerationTimesButton);

			Enable();
			StatusLabelFontSize = 18;
			CreateStatusLabel((DeltaSpeedTimer)TimeSpanTimer);
			CreateTitleLabel();
			CreateResultsViews();
			CreateButtons();
			loadLastAndFastestTimes();
			updateRowFrames();
			UpdateUIFrames();
		}

		/// <summary>
		/// The timer of the runs.
		/// </summary>
		protected TimeSpanTimer TimeSpanTimer { get; private set; }

		/// <summary>
		/// The settings of the timers.
		/// </summary>
		protected IOSSettings Settings { get; }

		/// <summary>
		/// The unit system speeds are shown in.
		/// </summary>
		protected UnitSystem UnitSystem
		{
			get { return PreferencesHelper.DisplayUnitSystem; }
		}

		/// <summary>
		/// The menu of the window: the times table's button shows beside the panel's buttons.
		/// </summary>
		protected MainWindowMenu MainWindowMenu { get; }

		/// <summary>
		/// The background.
		/// </summary>
		protected UIView BackgroundView { get; }

		/// <summary>
		/// The canvas of a run's window, which a run animates.
		/// </summary>
		protected UIView RunWindowCanvas { get; }

		/// <summary>
		/// Opens the editor of the speeds.
		/// </summary>
		protected UIButton EditButton { get; }

		/// <summary>
		/// Goes back to the quarter-mile panel.
		/// </summary>
		protected UIButton QuarterMileViewButton { get; }

		/// <summary>
		/// Starts a run.
		/// </summary>
		protected UIButton StartRunButton
		{
			get { return startRunButton; }
		}

		/// <summary>
		/// Ends a run: the button over the start button from the start of a run until it is tapped.
		/// </summary>
		protected UIButton StopRunButton
		{
			get
			{
				if (stopRunButton == null)
				{
					stopRunButton = newButton("Stop", Colors.OrangeBackground);
					// Taken away once the stop handler (which asks for the button) has reset the panel.
					stopRunButton.TouchUpInside += (sender, e) => BeginInvokeOnMainThread(stopRunButton.RemoveFromSuperview);
				}
				if (stopRunButton.Superview == null)
					AddSubview(stopRunButton);
				return stopRunButton;
			}
		}

		private static UILabel newLabel(string text)
		{
			return new UILabel { Text = text, TextColor = UIColor.Black };
		}

		private static UIButton newButton(string title, UIColor color)
		{
			UIButton button = new UIButton(UIButtonType.RoundedRect) { BackgroundColor = color };
			button.SetTitle(title, UIControlState.Normal);
			button.SetTitleColor(UIColor.White, UIControlState.Normal);
			return button;
		}

		/// <summary>
		/// The border of the run's window, which shows while a run is on.
		/// </summary>
		private CALayer createRunWindowAnimationLayer()
		{
			return new CALayer { Frame = RunWindowCanvas.Bounds, BorderColor = Colors.YellowBackground.CGColor, BorderWidth = 3, CornerRadius = 5 };
		}

		/// <summary>
		/// The mask that fades the layer out towards its top and bottom.
		/// </summary>
		private CALayer createVerticalGradientMask(CALayer layer)
		{
			return new CAGradientLayer { Frame = layer.Frame, Colors = new[] { UIColor.Clear.CGColor, UIColor.Black.CGColor, UIColor.Clear.CGColor } };
		}

		/// <summary>
		/// Shows a screen over the navigation controller.
		/// </summary>
		private void PresentViewController(UIViewController viewController, bool animated, Action completion)
		{
			navigationController.PresentViewController(viewController, animated, completion);
		}
	}
}
