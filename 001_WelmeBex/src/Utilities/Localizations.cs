using System.Globalization;
using WelmeBex.Resources;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// The texts of the adapter connection (prompts, progress and error titles) in one language.
	/// Each text is looked up under its property's name.
	/// </summary>
	public sealed class Localizations
	{
		#region Private fields

		private static Localizations current;

		private readonly CultureInfo culture;

		#endregion

		#region Constructors

		private Localizations(CultureInfo culture)
		{
			this.culture = culture;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The texts in the language of the user interface (the current UI culture).
		/// </summary>
		public static Localizations Current
		{
			get
			{
				CultureInfo uiCulture = CultureInfo.CurrentUICulture;
				Localizations texts = current;

				if (texts == null || !texts.culture.Equals(uiCulture))
				{
					texts = new Localizations(uiCulture);
					current = texts;
				}

				return texts;
			}
		}

		/// <summary>
		/// Title of the choice that connects with the adapter's usual settings.
		/// </summary>
		public string Connect
		{
			get { return this.lookup(nameof(Connect)); }
		}

		/// <summary>
		/// Shown while the connection is being made.
		/// </summary>
		public string Connecting
		{
			get { return this.lookup(nameof(Connecting)); }
		}

		/// <summary>
		/// Shown when the vehicle moves while the scan is being set up.
		/// </summary>
		public string DocScanInPrg
		{
			get { return this.lookup(nameof(DocScanInPrg)); }
		}

		/// <summary>
		/// Title of the button that closes a message.
		/// </summary>
		public string OK
		{
			get { return this.lookup(nameof(OK)); }
		}

		/// <summary>
		/// Shown while the dual-link adapter is checked before a Wi-Fi connection.
		/// </summary>
		public string OBDLinkMXWifiConnecting
		{
			get { return this.lookup(nameof(OBDLinkMXWifiConnecting)); }
		}

		/// <summary>
		/// Message of the list of connection speeds offered before connecting.
		/// </summary>
		public string ScanToolActionListMessage
		{
			get { return this.lookup(nameof(ScanToolActionListMessage)); }
		}

		/// <summary>
		/// Title of the list of connection speeds offered before connecting.
		/// </summary>
		public string ScanToolActionListTitle
		{
			get { return this.lookup(nameof(ScanToolActionListTitle)); }
		}

		/// <summary>
		/// Shown while the adapter is checked before a Wi-Fi connection.
		/// </summary>
		public string ScanToolDialogTitleATCheck
		{
			get { return this.lookup(nameof(ScanToolDialogTitleATCheck)); }
		}

		/// <summary>
		/// Title of the message shown when the adapter connection fails.
		/// </summary>
		public string ScanToolDialogTitleBluetoothError
		{
			get { return this.lookup(nameof(ScanToolDialogTitleBluetoothError)); }
		}

		/// <summary>
		/// Shown while the connection is being closed.
		/// </summary>
		public string ScanToolGettingReadyToDisconnect
		{
			get { return this.lookup(nameof(ScanToolGettingReadyToDisconnect)); }
		}

		#endregion

		#region Private methods

		private string lookup(string key)
		{
			return StringTable.Shared.Lookup(key, this.culture);
		}

		#endregion
	}
}
