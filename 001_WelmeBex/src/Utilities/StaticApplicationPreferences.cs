using System;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// How the app was made: the preferences fixed for the whole app.
	/// </summary>
	public class StaticApplicationPreferences
	{
		private const string PurchaseVariantKey = "PurchaseVariant";

		/// <summary>
		/// The app's.
		/// </summary>
		public static StaticApplicationPreferences Default { get; } = new StaticApplicationPreferences();

		/// <summary>
		/// The variant of the App Store purchases (such as the referral codes' variant), named by the preference
		/// PurchaseVariant (a type name); null for the plain App Store.
		/// </summary>
		public Type PurchaseVariant
		{
			get
			{
				string name = PreferenceStore.Shared.GetValueOrDefault<string>(PurchaseVariantKey, null);
				return string.IsNullOrEmpty(name) ? null : Type.GetType(name);
			}
		}
	}
}

namespace WelmeBex_OBD_II_App_Store_Referral_Codes
{
	/// <summary>
	/// The App Store variant whose products are given with referral codes: their prices are not shown.
	/// </summary>
	public class WelmeBex_OBD_II_App_Store_Referral_Codes
	{
	}
}
