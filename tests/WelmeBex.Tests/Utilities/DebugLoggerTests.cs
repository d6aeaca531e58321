/*
 * Checks that the debug logger writes nothing until it is enabled and stops again once disabled,
 * and that its file lands in a subfolder of the folder it is given; each test instance owns a
 * fresh temporary folder, removed by Dispose.
 */
using System;
using System.IO;
using WelmeBex.Utilities.Logging;
using Xunit;

namespace WelmeBex.Tests.Utilities
{
	public class DebugLoggerTests : IDisposable
	{
		readonly string folder = Path.Combine(Path.GetTempPath(), "welmebex-tests-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			if (Directory.Exists(this.folder))
				Directory.Delete(this.folder, true);
		}

		[Fact]
		public void WritesOnlyWhileEnabledIntoAFolderOfItsOwn()
		{
			using (DebugLogger logger = new DebugLogger(this.folder))
			{
				logger.LogDebug("before enabling");
				Assert.Null(logger.FilePath);

				logger.Enabled = true;
				logger.LogDebug("Error Context: connecting");
				logger.Enabled = false;
				logger.LogDebug("after disabling");

				// Two GetDirectoryName steps are needed because the log file sits one folder below
				// the given one, not directly in it.
				Assert.Equal(this.folder, Path.GetDirectoryName(Path.GetDirectoryName(logger.FilePath)));
				string[] lines = File.ReadAllLines(logger.FilePath);
				Assert.Single(lines);
				Assert.EndsWith("[DEBUG] Error Context: connecting", lines[0]);
			}
		}
	}
}
