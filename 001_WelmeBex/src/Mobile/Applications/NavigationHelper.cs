/*
 * Keeps one view controller per page and shows it on the navigation stack. Initialize must be
 * called first: it stores the navigation and main controllers and creates the cache, seeded with
 * the main page. NavigateToViewController returns a cached controller, or creates and caches one
 * on first use, so later visits reuse the same instance. A page with no case throws. Each push is
 * followed by a license check.
 */
using System;
using System.Collections.Generic;
using UIKit;
using WelmeBex.Resources;

namespace WelmeBex.Mobile.Applications
{
	internal class NavigationHelper
	{
		#region Private Fields

		private Dictionary<DorsaRioPage, UIViewController> viewControllerDictionary;
		private UINavigationController navigationController;
		private UIViewController mainViewController;

		#endregion

		#region Singleton

		/// <summary>
		/// Created on first access of Instance.
		/// </summary>
		private static NavigationHelper instance;

		internal static NavigationHelper Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new NavigationHelper();
				}

				return instance;
			}
		}

		private NavigationHelper()
		{
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Calling this again replaces the cache, so each page is created anew on its next visit.
		/// </summary>
		internal void Initialize(UINavigationController navigationController, UIViewController mainViewController)
		{
			this.navigationController = navigationController;
			this.mainViewController = mainViewController;

			viewControllerDictionary = new Dictionary<DorsaRioPage, UIViewController>();

			viewControllerDictionary.Add(DorsaRioPage.Main, mainViewController);
		}

		internal void NavigateToViewController(DorsaRioPage page)
		{
			UIViewController vc;

			if (!viewControllerDictionary.TryGetValue(page, out vc))
			{
				switch(page)
				{
					case DorsaRioPage.Help:
						vc = new HelpView();
						viewControllerDictionary.Add(DorsaRioPage.Help, vc);
						break;

					case DorsaRioPage.LiveData:
						vc = new PIDGridView();
						viewControllerDictionary.Add(DorsaRioPage.LiveData, vc);
						break;

					case DorsaRioPage.FaultCodes:
						vc = new TroubleCodesView();
						viewControllerDictionary.Add(DorsaRioPage.FaultCodes, vc);
						break;

					case DorsaRioPage.ClearCodes:
						// The trouble codes screen reads the codes and clears them with its Clear Codes button.
						vc = new TroubleCodesView { Title = Localizer.S("Clear Fault Codes") };
						viewControllerDictionary.Add(DorsaRioPage.ClearCodes, vc);
						break;

					case DorsaRioPage.FreezeFrame:
						vc = new FreezeFrameView { Title = Localizer.S("Freeze Frame") };
						viewControllerDictionary.Add(DorsaRioPage.FreezeFrame, vc);
						break;

					case DorsaRioPage.PlotControl:
						vc = new Logs.GraphingController();
						viewControllerDictionary.Add(DorsaRioPage.PlotControl, vc);
						break;

					case DorsaRioPage.MonitorStatus:
						vc = new MonitorTests();
						viewControllerDictionary.Add(DorsaRioPage.MonitorStatus, vc);
						break;

					case DorsaRioPage.DemonDevice:
						vc = new DemonDevice();
						viewControllerDictionary.Add(DorsaRioPage.DemonDevice, vc);
						break;

					case DorsaRioPage.DriveRecord:
						vc = new DriveRecord();
						viewControllerDictionary.Add(DorsaRioPage.DriveRecord, vc);
						break;

					case DorsaRioPage.DemonSim:
						vc = new DemonSim();                              
						viewControllerDictionary.Add(DorsaRioPage.DemonSim, vc);
						break;

					default:
						break;
				}
			}

			// Null here means the page is neither cached nor handled by a case above; the main
			// page comes only from Initialize.
			if (vc == null)
			{
				throw new Exception("Navigating - View controller not found in application cache.");
			}

			checkForLicenseAndPushViewController(vc);
		}

		/// <summary>
		/// The page is pushed without animation first. If the license has not been accepted, the
		/// agreement is then presented modally over it, with the requested page already on the
		/// stack.
		/// </summary>
		private void checkForLicenseAndPushViewController(UIViewController viewController)
		{

			bool animated = false;
			pushViewController(viewController, animated);

			if (!LicenseHelper.DidAcceptLicenseAgreement)
				navigationController.PresentViewController(new LicenseAgreementView(true), true, null);
		}

		private void pushViewController(UIViewController viewController, bool animated)
		{
			// Appends to the existing stack rather than pushing; a cached controller already in
			// the stack is returned to instead of being added again.
			if (navigationController.ViewControllers != null && Array.IndexOf(navigationController.ViewControllers, viewController) >= 0)
			{
				navigationController.PopToViewController(viewController, animated);
				return;
			}

			// With Main and Help on the stack, index is 2, and the new array holds Main, Help and
			// then the new page.
			int index = navigationController.ViewControllers == null ? 0 : navigationController.ViewControllers.Length;

			UIViewController[] newViewControllers = new UIViewController[index + 1];

			navigationController.ViewControllers.CopyTo(newViewControllers, 0);

			newViewControllers[index] = viewController;

			navigationController.SetViewControllers(newViewControllers, animated);
		}

		/// <summary>
		/// Leaves only the main controller on the stack. The cache keeps the others, so later
		/// navigation reuses those instances.
		/// </summary>
		internal void CleanupViewControllers()
		{
			navigationController.SetViewControllers(new UIViewController[] { mainViewController }, false);
		}

		#endregion
	}
}
