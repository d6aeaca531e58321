/*
 * Table cell that shows one dashboard's preview and its Copied, Linked or NotCopiedOrLinked
 * selection, and lets the user change that selection. InitializeCell stores the
 * DashboardInformationAndSelectedState it is given, rebuilds the preview from the bundled
 * dashboard and paints the cell. Every button action goes through CellTouchedAction, which either
 * switches the default vehicle or steps the state through setSelectedState, then repaints with
 * updateViewForState. The state is read and written on that stored object. The transition rule in
 * setSelectedState lets Copied or Linked fall back only to NotCopiedOrLinked, while
 * NotCopiedOrLinked accepts any request.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Foundation;
using UIKit;
using WelmeBex.Utilities.VehicleManagement;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications {
    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Generated Code")]
    [Register("DashboardSelectorRow")]
    public class DashboardSelectorRow : UITableViewCell {
        #region Object Definition

        /// <summary>
        /// Starting state the table source gives a dashboard that is neither IsLinked nor Copied.
        /// </summary>
        internal const DashboardSelectorSelectionStates DefaultState = DashboardSelectorSelectionStates.NotCopiedOrLinked;
		/// <summary>
		/// Model behind the preview shown in this cell; disposed and replaced on each binding that
		/// has a bundled file, and disposed again in Dispose.
		/// </summary>
		private DashboardPage dashboardPage;
        /// <summary>
        /// View built from dashboardPage and inserted into ContentView; removed on each rebind so a
        /// reused cell does not stack previews.
        /// </summary>
        private UIView dashboardPageView;

        /// <summary>
        /// Dashboard and selection state this cell is bound to; the actions and repaint dereference
        /// it, so InitializeCell must run before any button is handled.
        /// </summary>
        private DashboardInformationAndSelectedState dashboardInformationAndSelectedState;

        #endregion

        #region Data

        public static readonly float PreferredHeight;
        /// <summary>
        /// The table view registers the row nib under this identifier, not under Key.
        /// </summary>
        public static readonly string CellReuseIdentifier = "DashboardSelectorCell";
        public static readonly NSString Key = new NSString("DashboardSelectorRow");
        public const float DashboardAspectRatio = 0.5625f;

        /// <summary>
        /// Static, so one instance is shared by every row; see Dispose.
        /// </summary>
        public static UINib Nib;

        #endregion

		#region Lifecycle

		static DashboardSelectorRow()
		{
			PreferredHeight = 200.0f;
		}

		/// <summary>
		/// Constructor the runtime uses when the cell is created from the registered nib; the
		/// outlets are connected from the nib, not here.
		/// </summary>
		protected DashboardSelectorRow(IntPtr handle) : base(handle)
		{
		}

		public override void LayoutSubviews()
		{
			base.LayoutSubviews();
		}

		#endregion

		#region Actions

		/// <summary>
		/// The status button asks for Copied, the same request as the copy button, because
		/// CellTouchedAction defaults to Copied.
		/// </summary>
		[Action("copiedOrLinkedButton_TouchUpInside:")]
		private void copiedOrLinkedButton_TouchUpInside(NSObject sender) 
		{
            CellTouchedAction();
		}

		[Action("copyButton_TouchUpInside:")]
		private void copyButton_TouchUpInside(NSObject sender) 
		{
            CellTouchedAction();
		}

		[Action("linkButton_TouchUpInside:")]
		private void linkButton_TouchUpInside(NSObject sender) 
		{
            // The only action that asks for Linked; it passes the same vehicle check and
            // setSelectedState rules as the copy path.
            CellTouchedAction(DashboardSelectorSelectionStates.Linked);
		}
		#endregion

		#region Entry Point

		internal void InitializeCell(DashboardInformationAndSelectedState dashboardInformationAndSelectedState)
		{
			// Linked semantic definition dashboards are forced to Linked, overwriting any incoming
			// state, and return before the preview and border handling below.
			if (dashboardInformationAndSelectedState.DashboardInformation.IsLinkedSemanticDefinitionDashboard)
			{
					//Update UI State For Linked Dashboard And Move On
					dashboardInformationAndSelectedState.State = DashboardSelectorSelectionStates.Linked;
					this.dashboardInformationAndSelectedState = dashboardInformationAndSelectedState;
					updateViewForState();
					return;
			}

			//Setup For Next Assignment
            this.dashboardInformationAndSelectedState = dashboardInformationAndSelectedState;

			// Cells are reused by the table view, so the preview and page from the previous
			// binding are removed and disposed before a new one is built.
			if (dashboardPageView != null)
			{
			    dashboardPageView.RemoveFromSuperview();
			}

            if (dashboardPage != null)
            {
                dashboardPage.Dispose();
                dashboardPage = null;
		    }

            // A new preview is built only when the dashboard has a bundled file path.
            if (dashboardInformationAndSelectedState.DashboardInformation.BundledDashboardFilePath() != null)
            {
                //Find the Dashboard Page in the Bundle
                dashboardPage = WelmeBexUIUtilities.Current.BuildDashboardPageUsingJsonText(dashboardInformationAndSelectedState.DashboardInformation.BundledDashboardFilePath(), WelmeBexUIUtilities.NormalFileLoadingOption);
                dashboardPageView = WelmeBexUIUtilities.Current.BuildDashboardPageGraphicalView(dashboardPage, UIScreen.MainScreen.Bounds);

				// Index 2 places the preview above the first two ContentView subviews and below
				// any later ones in drawing order.
				ContentView.InsertSubview(dashboardPageView, 2);
			}

			// Border layers from earlier painting are cleared from the cell's own layer before the
			// state is repainted.
			WelmeBexUIUtilities.Current.RemoveExistingYellowBorderLayers(this.Layer.Sublayers);

            //Fix what the state should be
			setSelectedState(dashboardInformationAndSelectedState.State);
			updateViewForState();
		}

		protected override void Dispose(bool disposing)
		{
			// Nib is static, so the first row disposed releases it for all rows, and later rows
			// find it null.
			if (Nib != null)
			{
			    Nib.Dispose();
                Nib = null;
			}

		    if (dashboardPage != null)
            {
                dashboardPage.Dispose();
                dashboardPage = null;
            }

			// Forces a full collection on every cell disposal, before the base class releases the
			// native cell.
			GC.Collect();

			base.Dispose(disposing);
		}
		
		#endregion
		#region Action Helper

		/// <summary>
		/// From Copied or Linked, only a NotCopiedOrLinked request changes the state, and any other
		/// request leaves it as it was; from NotCopiedOrLinked the request is taken as is. A value
		/// matching none of the three cases is left unchanged. Example: Linked with a Copied
		/// request stays Linked.
		/// </summary>
		private void setSelectedState(DashboardSelectorSelectionStates newState)
		{
			switch (dashboardInformationAndSelectedState.State)
			{
				case DashboardSelectorSelectionStates.Copied:
					dashboardInformationAndSelectedState.State = (newState == DashboardSelectorSelectionStates.NotCopiedOrLinked) ?
                                               DashboardSelectorSelectionStates.NotCopiedOrLinked : DashboardSelectorSelectionStates.Copied;
					break;
				case DashboardSelectorSelectionStates.Linked:
					dashboardInformationAndSelectedState.State = (newState == DashboardSelectorSelectionStates.NotCopiedOrLinked) ?
                                               DashboardSelectorSelectionStates.NotCopiedOrLinked : DashboardSelectorSelectionStates.Linked;
					break;
				case DashboardSelectorSelectionStates.NotCopiedOrLinked:
                    dashboardInformationAndSelectedState.State = newState;
                    break;
			}
		}

        /// <summary>
        /// At most one visible change happens per tap: the vehicle switch, or the first of up to
        /// three setSelectedState attempts that alters the state. Each attempt starts from the
        /// state the previous one left, and a repaint happens only when the state differs from the
        /// value on entry.
        /// </summary>
        internal void CellTouchedAction(DashboardSelectorSelectionStates requestedState = DashboardSelectorSelectionStates.Copied)
        {
            // The sound plays on every tap, including taps that end up changing nothing.
            WelmeBexUIUtilities.Current.PlaySound(WelmeBexUIUtilities.SoundBleepUpTone, 1020);

			//Look to see if the vehicle will be switching
			if (OBDLinkAdapter.MainAdapter != null)
			{
				Vehicle defaultVehicle = VehicleManager.DefaultVehicle;
				// A not-yet-selected dashboard for another vehicle is not toggled by this tap.
				// Instead the default vehicle is switched, the cell is repainted with its
				// unchanged state and a confirmation is shown. The check is skipped when there is
				// no main adapter.
				if (dashboardInformationAndSelectedState.State == DashboardSelectorSelectionStates.NotCopiedOrLinked && dashboardInformationAndSelectedState.DashboardInformation.VehicleId != defaultVehicle.UniqueId)
				{
					Vehicle selectedVehicle = VehicleManager.FindVehicleWithId(dashboardInformationAndSelectedState.DashboardInformation.VehicleId);

					VehicleManager.DefaultVehicle = selectedVehicle;
					updateViewForState();
					WelmeBexUIUtilities.Current.ShowMainViewConfirmationWindow("Switch Vehicles Status", "You have selected a dashboard that is for a different vehicle, so your Selected Dashboard has been updated to reflect this.");
					return;
				}
			}

			// Saved so that each attempt below is judged against the state on entry, not against
			// the previous attempt's result.
			DashboardSelectorSelectionStates initialDashboardState = dashboardInformationAndSelectedState.State;

            // XOR toggles the requested flag (Copied, or Linked from the link button). From
            // NotCopiedOrLinked this requests that state; from it, the state with the flag
            // removed, and setSelectedState accepts only NotCopiedOrLinked.
            setSelectedState(dashboardInformationAndSelectedState.State ^ requestedState);
            if (dashboardInformationAndSelectedState.State != initialDashboardState)
            {
				updateViewForState();
				return;
            }

            // Reached only when the first request left the state unchanged; the state is then
            // retried with the Linked flag toggled.
            setSelectedState(dashboardInformationAndSelectedState.State ^ DashboardSelectorSelectionStates.Linked);
            if (dashboardInformationAndSelectedState.State != initialDashboardState)
            {
				updateViewForState();
				return;
            }

            // Last attempt, toggling by NotCopiedOrLinked; if this also leaves the state
            // unchanged, no repaint happens.
            setSelectedState(dashboardInformationAndSelectedState.State ^ DashboardSelectorSelectionStates.NotCopiedOrLinked);
            if (dashboardInformationAndSelectedState.State != initialDashboardState)
            {
				updateViewForState();
            }
        }

		private void updateViewForState()
		{
			// Copied is tested before Linked, so a value carrying both flags is drawn as Copied.
			if (dashboardInformationAndSelectedState.State.HasFlag(DashboardSelectorSelectionStates.Copied))
			{
			    String buttonTitle = "       COPIED";
                copiedOrLinkedButton.SetTitle(buttonTitle, UIControlState.Normal);

				UIImage copiedImage = WelmeBexUIUtilities.Current.ApplyColorAndSaturationImageProcessingToUIImage(UIImage.FromBundle("Checkmark_Icon.png"), 0.0f, new CoreImage.CIColor(UIColor.Red), 2f);
                UIColor copiedColor = WelmeBexUIUtilities.Current.ConvertHexToiOSColor(WelmeBexUIUtilities.GreenButtonBackgroundColor);

                copiedOrLinkedButton.SetImage(copiedImage, UIControlState.Normal);
                copiedOrLinkedButton.Enabled = true;

                ContentView.BackgroundColor = copiedColor;
                copiedOrLinkedButton.BackgroundColor = copiedColor;
			}
			else if (dashboardInformationAndSelectedState.State.HasFlag(DashboardSelectorSelectionStates.Linked))
			{
			    String buttonTitle = "       LINKED";
                copiedOrLinkedButton.SetTitle(buttonTitle, UIControlState.Normal);

				UIImage linkedImage = WelmeBexUIUtilities.Current.ApplyColorAndSaturationImageProcessingToUIImage(UIImage.FromBundle("Checkmark_Icon.png"), 0.0f, new CoreImage.CIColor(UIColor.Red), 2f);
                UIColor linkedColor = WelmeBexUIUtilities.Current.ConvertHexToiOSColor(WelmeBexUIUtilities.BlueButtonBackgroundColor);

                copiedOrLinkedButton.SetImage(linkedImage, UIControlState.Normal);
                copiedOrLinkedButton.Enabled = true;

                ContentView.BackgroundColor = linkedColor;
                copiedOrLinkedButton.BackgroundColor = linkedColor;
			} else
			{
				copiedOrLinkedButton.SetTitle(String.Empty, UIControlState.Normal);

				UIImage regularImage = WelmeBexUIUtilities.Current.ApplyColorAndSaturationImageProcessingToUIImage(UIImage.FromBundle("Checkmark_Icon.png"), 0.0f, new CoreImage.CIColor(UIColor.White), 0.8f);
				UIColor regularColor = WelmeBexUIUtilities.Current.ConvertHexToiOSColor(WelmeBexUIUtilities.GrayButtonBackgroundColor);

                copiedOrLinkedButton.SetImage(regularImage, UIControlState.Normal);
                copiedOrLinkedButton.Enabled = true;

                ContentView.BackgroundColor = regularColor;
                copiedOrLinkedButton.BackgroundColor = regularColor;
			}

			// Whichever branch ran, the content view ends up white and only the button keeps the
			// state colour. For example, Linked leaves the button on the BlueButtonBackgroundColor
			// value over a white cell.
			UIColor currentColor = ContentView.BackgroundColor;
			ContentView.BackgroundColor = UIColor.White;
			copiedOrLinkedButton.BackgroundColor = currentColor;
		}

		#endregion

		#region Outlets

		[Outlet]
		private UIButton copiedOrLinkedButton { get; set; }

		[Outlet]
		private UIButton copyButton { get; set; }

		[Outlet]
		private UIButton linkButton { get; set; }

		[Outlet]
		private NSLayoutConstraint linkButtonWidthConstraint { get; set; }

		[Outlet]
		private UILabel statusLabel { get; set; }

		/// <summary>
		/// Each outlet is disposed only if set and is then cleared, so a second run disposes
		/// nothing.
		/// </summary>
		private void ReleaseDesignerOutlets()
		{
			if (copiedOrLinkedButton != null)
			{
				copiedOrLinkedButton.Dispose();
				copiedOrLinkedButton = null;
			}

			if (copyButton != null)
			{
				copyButton.Dispose();
				copyButton = null;
			}

			if (linkButton != null)
			{
				linkButton.Dispose();
				linkButton = null;
			}

			if (linkButtonWidthConstraint != null)
			{
				linkButtonWidthConstraint.Dispose();
				linkButtonWidthConstraint = null;
			}

			if (statusLabel != null)
			{
				statusLabel.Dispose();
				statusLabel = null;
			}
		}

		#endregion
	}
}
