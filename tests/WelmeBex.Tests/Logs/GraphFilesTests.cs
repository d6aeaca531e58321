/*
 * Writes graph settings and configuration files to random temp paths and reads them back. It also
 * checks that closing a settings object's logs appends the current trip's start and stop to the
 * shared trip log.
 */
using System.IO;
using System.Linq;
using WelmeBex.Mobile.Applications.Logs;
using WelmeBex.OBD2;
using Xunit;

namespace WelmeBex.Tests.Logs
{
	/// <summary>
	/// The graph files: the layout settings written and read back, the graphed items read, and the trip log.
	/// </summary>
	public class GraphFilesTests
	{
		private static string TempFile()
		{
			// A random name in the temp folder keeps tests from sharing a file.
			return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		}

		[Fact]
		public void SavedSettingsAreReadBackWithTheirLayout()
		{
			string path = TempFile();
			new GraphSettings(new GraphLayout(2, 3)).Save(path);

			GraphSettings read = GraphSettings.FromFile(path);
			string copy = TempFile();
			// Saving the copy that was read back shows the layout survived the read, not just the
			// first write.
			read.Save(copy);

			Assert.Contains("<Rows>2</Rows>", File.ReadAllText(copy));
			Assert.Contains("<Columns>3</Columns>", File.ReadAllText(copy));
			File.Delete(path);
			File.Delete(copy);
		}

		[Fact]
		public void ConfigurationFileGivesItsKnownItems()
		{
			string path = TempFile();
			// Pid values are decimal, so 13 is 0x0D and 12 is 0x0C. The item with Pid 2 is left
			// out of the items.
			File.WriteAllText(path, "<GraphConfiguration PidsOnSameY=\"true\"><GraphItem Pid=\"13\" Hide=\"true\" YAxisPosition=\"Right\" /><GraphItem Pid=\"2\" /><GraphItem Pid=\"12\" Color=\"#ff00ff00\" /></GraphConfiguration>");

			GraphConfiguration configuration = GraphConfiguration.FromFile(path);

			Assert.True(configuration.PidsOnSameY);
			Assert.Equal(new[] { PID.Find(0x0D), PID.Find(0x0C) }, configuration.GraphItems.Select(i => i.Pid));
			Assert.True(configuration.GraphItems[0].Hide);
			Assert.Equal(YAxisPosition.Right, configuration.GraphItems[0].YAxisPosition);
			File.WriteAllText(path, "<GraphConfiguration><GraphItem");
			// Both cut-off XML and, after the delete, a missing file give null.
			Assert.Null(GraphConfiguration.FromFile(path));
			File.Delete(path);
			Assert.Null(GraphConfiguration.FromFile(path));
		}

		[Fact]
		public void ClosingTheLogsAddsTheTripToItsFile()
		{
			var settings = GraphSettings.FromFile(TempFile());
			// The trip log is shared and may already hold lines, so only the lines added here are
			// counted.
			int before = File.Exists(Trip.LogPath) ? File.ReadAllLines(Trip.LogPath).Length : 0;
			settings.CurrentTrip.StartTrip(TripStartVariable.AppSetting);
			settings.CurrentTrip.StopTrip(TripStopVariable.AppSetting);

			settings.CloseLogs();
			// The second close adds nothing, since exactly two more lines are expected.
			settings.CloseLogs();

			string[] lines = File.ReadAllLines(Trip.LogPath);
			Assert.Equal(before + 2, lines.Length);
			Assert.EndsWith("started (AppSetting)", lines[before]);
			Assert.EndsWith("stopped (AppSetting)", lines[before + 1]);
		}
	}
}
