using UIKit;

namespace WelmeBex.Resources.General
{
	/// <summary>
	/// Loads the images packaged with the app.
	/// </summary>
	public static class ResourcefulImageExtension
	{
		#region Public methods

		/// <summary>
		/// The packaged image with the given file name, drawn with its transparency.
		/// </summary>
		public static UIImage UIImageTransparent(string fileName)
		{
			return UIImage.FromBundle(fileName);
		}

		#endregion
	}
}
