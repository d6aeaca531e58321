using System;
using WelmeBex.OBD2;
using System.Xml;
using System.Diagnostics.CodeAnalysis;

namespace WelmeBex.Mobile.Applications {
	/// <summary>
	///   Exposes application unit system preferences.
	/// </summary>
	internal class UnitsPreferences : PreferencesBase {
		/// <summary>
		///   Preferences key for the unit system
		/// </summary>
		private static readonly string UnitSystemKey;

		/// <summary>
		/// Preferences key for the currency symbol
		/// </summary>
		internal static readonly string CurrencySymbolKey;
		private UnitSystem unitSystem;

		internal UnitSystem UnitSystem {
			// Stored as the UnitSystem member name and restored with Enum.Parse.
			set { StoreValue(UnitSystemKey, value.ToString(), i => UnitSystem = (UnitSystem)Enum.Parse(typeof(UnitSystem), i)); }
		}

		private UnitSystem DefaultUnitSystem {
			get { return unitSystem; }
		}
		
		internal string CurrencySymbol {
			set { StoreValue(CurrencySymbolKey, value.ToString(), i => CurrencySymbol = i); }
		}
		
		/// <summary>
		/// Loads an XML file with external resolution turned off, then applies its contents to this
		/// instance.
		/// </summary>
		internal void LoadUnitSystem(string filePath) {
			var prefs = new XmlDocument();
			prefs.XmlResolver = null;
			prefs.Load(filePath);
			Preferences.ImportCategory(prefs.DocumentElement, PreferenceConverters);
		}

	}
}
