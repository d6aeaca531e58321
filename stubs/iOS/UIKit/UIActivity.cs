// Stand-in of iOS's UIKit.UIActivity (host): an app's own action of the share sheet.
namespace UIKit
{
	/// <summary>
	/// An action that the app adds to the share sheet (<see cref="UIActivityViewController"/>).
	/// </summary>
	public class UIActivity : Foundation.NSObject
	{
		/// <summary>
		/// The action's name in the sheet.
		/// </summary>
		public virtual string Title
		{
			get { return null; }
		}

		/// <summary>
		/// The action's icon in the sheet.
		/// </summary>
		public virtual UIImage Image
		{
			get { return null; }
		}

		/// <summary>
		/// Whether the action can act on the items; the sheet lists only those that can (by default none).
		/// </summary>
		public virtual bool CanPerform(Foundation.NSObject[] activityItems)
		{
			return false;
		}

		/// <summary>
		/// Does the action; the sheet stays until the action calls <see cref="Finished"/>.
		/// </summary>
		public virtual void Perform()
		{
		}

		/// <summary>
		/// The sheet the action was chosen in, until the action has finished.
		/// </summary>
		internal UIActivityViewController Sheet { get; set; }

		/// <summary>
		/// Tells the sheet that the action has finished (activityDidFinish:): the sheet closes.
		/// </summary>
		public void Finished(bool completed)
		{
			UIActivityViewController sheet = Sheet;
			Sheet = null;
			if (sheet != null)
			{
				sheet.DismissViewController(true, null);
			}
		}
	}
}
