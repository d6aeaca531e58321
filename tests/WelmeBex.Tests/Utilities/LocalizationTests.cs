/*
 * Checks string lookup: the shared table gives shipped keys their English text whatever the
 * culture, an unknown key comes back as itself, and a table built from per-culture XML walks from
 * a culture to its parent and then to English.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using WelmeBex.Resources;
using WelmeBex.Resources.General;
using Xunit;

namespace WelmeBex.Tests.Utilities
{
	public class LocalizationTests
	{
		/// <summary>
		/// Builds a table whose stream source answers only the cultures in the dictionary; any
		/// other culture name gets null, and the fr-FR lookup below shows such a culture simply
		/// falls through to English.
		/// </summary>
		static StringTable TableOf(Dictionary<string, string> xmlByCulture)
		{
			return new StringTable(culture =>
			{
				string xml;
				return xmlByCulture.TryGetValue(culture, out xml) ? new MemoryStream(Encoding.UTF8.GetBytes(xml)) : null;
			});
		}

		[Fact]
		public void ShippedKeysGiveTheirEnglishTextInAnyLanguage()
		{
			Assert.Equal("Connection Speed", StringTable.Shared.Lookup("ScanToolActionListTitle", CultureInfo.GetCultureInfo("en-US")));
			Assert.Equal("Read Fault\nCodes", StringTable.Shared.Lookup("Read Fault\nCodes", CultureInfo.GetCultureInfo("en")));
			Assert.Equal("Yes", StringTable.Shared.Lookup(StringsKeys.General_YES, CultureInfo.GetCultureInfo("fr-FR")));
		}

		[Fact]
		public void AKeyWithNoEntryIsItsOwnText()
		{
			Assert.Equal("No such key", StringTable.Shared.Lookup("No such key", CultureInfo.GetCultureInfo("de-DE")));
			Assert.Equal("VIN TESTVIN0000000001", Localizer.S("VIN {0}", "TESTVIN0000000001"));
		}

		[Fact]
		public void ALanguageFallsBackToItsParentAndThenToEnglish()
		{
			StringTable table = TableOf(new Dictionary<string, string>
			{
				{ "en", "<strings><string key=\"Connect\">Connect</string><string key=\"Disconnect\">Disconnect</string></strings>" },
				{ "de", "<strings><string key=\"Connect\">Verbinden</string></strings>" },
				{ "de-AT", "<strings><string key=\"Working\">Arbeite</string></strings>" }
			});
			// For de-AT, Working comes from de-AT itself, Connect from its parent de, and
			// Disconnect from en; Cancel is in none of them, so it is its own text.
			CultureInfo austrian = CultureInfo.GetCultureInfo("de-AT");

			Assert.Equal("Arbeite", table.Lookup("Working", austrian));
			Assert.Equal("Verbinden", table.Lookup("Connect", austrian));
			Assert.Equal("Disconnect", table.Lookup("Disconnect", austrian));
			Assert.Equal("Connect", table.Lookup("Connect", CultureInfo.GetCultureInfo("fr-FR")));
			Assert.Equal("Cancel", table.Lookup("Cancel", austrian));
		}
	}
}
