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
		/// The bundle's identifier: CFBundleIdentifier of its Info.plist.
		/// </summary>
		public string BundleIdentifier
		{
			get
			{
				NSObject identifier = ObjectForInfoDictionary("CFBundleIdentifier");
				return identifier == null ? null : identifier.ToString();
			}
		}

		/// <summary>
		/// The value (as a string object) of the key in the Info.plist of the bundle's folder; null without one.
		/// </summary>
		public NSObject ObjectForInfoDictionary(string key)
		{
			string plist = System.IO.Path.Combine(BundlePath, "Info.plist");
			if (!System.IO.File.Exists(plist))
			{
				return null;
			}
			System.Xml.Linq.XElement keyElement = System.Linq.Enumerable.FirstOrDefault(System.Xml.Linq.XDocument.Load(plist).Descendants("key"), k => k.Value == key);
			System.Xml.Linq.XElement value = keyElement == null ? null : System.Linq.Enumerable.FirstOrDefault(keyElement.ElementsAfterSelf());
			return value == null ? null : new NSString(value.Value);
		}

		/// <summary>
		/// Where the App Store receipt of the app is: StoreKit/receipt in the bundle's folder. The App Store
		/// stand-in issues none, so no file is there.
		/// </summary>
		public NSUrl AppStoreReceiptUrl
		{
			get { return NSUrl.FromFilename(System.IO.Path.Combine(BundlePath, "StoreKit", "receipt")); }
		}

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
