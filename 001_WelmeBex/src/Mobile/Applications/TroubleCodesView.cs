/*
 * Reads diagnostic trouble codes through the scan tool connection, shows them in a table, and
 * walks the user through clearing them. ViewDidLoad either shows codes passed to the constructor
 * or marks a read for ViewDidAppear. ReadData queues ReadDataCore, which goes one of three ways: a
 * module prompt built with CodeModulesOptionsHelper, a status prompt, or a straight call to
 * readTroubleCodes. Every read path ends in displayTroubleCodes, which installs a fresh
 * TroubleCodesTableSource. That source's clear button starts a chain from clearCodesStep0 through
 * clearCodesStep3, which passes one ClearCodeOptions along and ends by showing the codes again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using CoreAnimation;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using WelmeBex.OBD2;
using WelmeBex.OBD2.Enhanced;
using OBD2Connection = WelmeBex.OBD2.OBDIIECUConnection;
using WelmeBex.WebServices;
using UIKit;

using MonoTouch.Dialog;

using WelmeBex.Resources;


using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	public partial class TroubleCodesView : ScanToolConnectionUIViewController
	{
		partial class TroubleCodesTableSource : UITableViewSourceStyled
		{
			/// <summary>
			/// Section indexes for the table. The five code kinds take sections 0 to 4, then come
			/// the additional-info section (5) and the clear-codes button section (6).
			/// </summary>
			const int ConfirmedCodesSectionNumber = 0;
			const int PendingCodesSectionNumber = 1;
			const int PermanentCodesSectionNumber = 2;
			const int HistoricalCodesSectionNumber = 3;
			const int CurrentCodesSectionNumber = 4;

			const int AdditionalInfoSectionNumber = 5;
			const int ClearCodesButtonSectionNumber = 6;

			/// <summary>
			/// The whole group is kept here. The constructor copies its five arrays into the fields
			/// below, and they stay null when the group is null.
			/// </summary>
			WelmeBex.OBD2.TroubleCodeGroup troubleCodes;
			WelmeBex.OBD2.TroubleCode[] confirmedCodes;
			WelmeBex.OBD2.TroubleCode[] pendingCodes;
			WelmeBex.OBD2.TroubleCode[] permanentCodes;
			WelmeBex.OBD2.TroubleCode[] historicalCodes;
			WelmeBex.OBD2.TroubleCode[] currentCodes;

			/// <summary>
			/// Either 0 or 1. The constructor sets it, and no other code shown changes it.
			/// </summary>
			int numAdditionalInfoRows;
			/// <summary>
			/// Each source instance creates its own font, and Dispose releases it.
			/// </summary>
			UIFont noCodesDetectedFont = UIFont.SystemFontOfSize(12f);

			TroubleCodesView parentView;
			Action clearCodesAction;
			bool showClearCodesButton;
			UIButton clearCodesButton;

			WelmeBex.OBD2.ReadCodeOptions readCodeOptions;

			/// <summary>
			/// Caches the code arrays, builds the optional clear button, and decides whether an
			/// additional-info row appears. A null group leaves every array null, so each
			/// Has...Codes property reports false.
			/// </summary>
			public TroubleCodesTableSource(TroubleCodesView parentView, WelmeBex.OBD2.TroubleCodeGroup troubleCodes, Action clearCodesAction, bool showClearCodesButton, WelmeBex.OBD2.ReadCodeOptions readCodeOptions)
				: base()
			{
				this.parentView = parentView;
				this.troubleCodes = troubleCodes;
				if (troubleCodes != null)
				{
					confirmedCodes = troubleCodes.ConfirmedDiagnosticTroubleCodes;
					pendingCodes = troubleCodes.PendingDiagnosticTroubleCodes;
					permanentCodes = troubleCodes.PermanentDiagnosticTroubleCodes;
					historicalCodes = troubleCodes.StoredDiagnosticTroubleCodes;
					currentCodes = troubleCodes.CurrentDiagnosticTroubleCodes;
				}

				this.clearCodesAction = clearCodesAction;
				this.showClearCodesButton = showClearCodesButton;

				// The button is created only on request. Otherwise clearCodesButton stays null.
				if (showClearCodesButton)
				{
					clearCodesButton = UIButton.FromType(UIButtonType.RoundedRect);
					FormatHelper.FormatButton(clearCodesButton);
					// The button is enabled only when an action was given, so its TouchUpInside
					// handler only runs when there is an action to call.
					clearCodesButton.Enabled = clearCodesAction != null;
					clearCodesButton.SetTitle(TroubleCodesView_Strings.ClearCodesButtonTitle, UIControlState.Normal);
					clearCodesButton.AccessibilityHint = TroubleCodesView_Strings.ClearCodesButtonAccessibilityHint;

					//We will handle the thouching up inside.
					clearCodesButton.TouchUpInside += (sender, e) =>
					{
						// This calls the captured constructor parameter, not the field. Both hold
						// the same delegate.
						clearCodesAction();
					};
				}

				this.readCodeOptions = readCodeOptions;

				if (troubleCodes != null)
				{
					// One extra row appears when the group reports warm-up counts or MIL state, or
					// when the options are UDS read options. For example, null options with
					// HasNumWarmUpsOrMILOn false leave the field at its default 0.
					if (troubleCodes.HasNumWarmUpsOrMILOn() || (readCodeOptions != null && readCodeOptions.IsUDSReadCodeOptions))
						numAdditionalInfoRows = 1;
				}
				else
					numAdditionalInfoRows = 0;
			}

			/// <summary>
			/// True only for a non-null, non-empty array. The four properties that follow apply the
			/// same rule to their own arrays, so an empty array counts the same as a missing one.
			/// </summary>
			bool HasConfirmedCodes
			{
				get
				{
					return confirmedCodes != null && confirmedCodes.Length > 0;
				}
			}

			bool HasPendingCodes
			{
				get
				{
					return pendingCodes != null && pendingCodes.Length > 0;
				}
			}

			bool HasPermanentCodes
			{
				get
				{
					return permanentCodes != null && permanentCodes.Length > 0;
				}
			}

			bool HasHistoricalCodes
			{
				get
				{
					return historicalCodes != null && historicalCodes.Length > 0;
				}
			}

			bool HasCurrentCodes
			{
				get
				{
					return currentCodes != null && currentCodes.Length > 0;
				}
			}

			public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
			{
				//Do Nothing as we aren't suppose to select rows in this table view.
			}

			public override void PerformAction(UITableView tableView, Selector action, NSIndexPath indexPath, NSObject sender)
			{
				//Do Nothing as we aren't suppose to select rows in this table view.
			}		

			#region Dispose
														
			/// <summary>
			/// The font is released only on an explicit dispose. Nulling it afterwards keeps a
			/// second Dispose call from disposing it again.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					if (noCodesDetectedFont != null)
					{
						noCodesDetectedFont.Dispose();
						noCodesDetectedFont = null;
					}

				}

				base.Dispose(disposing);
			}			
			#endregion
		}

		partial class CodeModulesOptionsHelper
		{
			/// <summary>
			/// Holds one BooleanElement per option. Selection state is read back from it by
			/// matching element captions, not by keeping references to the elements.
			/// </summary>
			VersionAwareSection section;
			bool showGenericOBD2Option;
			List<IModule> enhancedModules;
			/// <summary>
			/// Set while the section is cleared, so value-change handlers that fire then return
			/// without raising DismissViewController.
			/// </summary>
			bool suspendEvents = false;

			/// <summary>
			/// Converts the EnhancedModule list to an IModule list and chains to the main
			/// constructor. Order and count are kept.
			/// </summary>
			public CodeModulesOptionsHelper(bool includeGenericOBD2, List<EnhancedModule> enhancedModules, string sectionTitle)
				: this(includeGenericOBD2, (from m in enhancedModules
											select (IModule)m).ToList(), sectionTitle)
			{
			}

			/// <summary>
			/// The section is built at once, so IncludeGenericOBD2 and SelectedModules can be read
			/// as soon as the constructor returns.
			/// </summary>
			public CodeModulesOptionsHelper(bool includeGenericOBD2, List<IModule> enhancedModules, string sectionTitle)
			{
				showGenericOBD2Option = includeGenericOBD2;
				this.enhancedModules = enhancedModules;

				create(sectionTitle);
			}

			/// <summary>
			/// True when any switched-on boolean element has the generic OBD2 caption. The match is
			/// by caption text only.
			/// </summary>
			internal bool IncludeGenericOBD2
			{
				get
				{
					return section.Elements.Any(
						el => el is BooleanElement && el.Caption == Localization.GenericOBD2SelectText && ((BooleanElement)el).Value);
				}
			}

			/// <summary>
			/// Keeps the order of enhancedModules. A module is included when any switched-on
			/// element has its DisplayTitle as caption. For example, with modules A, B, C and only
			/// B on, the result is [B]. Two modules with the same title are selected or dropped
			/// together.
			/// </summary>
			internal List<IModule> SelectedModules
			{
				get
				{
					return (from m in enhancedModules
							where section.Elements.Any(el => el is BooleanElement && el.Caption == m.DisplayTitle
								&& ((BooleanElement)el).Value)
							select m).ToList();
				}
			}

			/// <summary>
			/// Element rows are added only when showGenericOBD2Option is true. With false, the
			/// section stays empty, IncludeGenericOBD2 is false, and SelectedModules is empty.
			/// </summary>
			void create(string sectionTitle)
			{
				section = new VersionAwareSection();
				section.Header = sectionTitle;
				section.Footer = Localization.NotSureSelectDefault;

				if (showGenericOBD2Option)
					SelectGenericOBD2();
			}

			/// <summary>
			/// Rebuilds the section with the generic OBD2 element first and switched on, then one
			/// switched-off element per module in list order. Each element gets its change handler.
			/// </summary>
			public void SelectGenericOBD2()
			{
				suspendEvents = true;
				section.Clear();
				suspendEvents = false;

				var selectGenericOBD2 = new BooleanElement(Localization.GenericOBD2SelectText, true);
				selectGenericOBD2.ValueChanged += GenericOBD2BooleanElement_ValueChanged;
				section.Add(selectGenericOBD2);

				foreach (var module in enhancedModules)
				{
					var moduleElement = new BooleanElement(module.DisplayTitle, false);
					moduleElement.ValueChanged += ModuleElement_ValueChanged;
					section.Add(moduleElement);
				}
			}

			/// <summary>
			/// Switches off every boolean element except the sender, then runs the module handler
			/// with null arguments. That handler clears the generic option and raises the dismiss
			/// event.
			/// </summary>
			void SelectAllElement_ValueChanged(object sender, EventArgs e)
			{
				foreach (var element in section)
				{
					BooleanElement booleanElement = element as BooleanElement;
					if (booleanElement != null && !object.ReferenceEquals(booleanElement, sender))
					{
						booleanElement.Value = false;
					}
				}

				ModuleElement_ValueChanged(null, null);
			}

			/// <summary>
			/// Choosing any module unselects generic OBD2, so the two kinds of choice stay
			/// exclusive. It then raises the dismiss event with null args.
			/// </summary>
			void ModuleElement_ValueChanged(object sender, EventArgs e)
			{
				if (suspendEvents)
					return;

				//Check to see if an item has been checked, if so uncheck
				//'Generic OBD2' if its checked.

				new List<Element>(from el in section.Elements
								  where el is BooleanElement && el.Caption == Localization.GenericOBD2SelectText
									  && ((BooleanElement)el).Value == true
								  select el).ForEach(el => ((BooleanElement)el).Value = false);

				// Null args let OnDismissViewController decide cancellation from the element
				// states. Here a module was just switched on, so the result is usually not
				// canceled.
				OnDismissViewController(null);
			}

			/// <summary>
			/// Toggling generic OBD2 raises the dismiss event straight away. If it was switched off
			/// and nothing else is on, that counts as canceled.
			/// </summary>
			void GenericOBD2BooleanElement_ValueChanged(object sender, EventArgs e)
			{
				if (suspendEvents)
					return;

				OnDismissViewController(null);
			}

			void ContinueButton_TouchUpInside(object sender, EventArgs e)
			{
				OnDismissViewController(null);
			}

			/// <summary>
			/// Cancel always reports Canceled = true, whatever the element states are.
			/// </summary>
			void CancelButton_TouchUpInside(object sender, EventArgs e)
			{
				OnDismissViewController(new CanceledEventArgs(true));
			}

			public event EventHandler<CanceledEventArgs> DismissViewController;

			/// <summary>
			/// Explicit args pass their Canceled value through. Null args mean canceled only when
			/// no boolean element is on. For example, if all switches are off, the value is true.
			/// The handler is copied to a local first, so a subscriber removed between the check
			/// and the call can't cause a null invoke.
			/// </summary>
			protected void OnDismissViewController(CanceledEventArgs e)
			{
				var dismissViewController = DismissViewController;
				var canceled = false;

				if (e != null)
				{
					canceled = e.Canceled;
				}
				else
				{
					if (!section.Elements.Any(el => el is BooleanElement && ((BooleanElement)el).Value))
					{
						canceled = true;
					}
				}

				if (dismissViewController != null)
					dismissViewController(this, new CanceledEventArgs(canceled));
			}
		}

		/// <summary>
		/// Right-hand navigation button that opens the menu.
		/// </summary>
		UIBarButtonItem menuButton;

		/// <summary>
		/// Codes handed to the constructor, shown instead of a live read. readTroubleCodes uses
		/// them once and then sets this to null.
		/// </summary>
		WelmeBex.OBD2.TroubleCodeGroup troubleCodesFromReport;
		/// <summary>
		/// One-shot flag. ViewDidAppear clears it before reading, so a later appearance does not
		/// read again unless something sets it back.
		/// </summary>
		bool readDataOnViewDidAppear;

		volatile bool isCheckingForEngineRunning;

		/// <summary>
		/// Preserve keeps this constructor from being removed by the linker. With the default null,
		/// the view reads codes live when it first appears.
		/// </summary>
		[Foundation.Preserve]
		public TroubleCodesView(WelmeBex.OBD2.TroubleCodeGroup troubleCodes = null)
			: base()
		{
			this.troubleCodesFromReport = troubleCodes;
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			EdgesForExtendedLayout = UIRectEdge.None;

			// A title set before the view loads is kept. Only a missing title falls back to the
			// localized default.
			if (this.Title == null)
				this.Title = TroubleCodesView_Strings.ViewTitle; //Trouble Codes

			menuButton = new UIBarButtonItem(Localization.MenuButtonTitle, UIBarButtonItemStyle.Done, HandleMenuButtonClicked);
			this.NavigationItem.RightBarButtonItem = menuButton;

			// Without supplied codes, the read waits for ViewDidAppear. With them, the codes are
			// shown at once and no read is scheduled.
			if (troubleCodesFromReport == null)
				readDataOnViewDidAppear = true;
			else
				displayTroubleCodes(troubleCodesFromReport);
			
			WhenOBDIIConnectionCreated(SetupScanToolCommandsForConnectionCreated);
		}

		public override void ViewDidAppear(bool animated)
		{
			base.ViewDidAppear(animated);
			// Takes the scan-tool lock while the view is visible. ViewWillDisappear releases it.
			onScanToolLockRequired(this);

			// The flag is copied and cleared before use, so this appearance runs at most one read.
			bool runReadData = readDataOnViewDidAppear;
			readDataOnViewDidAppear = false;
			if (runReadData)
			{
				ScanToolConnectionResult result = ScanToolConnectionManager.GetLogicalScanToolConnection();
				if (result.Connection.RequiresUserInvokedConnection)
				{
					// When the connection needs the user to connect first, a warning is shown
					// instead of reading. Its callback does nothing if the connection is no longer
					// active.
					showNotConnectedWarning((a, b) =>
					{
						if (result.Connection.ClosingStatus != ClosingStatus.Active)
							return;

						//Blink the Connect button to let them know what to do if they close the
						//warning.
						connectButton.Blink(BlinkTimes, () =>
						{
							// Sets the read flag again, so the next appearance reads. It reads
							// right away when finishSetupWhenRunInView is set.
							readDataOnViewDidAppear = true;
							if(finishSetupWhenRunInView)
								ReadData();
						});
					});
				}
				else
				{
					ReadData();
				}
			}
		}

		public override void ViewWillDisappear(bool animated)
		{
			base.ViewWillDisappear(animated);
			onScanToolUnlockRequired();
			OBD2Main.ApplicationClosed();
		}

		/// <summary>
		/// Sets the activity message and the status letter width used to size it.
		/// </summary>
		void activityViewStatusUpdater(string message)
		{
			activityView.Message = message;
			activityView.ExpectedStatusLetterWidth = (int)UIAlertViewUtilities.ExpectedIOS7StatusLetterWidthPortrait;
		}

		/// <summary>
		/// Skips the call when a scan is already running. Outside simulation, an engine-running
		/// check is queued ahead of ReadDataCore, so the blocking activity view can show its
		/// message before the read starts.
		/// </summary>
		protected override void ReadData()
		{
			if (isScanning())
				return;

			if (OBD2Main.IsSimulationActive)
			{
				ActionQueue.QueueSynchAction(ReadDataCore);
			}
			else
			{

				//Catch the case if the engine is running...we want the Activity View to handle it.
				ActionQueue.QueueSynchAction(() =>
				{
					if (OBD2Main.IsEngineRunningRequiredForScanToolCommand())
					{
						activityView.Message = Localization.CheckingForEngineRunning;
						activityView.ShowAndBlock();
					}
				});
				
				ActionQueue.QueueSynchAction(ReadDataCore);
			}
		}

		/// <summary>
		/// Picks how codes are read. Enhanced support on a model year above 2012, with the fans/NOx
		/// menu flag, prompts for modules and then statuses. For example, model year 2015 takes
		/// that path, but 2012 falls to the next test. Enhanced support or the options prompt leads
		/// to the J2190 prompt, the UDS/VW module prompt, or a plain read. Anything else is a plain
		/// read.
		/// </summary>
		void ReadDataCore()
		{
			if (!ScanToolConnectionManager.EnsureScanToolConnectionIsActiveWhenReadDataCalled())
				return;

			var connection = ScanToolConnectionManager.GetOBD2Connection();
			ReadCodeOptions options = ConfigData.GetOrCreateReadCodeOptionsAndInitializeTroubleshootingMode(OBD2Main.ClientApplicationIdentifier, connection);

			var useOptionsPrompt = options.UseOptionsPromptDialog;

			if (options.SupportsEnhanced
				&& CachedVehicleData.VehicleGeneralInfo.ModelYear > 2012
				&& OBD2Main.SupportsPromptFansSensorAndCompHarmoniousNoxTrapMenus)
			{
				promptForEnhancedModulesAndStatusesToRead(OBD2Main.CodeModulesAvailableToSupportEnhancedLayer3DataRequests(), true);
				return;
			}
			else if (options.SupportsEnhanced || useOptionsPrompt)
			{
				// The J2190 prompt is queued rather than presented directly, and it skips the
				// status prompt.
				if (options.IsJ2190ESV1 && OBD2Main.SupportsPromptingForHarmoniousPIMenus)
				{
					ActionQueue.QueueSynchAction(() =>
					{
						promptForEnhancedModulesAndStatusesToRead(OBD2Main.CodeModulesAvailableToSupportEnhancedLayer3DataRequests(), false);
					});
					return;
				}

				// The VW KWP2000 path is used when the hardware supports the VW protocol, when an
				// open ED_iABas view is set to continue reading, or when the hardware type is
				// ED_iABas.
				bool vwKWP2000 = CachedVehicleData.ScanToolHardware.SupportsVWProtocol;
				var ediabasUI = FindExistingUIViewController<ED_iABasGUIView>(win =>
					{
						return win is ED_iABasGUIView;
					});
				vwKWP2000 |= ediabasUI != null && ediabasUI.ContinueReading;
				vwKWP2000 |= CachedVehicleData.ScanToolHardware.HardwareType == ScanToolType.ED_iABas;



				// A plain read happens only when the connection has no UDS support and the VW path
				// is not in use.
				if (!connection.SupportsUDS && !vwKWP2000)
				{
					readTroubleCodes(options);
					return;
				}

				//For UDS and VW-KWP2000 we'll prompt for modules to read.
				promptForEnhancedModulesAndStatusesToRead(OBD2Main.CodeModulesAvailableToSupportEnhancedLayer3DataRequests(), false);
			}
			else
			{
				readTroubleCodes(options);
			}
		}

		/// <summary>
		/// The helper opens with generic OBD2 switched on. On accept, a new ReadCodeOptions is
		/// built rather than reusing the caller's options. ModulesToRequest is set only when
		/// generic OBD2 is off, so a generic choice keeps the default module set.
		/// </summary>
		void promptForEnhancedModulesAndStatusesToRead(List<IModule> availableModules, bool promptForStatuses)
		{
			var readCodesHelper = new CodeModulesOptionsHelper(true, availableModules, Localization.AddModulesSectionTitle);
			readCodesHelper.DismissViewController += (sender, e) =>
			{
				if (!e.Canceled)
				{
					var options = new ReadCodeOptions();
					if (!readCodesHelper.IncludeGenericOBD2)
					{
						options.ModulesToRequest = readCodesHelper.SelectedModules;
					}

					if (promptForStatuses)
					{
						promptForEnhancedTroubleCodeStatusesToRead(options);
					}
					else
					{
						readTroubleCodes(options);
					}
				}
			};

			presentViewController(readCodesHelper);
		}

		/// <summary>
		/// Clears the error message, then asks for current or historical codes. On accept, the
		/// module lookup runs as the first step of an ActionQueue.Block, and the selection is
		/// applied in the second step.
		/// </summary>
		void promptForEnhancedTroubleCodeStatusesToRead(ReadCodeOptions options)
		{
			activityView.SetErrorMessage("");

			var currentTroubleCodes = TroubleCodes_Strings.CurrentTroubleCodes;
			var historicalTroubleCodes = TroubleCodes_Strings.HistoricalTroubleCodes;

			var customTroubleCodesOptions = new List<string>
			{
				currentTroubleCodes,
				historicalTroubleCodes
			};

			var optionsChooser = new MultipleOptionChooser<string>(customTroubleCodesOptions);
			optionsChooser.DismissViewController += (sender, e) =>
			{
				if (!e.Canceled)
				{
					ActionQueue.Block<List<WelmeBex.OBD2.IModule>>(block =>
					{
						var enhancedModules = OBD2Main.GetAvailableCodeModulesAndInitializeTroubleshootingMode();
						block(enhancedModules);
					}, enhancedModules =>
					{

						var optionSelected1 = optionsChooser.SelectedOption == currentTroubleCodes;
						var optionSelected2 = optionsChooser.SelectedOption == historicalTroubleCodes;
						// Status prompting counts as supported only when the extended delegate
						// exists and returns a function for EnhancedMAT2Features.
						var supportsPromptingforStatuses = OBD2Main.GetExtendedScanToolFunctionDelegate != null
								&& OBD2Main.GetExtendedScanToolFunctionDelegate(ExtendedScanToolFunction.EnhancedMAT2Features) != null;

						if (supportsPromptingforStatuses)
						{
							OBD2Main.EnableEnhancedMAT2Features(enhancedModules, options.IsUDSReadCodeOptions, optionSelected1, optionSelected2);
						}
						else if (!optionSelected1 && !optionSelected2)
						{
							options.SupportsEnhancedMAT2 = false;
						}

						readTroubleCodes(options);
					});
				}
			};

			presentViewController(optionsChooser);
		}

		/// <summary>
		/// A supplied report wins over a live read. It is shown through the queue and then set to
		/// null, so the next call reads from the scan tool.
		/// </summary>
		void readTroubleCodes(ReadCodeOptions options)
		{
			WelmeBex.OBD2.TroubleCodeGroup troubleCodes = null;

			if (troubleCodesFromReport != null)
			{
				troubleCodes = troubleCodesFromReport;

				ActionQueue.QueueSynchAction(() =>
				{
					setTabBarBadgeValue(troubleCodes);
					displayTroubleCodes(troubleCodes);
				});

				troubleCodesFromReport = null;
				return;
			}

			// The code-type chooser is used when the scan tool function reports OBD2 IPT support,
			// an ED_iABas view continues reading, the hardware is ED_iABas, or the options support
			// ESV. Any one of these is enough.
			var supportsOBD2IPT = OBD2Main.ScanToolFunctionDelegate != null
				&& OBD2Main.ScanToolFunctionDelegate(ScanToolFunction.SupportsOBD2IPT);
			var ediabasUI = FindExistingUIViewController<ED_iABasGUIView>(win =>
				{
					return win is ED_iABasGUIView;
				});

			supportsOBD2IPT = supportsOBD2IPT || (ediabasUI != null && ediabasUI.ContinueReading);
			supportsOBD2IPT = supportsOBD2IPT || CachedVehicleData.ScanToolHardware.HardwareType == ScanToolType.ED_iABas;
			supportsOBD2IPT = supportsOBD2IPT || options.SupportsESV;
			bool displayDialog = false;

			if (supportsOBD2IPT)
			{
				//Display an dialog screen (Have the list of code types the user can select from (Stored/Pending/Permanent)
				var currentOption = "current";
				var historicalOption = "historical";

				// The list always starts with the current and historical options. Permanent codes
				// and the two engine-run options are added only under their conditions.
				var customTroubleCodesOptions = new List<string> { currentOption, historicalOption };

				if (OBD2Main.WronglyAssumedSupportForPermanentCodes)
					customTroubleCodesOptions.Add(TroubleCodes_Strings.PermanentTroubleCodes);

				if (options.SupportsRTL && OBD2Main.IsOBD2EngineRunningCommandSupported())
				{
					customTroubleCodesOptions.Add(TroubleCodes_Strings.OneEngineRunOrMore);
					customTroubleCodesOptions.Add(TroubleCodes_Strings.NoEngineRunsSinceCodesCleared);
				}

				var optionsChooser = new MultipleOptionChooser<string>(customTroubleCodesOptions);
				optionsChooser.DismissViewController += (sender, e) =>
				{
					if (!e.Canceled)
					{
						// Current codes are on when current is the single selection or appears in
						// the multi-selection list.
						options.SetCurrrentCodesValue(optionsChooser.SelectedOption == currentOption
							|| (optionsChooser.SelectedOptions != null && optionsChooser.SelectedOptions.Contains(currentOption)));

						// Historical codes are also turned on when the permanent option is chosen.
						// For example, selecting only Permanent sets historical to true and
						// current to false.
						options.SetHistortoricalCodesValue(optionsChooser.SelectedOption == historicalOption
							|| (optionsChooser.SelectedOptions != null && (optionsChooser.SelectedOptions.Contains(historicalOption)
								|| optionsChooser.SelectedOptions.Contains(TroubleCodes_Strings.PermanentTroubleCodes))));

						activityView.Message = TroubleCodesView_Strings.MonitoringProgramMessageAfterSelection;

						ProgressHandle progressBar = null;
						if (options.SupportsRTL && OBD2Main.IsOBD2EngineRunningCommandSupported())
						{
							var oneEngineRunOrMore = optionsChooser.SelectedOptions != null && optionsChooser.SelectedOptions.Contains(TroubleCodes_Strings.OneEngineRunOrMore);
							var noEngineRunsSinceCodesClearedOption = optionsChooser.SelectedOptions != null && optionsChooser.SelectedOptions.Contains(TroubleCodes_Strings.NoEngineRunsSinceCodesCleared);

							// Choosing both engine-run options turns RTL off. Choosing one sets
							// inactive codes to true or false. Choosing neither changes nothing.
							if (oneEngineRunOrMore && noEngineRunsSinceCodesClearedOption)
							{
								//Both options are checked.
								options.SupportsRTL = false;
							}
							else if (oneEngineRunOrMore)
							{
								options.SetInactiveCodesValue(true);
							}
							else if (noEngineRunsSinceCodesClearedOption)
							{
								options.SetInactiveCodesValue(false);
								// The progress span is ECMShutOffIdleCodeCounter seconds. For
								// example, a counter of 30 gives new TimeSpan(0, 0, 30).
								progressBar = ActionQueue.AddProgressAction(0.0f,
									new TimeSpan(0, 0, CachedVehicleData.ECMShutOffIdleCodeCounter));
							}
						}

						ActionQueue.Block<WelmeBex.OBD2.TroubleCodeGroup>(display =>
							{
								// The read runs as the first step of ActionQueue.Block. The second
								// step disposes any progress bar, updates the badge, and shows the
								// codes.
								display(ScanToolFactory.ScanTool.ReadTroubleCodes(options));
							}, readCodes =>
							{
								if (progressBar != null)
									progressBar.Dispose();

								setTabBarBadgeValue(readCodes);
								displayTroubleCodes(readCodes, options);
							});
					}
				};

				// With the chooser shown, the read happens only in its handler. The early return
				// below stops the direct read from also running.
				displayDialog = true;
				presentViewController(optionsChooser);
			}
			else
			{
				//Old logic, make it backward compatible
				options.SetCurrrentCodesValue(true);//Current
			}

			if (displayDialog)
				return;

			ProgressHandle progressBar2 = null;
			// On the direct path with RTL support, the read asks for no engine runs since the
			// codes were cleared, with both monitoring-program flags set, and shows a progress bar
			// for the idle-counter duration.
			if (options.SupportsRTL && OBD2Main.IsOBD2EngineRunningCommandSupported())
			{
				options.SetInactiveCodesValue(false);//No engine runs since codes cleared
				options.SetMonitoringProgramsStateValue(true, true);
				progressBar2 = ActionQueue.AddProgressAction(0.0f,
									new TimeSpan(0, 0, CachedVehicleData.ECMShutOffIdleCodeCounter));
			}

			ActionQueue.Block<WelmeBex.OBD2.TroubleCodeGroup>(display =>
				{
					display(ScanToolFactory.ScanTool.ReadTroubleCodes(options));
				}, readCodes =>
				{
					if (progressBar2 != null)
						progressBar2.Dispose();

					setTabBarBadgeValue(readCodes);
					displayTroubleCodes(readCodes, options);
				});
		}

		/// <summary>
		/// The badge shows the count of confirmed codes only. A null group gives 0, and a group
		/// with 3 confirmed codes gives 3.
		/// </summary>
		void setTabBarBadgeValue(WelmeBex.OBD2.TroubleCodeGroup troubleCodes)
		{
			setTabBarBadgeValue(troubleCodes != null ? troubleCodes.ConfirmedDiagnosticTroubleCodes.Length : 0);
		}

		/// <summary>
		/// Replaces the table source each time instead of updating it. The clear button is shown
		/// only when there is no error message and the group is not null.
		/// </summary>
		void displayTroubleCodes(WelmeBex.OBD2.TroubleCodeGroup troubleCodes, WelmeBex.OBD2.ReadCodeOptions readCodeOptions = null)
		{
			activityView.Hide();
			TableView.Source = new TroubleCodesTableSource(this, troubleCodes,
				clearCodesStep0, string.IsNullOrEmpty(activityView.ErrorMessage)
				&& troubleCodes != null,
				readCodeOptions);

			TableView.ReloadData();
		}

		/// <summary>
		/// Works out on the queue whether historical codes can be cleared: J8150 support or an
		/// extended ClearHistoricalCodes function. True goes to the module check, false goes
		/// straight to step 1 with no options.
		/// </summary>
		void clearCodesStep0()
		{
			ActionQueue.Block<bool>(display =>
			   {
				   OBD2Connection connection = ScanToolConnectionManager.GetOBD2Connection();
				   var isJ8150 = connection.SupportsClearingHistoricalJ8150Codes();

				   var canClearHistoricalCodes = isJ8150;

				   canClearHistoricalCodes |= OBD2Main.GetExtendedScanToolFunctionDelegate != null
							 && OBD2Main.GetExtendedScanToolFunctionDelegate(ExtendedScanToolFunction.ClearHistoricalCodes) != null;

				   display(canClearHistoricalCodes);
			   }, canClearHistoricalCodes =>
				{
					if (canClearHistoricalCodes)
					{
						clearCodesStep0b();
					}
					else
					{
						clearCodesStep1(null);
					}
				});
		}

		/// <summary>
		/// A module list is fetched only for KWP2000 hardware with a ClearJ8150Codes function.
		/// Otherwise the null result sends the flow to step 1 with default options.
		/// </summary>
		void clearCodesStep0b()
		{
			ActionQueue.Block<List<IModule>>(block =>
			{
				if (CachedVehicleData.ScanToolHardware.ProtocolType == ScanToolProtocol.KWP2000
						&& OBD2Main.GetExtendedScanToolFunctionDelegate != null
						&& OBD2Main.GetExtendedScanToolFunctionDelegate(ExtendedScanToolFunction.ClearJ8150Codes) != null)
				{
					var modules = OBD2Main.GetCodeModulesSupportedCodeClearOptions();
					block(modules);
				}
				else
				{
					block(null);
				}
			}, modules =>
				{
					if (modules != null)
					{
						promptForEnhancedModulesToClear(modules);
					}
					else
					{

						clearCodesStep1(null);
					}
				});
		}
		/// <summary>
		/// Mirrors the read-codes module prompt. PromptForOptions is false so step 1 skips its
		/// chooser. ModulesToClear is set only when generic OBD2 is off.
		/// </summary>
		void promptForEnhancedModulesToClear(List<IModule> availableModules)
		{
			var clearCodesHelper = new CodeModulesOptionsHelper(true, availableModules, Localization.AddModulesSectionTitle);
			clearCodesHelper.DismissViewController += (sender, e) =>
			{
				if (!e.Canceled)
				{
					var options = new ClearCodeOptions();
					options.PromptForOptions = false;
					if (!clearCodesHelper.IncludeGenericOBD2)
					{
						options.ModulesToClear = clearCodesHelper.SelectedModules;
					}

					clearCodesStep1(options);
				}
			};

			presentViewController(clearCodesHelper);
		}
		/// <summary>
		/// Builds or completes the clear options, then either asks whether to clear historical
		/// codes or goes straight to step 2. isJ8150 is worked out only when options are built
		/// here, so options from the module prompt keep it false.
		/// </summary>
		void clearCodesStep1(ClearCodeOptions clearCodeOptions)
		{
			bool isJ8150 = false;

			//default to true
			bool clearHistoricalCodes = true;

			if (clearCodeOptions == null)
			{
				OBD2Connection connection = ScanToolConnectionManager.GetOBD2Connection();
				// The connection may return null options. In that case a plain instance without
				// prompting is used.
				clearCodeOptions = connection.CreateClearCodeOptions();
				if (clearCodeOptions == null)
				{
					//Default to the simple case (only applies to Bluetooth, Simulation or WiFi VPI
					clearCodeOptions = new ClearCodeOptions();
					clearCodeOptions.PromptForOptions = false;
				}

				//Fine tune the options
				isJ8150 = connection.SupportsClearingHistoricalJ8150Codes();

				// J8150 connections enable both all-module and single-module clearing under that
				// fixed all-modules name.
				if (isJ8150)
				{
					clearCodeOptions.AllModulesEnabled = true;
					clearCodeOptions.AllModulesName = "AP";
					clearCodeOptions.OneModuleEnabled = true;
				}
			}

			if (clearCodeOptions.PromptForOptions)
			{
				List<string> options;

				// The chooser is shown only for non-J8150 connections whose extended delegate
				// offers ClearHistoricalCodes. Otherwise the code below keeps the default of
				// clearing historical codes.
				if (!isJ8150)
				{
					//If this is J8150 don't prompt for it.
					var supportsClearHistoricalCodes = OBD2Main.GetExtendedScanToolFunctionDelegate != null
						   && OBD2Main.GetExtendedScanToolFunctionDelegate(ExtendedScanToolFunction.ClearHistoricalCodes) != null;

					if (supportsClearHistoricalCodes)
					{
						//Do we want to clear the historical codes or just the current codes...
						options = new List<string>(new string[]{ClearCodeOptions.None_Option,
						ClearCodeOptions.ClearCurrentCodes_Option, ClearCodeOptions.ClearHistoricalCodes_Option});

						var chooser = new MultipleOptionChooser<string>(options);
						chooser.DismissViewController += (sender, e) =>
						   {
							   // Historical sets clearing to true, None cancels, and any other
							   // choice, including current, sets it to false.
							   if (chooser.SelectedOption == ClearCodeOptions.ClearHistoricalCodes_Option)
							   {
								   clearHistoricalCodes = true;
							   }
							   else if (chooser.SelectedOption == ClearCodeOptions.None_Option)
							   {
								   e.Canceled = true;
							   }
							   else
							   {
								   clearHistoricalCodes = false;
							   }

							   // The badge is reset from troubleCodesFromReport after this check,
							   // whether or not the user canceled.
							   if (!e.Canceled)
							   {
								   clearCodeOptions.ClearHistoricalCodes = clearHistoricalCodes;
								   var progressBar = ActionQueue.AddProgressAction(0, 5); //5 Seconds
								   clearCodesStep2(clearCodeOptions);
							   }

							   //if the user canceled.
							   setTabBarBadgeValue(troubleCodesFromReport);
						   };
						presentViewController(chooser);
						
						// The return stops the code below from running step 2 a second time. Step
						// 2 runs only from the chooser handler.
						return;
					}
				}
			}

			// Reached when there is no chooser: the historical flag keeps its default of true.
			clearCodeOptions.ClearHistoricalCodes = clearHistoricalCodes;
			clearCodesStep2(clearCodeOptions);
		}

		/// <summary>
		/// Step 3 runs through completedAction, which adds a five-second progress action and skips
		/// step 3 only when the error message equals NandNvolnotInPlaceMessage. Whether historical
		/// codes are cleared decides if an engine check comes first.
		/// </summary>
		void clearCodesStep2(ClearCodeOptions clearCodeOptions)
		{
			BlockingActivityView(false);

			Action completedAction = () =>
			{
				var progressBar = ActionQueue.AddProgressAction(0, 5);

				if (activityView.ErrorMessage == null ||
						(activityView.ErrorMessage != null && activityView.ErrorMessage != Localization.NandNvolnotInPlaceMessage))
				{

					clearCodesStep3(clearCodeOptions);
				}
			};

			if ((CachedVehicleData.ScanToolHardware.SupportsVWProtocol
					|| CachedVehicleData.ScanToolHardware.HardwareType == ScanToolType.ED_iABas))
			{
				// On VW or ED_iABas hardware, a None selection or an empty module list runs
				// completedAction straight away without the engine check.
				if (clearCodeOptions != null
					&& (ClearCodeOptions.None_Option == clearCodeOptions.SelectedOption
						|| (clearCodeOptions.ModulesToClear != null && clearCodeOptions.ModulesToClear.Count == 0)))
				{
					if(completedAction != null)
						completedAction();
					return;
				}
			}

			if (clearCodeOptions != null && clearCodeOptions.ClearHistoricalCodes)
			{
				//Check to see if the engine is running...if so prompt the user before
				//clearing the codes, because the engine needs to be off to clear codes.
				ActionQueue.Block<bool>(block =>
				{
					activityView.Message = Localization.CheckingForEngineRunning;
					activityView.ShowAndBlock();
					// When commands may run with the engine on, the check reports false without
					// asking the vehicle.
					if (OBD2Connection.CanPerformScanToolCommandsWhileEngineRunning)
					{
						block(false);
					}
					else
					{
						block(OBD2Main.IsEngineRunningCommandSupported() && OBD2Main.IsEngineRunning());
					}
				}, engineRunning =>
					{
						if (engineRunning)
						{
							// With the engine running, a warning dialog is queued instead of
							// clearing.
							ActionQueue.QueueSynchAction(() =>
							{
								var warningDialog = new WarningDialog();

								// Setting completedAction to null changes the variable captured by
								// these lambdas, so step 3 does not run through it later. The
								// second warning is then shown.
								Action showNextWarning = delegate()
								{
									completedAction = null;
									UnsafeWarningView(TroubleCodesView_Strings.ClearHistoricalCodesWarnOBD2Body);
								};

								// USB replaces the placeholder, with its trailing space, with a
								// fixed name. Bluetooth uses the peripheral name when there is
								// one, or else the display name. Other connection types get no
								// warning button.
								if (CachedVehicleData.ScanToolHardware.ConnectionType == ScanToolConnectionType.USB)
								{
									warningDialog.AddWarningButtonWithDismissAction(Localization.OkButtonTitle,
										TroubleCodesView_Strings.ClearHistoricalCodesWarnBody.Replace("{device connection name} ", "BL-II "), showNextWarning);
								}
								else if (CachedVehicleData.ScanToolHardware.ConnectionType == ScanToolConnectionType.Bluetooth)
								{
									var device = GetExistingPeripheralDevice();
									// For this device type, OK does not dismiss the dialog itself.
									// A response handler checks the pressed button's text before
									// showing the next warning.
									if (OBD2Session.IsBtusBluetoothDeviceSelected)
									{
										warningDialog.AddWarningButton(Localization.OkButtonTitle,
										   TroubleCodesView_Strings.ClearHistoricalCodesWarnBody.Replace("{device connection name}", device != null ? device.Name : GetBluetoothDisplayName(false)));
										warningDialog.WarningResponse += (a, b) =>
														{
															if (b.ButtonTextPressed == Localization.OkButtonTitle)
																showNextWarning();
														};
									}
									else
									{
										warningDialog.AddWarningButtonWithDismissAction(Localization.OkButtonTitle,
										   TroubleCodesView_Strings.ClearHistoricalCodesWarnBody.Replace("{device connection name}", device != null ? device.Name : GetBluetoothDisplayName(false)), showNextWarning);
									}
								}

								// Any response clears the error and status messages and hides the
								// activity view.
								warningDialog.WarningResponse += (sender, e) =>
								{
									if (activityView.ErrorMessage != null)
										activityView.ErrorMessage = String.Empty;

									if (activityView.Message != null)
										activityView.Message = String.Empty;

									activityView.Hide();
								};
								warningDialog.Display();
							});
						}
						else
						{
							// With the engine off, clearing goes ahead after a five-second
							// progress action is added.
							var progressBar = ActionQueue.AddProgressAction(0, 5);
							if(completedAction != null)
								completedAction();
						}
					});
			}
			else if(completedAction != null)
			{
				// When historical codes are not being cleared, no engine check is done and step 3
				// runs directly.
				completedAction();
			}
		}

		/// <summary>
		/// First creates a 50-unit progress action and hands its handle on. The nested block then
		/// clears and reads the codes, and the result text decides which outcome is shown.
		/// </summary>
		void clearCodesStep3(ClearCodeOptions clearCodeOptions)
		{
			ActionQueue.Block<ProgressHandle>(block =>
			{
				var progressBar = ActionQueue.AddProgressAction(0.0f, 50);
				block(progressBar);
			}, progressBar =>
				{
					ActionQueue.Block<TroubleCodeGroup>(display =>
						{
							if (clearCodeOptions == null || !clearCodeOptions.ClearHistoricalCodes)
							{
								// For a current-only clear, the default options are used and the
								// read is given the display callback.
								var codeGroup = ScanToolFactory.ScanTool.ReadTroubleCodes(ReadCodeOptions.Default, display);
							}
							else
							{
								// For a historical clear, new options set to clear J1979 current
								// codes are updated for the clear-codes item before reading.
								var options = new ReadCodeOptions();
								options.DefaultToClearingJ1979CurrentCodes();

								//Clear all codes.
								options.UpdateConfigBasedOnTroubleCodeItemSelected(TroubleCodeItem.ClearCodes);

								var codeGroup = ScanToolFactory.ScanTool.ReadTroubleCodes(options);

								display(codeGroup);
							}
						}, troubleCodeGroup =>
					  {
						  progressBar.CancelOperation();
						  // A null group is treated as the scan-tool-unavailable text, so the text
						  // checks below still have a string to test.
						  var text = troubleCodeGroup == null ? ScanToolUnavailable : troubleCodeGroup.Processed_ScanToolResponse;

						  // Any response containing "CLEARED", including the partial-success
						  // forms, is reported to the review manager.
						  if (text.Contains("CLEARED"))
							  AppReviewManager.CodesCleared();

						  // An exact cleared reply adds a new ScanToolCommand to the stored list,
						  // saves it, and shows the returned group.
						  if (text.Equals(HEXReply.CLEARED))
						  {
							  var scanToolCommands = PersistentStorageManager.LoadScanToolCommands() == null ? new List<ScanToolCommand>() : PersistentStorageManager.LoadScanToolCommands();
							  scanToolCommands.Add(new ScanToolCommand("03", ""));
							  PersistentStorageManager.SaveScanToolCommands(scanToolCommands);

							  displayTroubleCodes(troubleCodeGroup);
						  }
						  else if (text.Contains(HEXReply.CLEARED_WITH_NONFATAL_NSES) || (text.Contains(ScanToolOutputConstants.CLEARED_WITH_ERRORS)))
						  {
							  var scanToolCommands = PersistentStorageManager.LoadScanToolCommands() == null ? new List<ScanToolCommand>() : PersistentStorageManager.LoadScanToolCommands();
							  scanToolCommands.Add(new ScanToolCommand("03", ""));
							  PersistentStorageManager.SaveScanToolCommands(scanToolCommands);

							  var blockingMsg = TroubleCodesView_Strings.NonfatalNSEsFoundMessage + troubleCodeGroup.Processed_ScanToolResponse;
							  UnsafeWarningView(blockingMsg, delegate()
							  {
								  activityView.Hide();
								  activityView.ErrorMessage = "";
								  displayTroubleCodes(troubleCodeGroup);
								  setTabBarBadgeValue(troubleCodeGroup);
							  });
							  activityView.SetErrorMessage("*");
						  }
						  else
						  {
							  // Any other reply shows the part after the last separator, or the
							  // whole text when there is no separator.
							  var messageArray = text.Split(ScanToolOutputConstants.CLEARED_WITH_NONFATAL_NSES);
							  string nrcMessage = messageArray.Last();
							  UnsafeWarningView(TroubleCodesView_Strings.NonfatalNSEsFoundMessage + nrcMessage);
						  }
					  });
				});
		}

		#region Event handlers

		/// <summary>
		/// Opens the menu from the navigation bar button.
		/// </summary>
		void HandleMenuButtonClicked(object sender, EventArgs e)
		{
			showMenu();
		}

		#endregion
	}
}
