using System;

using UIKit;
using Foundation;
using CoreGraphics;
using WelmeBex.Mobile.Resources;
using WelmeBex.Utilities;

using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Very simple file chooser.  Only accepts file paths, displays only file names 
	/// </summary>
	public class SimpleFileChooser
	{
		VersionAwareSection section;
		RadioGroup radioGroup;
		String[] files;
		public SimpleFileChooser (string[] files)
		{
			this.files = files;
			create ();
		}

		/// <summary>
		/// Throws when the index is past the end; a negative index is not checked here.
		/// </summary>
		public string SelectedFile {
			get {
				int fileIndex = radioGroup.Selected;

				if (fileIndex >= files.Length)
					throw new InvalidOperationException ("User has not selected a file while calling SimpleFileChooser.SelectedFile");
				return files [fileIndex];
			}
		}

		/// <summary>
		/// Shows the file names over parent; closed is called when the list closes.
		/// </summary>
		public void Show(UIViewController parent, bool animated, ViewClosingEventHandler closed)
		{
			ChooserDialogViewController.Show(parent, new RootElement(RS.MapsOverlayView_ChooseLogToDisplay_Title, radioGroup) { section }, animated, closed);
		}

		void create ()
		{
			section = new VersionAwareSection(RS.MapsOverlayView_ChooseLogToDisplay);

			//add the elements to the section
			for (int i = 0; i < files.Length; i++) {
				var element = new RadioElement (System.IO.Path.GetFileName (files [i]));
				section.Add (element);
			}

			// Defaults to the last file; an empty list gives -1, meaning none selected.
			this.radioGroup = new RadioGroup (files.Length - 1);
		}
	}
}
