using System;
using System.Globalization;
using System.Linq;
using CoreGraphics;
using MonoTouch.Dialog;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	public static partial class UIHelper
	{
		#region Numbers

		/// <summary>
		/// The number in a value's text, the characters that are no part of a number removed (e.g. "120 km/h" gives
		/// 120); 0 when none is left.
		/// </summary>
		internal static double RemoveAndCastToDouble(object value)
		{
			string text = new string(Convert.ToString(value, CultureInfo.InvariantCulture).Where(c => char.IsDigit(c) || c == '.' || c == '-' || c == 'E' || c == 'e').ToArray());
			double number;
			return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 0;
		}

		/// <summary>
		/// The number the entry holds (see <see cref="RemoveAndCastToDouble"/>).
		/// </summary>
		internal static double FetchValue(this EntryElement entry)
		{
			return RemoveAndCastToDouble(entry.Value);
		}

		#endregion

		#region Views

		/// <summary>
		/// The standard left margin of content in a frame: 20 points in wide frames, else 16.
		/// </summary>
		internal static float StandardLeftMarginLengthFromFrame(CGRect frame)
		{
			return frame.Width >= 414 ? 20 : 16;
		}

		/// <summary>
		/// A button of a toolbar's menu, at the place and of the width, that runs the action once the touch is
		/// handled (after the menu has closed).
		/// </summary>
		internal static UIButton CreateToolBarButton(float x, float y, float width, string title, Action action)
		{
			UIButton button = new UIButton(new CGRect(x, y, width, 44));
			button.SetTitle(title, UIControlState.Normal);
			button.TouchUpInside += (sender, e) => button.BeginInvokeOnMainThread(action);
			return button;
		}

		#endregion

		#region Prompts and progress

		/// <summary>
		/// Asks the question with No and Yes; Yes runs the action.
		/// </summary>
		internal static void PromptForYesNo(string message, Action yesAction)
		{
			UIAlertController alert = UIAlertController.Create(null, message, UIAlertControllerStyle.Alert);
			alert.AddAction(UIAlertAction.Create("No", UIAlertActionStyle.Cancel, null));
			alert.AddAction(UIAlertAction.Create("Yes", UIAlertActionStyle.Default, action => yesAction()));
			UIViewController top = UIApplication.SharedApplication.KeyWindow.RootViewController;
			while (top.PresentedViewController != null)
				top = top.PresentedViewController;
			top.PresentViewController(alert, true, null);
		}

		/// <summary>
		/// Shows the text in the progress display of the handle, over the view.
		/// </summary>
		internal static void ShowSynchronousActionProgressViewWithText(UIView view, string text, ref ProgressHandle progressHandle)
		{
			progressHandle.ShowStatus(text);
		}

		/// <summary>
		/// Takes the handle's progress display off the screen and forgets the handle.
		/// </summary>
		internal static void RemoveActionProgressViewWithHandle(ref ProgressHandle progressHandle)
		{
			progressHandle.Dispose();
			progressHandle = null;
		}

		#endregion
	}
}
