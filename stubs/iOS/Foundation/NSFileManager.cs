// Stand-in of iOS's Foundation.NSFileManager (host): iCloud's ubiquity container is the folder ~/.welmebex-ios/iCloud, there while the user is signed in to iCloud.
using System.IO;

namespace Foundation
{
	/// <summary>
	/// The file manager: where the app's iCloud container is. The user is signed in to iCloud while the container
	/// folder (~/.welmebex-ios/iCloud) exists; creating it signs in, deleting it signs out.
	/// </summary>
	public class NSFileManager : NSObject
	{
		/// <summary>
		/// The app's file manager.
		/// </summary>
		public static NSFileManager DefaultManager { get; } = new NSFileManager();

		/// <summary>
		/// The token of the user signed in to iCloud; null while no one is.
		/// </summary>
		public NSObject UbiquityIdentityToken
		{
			get { return Directory.Exists(ContainerFolder) ? new NSString(ContainerFolder) : null; }
		}

		/// <summary>
		/// The URL of the app's iCloud container; null while no one is signed in to iCloud.
		/// </summary>
		public NSUrl GetUrlForUbiquityContainer(string containerIdentifier)
		{
			return UbiquityIdentityToken == null ? null : NSUrl.FromFilename(ContainerFolder);
		}

		static string ContainerFolder
		{
			get { return System.IO.Path.Combine(HomeFolder.Root, "iCloud"); }
		}
	}
}
