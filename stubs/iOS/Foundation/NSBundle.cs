// Stand-in of iOS's Foundation.NSBundle (host): the app bundle is the folder the app runs from.
using System;

namespace Foundation
{
	/// <summary>
	/// A bundle of app resources.
	/// </summary>
	public class NSBundle : NSObject
	{
		static readonly NSBundle mainBundle = new NSBundle(AppContext.BaseDirectory);

		NSBundle(string path)
		{
			BundlePath = path;
		}

		/// <summary>
		/// The app's own bundle: the folder the app runs from.
		/// </summary>
		public static NSBundle MainBundle
		{
			get { return mainBundle; }
		}

		/// <summary>
		/// The folder of the bundle.
		/// </summary>
		internal string BundlePath { get; private set; }

		/// <summary>
		/// The localized text for the key; the stand-in has no translations, so the key itself.
		/// </summary>
		public string LocalizedString(string key, string comment)
		{
			return key;
		}

		/// <summary>
		/// The localized text for the key (the second argument tells translators what it is); the stand-in has no
		/// translations, so the key itself.
		/// </summary>
		public string GetLocalizedString(string key, string comment)
		{
			return key;
		}
	}
}
