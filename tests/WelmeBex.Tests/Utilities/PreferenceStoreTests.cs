/*
 * Checks the preference store that keeps values in an XML file: values of several types written by
 * one store are read by a fresh store on the same path, keys missing or not convertible give the
 * caller's default, and a null value sets a key back. Each instance owns a temporary folder,
 * deleted by Dispose.
 */
using System;
using System.IO;
using WelmeBex.Utilities;
using Xunit;

namespace WelmeBex.Tests.Utilities
{
	public class PreferenceStoreTests : IDisposable
	{
		readonly string folder = Path.Combine(Path.GetTempPath(), "welmebex-tests-" + Guid.NewGuid().ToString("N"));

		string FilePath
		{
			get { return Path.Combine(this.folder, "Library", "Preferences", "Preferences.xml"); }
		}

		public void Dispose()
		{
			if (Directory.Exists(this.folder))
				Directory.Delete(this.folder, true);
		}

		[Fact]
		public void ValuesSurviveARestart()
		{
			DateTime lastPrompt = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
			PreferenceStore before = new PreferenceStore(this.FilePath);
			before.Set<bool>(Constants.PREFERENCE_SYNC_WAS_CONNECTING, true, true);
			before.Set("@fullReserveKickoffThreshold", 0, 75);
			before.Set("@preferredEcuAddress", string.Empty, "7E0");
			before.Set("level", LogLevels.INFORMATION, LogLevels.WARNING);
			before.Set("lastPrompt", DateTime.MinValue, lastPrompt);

			// A new store on the same path shows what Set left behind for the next run of the app.
			PreferenceStore after = new PreferenceStore(this.FilePath);

			Assert.True(after.GetValueOrDefault(Constants.PREFERENCE_SYNC_WAS_CONNECTING, false));
			Assert.Equal(75, after.GetValueOrDefault("@fullReserveKickoffThreshold", 0));
			Assert.Equal("7E0", after.GetValueOrDefault("@preferredEcuAddress", string.Empty));
			Assert.Equal(LogLevels.WARNING, after.GetValueOrDefault("level", LogLevels.INFORMATION));
			Assert.Equal(lastPrompt, after.GetValueOrDefault("lastPrompt", DateTime.MinValue));
		}

		[Fact]
		public void UnsetOrUnreadableKeysGiveTheDefault()
		{
			PreferenceStore store = new PreferenceStore(this.FilePath);
			store.Set("@preferredEcuAddress", string.Empty, "not a number");

			Assert.Equal(42, store.GetValueOrDefault("@fullReserveKickoffThreshold", 42));
			// "not a number" cannot be read as an int, so the default 7 comes back instead of an
			// error.
			Assert.Equal(7, store.GetValueOrDefault("@preferredEcuAddress", 7));
			Assert.False(File.Exists(Path.Combine(this.folder, "elsewhere.xml")));
			Assert.Equal("fallback", new PreferenceStore(Path.Combine(this.folder, "elsewhere.xml")).GetValueOrDefault("@preferredEcuAddress", "fallback"));
		}

		[Fact]
		public void ANullValuePutsTheKeyBackToItsDefault()
		{
			PreferenceStore store = new PreferenceStore(this.FilePath);
			store.Set("@preferredEcuAddress", string.Empty, "7E0");
			store.Set<string>("@preferredEcuAddress", string.Empty, null);

			// The read gives string.Empty, not the "unset" passed here: setting null stored the
			// default given to Set rather than removing the key.
			Assert.Equal(string.Empty, new PreferenceStore(this.FilePath).GetValueOrDefault("@preferredEcuAddress", "unset"));
		}
	}
}
