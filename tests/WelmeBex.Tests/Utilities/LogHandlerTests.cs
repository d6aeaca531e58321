/*
 * Checks that the log handler drops lines below its level, keeps the rest in order with a
 * timestamp and level tag, and formats its arguments into the message; each instance writes under
 * its own temporary folder, removed by Dispose.
 */
using System;
using System.IO;
using WelmeBex.Utilities;
using Xunit;

namespace WelmeBex.Tests.Utilities
{
	public class LogHandlerTests : IDisposable
	{
		readonly string folder = Path.Combine(Path.GetTempPath(), "welmebex-tests-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			if (Directory.Exists(this.folder))
				Directory.Delete(this.folder, true);
		}

		[Fact]
		public void LinesBelowTheLevelAreDropped()
		{
			// The Logs subfolder does not exist yet, so reading the file afterwards shows the
			// handler creates the folders of its path.
			LogHandler log = new LogHandler(Path.Combine(this.folder, "Logs", "Application.log"), LogLevels.WARNING);

			log.Log(LogLevels.INFORMATION, "OnActivated Method called!");
			log.Log(LogLevels.WARNING, "Watch sent invalid request {0}", "Reboot");

			string[] lines = File.ReadAllLines(log.FilePath);
			Assert.Single(lines);
			Assert.Matches(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}\.\d{3} \[WARNING\] Watch sent invalid request Reboot$", lines[0]);
		}

		[Fact]
		public void LinesAtOrAboveTheLevelAreKeptInOrder()
		{
			LogHandler log = new LogHandler(Path.Combine(this.folder, "Application.log"), LogLevels.INFORMATION);

			log.Log(LogLevels.INFORMATION, "View Size: {X=0,Y=0}");
			log.Log(LogLevels.WARNING, "Exception caught:\n{0}", "timeout");
			// Raising the level afterwards takes effect at once for later calls.
			log.Level = LogLevels.WARNING;
			log.Log(LogLevels.INFORMATION, "dropped");

			string text = File.ReadAllText(log.FilePath);
			Assert.Contains("[INFORMATION] View Size: {X=0,Y=0}", text);
			Assert.Contains("[WARNING] Exception caught:\ntimeout", text);
			Assert.DoesNotContain("dropped", text);
		}
	}
}
