using System;
using System.IO;
using MonoTouch.Dialog;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Chooses a file of one kind (its extension) in a folder: one row per file there, with the image the factory
	/// gives its kind, and, when new files are allowed, a name for a new file (Save) and whether only its owner may
	/// read it. Choosing a file or Save raises <see cref="BaseDialogViewController.ViewClosing"/> with
	/// <see cref="ViewClosingEventArgs.Result"/> true and the file in <see cref="SelectedFile"/>; Cancel raises it with
	/// Result false. The one who presented it dismisses it.
	/// </summary>
	public class ManagedFileSelectorDialogViewController<T> : BaseDialogViewController where T : BasicFileTypeImageFactory, new()
	{
		private readonly string extension;
		private readonly string directory;
		private readonly EntryElement nameElement;

		/// <summary>
		/// Chooses a file to save, new or existing, in the app's Documents folder.
		/// </summary>
		public ManagedFileSelectorDialogViewController(string title, string extension)
			: this(title, extension, WelmeBex.Utilities.ApplicationPaths.ApplicationDataPath, true, new T())
		{
		}

		/// <summary>
		/// Chooses a file of the folder; with <paramref name="allowsNewFile"/>, also a new one.
		/// </summary>
		public ManagedFileSelectorDialogViewController(string title, string extension, string directory, bool allowsNewFile, T imageFactory)
		{
			this.extension = extension;
			this.directory = directory;
			Title = title;
			Root = new RootElement(title);
			if (allowsNewFile)
			{
				this.nameElement = new StyledEntryElement("File Name", "(e.g. MyPids)", string.Empty);
				BooleanElement ownerOnly = new BooleanElement("Only I Can Read It", GlobalSettings.OwnerOnlyFiles);
				ownerOnly.ValueChanged += (sender, e) =>
				{
					EventHandler<ConfidentialityOptionsChangedEventArgs> handler = ConfidentialityOptionsChanged;
					if (handler != null)
						handler(this, new ConfidentialityOptionsChangedEventArgs(ownerOnly.Value));
				};
				Root.Add(new Section("New File") { this.nameElement, ownerOnly });
			}
			Section files = new Section("Files");
			foreach (string file in IOUtilities.GetFilteredFileList(directory, new[] { extension }, true))
			{
				string chosen = file;
				files.Add(new StyledImageStringElement(Path.GetFileName(file), imageFactory.GetImage(file), () => close(chosen)));
			}
			Root.Add(files);
		}

		/// <summary>
		/// Raised when the user changes the confidentiality of the files saved.
		/// </summary>
		public event EventHandler<ConfidentialityOptionsChangedEventArgs> ConfidentialityOptionsChanged;

		/// <summary>
		/// Whether Cancel asks first.
		/// </summary>
		public bool ConfirmsCancel { get; set; }

		/// <summary>
		/// The file chosen (its full path); null until one is.
		/// </summary>
		public string SelectedFile { get; private set; }

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			NavigationItem.SetLeftBarButtonItem(new UIBarButtonItem(StyledStringElement.CANCEL_TEXT, UIBarButtonItemStyle.Plain, HandleCancelClicked), false);
			if (this.nameElement != null)
				NavigationItem.SetRightBarButtonItem(new UIBarButtonItem(StyledStringElement.SAVE_TEXT, UIBarButtonItemStyle.Plain, HandleSaveClicked), false);
		}

		private void HandleSaveClicked(object sender, EventArgs e)
		{
			string name = (this.nameElement.Value ?? string.Empty).Trim();
			if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
			{
				IOSUtilities.DisplayMessageBox(Title, "Enter a file name without / or other characters a file name cannot have.", true);
				return;
			}
			close(Path.Combine(this.directory, name.EndsWith(this.extension, StringComparison.OrdinalIgnoreCase) ? name : name + this.extension));
		}

		private void HandleCancelClicked(object sender, EventArgs e)
		{
			if (!ConfirmsCancel)
			{
				close(null);
				return;
			}
			UIAlertController confirm = UIAlertController.Create(Title, "Are you sure you want to cancel?", UIAlertControllerStyle.Alert);
			confirm.AddAction(UIAlertAction.Create("No", UIAlertActionStyle.Cancel, null));
			confirm.AddAction(UIAlertAction.Create("Yes", UIAlertActionStyle.Default, action => close(null)));
			PresentViewController(confirm, true, null);
		}

		private void close(string file)
		{
			SelectedFile = file;
			OnViewClosing(new ViewClosingEventArgs { Result = file != null });
		}
	}

	/// <summary>
	/// The image of a file's kind, by its extension.
	/// </summary>
	public class BasicFileTypeImageFactory
	{
		/// <summary>
		/// The image of the file's kind: "FileTypes/" and its extension (e.g. "FileTypes/csv").
		/// </summary>
		public virtual UIImage GetImage(string file)
		{
			return ImageLoader.LoadUiImage("FileTypes/" + Path.GetExtension(file).TrimStart('.').ToLowerInvariant());
		}
	}
}
