/*
 * A view whose labels can all be laid out to one frame, each wrapping onto as many lines as it
 * needs.
 */
using System.Linq;

using UIKit;
using CoreGraphics;

namespace WelmeBex.Mobile.Applications
{
    public class UIFooterView : UIView
    {
        public UIFooterView(CGRect frame) : base(frame) {
        }

        public void SetLabelFrame(CGRect parentFrame) {
            foreach (var label in Subviews.OfType<UILabel>()) {
                label.Lines = 0;
                label.Frame = parentFrame;
            }
        }
    }
}
