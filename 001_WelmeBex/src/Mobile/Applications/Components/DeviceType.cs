namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The kinds of device whose motion sensors differ.
	/// </summary>
	internal enum DeviceType
	{
		/// <summary>
		/// An iPhone 4 or earlier.
		/// </summary>
		IphoneFourOrEarlier,

		/// <summary>
		/// An iPhone 5.
		/// </summary>
		IphoneFive,

		/// <summary>
		/// An iPhone 6.
		/// </summary>
		IphoneSix,

		/// <summary>
		/// An iPhone 6 Plus.
		/// </summary>
		IphoneSixSplus,

		/// <summary>
		/// A current 4-inch iPhone.
		/// </summary>
		IphoneFourInchCurrent,

		/// <summary>
		/// An iPad Pro.
		/// </summary>
		IpadPro
	}
}
