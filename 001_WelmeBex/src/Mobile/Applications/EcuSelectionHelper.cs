using System;
using System.Collections.Generic;
using System.Linq;
using WelmeBex.OBD2;
using System.Runtime.CompilerServices;
using WelmeBex.Utilities;
using System.Threading;
using WelmeBex.Resources;
using UIKit;

#if __IOS__
using UIKit;
#endif

namespace WelmeBex.Mobile.Applications
{
    internal class EcuSelectionHelper
    {
        ManualResetEvent mutex;
        SelectedECUEventArgs selectedEcuEventArgs;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EcuSelectionHelper(SelectedECUEventArgs eventArgs)
        {
            selectedEcuEventArgs = eventArgs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowSelectorAndWaitForResult(Func<UIViewController> getViewControllerToShowIn, Func<UIView> getViewToShowIn)
        {
            mutex = new ManualResetEvent(false);
            var ecuOptions = new List<EcuOption>();
            foreach (var option in selectedEcuEventArgs.AvailableEcus)
            {
                ecuOptions.Add(new EcuOption(this, option));
            }
            var actionSheet = new UIActionSheet(AppResources.SelectEcuAddressTitle);
            EcuId lastItemTag = selectedEcuEventArgs.AvailableEcus.Last();
            var handlers = ecuOptions.Select(option => (Action)option.Handler).ToList();
            var index = 0;
            foreach (var ecuId in selectedEcuEventArgs.AvailableEcus)
            {
                actionSheet.AddButton(ecuId.ToString(), handlers[index++]);
            }
            actionSheet.AddButton(AppResources.AutoDetectButton, () =>
            {
                selectedEcuEventArgs.SelectedEcu = EcuId.Unknown;
                signalMutex();
            });
            actionSheet.AddButton(AppResources.CancelButton, () =>
            {
                selectedEcuEventArgs.SelectedEcu = EcuId.Unknown;
                signalMutex();
            });

			if (actionSheet.ButtonCount == 1)
            {
                selectedEcuEventArgs.SelectedEcu = EcuId.Unknown;
                return;
            }
            GCD.RunOnMainThread(() =>
            {
                actionSheet.DismissWithClickedButtonIndex(selectedEcuEventArgs.AvailableEcus.Count() + 1, true);
                actionSheet.ShowInView(getViewToShowIn());
            });
            mutex.WaitOne();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void signalMutex()
        {
            mutex.Set();

        }

        private class EcuOption
        {
            public EcuOption(EcuSelectionHelper parent, EcuId ecuId)
            {
                this.parent = parent;
                this.ecuId = ecuId;
            }
            EcuSelectionHelper parent;
            EcuId ecuId;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Handler()
            {
                parent.selectedEcuEventArgs.SelectedEcu = ecuId;
                parent.signalMutex();
            }
        }
    }
}
