// Stand-in of iOS's Foundation.NSLocale (host): a language and region's conventions.
namespace Foundation
{
	/// <summary>
	/// A language and region, such as en_US.
	/// </summary>
	public class NSLocale : NSObject
	{
		internal NSLocale(string localeIdentifier)
		{
			LocaleIdentifier = localeIdentifier;
		}

		/// <summary>
		/// The locale's identifier, such as en_US.
		/// </summary>
		public string LocaleIdentifier { get; private set; }
	}
}
