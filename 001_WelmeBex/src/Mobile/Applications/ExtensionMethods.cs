using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using WelmeBex.Utilities;
using System.Runtime.CompilerServices;
using WelmeBex.Resources;
using System.Runtime.CompilerServices;
using UIKit;
#if __IOS__
using UIKit;
using Foundation;
#elif __ANDROID__
using Android.App;
using WelmeBex.Graphing.Implementation;
#else
using System.Windows;
using ApplicationInformation = WelmeBex.OBD2.Information;
#endif

namespace WelmeBex.Mobile.Applications
{
    internal static partial class ExtensionMethods
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void PresentViewControllerDelayed(this UIViewController presentingController,
            UIViewController controllerToPresent, bool animated)
        {
            var presentingDelayable = new UIDelayViewControllerPresenter(presentingController,
                controllerToPresent, animated);
            presentingDelayable.PresentViewController();
        }
    }

	internal class UIDelayViewControllerPresenter
	{
		UIViewController presentingController, controllerToPreset;
		bool animated;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UIDelayViewControllerPresenter(UIViewController presentingController, UIViewController controllerToPreset, bool animated)
		{
			this.presentingController = presentingController;
			this.controllerToPreset = controllerToPreset;
			this.animated = animated;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PresentViewController()
		{
			presentingController.DismissViewController(false, present);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        void present()
		{
			GCD.PerformActionAfterDelay(100, delgate => presentingController.PresentViewController(controllerToPreset, animated, null));
		}
	}
}
