// Stand-in of iOS's UIKit.UIDevice (host): an iPhone, or an iPad when IOS_IDIOM=pad.
using System;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// The device the app runs on. Its idiom is the setting IOS_IDIOM (phone, the default, or
	/// pad), read on first use and again after the host resets.
	/// </summary>
	public class UIDevice : NSObject
	{
		static UIDevice currentDevice;

		UIDevice(UIUserInterfaceIdiom idiom)
		{
			UserInterfaceIdiom = idiom;
		}

		/// <summary>
		/// The device the app runs on.
		/// </summary>
		public static UIDevice CurrentDevice
		{
			get
			{
				if (currentDevice == null)
				{
					currentDevice = new UIDevice(ReadIdiom());
				}
				return currentDevice;
			}
		}

		/// <summary>
		/// Phone or pad.
		/// </summary>
		public UIUserInterfaceIdiom UserInterfaceIdiom { get; private set; }

		/// <summary>
		/// The model name: iPhone or iPad.
		/// </summary>
		public string Model
		{
			get { return UserInterfaceIdiom == UIUserInterfaceIdiom.Pad ? "iPad" : "iPhone"; }
		}

		/// <summary>
		/// The name of the operating system: iOS.
		/// </summary>
		public string SystemName
		{
			get { return "iOS"; }
		}

		/// <summary>
		/// The version of the operating system the stand-in plays: 17.0.
		/// </summary>
		public string SystemVersion
		{
			get { return "17.0"; }
		}

		/// <summary>
		/// Whether the operating system's version is major.minor or later.
		/// </summary>
		public bool CheckSystemVersion(int major, int minor)
		{
			return new Version(SystemVersion) >= new Version(major, minor);
		}

		/// <summary>
		/// Identifies the device to the app's vendor; it stays the same while the app's files are kept (it is
		/// made on first use and kept in the app's folder).
		/// </summary>
		public NSUuid IdentifierForVendor
		{
			get
			{
				string path = System.IO.Path.Combine(HomeFolder.Root, "IdentifierForVendor");
				if (!System.IO.File.Exists(path))
				{
					System.IO.Directory.CreateDirectory(HomeFolder.Root);
					System.IO.File.WriteAllText(path, Guid.NewGuid().ToString("D"));
				}
				return new NSUuid(System.IO.File.ReadAllText(path).Trim());
			}
		}

		/// <summary>
		/// Forgets the device, so the next use reads IOS_IDIOM again.
		/// </summary>
		internal static void Reset()
		{
			currentDevice = null;
		}

		/// <summary>
		/// The idiom named by IOS_IDIOM: pad, or phone (the default).
		/// </summary>
		static UIUserInterfaceIdiom ReadIdiom()
		{
			string setting = (Environment.GetEnvironmentVariable("IOS_IDIOM") ?? string.Empty).Trim();
			if (setting.Length == 0 || setting.Equals("phone", StringComparison.OrdinalIgnoreCase))
			{
				return UIUserInterfaceIdiom.Phone;
			}
			if (setting.Equals("pad", StringComparison.OrdinalIgnoreCase))
			{
				return UIUserInterfaceIdiom.Pad;
			}
			throw new InvalidOperationException("IOS_IDIOM must be phone or pad, not \"" + setting + "\".");
		}
	}
}
