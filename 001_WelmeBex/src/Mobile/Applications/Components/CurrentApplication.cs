namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// What the running app is: the platform it was built for and the kind of device it runs on.
	/// </summary>
	internal static class CurrentApplication
	{
		#region Private fields

		private static ModelType model = ModelType.iPhone;

		#endregion

		#region Internal properties

		/// <summary>
		/// The kind of device the app runs on. The app sets it at launch, from the device's
		/// interface idiom, before it builds its first screen; until then it is iPhone.
		/// </summary>
		internal static ModelType Model
		{
			get
			{
				return model;
			}
			set
			{
				model = value;
			}
		}

		/// <summary>
		/// The device the app runs on, by its interface idiom: an iPad Pro, or an iPhone 6 or later.
		/// </summary>
		internal static DeviceType DeviceType
		{
			get
			{
				return UIKit.UIDevice.CurrentDevice.UserInterfaceIdiom == UIKit.UIUserInterfaceIdiom.Pad ? DeviceType.IpadPro : DeviceType.IphoneSix;
			}
		}

		/// <summary>
		/// The platform this code was built for, from the build's platform symbol.
		/// </summary>
		internal static PlatformType Platform
		{
			get
			{
#if __WATCHOS__
				return PlatformType.Watch;
#else
				return PlatformType.iOS;
#endif
			}
		}

		#endregion
	}
}
