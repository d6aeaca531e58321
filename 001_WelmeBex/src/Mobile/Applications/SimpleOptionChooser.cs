/*
 * Presents a list of strings as MonoTouch.Dialog radio rows in one section, optionally under a
 * bold header, through ChooserDialogViewController. After the list closes, SelectedOption and
 * SelectedOptionIndex read back the radio group's current index, where -1 means nothing was
 * chosen.
 */
using System;
using CoreGraphics;
using Foundation;
using WelmeBex.Mobile.Resources;
using UIKit;

using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Very simple option chooser.  Displays the given options as a list of radio choices
	/// </summary>
	public class SimpleOptionChooser
	{
		Section section;
		RadioGroup radioGroup;
		String[] options;
		string sectionTitle;
		string dialogTitle;
		string initialSelectedOption;

		/// <summary>
		/// selectedOption preselects the option equal to it under invariant-culture comparison; if
		/// it appears twice, the later one wins, because the loop does not stop at a match.
		/// </summary>
		public SimpleOptionChooser (string[] options, string sectionTitle = null, string dialogTitle = null, string selectedOption = null)
		{
			this.options = options;
			this.sectionTitle = sectionTitle;
			this.dialogTitle = dialogTitle;
			this.initialSelectedOption = selectedOption;
			create ();
		}

		public string SelectedOption {
			get {
				// A negative index means nothing was chosen and returns null instead of throwing.
				if (radioGroup.Selected < 0) {
					return null;
				}

				int optionIndex = radioGroup.Selected;

				if (optionIndex >= options.Length)
					throw new InvalidOperationException ("User has not selected a file while calling SimpleFileChooser.SelectedFile");
				return options [optionIndex];
			}
		}

		public int SelectedOptionIndex { get { return radioGroup.Selected; } }

		/// <summary>
		/// Shows the options over parent; closed is called when the list closes.
		/// </summary>
		public void Show(UIViewController parent, bool animated, ViewClosingEventHandler closed)
		{
			ChooserDialogViewController.Show(parent, new RootElement(dialogTitle, radioGroup) { section }, animated, closed);
		}

		void create ()
		{
			this.section = new Section ();

			if (!string.IsNullOrEmpty (sectionTitle)) {
				var v = new HeaderView (sectionTitle);

				v.Label.Font = UIFont.BoldSystemFontOfSize (UIFont.LabelFontSize * .8f);
				v.ShowBottomLine = true;
				// Header height is one line of the bold font plus the top padding on both sides.
				v.Frame = new CGRect (0, 0, 0, v.Label.Font.LineHeight + v.TopLabelPadding * 2);

				this.section.HeaderView = v;
			}			

			int selectedIndex = -1;

			//add the elements to the section
			for (int i = 0; i < options.Length; i++) {
				var element = new RadioElement (options [i]);

				if (!string.IsNullOrEmpty (initialSelectedOption)
				    && string.Compare (initialSelectedOption, options [i], StringComparison.InvariantCulture ) == 0)
					selectedIndex = i;
				section.Add (element);
			}

			// Stays -1 when no initial option was given or none matched.
			this.radioGroup = new RadioGroup (selectedIndex);
		}
	}
}
