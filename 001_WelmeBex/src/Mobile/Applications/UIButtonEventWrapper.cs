/*
 * Wraps a button's TouchUpInside so the given handler runs at most once per wrapper: the first
 * touch drops the subscription, then calls the handler.
 */
using System;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    public class UIButtonEventWrapper
    {
        readonly UIButton button;
        readonly EventHandler touchUpInsideEventHandler;

        UIButtonEventWrapper(UIButton button, EventHandler touchUpInsideEventHandler)
        {
            this.button = button;
            this.touchUpInsideEventHandler = touchUpInsideEventHandler;
            button.TouchUpInside += Button_TouchUpInside;
        }

        void Button_TouchUpInside(object sender, EventArgs e)
        {
            // Unsubscribing before invoking means a touch raised during the handler no longer
            // reaches it.
            UnsubscribeEvent();
            touchUpInsideEventHandler?.Invoke(sender, e);
        }

        public void UnsubscribeEvent()
        {
            button.TouchUpInside -= Button_TouchUpInside;
        }
    }
}
